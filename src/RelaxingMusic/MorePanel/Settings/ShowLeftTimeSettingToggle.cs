/*
 * Ties a toggle to GameSetting's ShowLeftTime flag: loadValue copies the stored flag into the
 * toggle, and onToggle writes each new state back.
 */
namespace RelaxingMusic.MorePanel.Settings
{
    using RelaxingMusic.Utils.Settings;
    using UnityEngine;

    public class ShowLeftTimeSettingToggle : ToggleSetting
    {
        protected override void loadValue()
        {
            base.SettingObject.IsActive = GameSetting.Instance.ShowLeftTime;
        }

        protected override void onToggle(bool value)
        {
            GameSetting.Instance.ShowLeftTime = value;
        }
    }
}
