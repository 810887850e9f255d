/*
 * Loads the banner and full-screen ads from the Google Mobile Ads API while GameSetting's ads flag
 * is on, and drops them when it goes off. Awake claims the singleton, subscribes to the setting,
 * and loads at once if ads are on; after that, OnAreAdsChange routes each change to loadAds or
 * hideAds. When a banner loads, a backdrop is sized to the banner's share of the screen height,
 * and listeners learn of it through the static events. Closing the full-screen ad destroys it and
 * loads a fresh one while ads stay on.
 */
namespace Torvotor.Utils
{
    using System;
    using GoogleMobileAds.Api;
    using RelaxingMusic.Utils.Settings;
    using UnityEngine;

    /// <summary>
    /// Loads the banner and the full-screen ad while ads are on; a loaded banner gets its backdrop.
    /// The main scene holds it; made on first use where a scene holds none. Kept across scenes.
    /// </summary>
    public class AdMobManager : MonoBehaviour
    {
        private const string BANNER_ID = "ca-app-pub-3940256099942544/6300978111";
        private const string FULL_SCREEN_ID = "ca-app-pub-3940256099942544/1033173712";
        private const AdPosition BANNER_POSITION = AdPosition.Top;

        /// <summary>
        /// Awake sets this, so the last manager to wake is the one Instance returns.
        /// </summary>
        private static AdMobManager instance = null;

        public static event Action OnBannerLoaded;

        /// <summary>
        /// Raised with false when a loaded banner goes away because ads were turned off.
        /// </summary>
        public static event Action<bool> OnBannerShowHide;

        public static event Action OnFullScreenClose;

        private BannerView banner;
        private InterstitialAd fullScreen;
        private AdMobBannerBackground bannerBackground;

        public static AdMobManager Instance
        {
            get
            {
                if (instance == null)
                {
                    // AddComponent runs Awake at once, which already sets instance and calls
                    // DontDestroyOnLoad on the new object.
                    GameObject manager = new GameObject(typeof(AdMobManager).Name);
                    instance = manager.AddComponent<AdMobManager>();
                }
                return instance;
            }
        }

        /// <summary>
        /// Set true only by bannerLoaded and cleared by hideAds, so it stays false while a banner
        /// exists but is still loading.
        /// </summary>
        public bool IsBannerLoaded { get; private set; }

        public bool IsFullScreenLoaded
        {
            get { return fullScreen != null && fullScreen.IsLoaded(); }
        }

        public float GetBannerHeightPx()
        {
            // This is 0 while no banner exists, that is, when ads are off or before the first
            // load.
            return banner != null ? banner.GetHeightInPixels() : 0f;
        }

        public void ShowFullScreen()
        {
            // A call with nothing loaded does nothing, so OnFullScreenClose is not raised.
            if (IsFullScreenLoaded)
            {
                fullScreen.Show();
            }
        }

        private void Awake()
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            GameSetting.Instance.OnAreAdsSettingChange += OnAreAdsChange;
            if (GameSetting.Instance.AreAds)
            {
                loadAds();
            }
        }

        private void OnAreAdsChange(bool areAds)
        {
            if (areAds)
            {
                loadAds();
            }
            else
            {
                hideAds();
            }
        }

        private void loadAds()
        {
            // These null checks let loadAds run repeatedly and rebuild only what is missing; after
            // a full-screen close, for example, only the full-screen ad is made again.
            if (banner == null)
            {
                banner = new BannerView(BANNER_ID, AdSize.Banner, BANNER_POSITION);
                banner.OnAdLoaded += bannerLoaded;
                banner.LoadAd(new AdRequest.Builder().Build());
            }
            if (fullScreen == null)
            {
                fullScreen = new InterstitialAd(FULL_SCREEN_ID);
                fullScreen.OnAdClosed += fullScreenClosed;
                fullScreen.LoadAd(new AdRequest.Builder().Build());
            }
        }

        private void hideAds()
        {
            if (banner != null)
            {
                banner.Hide();
                banner.Destroy();
                // Clearing the field lets a later loadAds build a new banner.
                banner = null;
            }
            if (fullScreen != null)
            {
                fullScreen.Destroy();
                fullScreen = null;
            }
            if (bannerBackground != null)
            {
                // The backdrop is only hidden and kept, and bannerLoaded reuses it on the next
                // load.
                bannerBackground.Hide();
            }
            // This is checked before the flag is cleared, so listeners hear false only when a
            // banner had loaded.
            if (IsBannerLoaded && OnBannerShowHide != null)
            {
                OnBannerShowHide(false);
            }
            IsBannerLoaded = false;
        }

        private void bannerLoaded(object sender, EventArgs e)
        {
            IsBannerLoaded = true;
            if (bannerBackground == null)
            {
                bannerBackground = Instantiate(Resources.Load<AdMobBannerBackground>(AdMobBannerBackground.PREFAB_PATH));
            }
            // The backdrop takes the banner's share of the screen height.
            bannerBackground.SetHeight(GetBannerHeightPx() / Screen.height, BANNER_POSITION);
            // Listeners run after the backdrop is sized; a 150 px banner on a 1920 px screen gives
            // a height of about 0.078.
            if (OnBannerLoaded != null)
            {
                OnBannerLoaded();
            }
        }

        /// <summary>
        /// A shown ad is used up, so the next one is loaded before listeners are told.
        /// </summary>
        private void fullScreenClosed(object sender, EventArgs e)
        {
            // The field must be null first, or loadAds would skip making the next ad.
            fullScreen.Destroy();
            fullScreen = null;
            if (GameSetting.Instance.AreAds)
            {
                loadAds();
            }
            if (OnFullScreenClose != null)
            {
                OnFullScreenClose();
            }
        }
    }
}
