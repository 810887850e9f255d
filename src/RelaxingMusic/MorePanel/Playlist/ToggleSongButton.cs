/*
 * Passes toggle changes on a playlist song row to the parent SongRowController, or forces the
 * toggle back off when the song is not available. The handler is attached in OnEnable after the
 * base setup and detached in OnDisable before the base teardown, and Start looks up the controller
 * once from the parent hierarchy.
 */
namespace RelaxingMusic.MorePanel.Playlist
{
    using RelaxingMusic.GUI;
    using UnityEngine;

    public class ToggleSongButton : ToggleButton
    {
        private bool isAvailable;
        private SongRowController songRowController;

        public bool IsAvailable
        {
            get
            {
                return this.isAvailable;
            }
            set
            {
                this.isAvailable = value;
            }
        }

        protected override void OnDisable()
        {
            base.OnToggle -= this.OnToggleSong;
            base.OnDisable();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            base.OnToggle += this.OnToggleSong;
        }

        private void OnToggleSong(bool value)
        {
            if (this.IsAvailable)
            {
                this.songRowController.OnSongToggle(value);
            }
            else
            {
                // An unavailable song never reaches the row controller; the toggle is just reset
                // to inactive.
                base.IsActive = false;
            }
        }

        private void Start()
        {
            this.songRowController = base.GetComponentInParent<SongRowController>();
        }
    }
}
