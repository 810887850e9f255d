// Stand-in for the TouchScript plug-in's TransformGesture: a plain replacement so the app's code runs outside Unity.
using System;
using UnityEngine;

namespace TouchScript.Gestures
{
    /// <summary>
    /// Raises TransformStarted once per touch, when the touch has moved more than a small threshold
    /// from where it began on its object.
    /// </summary>
    public class TransformGesture : Gesture
    {
        private const float THRESHOLD_PIXELS = 20f;

        private bool started;

        public event EventHandler<EventArgs> TransformStarted;

        internal override void TouchBegan(Vector2 screen)
        {
            started = false;
        }

        internal override void TouchMoved(Vector2 start, Vector2 screen)
        {
            if (started || Vector2.Distance(start, screen) <= THRESHOLD_PIXELS)
            {
                return;
            }
            started = true;
            if (TransformStarted != null)
            {
                TransformStarted(this, EventArgs.Empty);
            }
        }

        internal override void TouchEnded(Vector2 screen)
        {
            started = false;
        }
    }
}
