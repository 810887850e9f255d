/*
 * Builds in code the scene and prefabs the game expects: a camera, background, scene and ad
 * objects, the more-apps screen, and the GUI tree with its player, menu panel and settings rows.
 * Load resets Host, registers prefabs under their paths, builds the scene roots while
 * Host.Building is set, and only then hands them to Host.LoadScene. Make creates every object; the
 * helpers add blank named sprites, canvases scaled so that 100 canvas units make one world unit,
 * collider-sized buttons, themed sprite sets and settings rows stacked downward, and they wire UI
 * events in code. Pages of the menu and the more-apps panel start inactive.
 */
using System;
using RelaxingMusic.GUI;
using RelaxingMusic.MoreApp;
using RelaxingMusic.Models;
using RelaxingMusic.MorePanel;
using RelaxingMusic.MorePanel.MoreApps;
using RelaxingMusic.MorePanel.Playlist;
using RelaxingMusic.MorePanel.Settings;
using RelaxingMusic.Player;
using RelaxingMusic.Scene;
using RelaxingMusic.Utils;
using RelaxingMusic.Utils.ShowHide;
using RelaxingMusic.Utils.Theme;
using Torvotor.GUI;
using Torvotor.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace RelaxingMusic.Example
{
    /// <summary>
    /// Does what the Unity editor's scene and prefabs hold: the objects and components the code
    /// looks up by its paths, blank placeholder sprites, and the UI events the editor would wire.
    /// The main screen is landscape, 1920 x 1080, seen by an orthographic camera of size 5.
    /// </summary>
    public static class SceneBuilder
    {
        /// <summary>
        /// Starts the engine with PlayerPrefs in the given folder and loads the scene.
        /// </summary>
        public static void Load(string prefsFolder)
        {
            // The order is kept: Reset first, prefab registration and building while Building is
            // true, and LoadScene only once it is false again.
            Host.Reset(prefsFolder);
            Host.Building = true;
            RegisterPrefabs();
            GameObject[] roots = BuildScene();
            Host.Building = false;
            Host.LoadScene(roots);
        }

        private static void RegisterPrefabs()
        {
            // Each prefab is a finished object registered under the path string the game loads it
            // by.
            Host.RegisterPrefab("Prefabs/GUIManager", Make("GUIManager", null, Vector3.zero, typeof(GUIManager)));

            // The song row's children sit in canvas units: text 200 to the left, toggle 250 to the
            // right.
            GameObject row = Make("SongRow", null, Vector3.zero, typeof(RectTransform), typeof(SongRowController));
            Make("Text", row.transform, new Vector3(-200, 0, 0), typeof(Text));
            Make("Background", row.transform, Vector3.zero, typeof(Image));
            ToggleSprites(Button<ToggleSongButton>("Toggle", row.transform, new Vector3(250, 0, 0), "toggle_off", 60f));
            Host.RegisterPrefab("Prefabs/SongRow", row);

            // Three backgrounds, numbered 1 to 3, each with a first and a second sprite named
            // after its number.
            for (int i = 1; i <= 3; i++)
            {
                BackgroundDataSource data = Make("Background_" + i, null, Vector3.zero, typeof(BackgroundDataSource)).GetComponent<BackgroundDataSource>();
                data.firstSprite = Host.BlankSprite("background_" + i + "_first");
                data.secondSprite = Host.BlankSprite("background_" + i + "_second");
                Host.RegisterPrefab("Prefabs/Backgrounds/Background_" + i, data.gameObject);
            }

            GameObject banner = Make("BannerBackground", null, Vector3.zero, typeof(AdMobBannerBackground));
            Sprite(Make("Background", banner.transform, Vector3.zero), "banner_background");
            Sprite(Make("Line", banner.transform, Vector3.zero), "banner_line");
            // The banner prefab is registered under the path constant its own class declares, so
            // the two cannot drift apart.
            Host.RegisterPrefab(AdMobBannerBackground.PREFAB_PATH, banner);
        }

        private static GameObject[] BuildScene()
        {
            // At z = -10 the camera sits in front of everything built here; orthographic size 5
            // shows 10 world units of height, which at 1920 x 1080 gives 10 x 16 / 9 = 17.78 of
            // width.
            GameObject camera = Make("Main Camera", null, new Vector3(0, 0, -10), typeof(Camera));
            camera.GetComponent<Camera>().orthographicSize = 5;

            GameObject background = Make("Background", null, new Vector3(0, 0, 1), typeof(BackgroundBehaviour), typeof(BoxCollider2D));
            Sprite(background, "background_1_first");
            // The collider covers the whole view computed above, 17.8 x 10, so a tap anywhere on
            // the screen reaches the background.
            background.GetComponent<BoxCollider2D>().size = new Vector2(17.8f, 10f);
            // The helper starts with no sprite and alpha 0, so it shows nothing.
            Sprite(Make("BackgroundHelper", background.transform, Vector3.zero), null).color = new Color(1, 1, 1, 0);

            GameObject model = Make("BackgroundModel", null, Vector3.zero, typeof(BackgroundModel));
            GameObject scene = Make("SceneController", null, Vector3.zero, typeof(SceneController));
            GameObject ads = Make("AdMobManager", null, Vector3.zero, typeof(AdMobManager));

            // These seven objects are the scene roots that Program.Find matches by name.
            return new GameObject[] { camera, background, model, scene, ads, BuildMoreApp(), BuildGUI() };
        }

        private static GameObject BuildMoreApp()
        {
            // At z = -2 the more-apps screen sits nearer the camera than the menu panel at -1 and
            // the GUI at 0.
            GameObject moreApp = Make("MoreApp", null, new Vector3(0, 0, -2), typeof(MoreAppController));
            GameObject panel = Make("MoreApps", moreApp.transform, Vector3.zero, typeof(MoreAppBehaviour));
            GameObject canvas = Canvas("Canvas", panel.transform, Vector3.zero);
            Image(Make("Background", canvas.transform, Vector3.zero, typeof(RectTransform)), "exit_background");
            Image(Make("FollowUsPanel", canvas.transform, new Vector3(0, 300, 0), typeof(RectTransform)), "follow_us");
            Image(Make("MoreApps", canvas.transform, Vector3.zero, typeof(RectTransform)), "more_apps");
            Sprite(Make("ExitButton", panel.transform, new Vector3(2, -3, 0)), "exit");
            Sprite(Make("BackButton", panel.transform, new Vector3(-2, -3, 0)), "back");
            // The panel starts inactive, while its MoreApp parent stays active.
            panel.SetActive(false);
            return moreApp;
        }

        private static GameObject BuildGUI()
        {
            GameObject gui = Make("GUI", null, Vector3.zero, typeof(GUIBehaviour));
            // At (7.5, 4) the menu button sits near the top-right corner of the 17.78 x 10 view.
            Button<MoreButton>("MoreButton", gui.transform, new Vector3(7.5f, 4f, 0), "menu", 1f).Type = MoreButton.ButtonType.MAIN_MENU;
            BuildPlayer(gui.transform);

            // The left-time display mirrors the menu button at the top left.
            GameObject leftTime = Make("LeftTime", gui.transform, new Vector3(-7f, 4f, 0), typeof(LeftTimeController));
            GameObject label = Make("LeftTimeLabel", leftTime.transform, Vector3.zero);
            Themed(Make("Title", label.transform, Vector3.zero, typeof(SpriteRenderer), typeof(SpriteChanger)).GetComponent<SpriteChanger>(), "left_time");
            Sprite(Make("Infinity", label.transform, new Vector3(0, -0.6f, 0)), "infinity");
            Make("Time", Canvas("Canvas", label.transform, new Vector3(0, -0.6f, 0)).transform, Vector3.zero, typeof(Text));

            // The ghost's three sprites run closed, half, open; the renderer starts on index 2,
            // the open one.
            GameObject ghost = Make("Ghost", gui.transform, new Vector3(-7f, -3.5f, 0), typeof(SpriteRenderer), typeof(Animation), typeof(SpriteAnimation));
            SpriteAnimation animation = ghost.GetComponent<SpriteAnimation>();
            animation.PlayOnStart = true;
            animation.sprites = new System.Collections.Generic.List<Sprite> { Host.BlankSprite("ghost_closed"), Host.BlankSprite("ghost_half"), Host.BlankSprite("ghost_open") };
            // animation.sprites[2] is the "ghost_open" sprite set in the list above.
            ghost.GetComponent<SpriteRenderer>().sprite = animation.sprites[2];

            BuildMorePanel(gui.transform);
            return gui;
        }

        private static void BuildPlayer(Transform gui)
        {
            GameObject player = Make("Player", gui, new Vector3(0, -0.5f, 0), typeof(MediaPlayer), typeof(PlayerBehaviour), typeof(PlayerSH));
            GameObject canvas = Canvas("Canvas", player.transform, Vector3.zero);
            // The bar controller sits on the player's canvas, above the foreground, themed
            // background and pointer images.
            canvas.AddComponent<BarController>();
            Image(Make("Foreground", canvas.transform, Vector3.zero, typeof(RectTransform)), "bar_foreground");
            Themed(Make("Background", canvas.transform, Vector3.zero, typeof(RectTransform), typeof(Image), typeof(ImageChanger)).GetComponent<ImageChanger>(), "bar");
            GameObject pointer = Make("Pointer", canvas.transform, Vector3.zero, typeof(RectTransform));
            // The icon sits 150 canvas units, 1.5 world units, above the pointer it turns with.
            GameObject icon = Make("icon", pointer.transform, new Vector3(0, 150, 0), typeof(RectTransform));
            Image(icon, "pointer");
            Make("ParticleSystem", icon.transform, Vector3.zero);
            Make("CurrentPosition", canvas.transform, new Vector3(0, -250, 0), typeof(RectTransform), typeof(Text), typeof(CurrentPositionController), typeof(CurrentPositionSH));

            PlayPauseButton play = Button<PlayPauseButton>("PlayPause", player.transform, Vector3.zero, "play", 1.5f);
            play.Type = PlayerControllButton.ButtonType.PLAY;
            // Button already gave the renderer the "play" sprite, so that sprite becomes
            // PlaySprite and only the pause sprite is new.
            play.PlaySprite = play.GetComponent<SpriteRenderer>().sprite;
            play.PauseSprite = Host.BlankSprite("pause");
            // Next and Previous sit 2.5 world units either side of PlayPause, and Stop 2 below it.
            Button<PlayerControllButton>("Next", player.transform, new Vector3(2.5f, 0, 0), "next", 1f).Type = PlayerControllButton.ButtonType.NEXT;
            Button<PlayerControllButton>("Previous", player.transform, new Vector3(-2.5f, 0, 0), "previous", 1f).Type = PlayerControllButton.ButtonType.PREVIOUS;
            Button<PlayerControllButton>("Stop", player.transform, new Vector3(0, -2f, 0), "stop", 1f).Type = PlayerControllButton.ButtonType.STOP;

            GameObject title = Make("Title", player.transform, new Vector3(0, 3f, 0), typeof(TitleController), typeof(TitleSH));
            Make("Text", title.transform, Vector3.zero, typeof(Text));
        }

        private static void BuildMorePanel(Transform gui)
        {
            // At z = -1 the menu panel sits in front of the main GUI at 0.
            GameObject panel = Make("MorePanel", gui, new Vector3(0, 0, -1), typeof(MorePanelBehaviour), typeof(MorePanelController));
            // The backdrop starts fully transparent.
            Sprite(Make("Background", panel.transform, Vector3.zero), "menu_backdrop").color = new Color(0, 0, 0, 0);
            // The title text sits two levels down: TitleObject, then its scaled Canvas, then
            // Title.
            Make("Title", Canvas("Canvas", Make("TitleObject", panel.transform, new Vector3(0, 4.5f, 0)).transform, Vector3.zero).transform, Vector3.zero, typeof(Text));

            BuildSettings(panel.transform);

            // The playlist nests Canvas, Scroll View, Viewport and Content, Content being the
            // deepest child.
            GameObject playlist = Make("Playlist", panel.transform, Vector3.zero, typeof(PlaylistController));
            GameObject listCanvas = Canvas("Canvas", playlist.transform, new Vector3(-4f, 4.2f, 0));
            listCanvas.AddComponent<PlaylistResizer>();
            Make("Title", listCanvas.transform, new Vector3(0, 40, 0), typeof(RectTransform), typeof(Text)).GetComponent<Text>().text = "Playlist";
            GameObject view = Make("Scroll View", listCanvas.transform, Vector3.zero, typeof(RectTransform));
            Make("Content", Make("Viewport", view.transform, Vector3.zero, typeof(RectTransform)).transform, Vector3.zero, typeof(RectTransform));
            // Playlist, About, Settings and the panel itself all start inactive.
            playlist.SetActive(false);

            GameObject about = Make("About", panel.transform, Vector3.zero, typeof(SimplePanelResizer));
            Make("Scroll View", Canvas("Canvas", about.transform, Vector3.zero).transform, Vector3.zero, typeof(RectTransform));
            Button<RateUsButton>("RateUs", about.transform, new Vector3(0, -2f, 0), "rate_us", 1.5f);
            about.SetActive(false);

            GameObject buttons = Make("Buttons", panel.transform, Vector3.zero, typeof(MoreButtonsAnimationController), typeof(MoreButtonAnimation));
            // The menu sprites become "menu_settings", "menu_songlist", "menu_moreapps" and
            // "menu_about"; SETTITNGS is the enum member's own spelling.
            MenuButton(buttons.transform, "Settings", MoreButton.ButtonType.SETTITNGS);
            MenuButton(buttons.transform, "SongList", MoreButton.ButtonType.PLAYLIST);
            MenuButton(buttons.transform, "MoreApps", MoreButton.ButtonType.MORE_APPS);
            MenuButton(buttons.transform, "About", MoreButton.ButtonType.ABOUT);
            panel.SetActive(false);
        }

        /// <summary>
        /// One row per setting, its control at x = 4 so that it sits clear of the menu buttons.
        /// </summary>
        private static void BuildSettings(Transform panel)
        {
            GameObject settings = Make("Settings", panel, Vector3.zero, typeof(SettingsController));
            // Rows start at y = 3.5 and step down 0.9, so the nine rows sit at 3.5, 2.6, 1.7, 0.8,
            // -0.1, -1.0, -1.9, -2.8 and -3.7, the last being Timer.
            float y = 3.5f;

            VolumeSetting volume = Row<VolumeSetting>(settings.transform, "Volume", ref y);
            Slider volumeSlider = Slider(volume.transform, 100);
            // The listener ignores the new value and hands over the slider itself, read by the
            // setting's onValueChange.
            volumeSlider.onValueChanged.AddListener((value) => volume.onValueChange(volumeSlider));

            SlideSpeedSetting slideSpeed = Row<SlideSpeedSetting>(settings.transform, "SlideSpeed", ref y);
            Slider speedSlider = Slider(slideSpeed.transform, 60);
            speedSlider.onValueChanged.AddListener((value) => slideSpeed.onValueChange(speedSlider));

            Toggle(Row<BackgroundPlaySettingToggle>(settings.transform, "PlayInBackground", ref y).transform);
            Toggle(Row<PlayerVisibleSettingToggle>(settings.transform, "PlayerVisible", ref y).transform);
            Toggle(Row<TitleVisibleSettingToggle>(settings.transform, "TitleVisible", ref y).transform);
            Toggle(Row<ShowLeftTimeSettingToggle>(settings.transform, "ShowLeftTime", ref y).transform);
            Toggle(Row<ShowCurrentPositionSettingToggle>(settings.transform, "ShowCurrentPosition", ref y).transform);
            Toggle(Row<ShowTitleSettingToggle>(settings.transform, "ShowTitle", ref y).transform);

            TimerSetting timer = Row<TimerSetting>(settings.transform, "Timer", ref y);
            Toggle(timer.transform);
            // The hour and minute fields sit half a unit under the timer row, 1 unit apart.
            GameObject fields = Make("TimerObject", timer.transform, new Vector3(0, -0.5f, 0));
            InputField hours = Make("Hours", fields.transform, Vector3.zero, typeof(InputField)).GetComponent<InputField>();
            InputField minutes = Make("Minutes", fields.transform, new Vector3(1, 0, 0), typeof(InputField)).GetComponent<InputField>();
            // These listeners run when an edit ends, including when Program.Set invokes onEndEdit.
            hours.onEndEdit.AddListener((text) => timer.OnEnHoursEdit(hours));
            minutes.onEndEdit.AddListener((text) => timer.OnEndMinutesEdit(minutes));
            Make("TimeLeft", timer.transform, new Vector3(2, -0.5f, 0), typeof(Text), typeof(RelaxingMusic.MorePanel.Settings.Timer));

            settings.SetActive(false);
        }

        /// <summary>
        /// Each row is named after its setting, gets a label with the same text 2 units left, and
        /// pushes y down for the next row through the ref parameter.
        /// </summary>
        private static T Row<T>(Transform settings, string name, ref float y) where T : Component
        {
            GameObject row = Make(name, settings, new Vector3(0, y, 0), typeof(T));
            Make("Label", row.transform, new Vector3(-2, 0, 0), typeof(Text)).GetComponent<Text>().text = name;
            y -= 0.9f;
            return row.GetComponent<T>();
        }

        private static Slider Slider(Transform row, float max)
        {
            // Sliders count in whole numbers up to max, for example 0 to 100 for volume; a Value
            // text sits 2 units right of the slider.
            Slider slider = Make("Slider", row, new Vector3(4, 0, 0), typeof(Slider)).GetComponent<Slider>();
            slider.maxValue = max;
            slider.wholeNumbers = true;
            Make("Value", row, new Vector3(6, 0, 0), typeof(Text));
            return slider;
        }

        private static void Toggle(Transform row)
        {
            // Settings toggles use a 0.7 x 0.7 collider, smaller than the 1 to 1.5 of the main
            // buttons.
            ToggleButton toggle = ToggleSprites(Button<ToggleButton>("Toggle", row, new Vector3(4, 0, 0), "toggle_off", 0.7f));
            Image(Make("Icon", toggle.transform, Vector3.zero, typeof(RectTransform)), "toggle_icon");
        }

        private static ToggleButton ToggleSprites(ToggleButton toggle)
        {
            // OffSprite is the "toggle_off" sprite Button already set, so only the on sprite is
            // new.
            toggle.OffSprite = toggle.GetComponent<SpriteRenderer>().sprite;
            toggle.OnSprite = Host.BlankSprite("toggle_on");
            return toggle;
        }

        private static void MenuButton(Transform buttons, string name, MoreButton.ButtonType type)
        {
            // The sprite is "menu_" plus the lower-cased name; each menu button also gets a
            // MoreButtonSH.
            MoreButton button = Button<MoreButton>(name, buttons, Vector3.zero, "menu_" + name.ToLowerInvariant(), 1.5f);
            button.Type = type;
            button.gameObject.AddComponent<MoreButtonSH>();
        }

        private static T Button<T>(string name, Transform parent, Vector3 position, string sprite, float size) where T : GUIButton
        {
            GameObject button = Make(name, parent, position, typeof(T));
            Sprite(button, sprite);
            // The collider is a size x size square; this line needs adding T to have brought a
            // BoxCollider2D, since none is added here.
            button.GetComponent<BoxCollider2D>().size = new Vector2(size, size);
            T component = button.GetComponent<T>();
            // Every button built here is set scalable.
            component.IsScalable = true;
            return component;
        }

        private static void Themed(ThemeChanger changer, string sprite)
        {
            // Both changers carry the same four fields.
            foreach (string theme in Enum.GetNames(typeof(ThemeModel.Theme)))
            {
                // Each theme's name picks the changer's field, and its lower-cased name suffixes
                // the sprite, so a theme named X gives "left_time_x".
                changer.GetType().GetField(theme).SetValue(changer, Host.BlankSprite(sprite + "_" + theme.ToLowerInvariant()));
            }
        }

        private static GameObject Canvas(string name, Transform parent, Vector3 position)
        {
            GameObject canvas = Make(name, parent, position, typeof(RectTransform));
            // At scale 0.01, 100 canvas units make 1 world unit: the follow-us panel at y = 300
            // sits 3 units up.
            canvas.transform.localScale = new Vector3(0.01f, 0.01f, 1f);
            return canvas;
        }

        private static SpriteRenderer Sprite(GameObject target, string sprite)
        {
            // An existing renderer is reused, so an object that already has one is not given a
            // second.
            SpriteRenderer renderer = target.GetComponent<SpriteRenderer>() ?? target.AddComponent<SpriteRenderer>();
            // A null name leaves the renderer with no sprite.
            renderer.sprite = sprite == null ? null : Host.BlankSprite(sprite);
            return renderer;
        }

        private static void Image(GameObject target, string sprite)
        {
            // Image is added, not looked up, so the target must not already carry one.
            target.AddComponent<Image>().sprite = Host.BlankSprite(sprite);
        }

        private static GameObject Make(string name, Transform parent, Vector3 position, params Type[] components)
        {
            GameObject target = new GameObject(name);
            foreach (Type type in components)
            {
                // A type already present, such as one a previous component brought with it, is not
                // added twice.
                if (target.GetComponent(type) == null)
                {
                    target.AddComponent(type);
                }
            }
            if (parent != null)
            {
                // Passing false keeps local values, so the position set next is relative to the
                // parent.
                target.transform.SetParent(parent, false);
            }
            target.transform.localPosition = position;
            return target;
        }
    }
}
