/*
 * Binds a slider to GameSetting's SlideSpeed and shows the value in seconds on a child label named
 * "Value". After each change, it asks the scene's BackgroundBehaviour to refresh its background
 * change time. The label and the BackgroundBehaviour are each found on first use and then cached
 * in their fields.
 */
namespace RelaxingMusic.MorePanel.Settings
{
    using RelaxingMusic.Scene;
    using RelaxingMusic.Utils.Settings;
    using System;
    using UnityEngine;
    using UnityEngine.UI;

    public class SlideSpeedSetting : Setting<UnityEngine.UI.Slider>
    {
        private const int MAX_VALUE = 60;
        private const int MIN_VALUE = 0;
        private UnityEngine.UI.Text textValue;
        private BackgroundBehaviour backgroundBehaviour;

        private BackgroundBehaviour BackgroundBehaviour
        {
            get
            {
                if (this.backgroundBehaviour == null)
                {
                    // FindObjectOfType searches the whole scene, so the result is kept and the
                    // search runs again only while the field is still null.
                    this.backgroundBehaviour = UnityEngine.Object.FindObjectOfType<BackgroundBehaviour>();
                }
                return this.backgroundBehaviour;
            }
        }

        protected override void loadValue()
        {
            base.SettingObject.value = GameSetting.Instance.SlideSpeed;
        }

        public override void onValueChange(UnityEngine.UI.Slider obj)
        {
            // The int cast truncates the slider's float value toward zero; for example, 12.7 is
            // stored as 12 and shown as "12 sec".
            GameSetting.Instance.SlideSpeed = (int) obj.value;
            this.setText((int) obj.value);
            this.BackgroundBehaviour.RefreshChangeBackgroundTime();
        }

        private void setText(int value)
        {
            this.TextValue.text = string.Format("{0} sec", value.ToString());
        }

        private UnityEngine.UI.Text TextValue
        {
            get
            {
                if (this.textValue == null)
                {
                    this.textValue = base.transform.FindChild("Value").GetComponent<UnityEngine.UI.Text>();
                }
                return this.textValue;
            }
        }
    }
}
