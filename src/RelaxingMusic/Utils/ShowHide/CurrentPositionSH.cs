using RelaxingMusic.Utils.ShowHide.Base;
using RelaxingMusic.Utils.Settings;

namespace RelaxingMusic.Utils.ShowHide
{
    /// <summary>
    /// Fades the player's position label; it stays with the player when that is always visible.
    /// </summary>
    public class CurrentPositionSH : AllComponentSH
    {
        protected override bool checkHideCondition(bool autoHide)
        {
            return !(autoHide && GameSetting.Instance.IsPlayerAlwaysVisible);
        }
    }
}
