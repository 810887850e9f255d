namespace Torvotor.Utils.Player.Helper
{
    /// <summary>
    /// The sleep timer's state as the service reports it.
    /// </summary>
    public class TimerStatus
    {
        public bool IsActive { get; set; }

        /// <summary>
        /// Milliseconds until the timer stops the music.
        /// </summary>
        public long TimeUntilEnd { get; set; }
    }
}
