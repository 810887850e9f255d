/*
 * Toggle that reads GameSetting.IsTitleAlwaysVisible into its button when loading and writes the
 * flag back whenever the user toggles it.
 */
using RelaxingMusic.Utils.Settings;
using UnityEngine;

namespace RelaxingMusic.MorePanel.Settings
{
    public class TitleVisibleSettingToggle : ToggleSetting
    {
        protected override void onToggle(bool value)
        {
            GameSetting.Instance.IsTitleAlwaysVisible = value;
        }

        protected override void loadValue()
        {
            SettingObject.IsActive = GameSetting.Instance.IsTitleAlwaysVisible;
        }
    }
}
