using RelaxingMusic.Utils.ShowHide.Base;

namespace RelaxingMusic.Utils.ShowHide
{
    /// <summary>
    /// Fades a menu page button.
    /// </summary>
    public class MoreButtonSH : SpritesImagesSH
    {
    }
}
