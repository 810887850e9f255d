/*
 * Handles the back action for the side panels. Update turns each Escape key press into BackAction,
 * which reads CurrentPanel to choose a step. From the main view it opens the exit panel, from the
 * exit panel it quits the application, and from the more panel it closes that panel through
 * MoreButton. Start has to fill the panel dictionary before the controllers are taken from it;
 * until then CurrentPanel reports None and the back action does nothing.
 */
namespace RelaxingMusic.Scene
{
    using RelaxingMusic.GUI;
    using RelaxingMusic.MoreApp;
    using RelaxingMusic.MorePanel;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Zarządza działaniem na innych panelach niż primary.
    /// </summary>
    public class SceneController : MonoBehaviour
    {
        /// <summary>
        /// Only More and ExitPanel have entries; Main means that neither of their objects is
        /// active.
        /// </summary>
        private Dictionary<Panel, GameObject> objectsList;

        private MoreAppController moreAppController;
        private MorePanelBehaviour morePanelController;
        private MoreButton moreButton;

        public Panel CurrentPanel
        {
            get
            {
                // Before InitDictionary runs, objectsList is null, so the exception lands in the
                // catch and gives None.
                try
                {
                    // More is checked first, so it wins when both objects are active.
                    if (this.objectsList[Panel.More].activeSelf)
                    {
                        return Panel.More;
                    }
                    else if (this.objectsList[Panel.ExitPanel].activeSelf)
                    {
                        return Panel.ExitPanel;
                    }
                    else
                    {
                        return Panel.Main;
                    }
                }
                catch
                {
                    return Panel.None;
                }
            }
        }

        private void Start()
        {
            // Must come first, because InitControllers reads the dictionary.
            this.InitDictionary();
            this.InitControllers();
        }

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                this.BackAction();
            }
        }

        /// <summary>
        /// Wykonuje akcję cofania.
        /// </summary>
        public void BackAction()
        {
            switch (this.CurrentPanel)
            {
                case Panel.None:
                    break;
                case Panel.ExitPanel:
                    this.exitApplication();
                    break;
                case Panel.Main:
                    this.OpenExitPanel();
                    break;
                case Panel.More:
                    this.returnFromMorePanel();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Inicjalizuje słownik panelów bocznych.
        /// </summary>
        private void InitDictionary()
        {
            this.objectsList = new Dictionary<Panel, GameObject>();

            // This is the MoreApps object that MoreAppController shows, so it counts as ExitPanel
            // whichever PrepareOption showed it.
            this.objectsList.Add(Panel.ExitPanel, FindObjectOfType<MoreAppController>().transform.FindChild("MoreApps").gameObject);
            this.objectsList.Add(Panel.More, FindObjectOfType<GUIBehaviour>().transform.FindChild("MorePanel").gameObject);
        }

        /// <summary>
        /// Inicjalizuje kontrolery.
        /// </summary>
        private void InitControllers()
        {
            this.morePanelController = this.objectsList[Panel.More].GetComponent<MorePanelBehaviour>();
            this.moreAppController = FindObjectOfType<MoreAppController>();
            this.moreButton = FindObjectOfType<MoreButton>();


        }


        /// <summary>
        /// Otwiera panel wyjście + moreApps.
        /// </summary>
        private void OpenExitPanel()
        {
            this.moreAppController.PrepareAndShow(MoreAppController.PrepareOption.Exit);
        }

        /// <summary>
        /// Powrót z panelu moreeapps.
        /// </summary>
        private void returnFromMorePanel()
        {
            // Closing is left to MoreButton.CallClick rather than done here.
            this.moreButton.CallClick();
        }

        /// <summary>
        /// Wychodzi z aplikacji.
        /// </summary>
        private void exitApplication()
        {
            Application.Quit();
        }

        public enum Panel
        {
            None,
            Main,
            More,
            ExitPanel,
        }
    }
}
