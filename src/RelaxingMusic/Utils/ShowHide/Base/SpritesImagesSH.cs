/*
 * Fades every SpriteRenderer and Image under the object, inactive ones too, between alpha 0 and 1,
 * and subclasses hook into each stage. Show and ForcedShow, Hide and ForcedHide call beforeShow or
 * beforeHide, then fadeTo starts the named fade coroutine, which steps setAlpha each frame and
 * ends in afterShow or afterHide. The immediate calls stop any fade and run the same hooks around
 * a single setAlpha. The alpha field holds the last value set and is where the next fade starts.
 */
using System.Collections;
using RelaxingMusic.GUI;
using UnityEngine;
using UnityEngine.UI;

namespace RelaxingMusic.Utils.ShowHide.Base
{
    /// <summary>
    /// Fades the SpriteRenderers and Images under this object in and out. Hide asks
    /// checkHideCondition first; the forced and immediate calls do not.
    /// </summary>
    public class SpritesImagesSH : MonoBehaviour, IShowHide
    {
        /// <summary>
        /// Unity stops a coroutine by name only if it was started by that name, so every start and
        /// stop here uses this one string.
        /// </summary>
        private const string FADE_COROUTINE_NAME = "fade";

        /// <summary>
        /// Alpha change per second, so a whole fade takes a quarter of a second.
        /// </summary>
        private const float FADE_SPEED = 4f;

        private float alpha = 1f;

        public void Show()
        {
            ForcedShow();
        }

        public void Hide(bool autoHide = false)
        {
            if (checkHideCondition(autoHide))
            {
                ForcedHide();
            }
        }

        public void ShowImmediately()
        {
            // A running fade is stopped first so it cannot overwrite the value set here on its
            // next frame.
            StopCoroutine(FADE_COROUTINE_NAME);
            beforeShow();
            setAlpha(1f);
            afterShow();
        }

        public void HideImmediately()
        {
            StopCoroutine(FADE_COROUTINE_NAME);
            beforeHide();
            setAlpha(0f);
            afterHide();
        }

        public void ForcedShow()
        {
            beforeShow();
            fadeTo(1f);
        }

        public void ForcedHide()
        {
            beforeHide();
            fadeTo(0f);
        }

        protected virtual bool checkHideCondition(bool autoHide)
        {
            return true;
        }

        protected virtual void beforeShow() { }

        protected virtual void afterShow() { }

        protected virtual void beforeHide() { }

        protected virtual void afterHide() { }

        protected virtual void setAlpha(float value)
        {
            alpha = value;
            foreach (SpriteRenderer item in GetComponentsInChildren<SpriteRenderer>(true))
            {
                item.color = withAlpha(item.color, value);
            }
            foreach (Image item in GetComponentsInChildren<Image>(true))
            {
                item.color = withAlpha(item.color, value);
            }
        }

        protected static Color withAlpha(Color color, float value)
        {
            color.a = value;
            return color;
        }

        private void fadeTo(float target)
        {
            // Stopping the old fade first means a hide that interrupts a show starts from the
            // alpha reached so far.
            StopCoroutine(FADE_COROUTINE_NAME);
            // A coroutine cannot start on an inactive object, so the end state is set at once.
            if (isActiveAndEnabled)
            {
                StartCoroutine(FADE_COROUTINE_NAME, target);
            }
            else
            {
                setAlpha(target);
                afterFade(target);
            }
        }

        private void afterFade(float target)
        {
            // Any target above 0 counts as shown.
            if (target > 0f)
            {
                afterShow();
            }
            else
            {
                afterHide();
            }
        }

        private IEnumerator fade(float target)
        {
            // Starting from the stored alpha keeps an interrupted fade from jumping.
            float start = alpha;
            float t = 0f;
            while (t < 1f)
            {
                setAlpha(Mathf.Lerp(start, target, t));
                // At 30 frames a second t grows by about 0.133 a frame, so a fade takes about 8
                // frames.
                t += Time.deltaTime * FADE_SPEED;
                yield return null;
            }
            // The loop stops once t reaches 1 without applying that step, so the exact target is
            // set here before the closing hook runs.
            setAlpha(target);
            afterFade(target);
        }
    }
}
