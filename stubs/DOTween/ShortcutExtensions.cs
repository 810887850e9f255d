// Stand-in for the DOTween plug-in's ShortcutExtensions: a plain replacement so the app's code runs outside Unity.
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Transform tweens; each starts playing on its own from the next frame (unless appended to a sequence).
    /// </summary>
    public static class ShortcutExtensions
    {
        /// <summary>
        /// Tweens the world x only; y and z stay as they are on every step.
        /// </summary>
        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            Tweener tween = new Tweener(target,
                () => target.position,
                value =>
                {
                    Vector3 position = target.position;
                    position.x = value.x;
                    target.position = position;
                },
                new Vector3(endValue, 0f, 0f), duration);
            DOTween.Add(tween);
            return tween;
        }

        /// <summary>
        /// Tweens the world y only; x and z stay as they are on every step.
        /// </summary>
        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            Tweener tween = new Tweener(target,
                () => target.position,
                value =>
                {
                    Vector3 position = target.position;
                    position.y = value.y;
                    target.position = position;
                },
                new Vector3(0f, endValue, 0f), duration);
            DOTween.Add(tween);
            return tween;
        }

        /// <summary>
        /// Tweens the local scale to endValue on all three axes.
        /// </summary>
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            Tweener tween = new Tweener(target,
                () => target.localScale,
                value => target.localScale = value,
                new Vector3(endValue, endValue, endValue), duration);
            DOTween.Add(tween);
            return tween;
        }
    }
}
