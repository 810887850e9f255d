// Stand-in for the DOTween plug-in's DOTween class: a plain replacement so the app's code runs outside Unity.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum LogBehaviour
    {
        Default,
        Verbose,
        ErrorsOnly
    }

    /// <summary>
    /// Makes sequences and keeps the tweens that play on their own; a hidden updater object moves
    /// them on every frame with the scaled Time.deltaTime.
    /// </summary>
    public static class DOTween
    {
        private static readonly List<Tween> tweens = new List<Tween>();
        private static DOTweenUpdater updater;

        /// <summary>
        /// Nothing to set up here; the updater is made when the first tween is.
        /// </summary>
        public static void Init(bool recycleAllByDefault = false, bool useSafeMode = true,
            LogBehaviour logBehaviour = LogBehaviour.ErrorsOnly)
        {
        }

        public static Sequence Sequence()
        {
            Sequence sequence = new Sequence();
            Add(sequence);
            return sequence;
        }

        /// <summary>
        /// Starts a tween playing on its own, from the next frame.
        /// </summary>
        internal static void Add(Tween tween)
        {
            EnsureUpdater();
            tween.createdFrame = Time.frameCount;
            tweens.Add(tween);
        }

        /// <summary>
        /// The updater is gone after Host.Reset (the whole scene is); the tweens of that scene go with it.
        /// </summary>
        private static void EnsureUpdater()
        {
            if (updater != null)
            {
                return;
            }
            tweens.Clear();
            GameObject holder = new GameObject("[DOTween]");
            Object.DontDestroyOnLoad(holder);
            updater = holder.AddComponent<DOTweenUpdater>();
        }

        /// <summary>
        /// One frame for every tween playing on its own. Tweens made during this frame wait for the next.
        /// </summary>
        internal static void Update(float deltaTime)
        {
            foreach (Tween tween in tweens.ToArray())
            {
                if (tween.killed || tween.nested)
                {
                    tweens.Remove(tween);
                    continue;
                }
                if (tween.createdFrame == Time.frameCount)
                {
                    continue;
                }
                if (tween.TargetGone)
                {
                    tween.killed = true;
                    tweens.Remove(tween);
                    continue;
                }
                float time = deltaTime;
                if (tween.Step(ref time) || tween.killed)
                {
                    tweens.Remove(tween);
                }
            }
        }
    }

    /// <summary>
    /// The hidden object that moves the tweens on with the frames.
    /// </summary>
    internal class DOTweenUpdater : MonoBehaviour
    {
        private void Update()
        {
            DOTween.Update(Time.deltaTime);
        }
    }
}
