/*
 * Shows and hides a full-screen panel by fading a child "Background" sprite between transparent
 * and 80% black, toggling the child MoreButtonSH buttons and their colliders, and driving a
 * MoreButtonsAnimationController. Show hides the GUIBehaviour buttons at once and schedules
 * ShowPanel 0.2 s later. Hide closes the panel at once and schedules ShowOtherElements 0.2 s
 * later. Each cancels the other's pending Invoke, so quick toggling never runs both.
 * MorePanelController.IsActive is the shared open flag that OnMainButtonClick reads to pick a
 * direction. When a fade reaches alpha 0, the coroutine deactivates the GameObject.
 */
using UnityEngine;
using RelaxingMusic.Utils.ShowHide;
using RelaxingMusic.GUI;
using DG.Tweening;
using Torvotor.Utils;
using RelaxingMusic.MoreApp;
using System.Collections;
using RelaxingMusic.Player;
using RelaxingMusic.Scene;

namespace RelaxingMusic.MorePanel
{
	public class MorePanelBehaviour : MonoBehaviour
	{
		/// <summary>
		/// The fade coroutine is started by name so StopCoroutine with the same string can stop a
		/// running fade before a new one begins.
		/// </summary>
		private const string CHANGE_BACKGROUND_COLOR_COROUTINE_NAME = "changeBackgroundColor";
		
		private MoreButtonSH[] buttons;
		private SpriteRenderer _sRenderer;
		private GUIBehaviour _GUIBehaviour;
		private MorePanelController controller;
		private MoreButtonsAnimationController animationController;
		
		private Color hideColor = new Color(0f, 0f, 0f, 0f);
		private Color showColor = new Color(0f, 0f, 0f, 0.8f);
		
		#region PROPERTIES
		/// <summary>
		/// Cached on first use and includes inactive children, so buttons hidden at that moment are
		/// still shown, hidden and given colliders.
		/// </summary>
		private MoreButtonSH[] Buttons
		{
			get
			{
				if (buttons == null)
				{
					buttons = GetComponentsInChildren<MoreButtonSH>(true);
				}

				return buttons;
			}
		}

		protected SpriteRenderer sRenderer
		{
			get
			{
				if (_sRenderer == null)
				{
					_sRenderer = transform.FindChild("Background").GetComponent<SpriteRenderer>();
				}
				return _sRenderer;
			}
		}
		
		public GUIBehaviour GUIBehaviour
		{
			get
			{
				if (_GUIBehaviour == null)
				{
					_GUIBehaviour = FindObjectOfType<GUIBehaviour>();
				}
				return _GUIBehaviour;
			}
		}
		
		public MorePanelController Controller
		{
			get
			{
				if (controller == null)
				{
					controller = GetComponent<MorePanelController>();
				}
				return controller;
			}
		}
		public MoreButtonsAnimationController AnimationController
		{
			get
			{
				if (animationController == null)
				{
					animationController = this.GetComponentInChildren<MoreButtonsAnimationController>(true);
				}
				return animationController;
			}
		}
		#endregion
		
		#region ANIMATIONS

		/// <summary>
		/// Every activation starts a fade towards showColor. The running fade is stopped first so
		/// two fades never fight over the sprite colour.
		/// </summary>
		protected void OnEnable()
		{
			StopCoroutine(CHANGE_BACKGROUND_COLOR_COROUTINE_NAME);
			StartCoroutine(CHANGE_BACKGROUND_COLOR_COROUTINE_NAME, showColor);
		}
		
		public void ShowMorePanelButtons()
		{
			ShowButtons();
		}

		public void HideMorePanelButtons()
		{
			HideButtons();
		}

		private void DisableColliders()
		{
			foreach (var button in Buttons)
			{
				button.GetComponent<BoxCollider2D>().enabled = false;
			}
		}

		private void EnableColliders()
		{
			foreach (var button in Buttons)
			{
				button.GetComponent<BoxCollider2D>().enabled = true;
			}
		}

		private void ShowButtons()
		{
			foreach (var button in Buttons)
			{
				button.ForcedShow();
			}
		}

		private void HideButtons()
		{
			foreach (var button in Buttons)
			{
				button.ForcedHide();
			}
		}

		/// <summary>
		/// A coroutine cannot start on an inactive object, so the fade starts here only when
		/// already active. Otherwise SetActive(true) triggers OnEnable, which starts it.
		/// </summary>
		private void ShowPanel()
		{
			if (gameObject.activeSelf)
			{
				StopCoroutine(CHANGE_BACKGROUND_COLOR_COROUTINE_NAME);
				StartCoroutine(CHANGE_BACKGROUND_COLOR_COROUTINE_NAME, showColor);
			}
			
			gameObject.SetActive(true);
			AnimationController.Show();
			ShowMorePanelButtons();
			EnableColliders();
		}

		/// <summary>
		/// Clears IsActive before anything else so a following OnMainButtonClick treats the panel
		/// as closed.
		/// </summary>
		private void HidePanel()
		{
			Controller.IsActive = false;
			Controller.ForcedHideMoreApp();
			HideMorePanelButtons();
			AnimationController.Hide();
			// If the object is inactive no coroutine can run, so the colour is set to transparent
			// directly.
			if (isActiveAndEnabled)
			{
				StopCoroutine(CHANGE_BACKGROUND_COLOR_COROUTINE_NAME);
				StartCoroutine(CHANGE_BACKGROUND_COLOR_COROUTINE_NAME, hideColor);
			}
			else
			{
				sRenderer.color = hideColor;
			}
		}
		
		private void ShowOtherElements()
		{
			GUIBehaviour.ShowButtons();
		}

		private void HideOtherElements()
		{
			GUIBehaviour.HideButtons(false);
		}
		
		/// <summary>
		/// Opens without the 0.2 s delay or the GUI fade-out. The background fade still comes from
		/// OnEnable when the object was inactive.
		/// </summary>
		public void ShowImmediately()
		{
			FindObjectOfType<BackgroundBehaviour>().GetComponent<BoxCollider2D>().enabled = false;

			gameObject.SetActive(true);
			HideOtherElementsImmediately();
			ShowMorePanelButtons();
			Controller.IsActive = true;
			
			AnimationController.MoveToRight(true);
		}
		
		private void HideOtherElementsImmediately()
		{
			GUIBehaviour.HideButtonsImmediately();
		}
		

		public void Show()
		{
			// The scene background's collider is turned off while the panel is open so taps do not
			// reach it. Hide turns it back on.
			FindObjectOfType<BackgroundBehaviour>().GetComponent<BoxCollider2D>().enabled = false;
			CancelInvoke("ShowOtherElements");
			HideOtherElements();
			// The 0.2 s delay lets the GUI buttons hide before the panel appears. CancelInvoke
			// above stops a pending re-show of those buttons from Hide.
			Invoke("ShowPanel", 0.2f);
			Controller.IsActive = true;
		}

		/// <summary>
		/// With fromOutside the direction follows Controller.IsActive through OnMainButtonClick. In
		/// both branches the button colliders end up disabled.
		/// </summary>
		public void Hide(bool fromOutside = false)
		{
			if (fromOutside)
			{
				OnMainButtonClick();
			}
			else
			{
				FindObjectOfType<BackgroundBehaviour>().GetComponent<BoxCollider2D>().enabled = true;
				CancelInvoke("ShowPanel");
				HidePanel();
				Invoke("ShowOtherElements", 0.2f);
			}
			DisableColliders();
		}

		public void OnButtonClick()
		{
			AnimationController.MoveToRight(false);
		}

		public void OnMainButtonClick()
		{
			if (Controller.IsActive)
			{
				Hide();
			}
			else
			{
				Show();
			}
		}

		/// <summary>
		/// Lerps from the colour captured at the start. t grows by deltaTime × 2.5, so a fade lasts
		/// about 0.4 s, roughly 24 frames at 60 fps. The last in-loop lerp can stop short of t = 1,
		/// so the target colour is assigned after the loop.
		/// </summary>
		private IEnumerator changeBackgroundColor(Color destinationColor)
		{
			var t = 0f;
			Color currentColor = sRenderer.color;
			while (t < 1f)
			{
				sRenderer.color = Color.Lerp(currentColor, destinationColor, t);
				t += Time.deltaTime * 2.5f;
				yield return new WaitForEndOfFrame();
			}
			sRenderer.color = destinationColor;
			if (destinationColor.a == 0f)
			{
				gameObject.SetActive(false);
			}
		}
		#endregion
	}
}
