namespace Torvotor.Utils.Player.Helper
{
    /// <summary>
    /// The player's state as the service reports it; times in milliseconds.
    /// </summary>
    public class PlayerInfo
    {
        public bool IsPlaying { get; set; }

        /// <summary>
        /// The song's file name as it was given to SetSongs.
        /// </summary>
        public string SongName { get; set; }

        public int CurrentPosition { get; set; }

        public int Duration { get; set; }
    }
}
