/*
 * Saves the GameSetting instance each time this component is disabled, and skips the save if no
 * instance exists then.
 */
namespace RelaxingMusic.MorePanel.Settings
{
    using RelaxingMusic.Utils.Settings;
    using UnityEngine;

    public class SettingsController : MonoBehaviour
    {
        public SettingsController()
        {
        }

        private void OnDisable()
        {
            if (GameSetting.Instance != null)
            {
                GameSetting.Instance.Save();
            }
        }
    }
}
