// Stand-in for the TouchScript plug-in's Gesture base class: a plain replacement so the app's code runs outside Unity.
using UnityEngine;

namespace TouchScript.Gestures
{
    /// <summary>
    /// Base of the gestures: the TouchManager tells the enabled gestures on the touched object how
    /// the touch goes (positions in screen pixels).
    /// </summary>
    public class Gesture : MonoBehaviour
    {
        internal virtual void TouchBegan(Vector2 screen)
        {
        }

        internal virtual void TouchMoved(Vector2 start, Vector2 screen)
        {
        }

        internal virtual void TouchEnded(Vector2 screen)
        {
        }
    }
}
