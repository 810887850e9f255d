using System.Collections.Generic;
using RelaxingMusic.Scene;
using TouchScript.Gestures;
using UnityEngine;

namespace RelaxingMusic.GUI
{
    /// <summary>
    /// Shows and hides the parts of the main screen, the IShowHide parts under this object outside
    /// its MorePanel child; a tap on the background shows them again.
    /// </summary>
    public class GUIBehaviour : MonoBehaviour
    {
        private const string MORE_PANEL = "MorePanel";

        private List<IShowHide> Parts
        {
            get
            {
                Transform morePanel = transform.FindChild(MORE_PANEL);
                List<IShowHide> parts = new List<IShowHide>();
                foreach (IShowHide part in GetComponentsInChildren<IShowHide>())
                {
                    if (!((Component)part).transform.IsChildOf(morePanel))
                    {
                        parts.Add(part);
                    }
                }
                return parts;
            }
        }

        private void Start()
        {
            // The background's collider is off while the menu is open, so the tap only counts on
            // the main screen.
            GameObject background = FindObjectOfType<BackgroundBehaviour>().gameObject;
            background.AddComponent<ReleaseGesture>().Released += (sender, e) => ShowButtons();
        }

        public void ShowButtons()
        {
            foreach (IShowHide part in Parts)
            {
                part.Show();
            }
        }

        public void HideButtons(bool autoHide)
        {
            foreach (IShowHide part in Parts)
            {
                part.Hide(autoHide);
            }
        }

        public void HideButtonsImmediately()
        {
            foreach (IShowHide part in Parts)
            {
                part.HideImmediately();
            }
        }
    }
}
