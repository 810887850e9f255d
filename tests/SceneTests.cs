/*
 * Checks behaviour across the whole scene: the background slideshow's timing, the About page's
 * store link, sign-up through a local newsletter server, themes and the blinking ghost, how
 * GUIButton treats presses, releases and drags, FontToggle's report of itself, and
 * GameObjectTools' child search. Most tests advance time with "wait" commands and read sprite
 * names. The pointer tests feed down, move and up events through Host at a screen point that
 * Example.Program.ScreenPoint gives for an object.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using RelaxingMusic.Models;
using RelaxingMusic.Utils.Settings;
using Torvotor.GUI;
using Torvotor.Newsletter;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace RelaxingMusic.Tests
{
    public class SceneTests
    {
        /// <summary>
        /// The background's sprite, each time it changes, over that many seconds.
        /// </summary>
        private static List<string> Slides(float seconds)
        {
            List<string> slides = new List<string>();
            // Takes about ten samples a second and records a sprite only when it differs from the
            // last one recorded. The list therefore holds each change once, in order, and a sprite
            // that comes back later is recorded again.
            for (float t = 0; t < seconds; t += 0.1f)
            {
                AppScene.Run("wait 0.1");
                string sprite = AppScene.Sprite("Background");
                if (slides.Count == 0 || slides[slides.Count - 1] != sprite)
                {
                    slides.Add(sprite);
                }
            }
            return slides;
        }

        [Fact]
        public void TheSlideshowShowsEachBackgroundsTwoSpritesInTurnAndWraps()
        {
            AppScene.Load();
            // At the default seven-second slide speed, no change falls inside 6.5 s.
            Assert.Equal(new[] { "background_1_first" }, Slides(6.5f));
            AppScene.Run("setting SlideSpeed 1");
            // At one second a slide, the 14 s run must match this sequence exactly, ending with a
            // wrap back to background_1_first.
            Assert.Equal(new[] { "background_1_first", "background_2_first", "background_2_second", "background_3_first", "background_3_second", "background_1_first" }, Slides(14f));
        }

        [Fact]
        public void ANewSlideSpeedTakesHoldAfterTheFirstSlide()
        {
            AppScene.Load();
            AppScene.Run("setting SlideSpeed 1");
            Assert.Equal(new[] { "background_1_first", "background_2_first" }, Slides(3f));
            AppScene.Run("setting SlideSpeed 0");
            // After SlideSpeed 0, the sprite stays on background_2_first for the next six seconds.
            Assert.Equal(new[] { "background_2_first" }, Slides(6f));
        }

        [Fact]
        public void RateUsOpensTheAppsOwnStorePage()
        {
            AppScene.Load();
            AppScene.Run("tap GUI/MoreButton", "wait 1.5", "tap GUI/MorePanel/Buttons/About", "wait 1.5", "tap GUI/MorePanel/About/RateUs");
            // The last opened URL must be the store link for this app's own App value, and a value
            // outside the enum maps to an empty string.
            Assert.Equal(MoreApps.AppToString(MoreApps.App.RomanticPiano), Host.OpenedUrls[Host.OpenedUrls.Count - 1]);
            Assert.EndsWith("id=pl.torvotor.lion", MoreApps.AppToString(MoreApps.App.Lion));
            Assert.Equal(string.Empty, MoreApps.AppToString((MoreApps.App)99));
        }

        [Fact]
        public void TheNewsletterServerKeepsTheAddressSignedUp()
        {
            // The temp file receives the sign-ups. The current proxy is saved so it can be put
            // back once the server is disposed.
            string file = Path.GetTempFileName();
            IWebProxy proxy = WebRequest.DefaultWebProxy;
            using (NewsletterServer server = new NewsletterServer(0, file))
            {
                server.Start();
                // The server is built with port 0 and its Port is read after Start. Pointing the
                // default web proxy at that port sends the app's sign-up request to this server.
                WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + server.Port);
                AppScene.Load();
                AppScene.Run("mail someone@example.org");
                Assert.Contains("someone@example.org", server.SignUps);
                // Each stored line holds the address and the app's package id, separated by a tab.
                Assert.Contains("someone@example.org\tpl.torvotor.relaxingmusicromanticpiano", File.ReadAllText(file));
                Assert.Contains(Host.Log, (line) => line.StartsWith("Newsletter: "));
            }
            WebRequest.DefaultWebProxy = proxy;
        }

        [Fact]
        public void AThemeChangesTheThemedSpritesAndImagesAndTheGhostBlinks()
        {
            AppScene.Load();
            AppScene.Run("setting CurrentTheme Dark");
            // Dark swaps both a UI Image sprite and a SpriteRenderer sprite.
            Assert.Equal("bar_dark", AppScene.Get<Image>("GUI/Player/Canvas/Background").sprite.name);
            Assert.Equal("left_time_dark", AppScene.Sprite("GUI/LeftTime/LeftTimeLabel/Title"));
            // A theme changed while a themed part is hidden, then changed back, reaches it.
            AppScene.Run("setting ShowLeftTime false", "setting CurrentTheme Pink", "setting ShowLeftTime true", "setting CurrentTheme Dark");
            Assert.Equal("left_time_dark", AppScene.Sprite("GUI/LeftTime/LeftTimeLabel/Title"));

            List<string> ghost = new List<string>();
            // Sixty samples at 0.1 s cover six seconds, and in that time the ghost must show
            // exactly three distinct sprites.
            for (int i = 0; i < 60; i++)
            {
                AppScene.Run("wait 0.1");
                ghost.Add(AppScene.Sprite("GUI/Ghost"));
            }
            Assert.Equal(3, ghost.Distinct().Count());
            // Between blinks, 2 to 4 s, it rests with its eyes open.
            Assert.True(ghost.Count((sprite) => sprite == "ghost_open") > 40);
        }

        [Fact]
        public void AButtonShrinksOnPressAndClicksOnlyOnAReleaseOnItWithoutADrag()
        {
            AppScene.Load();
            AppScene.Run("setting IsPlayerAlwaysVisible true");
            GameObject play = AppScene.Find("GUI/Player/PlayPause");
            Vector2 point = RelaxingMusic.Example.Program.ScreenPoint(play);

            // Pressing shrinks the button to 0.8 scale. Releasing 300 px away restores scale 1
            // without a click, so the sprite stays play.
            Host.PointerDown(point);
            AppScene.Run("wait 0.3");
            Assert.Equal(0.8f, play.transform.localScale.x, 3);
            Host.PointerUp(point + new Vector2(300, 0));
            AppScene.Run("wait 0.3");
            Assert.Equal(1f, play.transform.localScale.x, 3);
            Assert.Equal("play", AppScene.Sprite("GUI/Player/PlayPause"));

            // Moving off and back before releasing on the button counts as a drag, so there is no
            // click.
            Host.PointerDown(point);
            AppScene.Run("wait 0.1");
            Host.PointerMove(point + new Vector2(0, 100));
            AppScene.Run("wait 0.1");
            Host.PointerMove(point);
            Host.PointerUp(point);
            AppScene.Run("wait 0.3");
            Assert.Equal("play", AppScene.Sprite("GUI/Player/PlayPause"));

            // A drag that ends off the button leaves the next tap a click.
            Host.PointerDown(point);
            AppScene.Run("wait 0.1");
            Host.PointerMove(point + new Vector2(300, 0));
            Host.PointerUp(point + new Vector2(300, 0));
            AppScene.Run("wait 0.3");
            Assert.Equal("play", AppScene.Sprite("GUI/Player/PlayPause"));

            // While DISABLED the tap is ignored; once ENABLED again the same tap clicks and the
            // sprite turns to pause.
            play.GetComponent<GUIButton>().State = GUIButtonState.DISABLED;
            AppScene.Run("tap GUI/Player/PlayPause", "wait 0.3");
            Assert.Equal("play", AppScene.Sprite("GUI/Player/PlayPause"));

            play.GetComponent<GUIButton>().State = GUIButtonState.ENABLED;
            AppScene.Run("tap GUI/Player/PlayPause", "wait 0.3");
            Assert.Equal("pause", AppScene.Sprite("GUI/Player/PlayPause"));
        }

        [Fact]
        public void AFontToggleReportsItself()
        {
            AppScene.Load();
            GameObject font = new GameObject("Font");
            font.transform.position = new Vector3(-4, 2, -3);
            FontToggle toggle = font.AddComponent<FontToggle>();
            new GameObject("Sample").AddComponent<Text>().transform.SetParent(font.transform);
            // The BoxCollider2D found on the object after adding FontToggle is sized to one unit,
            // so a press at the object's screen point hits it.
            font.GetComponent<BoxCollider2D>().size = Vector2.one;
            List<FontToggle> reported = new List<FontToggle>();
            // OnValueChange passes the toggle itself, so the list collects the sender of each
            // change; a single click must report it once and leave it active.
            toggle.OnValueChange += reported.Add;

            Vector2 point = RelaxingMusic.Example.Program.ScreenPoint(font);
            Host.PointerDown(point);
            Host.PointerUp(point);
            AppScene.Run("wait 0.1");
            Assert.Equal(new[] { toggle }, reported);
            Assert.True(toggle.IsActive);
        }

        [Fact]
        public void GameObjectToolsSearchesDepthFirst()
        {
            AppScene.Load();
            GameObject root = new GameObject("Root");
            GameObject first = new GameObject("First");
            GameObject deep = new GameObject("Deep");
            GameObject second = new GameObject("Second");
            // Deep sits under First, which comes before Second. A depth-first search reaches
            // Deep's Text before Second's, so Deep's is the expected result.
            first.transform.SetParent(root.transform);
            deep.transform.SetParent(first.transform);
            second.transform.SetParent(root.transform);
            Text deepText = deep.AddComponent<Text>();
            second.AddComponent<Text>();

            Assert.Same(deepText, GameObjectTools.GetComponentInChildren<Text>(root));
            // With no matching component anywhere below root, the search returns null.
            Assert.Null(GameObjectTools.GetComponentInChildren<Image>(root));
        }
    }
}
