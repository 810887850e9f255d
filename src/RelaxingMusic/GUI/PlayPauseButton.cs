using UnityEngine;

namespace RelaxingMusic.GUI
{
    /// <summary>
    /// The PLAY control; it shows the play sign while stopped or paused and the pause sign while
    /// playing.
    /// </summary>
    public class PlayPauseButton : PlayerControllButton
    {
        public Sprite PlaySprite;
        public Sprite PauseSprite;

        public void ShowPlay()
        {
            sRenderer.sprite = PlaySprite;
        }

        public void ShowPause()
        {
            sRenderer.sprite = PauseSprite;
        }
    }
}
