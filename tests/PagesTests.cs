/*
 * Drives the More panel's pages through AppScene command strings (tap, wait, set) and checks two
 * things: what the widgets show, and the state behind them in GameSetting, MusicPlayer and
 * MediaPlayer.DataSource. Each test starts with AppScene.Load and keeps the string it returns,
 * later handing it to AppScene.Restart or Host.Reset so stored values can be checked after a
 * restart. Open taps the More button and then a named page button, waiting 1.5 s after each tap.
 */
using RelaxingMusic.Models;
using RelaxingMusic.MorePanel.Settings;
using RelaxingMusic.Player;
using RelaxingMusic.Utils.Settings;
using Torvotor.Utils.Player;
using UnityEngine;
using Xunit;

namespace RelaxingMusic.Tests
{
    public class PagesTests
    {
        private const string SETTINGS = "GUI/MorePanel/Settings/";
        /// <summary>
        /// Each playlist row is a child named by its index, so ROWS + "0/Toggle" is the first row's
        /// toggle and ROWS + "7/Text" the eighth row's label.
        /// </summary>
        private const string ROWS = "GUI/MorePanel/Playlist/Canvas/Scroll View/Viewport/Content/";

        private static void Open(string button)
        {
            AppScene.Run("tap GUI/MoreButton", "wait 1.5", "tap GUI/MorePanel/Buttons/" + button, "wait 1.5");
        }

        [Fact]
        public void SettingsChangeTheAppAreSavedWhenThePageClosesAndLoadAtTheNextStart()
        {
            string prefs = AppScene.Load();
            Open("Settings");
            Assert.Equal("100 %", AppScene.Text(SETTINGS + "Volume/Value"));
            Assert.Equal("7 sec", AppScene.Text(SETTINGS + "SlideSpeed/Value"));

            // Cleared so the SETTING_CLICK lines matched below can only come from this test's own
            // changes.
            Host.Log.Clear();
            AppScene.Run("set " + SETTINGS + "Volume/Slider 40", "set " + SETTINGS + "SlideSpeed/Slider 12");
            foreach (string toggle in new[] { "PlayInBackground", "PlayerVisible", "TitleVisible", "ShowLeftTime", "ShowCurrentPosition", "ShowTitle" })
            {
                AppScene.Run("tap " + SETTINGS + toggle + "/Toggle", "wait 0.2");
                // The log line is matched by the runtime type name of the ToggleSetting component
                // on that row, so each toggle must log its own type name.
                string type = AppScene.Find(SETTINGS + toggle).GetComponent<ToggleSetting>().GetType().ToString();
                Assert.Contains(Host.Log, (line) => line.Contains("SETTING_CLICK") && line.Contains(type));
            }
            Assert.Equal("40 %", AppScene.Text(SETTINGS + "Volume/Value"));
            // The slider's 40 reaches the AudioSource as 40 / 100 = 0.4, compared to three decimal
            // places.
            Assert.Equal(0.4f, MusicPlayer.Instance.GetComponent<AudioSource>().volume, 3);
            Assert.Equal("12 sec", AppScene.Text(SETTINGS + "SlideSpeed/Value"));
            // Each tap flipped its setting: the first three now read true, while the last three
            // deactivate the left time label, the current position and the title.
            Assert.True(MusicPlayer.Instance.IsPlayingInBackgroundAllowed);
            Assert.False(AppScene.Find("GUI/LeftTime/LeftTimeLabel").activeSelf);
            Assert.False(AppScene.Find("GUI/Player/Canvas/CurrentPosition").activeSelf);
            Assert.False(AppScene.Find("GUI/Player/Title").activeSelf);

            // Closing the panel with the More button comes before the restart, which reads the
            // values back; the title object stays hidden after it.
            AppScene.Run("tap GUI/MoreButton", "wait 1.5");
            AppScene.Restart(prefs);
            GameSetting setting = GameSetting.Instance;
            // The expected values line up with the properties: volume 40, slide speed 12, the
            // three switched-on toggles, then the three switched-off ones.
            Assert.Equal(new object[] { 40f, 12, true, true, true, false, false, false },
                new object[] { setting.Volume, setting.SlideSpeed, setting.PlayInBackground, setting.IsPlayerAlwaysVisible, setting.IsTitleAlwaysVisible, setting.ShowLeftTime, setting.ShowCurrentTime, setting.TitleSetting.IsActive });
            Assert.False(AppScene.Find("GUI/Player/Title").activeSelf);

            // A GameSetting that the scene holds loads the stored settings and saves them when it goes.
            Host.Shutdown();
            Host.Reset(prefs);
            // After the shutdown the quitting flag is set back to false before a GameSetting is
            // added by hand, and its Instance reports the stored volume of 40.
            AppScene.SetStatic(typeof(GameSetting), "applicationIsQuitting", false);
            GameSetting placed = new GameObject("GameSetting").AddComponent<GameSetting>();
            Assert.Equal(40f, GameSetting.Instance.Volume);
            placed.Volume = 50f;
            // Destroying the placed object is the only step between setting 50 and reloading, so a
            // reload that sees 50 shows the value was saved when the object went.
            Object.Destroy(placed.gameObject);
            AppScene.Load(prefs);
            Assert.Equal(50f, GameSetting.Instance.Volume);
        }

        [Fact]
        public void PlaylistRowsTurnTracksOffAndOnButNotTheLastOneOffNorAnUnavailableOneOn()
        {
            string prefs = AppScene.Load();
            Open("SongList");
            // Eight rows are listed though only seven paths play at start; the eighth row,
            // piano_H, is the unavailable track.
            Assert.Equal(8, AppScene.Find(ROWS.TrimEnd('/')).transform.childCount);
            Assert.Equal("piano_H", AppScene.Text(ROWS + "7/Text"));

            // Turning off row 0 drops piano_A from the play list, so the next play starts on
            // piano_B.
            AppScene.Run("tap " + ROWS + "0/Toggle", "wait 0.2");
            Assert.Equal("toggle_off", AppScene.Sprite(ROWS + "0/Toggle"));
            Assert.DoesNotContain("Sounds/piano_A.mp3", MediaPlayer.DataSource.AudioPathsToList);
            AppScene.Run("tap GUI/MoreButton", "wait 1.5", "tap GUI/Player/PlayPause", "wait 0.2");
            Assert.Equal("piano_B", AppScene.Text("GUI/Player/Title/Text"));

            AppScene.Run("tap GUI/MoreButton", "wait 1.5", "tap GUI/MorePanel/Buttons/SongList", "wait 1.5");
            // Rows 1 to 5 turn off; turning off row 6, piano_G, would leave no track, so that tap
            // is refused and the row stays on.
            for (int row = 1; row < 7; row++)
            {
                AppScene.Run("tap " + ROWS + row + "/Toggle", "wait 0.2");
            }
            Assert.Equal("toggle_on", AppScene.Sprite(ROWS + "6/Toggle"));
            Assert.Equal(new[] { "Sounds/piano_G.mp3" }, MediaPlayer.DataSource.AudioPathsToList);
            // ChangeTrack to a disallowed track returns false. Track ids run one above the row
            // index, so row 6 is Id 7.
            Assert.False(MediaPlayer.DataSource.ChangeTrack(new Track { Id = 7, Name = "piano_G", FileName = "Sounds/piano_G.mp3", IsAvailable = true, IsAllowed = false }));

            // Row 7 holds the unavailable track, Id 8, and its tap cannot turn it on.
            AppScene.Run("tap " + ROWS + "7/Toggle", "wait 0.2");
            Assert.Equal("toggle_off", AppScene.Sprite(ROWS + "7/Toggle"));
            Assert.False(MediaPlayer.DataSource.GetTrack(8).IsAllowed);

            // Row 0 is turned back on before the restart, and both A and G come back from storage
            // in list order.
            AppScene.Run("tap " + ROWS + "0/Toggle", "wait 0.2");
            AppScene.Restart(prefs);
            Assert.Equal(new[] { "Sounds/piano_A.mp3", "Sounds/piano_G.mp3" }, MediaPlayer.DataSource.AudioPathsToList);
        }

        [Fact]
        public void TheSleepTimerCountsDownOnItsLabelsAndStopsTheMusic()
        {
            AppScene.Load();
            // The default timer is 90 minutes in milliseconds (5,400,000), which the fields show
            // as hours 1 and minutes 30.
            Assert.Equal(90 * 60000, GameSetting.Instance.Timer);
            Open("Settings");
            Assert.Equal(new[] { "1", "30" }, new[] { AppScene.Get<UnityEngine.UI.InputField>(SETTINGS + "Timer/TimerObject/Hours").text, AppScene.Get<UnityEngine.UI.InputField>(SETTINGS + "Timer/TimerObject/Minutes").text });

            // Minutes above 59 are held at 59. A single digit is padded to two, and 0 h 2 min is
            // stored as 2 × 60000 = 120000 ms.
            AppScene.Run("set " + SETTINGS + "Timer/TimerObject/Hours 0", "set " + SETTINGS + "Timer/TimerObject/Minutes 75");
            Assert.Equal("59", AppScene.Get<UnityEngine.UI.InputField>(SETTINGS + "Timer/TimerObject/Minutes").text);
            AppScene.Run("set " + SETTINGS + "Timer/TimerObject/Minutes 2");
            Assert.Equal("02", AppScene.Get<UnityEngine.UI.InputField>(SETTINGS + "Timer/TimerObject/Minutes").text);
            Assert.Equal(2 * 60000, GameSetting.Instance.Timer);
            UnityEngine.UI.InputField hours = AppScene.Get<UnityEngine.UI.InputField>(SETTINGS + "Timer/TimerObject/Hours");
            // Calling onEndEdit by hand runs the handler that finishing an edit would run, and an
            // empty hours field comes back as 00.
            hours.text = string.Empty;
            hours.onEndEdit.Invoke(hours.text);
            Assert.Equal("00", hours.text);

            // The timer toggle is switched on before play starts. With 1.5 s gone from two minutes
            // the label still reads 00:02, so it shows hours and minutes and counts a partial
            // minute as a whole one.
            AppScene.Run("tap " + SETTINGS + "Timer/Toggle", "tap GUI/MoreButton", "wait 1.5", "tap GUI/Player/PlayPause", "wait 1.5");
            Assert.Equal("00:02", AppScene.Text("GUI/LeftTime/LeftTimeLabel/Canvas/Time"));
            Assert.False(AppScene.Find("GUI/LeftTime/LeftTimeLabel/Infinity").activeSelf);
            // At 61.5 s one partial minute remains, so the label reads 00:01 and the music still
            // plays.
            AppScene.Run("wait 60");
            Assert.Equal("00:01", AppScene.Text("GUI/LeftTime/LeftTimeLabel/Canvas/Time"));
            Assert.True(MusicPlayer.Instance.GetComponent<AudioSource>().isPlaying);

            // Once the timer runs out, playback stops, the infinity mark replaces the time and the
            // button goes back to play.
            AppScene.Run("wait 60");
            Assert.False(MusicPlayer.Instance.GetComponent<AudioSource>().isPlaying);
            Assert.True(AppScene.Find("GUI/LeftTime/LeftTimeLabel/Infinity").activeSelf);
            Assert.False(AppScene.Find("GUI/LeftTime/LeftTimeLabel/Canvas/Time").activeSelf);
            Assert.Equal("play", AppScene.Sprite("GUI/Player/PlayPause"));
        }
    }
}
