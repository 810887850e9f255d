/*
 * Builds one SongRowController row per track in MediaPlayer.DataSource.Sounds under the scroll
 * view's content, one row per frame. It also forwards row toggle changes to MediaPlayer. Nothing
 * is built when DataSource is null.
 */
using System.Collections;
using RelaxingMusic.Models;
using UnityEngine;
using RelaxingMusic.Player;

namespace RelaxingMusic.MorePanel.Playlist
{
	public class PlaylistController : MonoBehaviour
	{
		private const string PREFAB_PATH = "Prefabs/SongRow";
		private const string COROUTINE_NAME = "createRows";
		/// <summary>
		/// Row size in content units. These values set the content height and each row's position.
		/// </summary>
		private const float ROW_HEIGHT = 78f;
		private const float ROW_WIDTH = 597f;
		
		public GameObject prefab;

		private void Start()
		{
			if (prefab == null)
			{
				prefab = Resources.Load<GameObject>(PREFAB_PATH);
			}
			createListObject();
		}

		/// <summary>
		/// The result tells the row whether the change was accepted. On false, the row reverts its
		/// toggle.
		/// </summary>
		public bool OnSongChanged(Track track)
		{
			return FindObjectOfType<MediaPlayer>().OnPlaylistChanged(track);
		}
		
		private void createListObject()
		{
			if (MediaPlayer.DataSource == null)
			{
				return;
			}

			StopCoroutine(COROUTINE_NAME);
			StartCoroutine(COROUTINE_NAME);
		}

		private IEnumerator createRows()
		{
			Transform parent = transform.FindChild("Canvas/Scroll View/Viewport/Content");

			Vector2 contentSize = parent.GetComponent<RectTransform>().sizeDelta;
			// The content height fits every row. For example, 10 tracks × 78 gives 780.
			contentSize.y = MediaPlayer.DataSource.Sounds.Count * ROW_HEIGHT;
			parent.GetComponent<RectTransform>().sizeDelta = contentSize;
			
			int iteration = 0;
			foreach (var item in MediaPlayer.DataSource.Sounds)
			{
				var row = Instantiate(prefab).GetComponent<SongRowController>();
				if (row == null)
				{
					// Stops building if the prefab has no SongRowController.
					break;
				}

				row.Track = item;
				row.PlaylistController = this;
				
				row.transform.SetParent(parent);
				row.transform.localScale = Vector2.one;
				// Rows are centred on their slot. Row 0 is at (298.5, −39), row 1 at (298.5,
				// −117), and so on.
				row.transform.localPosition = new Vector2(ROW_WIDTH / 2f, -ROW_HEIGHT * iteration - ROW_HEIGHT / 2f);
				iteration++;
				// Yielding after each row spreads instantiation across frames.
				yield return new WaitForEndOfFrame();
			}
		}
	}
}
