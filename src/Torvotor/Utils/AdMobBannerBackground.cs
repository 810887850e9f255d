/*
 * Places a background sprite and a separator line behind a banner ad at the top or bottom of the
 * view. Awake caches the camera size and the children and hides them. SetHeight then scales and
 * positions both children and shows them.
 */
namespace Torvotor.Utils
{
    using UnityEngine;

    /// <summary>
    /// AdMob banner background.
    /// </summary>
    public class AdMobBannerBackground : MonoBehaviour
    {
        public const string PREFAB_PATH = "Prefabs/BannerBackground";

        public const float MARGIN = 5;

        private float cameraSize;

        private GameObject SpriteBgGO;

        private GameObject LineGO;

        private Transform BGTransform;

        private Transform LineTransform;

        private Transform Transform;

        /// <summary>
        /// Awake this instance.
        /// </summary>
        private void Awake()
        {
            // This object survives scene loads and follows the main camera. Awake must run before
            // the other methods use the cached fields.
            DontDestroyOnLoad(gameObject);
            this.cameraSize = Camera.main.orthographicSize;
            this.transform.SetParent(Camera.main.transform);

            this.SpriteBgGO = this.transform.Find("Background").gameObject;
            this.LineGO = this.transform.Find("Line").gameObject;

            this.BGTransform = this.SpriteBgGO.transform;
            this.LineTransform = this.LineGO.transform;
            this.Transform = this.transform;

            this.SpriteBgGO.SetActive(false);
            this.LineGO.SetActive(false);
        }

        public void Show()
        {
            this.SpriteBgGO.SetActive(true);
            this.LineGO.SetActive(true);
        }

        public void Hide()
        {
            Debug.Log("Hide");
            this.SpriteBgGO.SetActive(false);
            this.LineGO.SetActive(false);
        }


        public void SetHeight(float value, GoogleMobileAds.Api.AdPosition bannerPos)
        {
            Vector3 BGScale = Vector3.one;
            Vector3 BGPosition = Vector3.zero;

            Vector3 LineScale = Vector3.one;
            Vector3 LinePosition = Vector3.zero;

            // The root is set at world height cameraSize, and the children are offset from it in
            // units of the view height, which is twice cameraSize.
            BGPosition.y = cameraSize;
            this.Transform.position = BGPosition;
            BGPosition = Vector3.zero;

            BGScale.x = this.cameraSize / 5.12f;
            LineScale.x = this.cameraSize / 5.12f;


            switch (bannerPos)
            {
                case GoogleMobileAds.Api.AdPosition.Top:
                    // value is the banner's share of the view height, so with a cameraSize of 5
                    // and a value of 0.1 the line sits 1 unit below the root.
                    BGScale.y = value * this.cameraSize / 5.12f;
                    LinePosition.y = -this.cameraSize * 2 * value;
                    break;



                case GoogleMobileAds.Api.AdPosition.Bottom:
                    // The negative scale flips the background upward from the bottom edge, and the
                    // same example puts the line at 1 - 10 = -9.
                    BGScale.y = -value * this.cameraSize / 5.12f;
                    BGPosition.y = -this.cameraSize * 2;
                    LinePosition.y = this.cameraSize * 2 * value - this.cameraSize * 2;
                    break;


            }

            // Any other position keeps a y scale of 1 and zero offsets.
            this.BGTransform.localScale = BGScale;
            this.BGTransform.localPosition = BGPosition;

            this.LineTransform.localScale = LineScale;
            this.LineTransform.localPosition = LinePosition;

            this.SpriteBgGO.SetActive(true);
            this.LineGO.SetActive(true);
        }
    }
}
