// Stand-in for the Google Mobile Ads plug-in's BannerView: a plain replacement so the app's code runs outside Unity.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// A banner that always loads: LoadAd loads and shows it on the next frame and raises OnAdLoaded.
    /// Nothing is drawn; load and show are logged.
    /// </summary>
    public class BannerView
    {
        private readonly string adUnitId;
        private readonly AdSize size;
        private readonly AdPosition position;
        private bool destroyed;

        public BannerView(string adUnitId, AdSize size, AdPosition position)
        {
            this.adUnitId = adUnitId;
            this.size = size;
            this.position = position;
        }

        public event EventHandler<EventArgs> OnAdLoaded;

        /// <summary>
        /// Never raised here: the stand-in's ads always load.
        /// </summary>
#pragma warning disable 0067
        public event EventHandler<EventArgs> OnAdFailedToLoad;
#pragma warning restore 0067

        public void LoadAd(AdRequest request)
        {
            if (destroyed)
            {
                return;
            }
            Debug.Log("AdMob: banner " + adUnitId + " loading");
            Host.RunLater(() =>
            {
                if (destroyed)
                {
                    return;
                }
                Debug.Log("AdMob: banner " + adUnitId + " loaded and shown at " + position);
                if (OnAdLoaded != null)
                {
                    OnAdLoaded(this, EventArgs.Empty);
                }
            });
        }

        public void Show()
        {
            if (!destroyed)
            {
                Debug.Log("AdMob: banner " + adUnitId + " shown");
            }
        }

        public void Hide()
        {
            if (!destroyed)
            {
                Debug.Log("AdMob: banner " + adUnitId + " hidden");
            }
        }

        public void Destroy()
        {
            destroyed = true;
        }

        /// <summary>
        /// The banner's height in screen pixels: its dp height at the screen's density.
        /// </summary>
        public float GetHeightInPixels()
        {
            return size.Height * Screen.dpi / 160f;
        }
    }
}
