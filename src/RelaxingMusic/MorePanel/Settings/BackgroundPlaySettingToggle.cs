/*
 * Binds a toggle to GameSetting's PlayInBackground value and tints its child images to show
 * whether the option is unlocked. Toggling writes the new value back. While enabled, the component
 * listens for the unlocked-changed event: true restores white and false halves the colour. Loading
 * the value always applies the enabled tint.
 */
namespace RelaxingMusic.MorePanel.Settings
{
    using RelaxingMusic.Utils.Settings;
    using UnityEngine;
    using UnityEngine.UI;

    public class BackgroundPlaySettingToggle : ToggleSetting
    {
        protected override void loadValue()
        {
            base.SettingObject.IsActive = GameSetting.Instance.PlayInBackground;
            this.enableButton();
        }

        private void OnChange(bool value)
        {
            if (value)
            {
                this.enableButton();
            }
            else
            {
                this.disableButton();
            }
        }

        protected void OnDisable()
        {
            // Unsubscribing is skipped when no GameSetting instance exists at that point.
            if (GameSetting.Instance != null)
            {
                GameSetting.Instance.OnPlayInBackgroundUnlockedChanged -= this.OnChange;
            }
        }

        protected void OnEnable()
        {
            GameSetting.Instance.OnPlayInBackgroundUnlockedChanged += this.OnChange;
        }

        protected override void onToggle(bool value)
        {
            GameSetting.Instance.PlayInBackground = value;
        }

        protected void disableButton()
        {
            foreach (Image image in base.GetComponentsInChildren<Image>())
            {
                // Dividing white by 2 halves every channel, alpha included, giving (0.5, 0.5, 0.5,
                // 0.5), so images turn grey and half transparent.
                image.color = Color.white / 2f;
            }
        }

        protected void enableButton()
        {
            foreach (Image image in base.GetComponentsInChildren<Image>())
            {
                image.color = Color.white;
            }
        }
    }
}
