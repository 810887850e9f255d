/*
 * Tests of the menu behind GUI/MoreButton. Each test starts a fresh scene through AppScene.Load
 * and sends tap, back, wait and setting commands. It then checks which objects are active, where
 * the page buttons sit, sprite alpha, the Background collider, Host.Log lines and
 * Host.QuitRequested. The 1.5-second waits let each menu or page change finish before anything is
 * checked.
 */
using RelaxingMusic.MorePanel;
using RelaxingMusic.Player;
using RelaxingMusic.Utils.Settings;
using Torvotor.Utils.Player;
using UnityEngine;
using Xunit;

namespace RelaxingMusic.Tests
{
    public class MenuTests
    {
        private const string MENU = "GUI/MorePanel";
        private const string BUTTONS = "GUI/MorePanel/Buttons/";

        /// <summary>
        /// World x of the object at a scene path, used to compare button positions.
        /// </summary>
        private static float X(string path)
        {
            return AppScene.Find(path).transform.position.x;
        }

        [Fact]
        public void TheMenuButtonOpensTheMenuAPageButtonItsPageAndTheMenuButtonClosesIt()
        {
            AppScene.Load();
            AppScene.Run("tap GUI/MoreButton", "wait 1.5");
            Assert.True(AppScene.Find(MENU).activeSelf);
            Assert.Equal(0.8f, AppScene.Get<SpriteRenderer>(MENU + "/Background").color.a, 2);
            // The four page buttons sit 2.5 apart, symmetric about x = 0.
            Assert.Equal(new[] { -3.75f, -1.25f, 1.25f, 3.75f }, new[] { X(BUTTONS + "SongList"), X(BUTTONS + "Settings"), X(BUTTONS + "MoreApps"), X(BUTTONS + "About") });
            Assert.Equal(0f, AppScene.Get<SpriteRenderer>("GUI/Player/PlayPause").color.a);
            // The scene's Background collider is off while the menu is open; the last checks of
            // this test see it back on, with the play button's alpha at 1.
            Assert.False(AppScene.Get<BoxCollider2D>("Background").enabled);

            AppScene.Run("tap " + BUTTONS + "About", "wait 1.5");
            Assert.True(AppScene.Find(MENU + "/About").activeSelf);
            // The tapped page's button ends at the menu button's x, compared to three decimal
            // places.
            Assert.Equal(X("GUI/MoreButton"), X(BUTTONS + "About"), 3);
            Assert.Equal(MorePanelController.PanelState.About, AppScene.Get<MorePanelController>(MENU).State);

            AppScene.Run("tap " + BUTTONS + "MoreApps", "wait 1.5");
            Assert.False(AppScene.Find(MENU + "/About").activeSelf);
            Assert.True(AppScene.Find("MoreApp/MoreApps").activeSelf);

            AppScene.Run("tap GUI/MoreButton", "wait 1.5");
            Assert.False(AppScene.Find(MENU).activeSelf);
            Assert.False(AppScene.Find("MoreApp/MoreApps").activeSelf);
            Assert.Equal(1f, AppScene.Get<SpriteRenderer>("GUI/Player/PlayPause").color.a);
            Assert.True(AppScene.Get<BoxCollider2D>("Background").enabled);
        }

        [Fact]
        public void SettingsOpenAfterALoadedFullScreenAdClosesAndTheMusicPlaysOn()
        {
            AppScene.Load();
            // The scene's ad manager has loaded the ads by now.
            AppScene.Run("tap GUI/Player/PlayPause", "tap GUI/MoreButton", "wait 1.5");
            // The log is emptied here so the check below sees only what the Settings tap led to.
            Host.Log.Clear();

            AppScene.Run("tap " + BUTTONS + "Settings");
            // Right after the tap the page is still closed; it appears only after the wait, once
            // the full-screen ad has closed.
            Assert.False(AppScene.Find(MENU + "/Settings").activeSelf);
            AppScene.Run("wait 1.5");
            Assert.Contains(Host.Log, (line) => line.Contains("closed"));
            Assert.True(AppScene.Find(MENU + "/Settings").activeSelf);
            Assert.False(AppScene.Find(MENU + "/About").activeSelf);
            Assert.True(MusicPlayer.Instance.GetComponent<AudioSource>().isPlaying);
            // The music keeps playing through the ad, and AutoResume stays false.
            Assert.False(Object.FindObjectOfType<MediaPlayer>().AutoResume);
        }

        [Fact]
        public void BackOpensTheExitPanelThenQuitsAndClosesTheMenu()
        {
            AppScene.Load();
            // With no menu open, back shows the exit panel without quitting; a second back sets
            // Host.QuitRequested.
            AppScene.Run("back", "wait 0.2");
            Assert.True(AppScene.Find("MoreApp/MoreApps").activeSelf);
            Assert.True(AppScene.Find("MoreApp/MoreApps/ExitButton").activeSelf);
            Assert.False(Host.QuitRequested);
            AppScene.Run("back");
            Assert.True(Host.QuitRequested);

            AppScene.Load();
            // Second case: with the menu open, back closes the menu instead of quitting.
            AppScene.Run("tap GUI/MoreButton", "wait 1.5", "back", "wait 1.5");
            Assert.False(AppScene.Find(MENU).activeSelf);
            Assert.False(Host.QuitRequested);
        }

        [Fact]
        public void ALoadedBannerLowersThePanelsUntilAdsAreTurnedOff()
        {
            AppScene.Load();
            Assert.Contains(Host.Log, (line) => line.EndsWith("loaded and shown at Top"));
            // The banner backdrop sits under the main camera as a clone, so it is reached from the
            // camera's transform.
            GameObject backdrop = Camera.main.transform.Find("BannerBackground(Clone)/Background").gameObject;
            Assert.True(backdrop.activeSelf);
            AppScene.Run("tap GUI/MoreButton", "wait 1.5", "tap " + BUTTONS + "SongList", "wait 1.5");
            // The expected offsetMax.y works out as -(95 × 600 / 1080) ≈ -52.778, checked to three
            // decimals.
            RectTransform title = AppScene.Get<RectTransform>(MENU + "/Playlist/Canvas/Title");
            // A 50 dp banner at 320 dpi is 100 px high on a 1080 px screen.
            Assert.Equal(-(100f - 5f) * 600f / 1080f, title.offsetMax.y, 3);

            AppScene.Run("setting AreAds false");
            // With ads off, the title's offset is exactly 0 again and the backdrop is hidden.
            Assert.Equal(0f, title.offsetMax.y);
            Assert.False(backdrop.activeSelf);

            // A page opened with ads off has no offsets to restore: ads turned off again, or while
            // a banner is loading, report no banner going away.
            AppScene.Run("tap " + BUTTONS + "About", "wait 1.5", "setting AreAds false");
            // Ads go on and then off in one step with no wait between, which covers a banner that
            // is still loading; after the wait the backdrop must still be hidden.
            GameSetting.Instance.AreAds = true;
            GameSetting.Instance.AreAds = false;
            AppScene.Run("wait 0.2");
            Assert.False(backdrop.activeSelf);
        }
    }
}
