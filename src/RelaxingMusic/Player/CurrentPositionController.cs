namespace RelaxingMusic.Player
{
    using System;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// Current position controller.
    /// </summary>
    public class CurrentPositionController : MonoBehaviour
    {
        /// <summary>
        /// The text.
        /// </summary>
        private Text text;

        /// <summary>
        /// The bar controller.
        /// </summary>
        private BarController bController;

        /// <summary>
        /// Gets the text.
        /// </summary>
        /// <value>The text.</value>
        private Text Text
        {
            get
            {
                if (text == null)
                {
                    text = this.GetComponent<Text>();
                }

                return text;
            }
        }

        /// <summary>
        /// Gets the bar controller.
        /// </summary>
        /// <value>The bar controller.</value>
        private BarController BController
        {
            get
            {
                if (bController == null)
                {
                    // The bar controller is looked for among the children of this object's parent.
                    bController = transform.parent.GetComponentInChildren<BarController>();
                }

                return bController;
            }
        }

        /// <summary>
        /// Start this instance.
        /// </summary>
        void Start()
        {
            // Register for BarController Change
            BController.OnTimeChanged += OnTimeChanged;

            // Assigning rather than adding replaces any earlier handler on the setting.
            RelaxingMusic.Utils.Settings.GameSetting.Instance.OnShowCurrentTimeSettingChange =

                delegate (bool value) {
                // Immediately hide content when setting is change
                this.GetComponent<RelaxingMusic.Utils.ShowHide.CurrentPositionSH>().HideImmediately();
                    // Deactivating this object also stops Unity from running its further updates
                    // until it is shown again.
                    this.gameObject.SetActive(value);
                };

            // Start applies the current setting once; later changes arrive only through the
            // handler above.
            if (RelaxingMusic.Utils.Settings.GameSetting.Instance.ShowCurrentTime)
            {
                this.gameObject.SetActive(true);
            }
            else
            {
                this.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Called when the time changed.
        /// </summary>
        /// <param name="value">Value.</param>
        void OnTimeChanged(float value)
        {
            // Only the minutes and seconds fields are shown, so hours drop out: 3725 seconds
            // displays as 02:05.
            TimeSpan time = TimeSpan.FromSeconds(value);
            Text.text = string.Format("{0:D2}:{1:D2}", time.Minutes, time.Seconds);
        }
    }
}
