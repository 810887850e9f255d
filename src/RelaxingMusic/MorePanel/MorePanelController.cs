/*
 * Tracks which sub-panel of the more panel is open (Settings, Playlist, MoreApps or About) and
 * switches between them. HandleClick records the previous and new state. For Settings, if ads are
 * enabled and a full-screen ad is loaded, the ad is shown first, and the switch waits for
 * AdMobManager.OnFullScreenClose. AdMobManager_OnFullScreenClose then has MorePanelBehaviour
 * animate the buttons and restarts showPanel, which hides the previous sub-panel and shows the new
 * one. IsActive is the open flag that MorePanelBehaviour sets and reads. MainClick closes all
 * sub-panels and resets both states before toggling the whole panel.
 */
using UnityEngine;
using System.Collections;
using RelaxingMusic.GUI;
using Torvotor.Utils;
using RelaxingMusic.Player;
using RelaxingMusic.MoreApp;

using RelaxingMusic.Utils.Settings;
using UnityEngine.UI;

namespace RelaxingMusic.MorePanel
{
	public class MorePanelController : MonoBehaviour
	{
		#region CONST
		private const string SETTINGS = "Settings";
		private const string PLAYLISTS = "Playlists";
		private const string SHOP = "Shop";
		#endregion

		#region STATES
		
		public enum PanelState
		{
			None,
			Settings,
			Playlist,
			MoreApps,
			About
		}
		#endregion


		private const string SHOW_PANEL_COROUTINE_NAME = "showPanel";
		
		private bool isActive;
		private MorePanelBehaviour mPanelBehaviour;
		private Text title;
		private GameObject settingsPanel;
		private GameObject playlistPanel;
		private GameObject aboutPanel;
		private MoreAppController moreAppPanel;
		/// <summary>
		/// state is the sub-panel being shown. previousState is the one showPanel must hide first.
		/// </summary>
		private PanelState state = PanelState.None;
		private PanelState previousState = PanelState.None;

		public bool IsActive
		{
			get { return isActive; }
			set { isActive = value; }
		}
		
		#region PROPERTIES
		public MorePanelBehaviour MPanelBehaviour
		{
			get
			{
				if (mPanelBehaviour == null)
				{
					mPanelBehaviour = GetComponent<MorePanelBehaviour>();
				}
				return mPanelBehaviour;
			}
		}

		public Text Title
		{
			get
			{
				if (title == null)
				{
					title = transform.FindChild("TitleObject/Canvas/Title").GetComponent<Text>();
				}
				return title;
			}
		}

		public GameObject SettingsPanel
		{
			get
			{
				if (settingsPanel == null)
				{
					settingsPanel = transform.FindChild(SETTINGS).gameObject;
				}
				return settingsPanel;
			}
		}
		
		public GameObject PlaylistPanel
		{
			get
			{
				if (playlistPanel == null)
				{
					playlistPanel = transform.FindChild("Playlist").gameObject;
				}
				return playlistPanel;
			}
		}

		public GameObject AboutPanel
		{
			get
			{
				if (aboutPanel == null)
				{
					aboutPanel = transform.FindChild("About").gameObject;
				}
				return aboutPanel;
			}
		}

		public MoreAppController MoreAppPanel
		{
			get
			{
				if (moreAppPanel == null)
				{
					moreAppPanel = FindObjectOfType<MoreAppController>();
				}
				return moreAppPanel;
			}
		}

		public PanelState State { get { return state; } }
		#endregion
		
		/// <summary>
		/// Opens the panel at once and activates Settings 0.45 s later. It sets state but not
		/// previousState.
		/// </summary>
		public void ShowSettings()
		{
			Invoke("ShowSettingsHelperMethod", 0.45f);
			MPanelBehaviour.ShowImmediately();
		}

		private void ShowSettingsHelperMethod()
		{
			SettingsPanel.SetActive(true);
			state = PanelState.Settings;
		}

		#region METHODS
		public void ForcedHideMoreApp()
		{
			HideMoreAppsPanel();
		}
		
		/// <summary>
		/// Each sub-panel button saves the current state as previousState before overwriting it, so
		/// showPanel knows what to close.
		/// </summary>
		public void HandleClick(MoreButton button)
		{
			switch (button.Type)
			{
				case MoreButton.ButtonType.MAIN_MENU:
					MainClick();
				break;
				case MoreButton.ButtonType.SETTITNGS:
					previousState = state;
					state = PanelState.Settings;
					// AutoResume stays true only while the ad may be on screen. The close handler
					// sets it back to false.
					FindObjectOfType<MediaPlayer>().AutoResume = true;
					if (GameSetting.Instance.AreAds && AdMobManager.Instance.IsFullScreenLoaded)
					{
						AdMobManager.Instance.ShowFullScreen();
						// Subscribed only when an ad is shown. The handler unsubscribes itself, so
						// it runs once per ad. Removing a handler that is not subscribed does
						// nothing in the non-ad paths.
						AdMobManager.OnFullScreenClose += AdMobManager_OnFullScreenClose;
					}
					else {
						AdMobManager_OnFullScreenClose();
					}
				break;
				case MoreButton.ButtonType.PLAYLIST:
					previousState = state;
					state = PanelState.Playlist;
					AdMobManager_OnFullScreenClose();
				break;
				case MoreButton.ButtonType.MORE_APPS:
					previousState = state;
					state = PanelState.MoreApps;
					AdMobManager_OnFullScreenClose();
				break;
				case MoreButton.ButtonType.ABOUT:
					previousState = state;
					state = PanelState.About;
					AdMobManager_OnFullScreenClose();
				break;
				default:
					AdMobManager_OnFullScreenClose();
				break;
			}
		}

		private void AdMobManager_OnFullScreenClose()
		{
			FindObjectOfType<MediaPlayer>().AutoResume = false;
			MPanelBehaviour.OnButtonClick();
			
			// Stopping first means only one showPanel runs, even after rapid clicks.
			StopCoroutine(SHOW_PANEL_COROUTINE_NAME);
			StartCoroutine(SHOW_PANEL_COROUTINE_NAME);
			AdMobManager.OnFullScreenClose -= AdMobManager_OnFullScreenClose;
		}

		private void HideAboutPanel()
		{
			AboutPanel.SetActive(false);
		}

		private void HideMoreAppsPanel()
		{
			MoreAppPanel.Hide();
		}

		private void HidePlaylistPanel()
		{
			PlaylistPanel.SetActive(false);
		}

		private void HideSettingsPanel()
		{
			SettingsPanel.SetActive(false);
		}

		private void ShowAboutPanel()
		{
			AboutPanel.SetActive(true);
		}

		private void ShowMoreAppsPanel()
		{
			MoreAppPanel.PrepareAndShow(MoreAppController.PrepareOption.MoreApp);
		}

		private void ShowPlaylistPanel()
		{
			PlaylistPanel.SetActive(true);
		}

		private void ShowSettingsPanel()
		{
			SettingsPanel.SetActive(true);
		}
		
		private void MainClick()
		{
			AboutPanel.SetActive(false);
			SettingsPanel.SetActive(false);
			PlaylistPanel.SetActive(false);
			MoreAppPanel.Hide();
			// Resetting both states means the next sub-panel opens with the 0.425 s wait in
			// showPanel.
			previousState = state = PanelState.None;
			MPanelBehaviour.OnMainButtonClick();
		}

		private void setTitle(string title)
		{
			Title.text = title;
		}
		
		/// <summary>
		/// The wait happens only when no sub-panel was open before. Hiding runs before showing, so
		/// pressing the same button twice (previousState == state == Playlist) hides Playlist and
		/// then shows it again, leaving it active.
		/// </summary>
		private IEnumerator showPanel()
		{
			if (previousState == PanelState.None)
			{
				yield return new WaitForSeconds(0.425f);
			}

			switch (previousState)
			{
				case PanelState.Settings:
					HideSettingsPanel();
					break;
				case PanelState.Playlist:
					HidePlaylistPanel();
					break;
				case PanelState.MoreApps:
					HideMoreAppsPanel();
					break;
				case PanelState.About:
					HideAboutPanel();
					break;
			}
			
			switch (state)
			{
				case PanelState.Settings:
					ShowSettingsPanel();
					break;
				case PanelState.Playlist:
					ShowPlaylistPanel();
					break;
				case PanelState.MoreApps:
					ShowMoreAppsPanel();
					break;
				case PanelState.About:
					ShowAboutPanel();
					break;
			}
		}
		#endregion
	}
}
