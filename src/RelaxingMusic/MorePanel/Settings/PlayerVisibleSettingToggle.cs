/*
 * Ties a toggle to GameSetting's IsPlayerAlwaysVisible flag: loadValue copies the stored flag into
 * the toggle, and onToggle writes each new state back.
 */
namespace RelaxingMusic.MorePanel.Settings
{
    using RelaxingMusic.Utils.Settings;
    using UnityEngine;

    public class PlayerVisibleSettingToggle : ToggleSetting
    {
        protected override void loadValue()
        {
            base.SettingObject.IsActive = GameSetting.Instance.IsPlayerAlwaysVisible;
        }

        protected override void onToggle(bool value)
        {
            GameSetting.Instance.IsPlayerAlwaysVisible = value;
        }
    }
}
