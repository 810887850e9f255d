using UnityEngine.UI;

namespace RelaxingMusic.Utils.ShowHide.Base
{
    /// <summary>
    /// Fades the Texts under this object as well as its sprites and images.
    /// </summary>
    public class AllComponentSH : SpritesImagesSH
    {
        protected override void setAlpha(float value)
        {
            base.setAlpha(value);
            foreach (Text item in GetComponentsInChildren<Text>(true))
            {
                item.color = withAlpha(item.color, value);
            }
        }
    }
}
