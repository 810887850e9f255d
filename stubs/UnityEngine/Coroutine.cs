// Stand-in for UnityEngine (Unity's engine): plain replacement so the app's code runs outside Unity.
// Coroutines and what they can wait for.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>
    /// A running coroutine: a stack of iterators (a yielded IEnumerator runs nested at once) and
    /// what the top one waits for.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        private enum Wait
        {
            NextFrame,
            EndOfFrame,
            Seconds,
            Operation,
            OtherCoroutine
        }

        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal readonly string methodName;
        internal bool done;

        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private Wait wait;
        private double until;
        private AsyncOperation operation;
        private Coroutine other;
        private int yieldFrame;
        private bool yieldedAtEndOfFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner;
            this.routine = routine;
            this.methodName = methodName;
            stack.Push(routine);
        }

        internal void Stop()
        {
            done = true;
            stack.Clear();
        }

        /// <summary>Whether it may go on in this phase of the frame (the normal one or the end).</summary>
        internal bool IsReady(bool endOfFrame)
        {
            int frame = Time.frameCount;
            if (wait == Wait.EndOfFrame)
            {
                return endOfFrame && (yieldFrame < frame || !yieldedAtEndOfFrame);
            }
            if (endOfFrame)
            {
                return false;
            }
            switch (wait)
            {
                case Wait.NextFrame:
                    return yieldFrame < frame;
                case Wait.Seconds:
                    return yieldFrame < frame && Time.Exact + 1e-6 >= until;
                case Wait.Operation:
                    return yieldFrame < frame && operation.isDone;
                default:
                    return other.done;
            }
        }

        /// <summary>Runs the coroutine up to its next yield.</summary>
        internal void Step()
        {
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Stop();
                    Debug.LogException(e);
                    return;
                }
                if (done)
                {
                    return;
                }
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0)
                    {
                        done = true;
                        return;
                    }
                    continue;
                }
                object yielded = top.Current;
                if (yielded is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                SetWait(yielded);
                return;
            }
        }

        private void SetWait(object yielded)
        {
            yieldFrame = Time.frameCount;
            yieldedAtEndOfFrame = Host.InEndOfFrame;
            if (yielded is WaitForEndOfFrame)
            {
                wait = Wait.EndOfFrame;
            }
            else if (yielded is WaitForSeconds seconds)
            {
                wait = Wait.Seconds;
                until = Time.Exact + seconds.seconds;
            }
            else if (yielded is AsyncOperation op)
            {
                wait = Wait.Operation;
                operation = op;
            }
            else if (yielded is Coroutine co)
            {
                wait = Wait.OtherCoroutine;
                other = co;
            }
            else
            {
                wait = Wait.NextFrame;
            }
        }
    }
}
