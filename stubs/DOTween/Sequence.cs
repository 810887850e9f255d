// Stand-in for the DOTween plug-in's Sequence: a plain replacement so the app's code runs outside Unity.
using System.Collections.Generic;

namespace DG.Tweening
{
    /// <summary>
    /// Plays its parts one after another; a tween appended here no longer plays on its own, and it
    /// takes its start value when the sequence reaches it.
    /// </summary>
    public class Sequence : Tween
    {
        private readonly List<Tween> parts = new List<Tween>();
        private int index;

        internal Sequence()
        {
        }

        public Sequence Append(Tween tween)
        {
            if (tween != null && tween != this)
            {
                tween.nested = true;
                parts.Add(tween);
            }
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            CallbackStep step = new CallbackStep(callback);
            step.nested = true;
            parts.Add(step);
            return this;
        }

        /// <summary>
        /// Time left over from one part goes on to the next. A part whose target was destroyed stops
        /// the whole sequence; a part killed on its own is skipped.
        /// </summary>
        internal override bool Step(ref float time)
        {
            while (index < parts.Count)
            {
                Tween part = parts[index];
                if (part.killed)
                {
                    index++;
                    continue;
                }
                if (part.TargetGone)
                {
                    killed = true;
                    return false;
                }
                bool finished = part.Step(ref time);
                if (killed)
                {
                    return false;
                }
                if (!finished)
                {
                    if (part.killed)
                    {
                        killed = true;
                    }
                    return false;
                }
                index++;
            }
            completed = true;
            return true;
        }
    }
}
