/*
 * Ties a toggle to the IsActive flag of GameSetting's TitleSetting. Toggling writes the flag and
 * then raises OnTitleSettingChange with the whole TitleSetting so listeners can react. loadValue
 * also records the loaded state in areFontTogglesActive.
 */
namespace RelaxingMusic.MorePanel.Settings
{
    using RelaxingMusic.Utils.Settings;
    using UnityEngine;

    public class ShowTitleSettingToggle : ToggleSetting
    {
        private bool areFontTogglesActive;

        protected override void loadValue()
        {
            base.SettingObject.IsActive = GameSetting.Instance.TitleSetting.IsActive;
            this.areFontTogglesActive = base.SettingObject.IsActive;
        }

        protected override void onToggle(bool value)
        {
            GameSetting.Instance.TitleSetting.IsActive = value;
            this.CallFontChangeEvent();
        }

        protected override void Start()
        {
            base.Start();
        }

        private void CallFontChangeEvent()
        {
            // Invoking a delegate with no subscribers would throw a NullReferenceException, so the
            // event is raised only when it is non-null.
            if (GameSetting.Instance.OnTitleSettingChange != null)
            {
                GameSetting.Instance.OnTitleSettingChange(GameSetting.Instance.TitleSetting);
            }
        }

        private enum Font
        {
            Standard,
            Nice
        }
    }
}
