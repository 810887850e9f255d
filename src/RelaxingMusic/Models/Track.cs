/*
 * Plain record of one track with settable properties; SoundDataSource stores and reloads these as
 * a Track array.
 */
namespace RelaxingMusic.Models
{
    /// <summary>
    /// Zawiera informację o utworze.
    /// </summary>
    public class Track
    {
        public Track()
        {
        }

        public int Id { get; set; }
        public string Name { get; set; }
        public string FileName { get; set; }

        public bool IsAvailable { get; set; }

        public bool IsAllowed { get; set; }
    }
}
