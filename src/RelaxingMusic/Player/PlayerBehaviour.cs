/*
 * Reflects playback state in the scene's progress bar and play/pause button. Its collaborators are
 * found on first use and cached once found: the button among this object's children, and the bar
 * and GUIBehaviour anywhere in the scene.
 */
using UnityEngine;
using UnityEngine.UI;
using RelaxingMusic.GUI;
using Torvotor.Utils.Player.Helper;

namespace RelaxingMusic.Player
{
	public class PlayerBehaviour : MonoBehaviour
	{
	
		private PlayPauseButton ppButton;
		private GUIBehaviour buttonsBehaviour;
		private BarController barController;

		public PlayPauseButton PPButton {
			get {
				if (this.ppButton == null) {
					this.ppButton = GetComponentInChildren<PlayPauseButton> ();
				}
				return this.ppButton;
			}
		}

		public PlayerInfo CurrentPlayerInfo
		{
			get
			{
				// Position and duration are truncated to whole numbers, so 12.9 becomes 12, and
				// the other fields keep their defaults.
				return new PlayerInfo() { CurrentPosition = (int)BarController.CurrentPosition, Duration = (int)BarController.Duration };
			}
		}

		private GUIBehaviour ButtonsBehaviour {
			get {
				if (this.buttonsBehaviour == null) {
					this.buttonsBehaviour = FindObjectOfType<GUIBehaviour> ();
				}
				return this.buttonsBehaviour;
			}
		}

		private BarController BarController
		{
			get
			{
				if( this.barController == null)
				{
					this.barController = FindObjectOfType<BarController>();
				}
				return this.barController;
			}
		}
		
		public void PreparePlayerBarAndPlay( bool active , float currentTime , float duration )
		{
			// The bar is set up with the reported time before the play or pause state is applied.
			BarController.Setup( currentTime , duration);
			if( active )
			{
				Play();
			}
			else
			{
				Pause();
			}
		}

		private void Pause()
		{
            BarController.Pause();
			PPButton.ShowPlay();
		}

		private void Play()
		{
            BarController.Play();
			PPButton.ShowPause();
			// Starting playback also hides the buttons, while Pause leaves them as they are.
			ButtonsBehaviour.HideButtons (true);
		}
	}
}
