// Stand-in for UnityEngine (Unity's engine): plain replacement so the app's code runs outside Unity.
// Transform (the place of an object and its parent / children) and RectTransform (a UI place).
// Rotation is stored but not applied: world position = parent.position + parent.lossyScale * localPosition.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        private readonly List<Transform> children = new List<Transform>();
        private Transform parentField;

        public Vector3 localPosition { get; set; } = Vector3.zero;
        public Vector3 localScale { get; set; } = Vector3.one;
        public Vector3 eulerAngles { get; set; } = Vector3.zero;

        public Transform parent
        {
            get { return parentField; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.parentField != null)
                {
                    t = t.parentField;
                }
                return t;
            }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Vector3 position
        {
            get
            {
                if (parentField == null)
                {
                    return localPosition;
                }
                return parentField.position + Vector3.Scale(parentField.lossyScale, localPosition);
            }
            set
            {
                localPosition = parentField == null ? value : Divide(value - parentField.position, parentField.lossyScale);
            }
        }

        public Vector3 lossyScale
        {
            get { return parentField == null ? localScale : Vector3.Scale(parentField.lossyScale, localScale); }
        }

        public Transform GetChild(int index)
        {
            // A bad index throws the list's ArgumentOutOfRangeException here, where Unity throws a
            // UnityException saying the child is out of bounds.
            return children[index];
        }

        public void SetParent(Transform newParent)
        {
            SetParent(newParent, true);
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (ReferenceEquals(newParent, parentField))
            {
                return;
            }
            if (newParent != null && newParent.IsChildOf(this))
            {
                Debug.LogError("Can't make '" + newParent.name + "' the parent of its own parent '" + name + "'.");
                return;
            }
            GameObject go = gameObject;
            bool wasActive = go.activeInHierarchy;
            bool wasInScene = go.InScene;
            Vector3 worldPosition = position;
            Vector3 worldScale = lossyScale;

            Detach();
            if (newParent != null)
            {
                AttachTo(newParent);
            }
            else if (wasInScene)
            {
                Host.AddRoot(go);
            }
            if (worldPositionStays)
            {
                position = worldPosition;
                localScale = parentField == null ? worldScale : Divide(worldScale, parentField.lossyScale);
            }

            bool nowActive = go.activeInHierarchy;
            if (!wasActive && nowActive)
            {
                Host.Activate(go);
            }
            else if (wasActive && !nowActive)
            {
                Host.Deactivate(go);
            }
        }

        public Transform Find(string path)
        {
            Transform current = this;
            foreach (string part in path.Split('/'))
            {
                if (part.Length == 0)
                {
                    continue;
                }
                Transform next = null;
                foreach (Transform child in current.children)
                {
                    if (child.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                current = next;
            }
            return current;
        }

        public Transform FindChild(string path)
        {
            return Find(path);
        }

        public bool IsChildOf(Transform other)
        {
            for (Transform t = this; t != null; t = t.parentField)
            {
                if (ReferenceEquals(t, other))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>Leaves the parent (or the scene's roots) without any message.</summary>
        internal void Detach()
        {
            if (parentField != null)
            {
                parentField.children.Remove(this);
                parentField = null;
            }
            else if (gameObject.isSceneRoot)
            {
                Host.RemoveRoot(gameObject);
            }
        }

        /// <summary>Becomes the last child of the parent without any message.</summary>
        internal void AttachTo(Transform newParent)
        {
            parentField = newParent;
            newParent.children.Add(this);
        }

        internal void CopyTransformFrom(Transform source)
        {
            localPosition = source.localPosition;
            localScale = source.localScale;
            eulerAngles = source.eulerAngles;
            CopyStateFrom(source, null);
        }

        /// <summary>Takes the place of another transform: same parent, children and values.</summary>
        internal void TakeOver(Transform old)
        {
            CopyTransformFrom(old);
            parentField = old.parentField;
            if (parentField != null)
            {
                parentField.children[parentField.children.IndexOf(old)] = this;
            }
            children.AddRange(old.children);
            foreach (Transform child in children)
            {
                child.parentField = this;
            }
            old.children.Clear();
            old.parentField = null;
        }

        private static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(SafeDivide(a.x, b.x), SafeDivide(a.y, b.y), SafeDivide(a.z, b.z));
        }

        private static float SafeDivide(float a, float b)
        {
            return b == 0f ? 0f : a / b;
        }
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// In this stub these four are plain independent values with no anchors behind them; in
        /// Unity they are linked, so setting offsetMax also changes sizeDelta and anchoredPosition.
        /// </summary>
        public Vector2 offsetMax { get; set; }
        public Vector2 offsetMin { get; set; }
        public Vector2 sizeDelta { get; set; }
        public Vector2 anchoredPosition { get; set; }

        internal override void CopyStateFrom(Component source, Func<Object, Object> remap)
        {
            if (source is RectTransform rect)
            {
                offsetMax = rect.offsetMax;
                offsetMin = rect.offsetMin;
                sizeDelta = rect.sizeDelta;
                anchoredPosition = rect.anchoredPosition;
            }
        }
    }
}
