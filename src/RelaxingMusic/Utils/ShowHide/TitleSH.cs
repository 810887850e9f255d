/*
 * Hides the title through the AllComponentSH base, but refuses an automatic hide while
 * IsTitleAlwaysVisible is on; explicit hides still pass.
 */
using RelaxingMusic.Utils.ShowHide.Base;
using RelaxingMusic.Utils.Settings;

namespace RelaxingMusic.Utils.ShowHide
{
    /// <summary>
    /// Класс для показа/скрытия заголовка.
    /// </summary>
    public class TitleSH : AllComponentSH
    {
        protected override bool checkHideCondition(bool autoHide)
        {
            if (autoHide && GameSetting.Instance.IsTitleAlwaysVisible)
                return false;

            return true;
        }
    }
}
