// Stand-in for UnityEngine (Unity's engine): plain replacement so the app's code runs outside Unity.
// What Unity draws with, without any drawing: Sprite, Font, Renderer, SpriteRenderer, Animation
// and an orthographic Camera.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    public class Font : Object
    {
        public Font(string name)
        {
            this.name = name;
        }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;

        internal override void CopyStateFrom(Component source, Func<Object, Object> remap)
        {
            enabled = ((Renderer)source).enabled;
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }

        public Color color { get; set; } = Color.white;

        internal override void CopyStateFrom(Component source, Func<Object, Object> remap)
        {
            base.CopyStateFrom(source, remap);
            SpriteRenderer other = (SpriteRenderer)source;
            sprite = other.sprite;
            color = other.color;
        }
    }

    public class AnimationState
    {
        public AnimationState(string name)
        {
            this.name = name;
        }

        public string name { get; private set; }

        public float speed { get; set; } = 1f;
    }

    /// <summary>Plays nothing; keeps a state per clip name, made on demand.</summary>
    public class Animation : Behaviour
    {
        private readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public AnimationState this[string name]
        {
            get
            {
                AnimationState state;
                if (!states.TryGetValue(name, out state))
                {
                    // An unknown name makes a new state in this stub, unlike Unity, whose
                    // Animation indexer gives null when no such clip exists.
                    state = new AnimationState(name);
                    states[name] = state;
                }
                return state;
            }
        }
    }

    /// <summary>
    /// An orthographic camera looking along +z from its transform's position; it sees
    /// orthographicSize units up and down, and Screen.width / Screen.height times that across.
    /// </summary>
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;

        public bool orthographic { get; set; } = true;

        /// <summary>The first active, enabled camera of the scene.</summary>
        public static Camera main
        {
            get
            {
                foreach (Component c in Host.ActiveSceneComponents())
                {
                    // Any enabled camera qualifies here, whatever its tag, unlike Unity, whose
                    // Camera.main takes only a camera tagged MainCamera.
                    if (c is Camera camera && camera.enabled)
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 screen)
        {
            // The orthographic flag and the camera's rotation are ignored here, so the mapping is
            // always an axis-aligned orthographic one, unlike Unity, which projects through the
            // frustum when the camera is not orthographic.
            Vector3 centre = transform.position;
            float halfHeight = orthographicSize;
            float halfWidth = halfHeight * Screen.width / Screen.height;
            return new Vector3(
                centre.x + (screen.x / Screen.width * 2f - 1f) * halfWidth,
                centre.y + (screen.y / Screen.height * 2f - 1f) * halfHeight,
                centre.z + screen.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            Vector3 centre = transform.position;
            float halfHeight = orthographicSize;
            float halfWidth = halfHeight * Screen.width / Screen.height;
            return new Vector3(
                ((world.x - centre.x) / halfWidth + 1f) / 2f * Screen.width,
                ((world.y - centre.y) / halfHeight + 1f) / 2f * Screen.height,
                world.z - centre.z);
        }

        internal override void CopyStateFrom(Component source, Func<Object, Object> remap)
        {
            base.CopyStateFrom(source, remap);
            Camera other = (Camera)source;
            orthographicSize = other.orthographicSize;
            orthographic = other.orthographic;
        }
    }
}
