/*
 * Volume slider setting: loading copies GameSetting.Volume into the slider, and each change writes
 * the slider value back and updates the text of the "Value" child, which is found once and cached.
 */
using RelaxingMusic.Utils.Settings;
using UnityEngine;
using UnityEngine.UI;

namespace RelaxingMusic.MorePanel.Settings
{
    public class VolumeSetting : Setting<Slider>
    {
        private Text textValue;
        private Text TextValue
        {
            get
            {
                if (textValue == null)
                {
                    textValue = transform.FindChild("Value").GetComponent<Text>();
                }
                return textValue;
            }
        }

        protected override void loadValue()
        {
            SettingObject.value = GameSetting.Instance.Volume;
        }

        public override void onValueChange(Slider obj)
        {
            GameSetting.Instance.Volume = obj.value;
            setText((int)obj.value);
        }

        private void setText(int value)
        {
            // The value is truncated before display, so 42.7 shows as "42 %".
            TextValue.text = value.ToString() + " %";
        }
    }
}
