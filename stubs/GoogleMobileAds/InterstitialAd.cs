// Stand-in for the Google Mobile Ads plug-in's InterstitialAd: a plain replacement so the app's code runs outside Unity.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// A full-screen ad that always loads on the next frame. Showing it pauses the app at once; on
    /// the next frame it closes, the app resumes and OnAdClosed is raised. A shown ad is used up.
    /// </summary>
    public class InterstitialAd
    {
        private readonly string adUnitId;
        private bool loaded;
        private bool destroyed;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public event EventHandler<EventArgs> OnAdLoaded;

        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request)
        {
            if (destroyed)
            {
                return;
            }
            Debug.Log("AdMob: interstitial " + adUnitId + " loading");
            Host.RunLater(() =>
            {
                if (destroyed)
                {
                    return;
                }
                loaded = true;
                Debug.Log("AdMob: interstitial " + adUnitId + " loaded");
                if (OnAdLoaded != null)
                {
                    OnAdLoaded(this, EventArgs.Empty);
                }
            });
        }

        public bool IsLoaded()
        {
            return loaded && !destroyed;
        }

        public void Show()
        {
            if (!IsLoaded())
            {
                Debug.Log("AdMob: interstitial " + adUnitId + " not loaded, not shown");
                return;
            }
            loaded = false;
            Debug.Log("AdMob: interstitial " + adUnitId + " shown");
            Host.ApplicationPause(true);
            Host.RunLater(() =>
            {
                Host.ApplicationPause(false);
                Debug.Log("AdMob: interstitial " + adUnitId + " closed");
                if (!destroyed && OnAdClosed != null)
                {
                    OnAdClosed(this, EventArgs.Empty);
                }
            });
        }

        public void Destroy()
        {
            destroyed = true;
            loaded = false;
        }
    }
}
