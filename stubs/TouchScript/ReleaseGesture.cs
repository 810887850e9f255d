// Stand-in for the TouchScript plug-in's ReleaseGesture: a plain replacement so the app's code runs outside Unity.
using System;
using UnityEngine;

namespace TouchScript.Gestures
{
    /// <summary>
    /// Raises Released when a touch that began on its object ends, wherever it ends.
    /// </summary>
    public class ReleaseGesture : Gesture
    {
        public event EventHandler<EventArgs> Released;

        /// <summary>
        /// Where the touch ended, in screen pixels.
        /// </summary>
        public Vector2 ScreenPosition { get; private set; }

        internal override void TouchEnded(Vector2 screen)
        {
            ScreenPosition = screen;
            if (Released != null)
            {
                Released(this, EventArgs.Empty);
            }
        }
    }
}
