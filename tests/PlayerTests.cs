/*
 * Checks MusicPlayer and its on-screen controls from a freshly loaded scene: what the first start
 * stores and shows, the play, pause, skip and stop controls, controls that hide during play,
 * moving on at a song's end, and pausing when the app goes to the background. Source looks up the
 * AudioSource on the MusicPlayer singleton on every read, so it follows whatever scene the latest
 * Load built.
 */
using RelaxingMusic.Player;
using Torvotor.Utils.Player;
using UnityEngine;
using Xunit;

namespace RelaxingMusic.Tests
{
    public class PlayerTests
    {
        private const string PLAY = "GUI/Player/PlayPause";
        private const string TITLE = "GUI/Player/Title/Text";
        private const string POSITION = "GUI/Player/Canvas/CurrentPosition";

        private static AudioSource Source
        {
            get { return MusicPlayer.Instance.GetComponent<AudioSource>(); }
        }

        [Fact]
        public void StartSeedsTheTrackListAndFillsThePlayer()
        {
            AppScene.Load();

            // A first start writes both the track list and the settings to PlayerPrefs. Seven of
            // the eight tracks are playable, and piano_A comes first.
            Assert.True(PlayerPrefs.HasKey("TracksKey"));
            Assert.True(PlayerPrefs.HasKey("Settings_v1"));
            Assert.Equal(7, MediaPlayer.DataSource.AudioPathsToList.Count);
            Assert.Equal("piano_A", AppScene.Text(TITLE));
            Assert.Equal("00:00", AppScene.Text(POSITION));
            Assert.Equal("play", AppScene.Sprite(PLAY));
            Assert.True(AppScene.Find("GUI/LeftTime/LeftTimeLabel/Infinity").activeSelf);
        }

        [Fact]
        public void ControlsPlayPauseSkipAndStop()
        {
            AppScene.Load();
            // IsPlayerAlwaysVisible stops the controls from hiding during play, so the later taps
            // reach the buttons; 2.1 s of play shows 00:02.
            AppScene.Run("setting IsPlayerAlwaysVisible true", "tap " + PLAY, "wait 2.1");
            Assert.True(Source.isPlaying);
            Assert.Equal("pause", AppScene.Sprite(PLAY));
            Assert.Equal("00:02", AppScene.Text(POSITION));

            AppScene.Run("tap " + PLAY, "wait 1");
            Assert.False(Source.isPlaying);
            Assert.Equal("play", AppScene.Sprite(PLAY));
            Assert.Equal("00:02", AppScene.Text(POSITION));

            AppScene.Run("tap GUI/Player/Next", "wait 0.2");
            Assert.Equal("piano_B", AppScene.Text(TITLE));
            // From piano_B, the first Previous tap goes to piano_A and the second wraps to the
            // last playable track, piano_G.
            AppScene.Run("tap GUI/Player/Previous", "tap GUI/Player/Previous", "wait 0.2");
            Assert.Equal("piano_G", AppScene.Text(TITLE));

            // With piano_G current, SkipSong(0.5f) is expected to put playback at 15 s; precision
            // 0 compares the values after rounding to whole numbers.
            Object.FindObjectOfType<MediaPlayer>().SkipSong(0.5f);
            AppScene.Run("wait 0.2");
            Assert.Equal(15f, Source.time, 0);

            AppScene.Run("tap GUI/Player/Stop", "wait 0.2");
            Assert.False(Source.isPlaying);
            Assert.Equal("00:00", AppScene.Text(POSITION));
            Assert.Equal("play", AppScene.Sprite(PLAY));
        }

        [Fact]
        public void PlayingHidesTheControlsUntilTheBackgroundIsTapped()
        {
            AppScene.Load();
            AppScene.Run("tap " + PLAY, "wait 1");
            Assert.Equal(0f, AppScene.Get<SpriteRenderer>(PLAY).color.a);
            Assert.False(AppScene.Get<BoxCollider2D>(PLAY).enabled);

            // The hidden button takes no touch: the tap lands on the background.
            AppScene.Run("tap " + PLAY, "wait 1");
            Assert.True(Source.isPlaying);
            Assert.Equal(1f, AppScene.Get<SpriteRenderer>(PLAY).color.a);
            Assert.True(AppScene.Get<BoxCollider2D>(PLAY).enabled);
        }

        [Fact]
        public void ASongThatEndsGoesOnToTheNext()
        {
            AppScene.Load();
            // Within 4.5 s of play piano_A has ended and piano_B is playing.
            AppScene.Run("tap " + PLAY, "wait 4.5");
            Assert.Equal("piano_B", AppScene.Text(TITLE));
            Assert.True(Source.isPlaying);
        }

        [Fact]
        public void TheBackgroundPausesTheMusicUnlessPlayingThereIsAllowed()
        {
            AppScene.Load();
            // Without PlayInBackground, pausing the app stops the music, and it stays stopped
            // after resume.
            AppScene.Run("tap " + PLAY, "wait 0.5", "pause", "wait 1", "resume", "wait 0.2");
            Assert.False(Source.isPlaying);
            Assert.Equal("play", AppScene.Sprite(PLAY));

            // The background tap brings back the controls that the earlier play hid, so the play
            // button can be tapped again.
            AppScene.Run("setting PlayInBackground true", "tap Background", "wait 0.5", "tap " + PLAY, "wait 0.5", "pause", "wait 1");
            Assert.True(Source.isPlaying);
        }
    }
}
