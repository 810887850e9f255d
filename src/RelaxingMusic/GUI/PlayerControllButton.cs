using RelaxingMusic.Player;
using Torvotor.GUI;

namespace RelaxingMusic.GUI
{
    /// <summary>
    /// A player control; a click goes to the MediaPlayer.
    /// </summary>
    public class PlayerControllButton : GUIButton
    {
        public enum ButtonType
        {
            NEXT,
            PLAY,
            PREVIOUS,
            STOP
        }

        public ButtonType Type;

        protected override void ButtonClick()
        {
            FindObjectOfType<MediaPlayer>().HandleClick(this);
        }
    }
}
