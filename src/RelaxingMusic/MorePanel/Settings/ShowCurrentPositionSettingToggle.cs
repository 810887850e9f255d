/*
 * Ties a toggle to GameSetting's ShowCurrentTime flag: loadValue copies the stored flag into the
 * toggle, and onToggle writes each new state back.
 */
namespace RelaxingMusic.MorePanel.Settings
{
    using RelaxingMusic.Utils.Settings;
    using UnityEngine;

    public class ShowCurrentPositionSettingToggle : ToggleSetting
    {
        protected override void loadValue()
        {
            base.SettingObject.IsActive = GameSetting.Instance.ShowCurrentTime;
        }

        protected override void onToggle(bool value)
        {
            GameSetting.Instance.ShowCurrentTime = value;
        }
    }
}
