/*
 * Keeps the app's user settings in one shared component. Each setting lives in a field behind a
 * property whose setter stores the value and then calls the matching change delegate, so listeners
 * react to every assignment. The first read of Instance either finds a GameSetting in the scene or
 * creates a persistent one. init then loads a GameSettingsHelper from PlayerPrefs under
 * "Settings_v1", or builds one with defaults, and copies it into the properties. Save goes the
 * other way, copying the properties back into the helper and writing it out, and OnDestroy calls
 * Save.
 */
using System.Collections.Generic;
using System.Linq;
using Torvotor.Utils;
using RelaxingMusic.Models;
using UnityEngine;

namespace RelaxingMusic.Utils.Settings
{
    /// <summary>
    /// Класс для игровых настроек.
    /// </summary>
    public class GameSetting : MonoBehaviour
    {
        #region Delegates

        /// <summary>
        /// Signature shared by every change delegate below; it receives the value that was just
        /// assigned.
        /// </summary>
        public delegate void OnSettingChange<T>(T value);

        #endregion

        #region Fields

        private bool isPlayerAlwaysVisible;
        private bool isGhostVisible;
        private bool isTitleAlwaysVisible;
        private float volume;
        private int slideSpeed;
        private bool areAds;
        private bool isLoop;
        private bool playInBackground;
        private bool showLeftTime;
        private TitleSetting titleSetting;
        private bool showCurrentTime;
        private long timer;
        private bool isTimerActivated;
        private ThemeModel.Theme currentTheme;
        /// <summary>
        /// Backs Themes; set from the stored array or by initThemes, and turned back into an array
        /// by loadToGameSettingsHelper.
        /// </summary>
        private List<ThemeHelper> themes;
        /// <summary>
        /// Serializable mirror of the settings that is read from and written to PlayerPrefs; it
        /// stays null until init runs, so Save needs init to have run first.
        /// </summary>
        private GameSettingsHelper helper;

        #endregion

        #region Singleton

        /// <summary>
        /// Cached by the first successful Instance read; later reads return it without searching
        /// the scene again.
        /// </summary>
        private static GameSetting instance = null;

        #endregion

        #region Properties

        /// <summary>
        /// Every setter in this region stores the value and then raises its delegate, even when the
        /// new value equals the old one; the null check skips the call when there are no
        /// subscribers.
        /// </summary>
        public bool IsPlayerAlwaysVisible
        {
            get { return isPlayerAlwaysVisible; }
            set
            {
                isPlayerAlwaysVisible = value;

                if (OnPlayerAlwaysVisibleChange != null)
                {
                    OnPlayerAlwaysVisibleChange(value);
                }
            }
        }

        public bool IsGhostVisible
        {
            get { return isGhostVisible; }
            set
            {
                isGhostVisible = value;

                if (OnGhostVisibleChange != null)
                {
                    OnGhostVisibleChange(value);
                }
            }
        }

        public bool IsTitleAlwaysVisible
        {
            get { return isTitleAlwaysVisible; }
            set
            {
                isTitleAlwaysVisible = value;

                if (OnTitleAlwaysVisibleChange != null)
                {
                    OnTitleAlwaysVisibleChange(value);
                }
            }
        }

        public float Volume
        {
            get { return volume; }
            set
            {
                volume = value;

                if (OnVolumeSettingChange != null)
                {
                    OnVolumeSettingChange(value);
                }
            }
        }

        public int SlideSpeed
        {
            get { return slideSpeed; }
            set
            {
                slideSpeed = value;

                if (OnSlideSpeedSettingChange != null)
                {
                    OnSlideSpeedSettingChange(value);
                }
            }
        }

        public bool AreAds
        {
            get { return areAds; }

            set
            {
                areAds = value;

                if (OnAreAdsSettingChange != null)
                {
                    OnAreAdsSettingChange(value);
                }
            }
        }

        public bool IsLoop
        {
            get { return isLoop; }
            set
            {
                isLoop = value;

                if (OnIsLoopSettingChange != null)
                {
                    OnIsLoopSettingChange(value);
                }
            }
        }

        public bool PlayInBackground
        {
            get { return playInBackground; }
            set
            {
                playInBackground = value;

                if (OnPlayInBackgroundSettingChange != null)
                {
                    OnPlayInBackgroundSettingChange(value);
                }
            }
        }

        public bool ShowLeftTime
        {
            get { return showLeftTime; }
            set
            {
                showLeftTime = value;

                if (OnShowLeftTimeSettingChange != null)
                {
                    OnShowLeftTimeSettingChange(value);
                }
            }
        }

        /// <summary>
        /// TitleSetting is a class, so changing IsActive or Font on the returned object alters the
        /// setting without raising OnTitleSettingChange; only assigning a TitleSetting raises it.
        /// </summary>
        public TitleSetting TitleSetting
        {
            get { return titleSetting; }
            set
            {
                titleSetting = value;

                if (OnTitleSettingChange != null)
                {
                    OnTitleSettingChange(value);
                }
            }
        }

        public bool ShowCurrentTime
        {
            get { return showCurrentTime; }
            set
            {
                showCurrentTime = value;

                if (OnShowCurrentTimeSettingChange != null)
                {
                    OnShowCurrentTimeSettingChange(value);
                }
            }
        }

        public long Timer
        {
            get { return timer; }
            set
            {
                timer = value;

                if (OnTimerSettingChange != null)
                {
                    OnTimerSettingChange(value);
                }
            }
        }

        public bool IsTimerActivated
        {
            get { return isTimerActivated; }
            set
            {
                isTimerActivated = value;

                if(OnIsTimerActivatedChange != null)
                {
                    OnIsTimerActivatedChange(value);
                }
            }
        }

        /// <summary>
        /// ThemeChanger relies on this setter firing even for a repeated theme, and filters the
        /// repeats itself.
        /// </summary>
        public ThemeModel.Theme CurrentTheme
        {
            get
            {
                return currentTheme;
            }

            set
            {
                currentTheme = value;

                if (OnThemeChanged != null)
                {
                    OnThemeChanged(value);
                }
            }
        }

        /// <summary>
        /// Returns the live list, not a copy, so a change to an entry's IsActive made here is what
        /// the next Save writes out; there is no setter.
        /// </summary>
        public List<ThemeHelper> Themes
        {
            get
            {
                return themes;
            }
        }

        public static GameSetting Instance
        {
            get
            {
                // Once any GameSetting has been destroyed this static flag stays set, so from then
                // on Instance returns null and callers such as ThemeChanger.OnDisable must check
                // for it.
                if (applicationIsQuitting)
                {
                    Debug.LogWarning("[Singleton] Instance " +
                        "  already destroyed on application quit." +
                        " Won't create again - returning null.");
                    return null;
                }

                // An instance placed in the scene is used once init has loaded the stored settings
                // into it. Only an object created here survives scene loads.
                if (instance == null)
                {
                    instance = FindObjectOfType<GameSetting>();
                    if (instance != null)
                    {
                        instance.init();
                    }

                    // With more than one GameSetting in the scene, the one FindObjectOfType
                    // returned is kept and has already been initialised, but it is not marked
                    // DontDestroyOnLoad.
                    if (FindObjectsOfType<GameSetting>().Length > 1)
                    {
                        Debug.LogError("[Singleton] Something went really wrong " +
                            " - there should never be more than 1 singleton!" +
                            " Reopening the scene might fix it.");
                        return instance;
                    }

                    // No scene object exists, so a new GameObject is built; init runs right after
                    // AddComponent, so the settings are loaded before the first caller receives
                    // the instance.
                    if (instance == null)
                    {
                        GameObject singleton = new GameObject();
                        instance = singleton.AddComponent<GameSetting>();
                        instance.init();
                        singleton.name = typeof(GameSetting).Name;

                        // Keeps the created object, and the loaded settings with it, alive across
                        // scene loads.
                        DontDestroyOnLoad(singleton);

                        Debug.Log("[Singleton] An instance of MusicPlayer is needed in the scene, so '" + singleton +
                        "' was created with DontDestroyOnLoad.");
                    }
                    else
                    {
                        Debug.Log("[Singleton] Using instance already created: " +
                            instance.gameObject.name);
                    }
                }

                return instance;
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// These are public delegate fields rather than events, so subscribers use += and -=;
        /// assigning one with = would drop every other subscriber.
        /// </summary>
        public OnSettingChange<TitleSetting> OnTitleSettingChange;

        public OnSettingChange<bool> OnAreAdsSettingChange;

        public OnSettingChange<int> OnSlideSpeedSettingChange;

        public OnSettingChange<bool> OnPlayInBackgroundSettingChange;

        public OnSettingChange<bool> OnShowLeftTimeSettingChange;

        public OnSettingChange<bool> OnShowCurrentTimeSettingChange;

        public OnSettingChange<bool> OnIsLoopSettingChange;

        public OnSettingChange<long> OnTimerSettingChange;

        public OnSettingChange<float> OnVolumeSettingChange;

        public OnSettingChange<bool> OnIsTimerActivatedChange;

        public OnSettingChange<bool> OnTitleAlwaysVisibleChange;

        public OnSettingChange<bool> OnPlayerAlwaysVisibleChange;

        public OnSettingChange<bool> OnGhostVisibleChange;

        public OnSettingChange<ThemeModel.Theme> OnThemeChanged;

        public OnSettingChange<bool> OnPlayInBackgroundUnlockedChanged;

        #endregion

        /// <summary>
        /// Static, so it outlives the destroyed component; nothing in this class sets it back to
        /// false.
        /// </summary>
        private static bool applicationIsQuitting = false;

        /// <summary>
        /// Runs for any GameSetting being destroyed, including a scene object on scene unload, and
        /// writes its current values out before it goes.
        /// </summary>
        private void OnDestroy()
        {
            applicationIsQuitting = true;
            Save();
        }

        #region Public Methods

        /// <summary>
        /// Copies the properties into helper first, so the stored data matches what the setters
        /// last received; helper must already exist.
        /// </summary>
        public void Save()
        {
            loadToGameSettingsHelper();
            helper.SaveToPlayerPrefs("Settings_v1");
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Called by Instance on the object it picks. When nothing is stored, a helper with the
        /// constructor defaults is created, copied into the properties and saved at once, so the
        /// next launch finds stored data.
        /// </summary>
        private void init()
        {
            helper = SerializationExtensions.LoadFromPlayerPrefs<GameSettingsHelper>("Settings_v1");

            if (helper == null)
            {
                helper = new GameSettingsHelper();
                loadFromGameSettingsHelper();
                Save();
            }
            else
            {
                loadFromGameSettingsHelper();
            }
        }
        /// <summary>
        /// Assigns through the properties rather than the fields, so each change delegate fires
        /// with the loaded value. ShowCurrentTime is read from the helper's ShowCurrentPosition.
        /// </summary>
        private void loadFromGameSettingsHelper()
        {
            IsGhostVisible = helper.IsGhostVisible;
            SlideSpeed = helper.SlideSpeed;
            AreAds = helper.AreAds;
            IsLoop = helper.IsLoop;
            PlayInBackground = helper.PlayInBackground;
            ShowLeftTime = helper.ShowLeftTime;
            TitleSetting = helper.TitleSetting;
            ShowCurrentTime = helper.ShowCurrentPosition;
            Volume = helper.Volume;
            Timer = helper.Timer;
            IsPlayerAlwaysVisible = helper.PlayerAlwaysVisible;
            IsTitleAlwaysVisible = helper.TitleAlwaysVisible;
            CurrentTheme = helper.Theme;

            // A fresh helper, or stored data without a theme array, gives null here, and the list
            // is then built from ThemeModel.
            if(helper.Themes == null)
            {
                initThemes();
            }
            else
            {
                // Copies the array into a new list, so adding or removing entries does not touch
                // helper.Themes; the ThemeHelper objects themselves are shared by both.
                themes = new List<ThemeHelper>(helper.Themes);
            }
        }
        /// <summary>
        /// Mirror of loadFromGameSettingsHelper, field for field; a setting added to one must be
        /// added to the other as well, or it will not survive a restart.
        /// </summary>
        private void loadToGameSettingsHelper()
        {
            helper.IsGhostVisible = IsGhostVisible;
            helper.SlideSpeed = SlideSpeed;
            helper.AreAds = AreAds;
            helper.IsLoop = IsLoop;
            helper.PlayInBackground = PlayInBackground;
            helper.ShowLeftTime = ShowLeftTime;
            helper.TitleSetting = TitleSetting;
            helper.ShowCurrentPosition = ShowCurrentTime;
            helper.Volume = Volume;
            helper.Timer = Timer;
            helper.PlayerAlwaysVisible = IsPlayerAlwaysVisible;
            helper.TitleAlwaysVisible = IsTitleAlwaysVisible;
            helper.Theme = CurrentTheme;
            // ToArray takes a snapshot of the list, so later changes to the list reach storage
            // only through another Save.
            helper.Themes = Themes.ToArray();
        }

        /// <summary>
        /// Builds one entry per theme: themes from defaultThemes start active and themes from
        /// packTheme start inactive, in that order. For example, two default themes and one pack
        /// theme give [active, active, inactive].
        /// </summary>
        private void initThemes()
        {
            themes = new List<ThemeHelper>();

            foreach (var item in ThemeModel.defaultThemes)
            {
                themes.Add(new ThemeHelper { IsActive = true, Theme = item });
            }

            foreach (var item in ThemeModel.packTheme)
            {
                themes.Add(new ThemeHelper { IsActive = false, Theme = item });
            }

            // Writes the new list back to helper as well, so its array is set even before the next
            // Save.
            helper.Themes = themes.ToArray();
        }

        #endregion
    }

    #region GameSettingsHelper

    /// <summary>
    /// Plain data object persisted through SerializationExtensions; its constructor supplies the
    /// defaults used when nothing is stored.
    /// </summary>
    [System.Serializable]
    public class GameSettingsHelper
    {
        /// <summary>
        /// Settings not set here keep their type defaults: IsLoop, PlayerAlwaysVisible and
        /// TitleAlwaysVisible start false, Theme starts at the enum's default value and Themes
        /// starts null.
        /// </summary>
        public GameSettingsHelper()
        {
            AreAds = true;
            ShowLeftTime = true;
            ShowCurrentPosition = true;
            TitleSetting = new TitleSetting { IsActive = true };
            PlayInBackground = false;
            // 90 minutes: 90 * 60000 = 5,400,000 ms.
            Timer = 90 * 60000;
            SlideSpeed = 7;
            Volume = 100;
            IsGhostVisible = true;
        }

        #region Fields

        public bool AreAds
        {
            get;
            set;
        }

        public int SlideSpeed
        {
            get;
            set;
        }

        public bool IsLoop
        {
            get;
            set;
        }

        public bool PlayInBackground
        {
            get;
            set;
        }

        public long Timer
        {
            get;
            set;
        }

        public bool ShowLeftTime
        {
            get;
            set;
        }

        public TitleSetting TitleSetting
        {
            get;
            set;
        }

        public bool ShowCurrentPosition
        {
            get;
            set;
        }

        public float Volume
        {
            get;
            set;
        }

        public bool PlayerAlwaysVisible
        {
            get; set;
        }

        public bool TitleAlwaysVisible
        {
            get; set;
        }

        public ThemeModel.Theme Theme
        {
            get; set;
        }

        public ThemeHelper[] Themes
        {
            get; set;
        }

        public bool IsGhostVisible
        {
            get; set;
        }

        #endregion
    }

    /// <summary>
    /// Pairs a theme with its IsActive flag in the persisted theme list; initThemes sets the flag
    /// true for default themes and false for pack themes.
    /// </summary>
    [System.Serializable]
    public class ThemeHelper
    {
        public ThemeModel.Theme Theme { get; set; }
        public bool IsActive { get; set; }
    }

    #endregion

    /// <summary>
    /// Title display setting held by GameSetting.TitleSetting; the helper's defaults make it active
    /// with the first FontType, Standard.
    /// </summary>
    [System.Serializable]
    public class TitleSetting
    {
        public enum FontType
        {
            Standard,
            Nice
        }

        public bool IsActive { get; set; }

        public FontType Font { get; set; }
    }
}
