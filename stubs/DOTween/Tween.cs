// Stand-in for the DOTween plug-in's Tween, Tweener and TweenCallback: a plain replacement so the app's code runs outside Unity.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Something that plays over time: a single tween or a sequence of them.
    /// </summary>
    public abstract class Tween
    {
        internal bool killed;
        internal bool completed;
        internal bool nested;
        internal int createdFrame;

        /// <summary>
        /// Stops the tween for good; with complete it first jumps to its end (and runs what is left
        /// of a sequence, callbacks included).
        /// </summary>
        public void Kill(bool complete = false)
        {
            if (killed)
            {
                return;
            }
            if (complete && !completed)
            {
                float time = float.PositiveInfinity;
                Step(ref time);
            }
            killed = true;
        }

        /// <summary>
        /// True when the object it moves has been destroyed.
        /// </summary>
        internal virtual bool TargetGone
        {
            get { return false; }
        }

        /// <summary>
        /// Moves the tween on by time; returns true once it has finished, with time set to what is
        /// left over.
        /// </summary>
        internal abstract bool Step(ref float time);
    }

    /// <summary>
    /// Moves a Transform value from where it is when the tween begins playing to the end value,
    /// with DOTween's default ease (OutQuad), ending exactly on the end value.
    /// </summary>
    public class Tweener : Tween
    {
        private readonly Transform target;
        private readonly Func<Vector3> getter;
        private readonly Action<Vector3> setter;
        private readonly Vector3 endValue;
        private readonly float duration;
        private Vector3 startValue;
        private bool started;
        private float elapsed;

        internal Tweener(Transform target, Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
        }

        internal override bool TargetGone
        {
            get { return target == null; }
        }

        internal override bool Step(ref float time)
        {
            if (TargetGone)
            {
                killed = true;
                return false;
            }
            if (!started)
            {
                startValue = getter();
                started = true;
            }
            elapsed += time;
            if (elapsed >= duration)
            {
                setter(endValue);
                completed = true;
                time = elapsed - duration;
                return true;
            }
            float t = elapsed / duration;
            t = t * (2f - t);
            setter(startValue + (endValue - startValue) * t);
            time = 0f;
            return false;
        }
    }

    /// <summary>
    /// A callback appended to a sequence: runs when the sequence reaches it, taking no time.
    /// </summary>
    internal class CallbackStep : Tween
    {
        private readonly TweenCallback callback;

        internal CallbackStep(TweenCallback callback)
        {
            this.callback = callback;
        }

        internal override bool Step(ref float time)
        {
            completed = true;
            if (callback != null)
            {
                callback();
            }
            return true;
        }
    }
}
