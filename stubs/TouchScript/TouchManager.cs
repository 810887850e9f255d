// Stand-in for the TouchScript plug-in's TouchManager: a plain replacement so the app's code runs outside Unity.
using System.Collections.Generic;
using TouchScript.Gestures;
using TouchScript.Layers;
using UnityEngine;

namespace TouchScript
{
    /// <summary>
    /// Follows the one touch (the mouse) that the input source hands in: finds the object the touch
    /// begins on through the camera layers, then tells that object's gestures how the touch goes.
    /// </summary>
    public class TouchManager : MonoBehaviour
    {
        private static TouchManager instance;

        private bool touching;
        private GameObject target;
        private Vector2 startPosition;
        private Vector2 lastPosition;

        /// <summary>
        /// The active, enabled manager in the scene, or null.
        /// </summary>
        internal static TouchManager Instance
        {
            get
            {
                if (instance == null || !instance.isActiveAndEnabled)
                {
                    instance = FindObjectOfType<TouchManager>();
                }
                if (instance != null && !instance.isActiveAndEnabled)
                {
                    return null;
                }
                return instance;
            }
        }

        internal void TouchBegan(Vector2 screen)
        {
            if (touching)
            {
                TouchEnded(lastPosition);
            }
            touching = true;
            startPosition = screen;
            lastPosition = screen;
            target = Hit(screen);
            foreach (Gesture gesture in Gestures())
            {
                if (gesture != null && gesture.isActiveAndEnabled)
                {
                    gesture.TouchBegan(screen);
                }
            }
        }

        internal void TouchMoved(Vector2 screen)
        {
            if (!touching || screen == lastPosition)
            {
                return;
            }
            lastPosition = screen;
            foreach (Gesture gesture in Gestures())
            {
                if (gesture != null && gesture.isActiveAndEnabled)
                {
                    gesture.TouchMoved(startPosition, screen);
                }
            }
        }

        internal void TouchEnded(Vector2 screen)
        {
            if (!touching)
            {
                return;
            }
            TouchMoved(screen);
            touching = false;
            foreach (Gesture gesture in Gestures())
            {
                if (gesture != null && gesture.isActiveAndEnabled)
                {
                    gesture.TouchEnded(screen);
                }
            }
            target = null;
        }

        /// <summary>
        /// The gestures on the object the touch began on (a copy, so handlers may change them).
        /// </summary>
        private List<Gesture> Gestures()
        {
            List<Gesture> gestures = new List<Gesture>();
            if (target != null)
            {
                gestures.AddRange(target.GetComponents<Gesture>());
            }
            return gestures;
        }

        /// <summary>
        /// Asks the enabled camera layers in scene order; the first that hits something wins.
        /// </summary>
        private static GameObject Hit(Vector2 screen)
        {
            foreach (CameraLayer2D layer in FindObjectsOfType<CameraLayer2D>())
            {
                if (!layer.enabled)
                {
                    continue;
                }
                GameObject hit = layer.Hit(screen);
                if (hit != null)
                {
                    return hit;
                }
            }
            return null;
        }
    }
}
