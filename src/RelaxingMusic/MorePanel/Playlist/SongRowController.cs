/*
 * Shows one playlist track and writes toggle changes back to it. Setting Track refreshes the
 * label, the overlay shown for unavailable tracks, and the toggle's availability and active state.
 * OnSongToggle sets IsAllowed and reverts it to true if PlaylistController rejects the change.
 */
using UnityEngine;
using RelaxingMusic.Models;
using UnityEngine.UI;
using RelaxingMusic.Player;

namespace RelaxingMusic.MorePanel.Playlist
{
	public class SongRowController : MonoBehaviour
	{
		private PlaylistController playlistController;
		private Track track;

		#region PROPERTIES
		public PlaylistController PlaylistController
		{
			get { return playlistController; }
			set { playlistController = value; }
		}
		
		public Track Track
		{
			get { return track; }
			set
			{
				track = value; 
				SetupRow();
			}
		}
		#endregion

		#region EVENTS
		public void OnSongToggle(bool value)
		{
			// Rows without a PlaylistController ignore toggles.
			if (PlaylistController != null)
			{
				track.IsAllowed = value;
				if (!PlaylistController.OnSongChanged(track))
				{
					// On rejection, both the toggle and the track go back to allowed, so the UI
					// and the model agree.
					GetComponentInChildren<ToggleSongButton>().IsActive = true;
					track.IsAllowed = true;
				}
			}
		}
		#endregion
		
		private void SetupRow()
		{
			GetComponentInChildren<Text>().text = Track.Name;
			transform.FindChild("Background").gameObject.SetActive(!Track.IsAvailable);
			transform.FindChild("Toggle").GetComponent<ToggleSongButton>().IsAvailable = Track.IsAvailable;
			transform.FindChild("Toggle").GetComponent<ToggleSongButton>().IsActive = Track.IsAllowed;
		}

		private void Refresh()
		{
			Track = MediaPlayer.DataSource.GetTrack(track.Id);
		}
	}
}
