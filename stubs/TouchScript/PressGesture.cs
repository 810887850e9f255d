// Stand-in for the TouchScript plug-in's PressGesture: a plain replacement so the app's code runs outside Unity.
using System;
using UnityEngine;

namespace TouchScript.Gestures
{
    /// <summary>
    /// Raises Pressed when a touch begins on its object.
    /// </summary>
    public class PressGesture : Gesture
    {
        public event EventHandler<EventArgs> Pressed;

        internal override void TouchBegan(Vector2 screen)
        {
            if (Pressed != null)
            {
                Pressed(this, EventArgs.Empty);
            }
        }
    }
}
