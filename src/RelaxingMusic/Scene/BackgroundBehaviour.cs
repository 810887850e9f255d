/*
 * Runs the timed background slideshow in a loop. After the slide-speed delay it asks
 * BackgroundModel for the next sprite, cross-fades to it through a helper renderer, and then
 * starts the wait again. Both coroutines are started by name so they can also be stopped by name.
 * The wait restarts when the slide-speed setting changes, and the fade restarts when a new sprite
 * arrives. A slide speed of 0 keeps the current picture until the setting changes.
 */
namespace RelaxingMusic.Scene
{
    using RelaxingMusic.Models;
    using RelaxingMusic.Utils.Settings;
    using System.Collections;
    using UnityEngine;

    /// <summary>
    /// Zarządza tłem.
    /// </summary>
    [RequireComponent(typeof(SpriteRenderer))]
    public class BackgroundBehaviour : MonoBehaviour
    {
        private BackgroundModel model = null;
        private SpriteRenderer SRenderer = null;
        /// <summary>
        /// Second renderer that takes each new sprite and fades in over the main renderer during
        /// the swap.
        /// </summary>
        private SpriteRenderer BackgroundHelper = null;
        private float timeWhenGetSprite;
        private Color whiteClear = new Color(1, 1, 1, 0);
        private float changeColorSpeed = 0.7f;

        private string CHANGE_BACKGROUND_COROUTINE_NAME = "changeBackground";
        private string SWAP_BACKGROUND_COROUTINE_NAME = "changeBackgroundAnimation";

        private void Start()
        {
            this.SRenderer = this.GetComponent<SpriteRenderer>();
            this.BackgroundHelper = this.transform.FindChild("BackgroundHelper").GetComponent<SpriteRenderer>();

            this.model = FindObjectOfType<BackgroundModel>();
            // Registers the callback before the first wait starts, so the first sprite the model
            // reports is received here.
            this.model.OnGotBackground = this.OnGotBackground;

            this.StartCoroutine(this.CHANGE_BACKGROUND_COROUTINE_NAME);

        }

        private void OnEnable()
        {
            GameSetting.Instance.OnSlideSpeedSettingChange += OnSlideSpeedChange;
        }

        private void OnDisable()
        {
            if (GameSetting.Instance != null)
            {
                GameSetting.Instance.OnSlideSpeedSettingChange -= OnSlideSpeedChange;
            }
        }

        private void OnSlideSpeedChange(int value)
        {
            this.RefreshChangeBackgroundTime();
        }

        public void RefreshChangeBackgroundTime()
        {
            this.StopCoroutine(this.CHANGE_BACKGROUND_COROUTINE_NAME);
            this.StartCoroutine(this.CHANGE_BACKGROUND_COROUTINE_NAME);
        }

        private void OnGotBackground(Sprite obj)
        {
            this.BackgroundHelper.sprite = obj;
            this.StopCoroutine(this.SWAP_BACKGROUND_COROUTINE_NAME);
            this.StartCoroutine(this.SWAP_BACKGROUND_COROUTINE_NAME);
        }

        IEnumerator changeBackground()
        {
            this.model.Unload();

            // With 0 the coroutine ends without calling GetNext, so no further change is scheduled
            // from here.
            if (GameSetting.Instance.SlideSpeed == 0)
            {
                yield return null;
                yield break;
            }

            // Uses real time, so the delay does not depend on Time.timeScale. Example: with
            // SlideSpeed 10, GetNext is called ten seconds after this point.
            this.timeWhenGetSprite = Time.realtimeSinceStartup + GameSetting.Instance.SlideSpeed;

            while ((Time.realtimeSinceStartup < this.timeWhenGetSprite))
            {
                yield return new WaitForEndOfFrame();
            }

            this.model.GetNext();
        }

        IEnumerator changeBackgroundAnimation()
        {
            float t = 0;
            while (t < 1)
            {
                this.SRenderer.color = Color.Lerp(Color.white, this.whiteClear, t);
                this.BackgroundHelper.color = Color.Lerp(this.whiteClear, Color.white, t);
                // At 0.7 per second, t goes from 0 to 1 in about 1.43 seconds.
                t += Time.deltaTime * this.changeColorSpeed;
                yield return new WaitForEndOfFrame();
            }

            this.SRenderer.color = Color.clear;
            this.BackgroundHelper.color = Color.white;
            // The new sprite moves to the main renderer, which turns opaque again while the helper
            // becomes transparent, so the helper is free for the next swap.
            this.SRenderer.sprite = this.BackgroundHelper.sprite;
            this.SRenderer.color = Color.white;
            this.BackgroundHelper.color = this.whiteClear;
            // Starts the next wait, which closes the loop of wait, GetNext and cross-fade.
            this.StartCoroutine(this.CHANGE_BACKGROUND_COROUTINE_NAME);

        }
    }
}
