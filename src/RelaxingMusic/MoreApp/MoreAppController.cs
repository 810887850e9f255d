/*
 * Shows and hides the MoreApps child object. Before showing it, PrepareAndShow switches the
 * background, exit button and back button on for the Exit option and off for the MoreApp option.
 * Start looks these objects up, so the other methods need Start to have run first.
 */
namespace RelaxingMusic.MoreApp
{
    using UnityEngine;
    using UnityEngine.UI;

    public class MoreAppController : MonoBehaviour
    {
        private GameObject background;
        private GameObject exitButton;
        private GameObject mainObject;
        private GameObject backButton;

        private void Start()
        {
            // The other three objects are searched under this one, so it has to be found first.
            this.mainObject = this.transform.FindChild("MoreApps").gameObject;
            this.background = this.mainObject.transform.FindChild("Canvas/Background").gameObject;
            this.exitButton = this.mainObject.transform.FindChild("ExitButton").gameObject;
            this.backButton = this.mainObject.transform.FindChild("BackButton").gameObject;
        }

        public void Show()
        {
            this.mainObject.SetActive(true);
        }

        public void Hide()
        {
            this.mainObject.SetActive(false);
        }

        public void PrepareAndShow(PrepareOption option)
        {
            if (option == PrepareOption.MoreApp)
            {
                this.SetupObjects(false);
            }

            if (option == PrepareOption.Exit)
            {
                this.SetupObjects(true);
            }
            
            this.Show();
        }

        /// <summary>
        /// All three objects share one state: true for Exit and false for MoreApp.
        /// </summary>
        private void SetupObjects(bool enabled)
        {
            this.background.SetActive(enabled);
            this.exitButton.SetActive(enabled);
            this.backButton.SetActive(enabled);
        }

        public enum PrepareOption
        {
            Exit,
            MoreApp
        }
    }
}
