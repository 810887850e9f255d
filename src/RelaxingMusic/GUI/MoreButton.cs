using RelaxingMusic.MorePanel;
using Torvotor.GUI;

namespace RelaxingMusic.GUI
{
    /// <summary>
    /// Menu button: the main one opens and closes the menu, the others open its pages.
    /// </summary>
    public class MoreButton : GUIButton
    {
        public enum ButtonType
        {
            MAIN_MENU,
            SETTITNGS,
            PLAYLIST,
            MORE_APPS,
            ABOUT
        }

        public ButtonType Type;

        /// <summary>
        /// Clicks the button from code, as the back key does.
        /// </summary>
        public void CallClick()
        {
            ButtonClick();
        }

        protected override void ButtonClick()
        {
            // The menu object may be inactive, where FindObjectOfType does not look, so it is
            // reached through the GUI root.
            GetComponentInParent<GUIBehaviour>().GetComponentInChildren<MorePanelController>(true).HandleClick(this);
        }
    }
}
