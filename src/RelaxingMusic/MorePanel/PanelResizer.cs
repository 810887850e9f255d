/*
 * Lowers the top edge of the rect transforms a subclass supplies, to make room for a banner ad.
 * When the banner loads (and ads are enabled), it saves each transform's offsetMax and shifts it
 * down. When the banner is hidden, it restores the saved values. Event handlers are added in Start
 * and removed in OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;
using Torvotor.Utils;
using RelaxingMusic.Utils.Settings;

namespace RelaxingMusic.MorePanel
{
	public abstract class PanelResizer : MonoBehaviour
	{
		protected abstract List<RectTransform> RTransforms
		{
			get;
		}

		private List<RectTransform> rTransforms;
		private List<Vector2> defaultValues;

		private void Start()
		{
			AdMobManager.OnBannerShowHide += ShowHideBanner;
			// Read once and cached, since a subclass getter may build a new list on each access.
			rTransforms = RTransforms;
			if (GameSetting.Instance.AreAds)
			{
				if (AdMobManager.Instance.IsBannerLoaded)
				{
					OnBannerLoaded();
				}
				else
				{
					AdMobManager.OnBannerLoaded += OnBannerLoaded;
				}
			}
		}

		private void OnDestroy()
		{
			AdMobManager.OnBannerShowHide -= ShowHideBanner;
			AdMobManager.OnBannerLoaded -= OnBannerLoaded;
		}

		private void ShowHideBanner(bool show)
		{
			if (!show)
			{
				DisableAds();
			}
		}

		/// <summary>
		/// Restores by index, pairing each transform with the value OnBannerLoaded saved at the
		/// same position.
		/// </summary>
		private void DisableAds()
		{
			for (int i = 0; i < rTransforms.Count; i++)
			{
				rTransforms[i].offsetMax = defaultValues[i];
			}
		}

		private void OnBannerLoaded()
		{
			defaultValues = new List<Vector2>();
			foreach (var rTransform in rTransforms)
			{
				defaultValues.Add(rTransform.offsetMax);
				// Banner pixels minus the MARGIN of 5, scaled to a 600-unit screen height. A 100px
				// banner on a 1200px screen lowers the top by (100-5)*600/1200 = 47.5.
				rTransform.offsetMax = new Vector2(rTransform.offsetMax.x,
					rTransform.offsetMax.y - (AdMobManager.Instance.GetBannerHeightPx() - AdMobBannerBackground.MARGIN) * 600f / Screen.height);
			}
		}
	}
}
