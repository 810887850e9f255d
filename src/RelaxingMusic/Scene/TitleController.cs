/*
 * Shows the song title on the main panel and follows the title setting. SongName reads and writes
 * the child Text, which is found on first use, and skips writing a value that is already there.
 * Start sets the object's visibility from the setting and installs a change handler. The handler
 * toggles the object and calls HideImmediately on its TitleSH.
 */
namespace RelaxingMusic.Scene
{
    using RelaxingMusic.Utils.Settings;
    using RelaxingMusic.Utils.ShowHide;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// Kontroler tytułu na głównym panelu.
    /// </summary>
    public class TitleController : MonoBehaviour
    {
        public Font NiceFont;
        public Font StandardFont;

        private Text text = null;

        public string SongName
        {
            get
            {
                return this.Text.text;
            }
            set
            {
                // Writes only when the value differs, so setting the same song name again does not
                // touch the Text.
                if (this.Text.text != value)
                {
                    this.Text.text = value;
                }
            }
        }

        private Text Text
        {
            get
            {
                if (this.text == null)
                {
                    this.text = this.transform.FindChild("Text").GetComponent<Text>();
                }

                return this.text;
            }
        }

        private void Start()
        {
            // Uses plain assignment, so this replaces any handler already held in
            // OnTitleSettingChange rather than adding to it.
            GameSetting.Instance.OnTitleSettingChange = (value) => 
            {
                this.gameObject.SetActive(value.IsActive);
                this.GetComponent<TitleSH>().HideImmediately();
            };

            // The handler above is installed first and stays in GameSetting, so later setting
            // changes still reach it.
            this.gameObject.SetActive(GameSetting.Instance.TitleSetting.IsActive);
        }
    }
}
