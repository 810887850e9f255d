// Stand-in for UnityEngine (Unity's engine): plain replacement so the app's code runs outside Unity.
// GameObject: a named object of the scene holding a Transform and other components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        private readonly List<Component> components = new List<Component>();
        private Transform transformField;

        internal bool activeSelfField = true;
        internal bool isSceneRoot;
        internal bool dontDestroyOnLoad;

        public GameObject()
            : this("New Game Object")
        {
        }

        public GameObject(string name)
            : this(name, typeof(Transform))
        {
            // While the host builds (scene, prefabs) objects stay outside the scene.
            if (!Host.Building)
            {
                Host.AddToScene(this);
            }
        }

        private GameObject(string name, Type transformType)
        {
            this.name = name;
            transformField = (Transform)CreateComponent(transformType);
            Host.Track(this);
        }

        /// <summary>An object outside the scene, for Instantiate to fill.</summary>
        internal static GameObject CreateDetached(string name, Type transformType)
        {
            return new GameObject(name, transformType);
        }

        internal List<Component> ComponentList
        {
            get { return components; }
        }

        public Transform transform
        {
            get { return transformField; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return activeSelfField; }
        }

        public bool activeInHierarchy
        {
            get { return !destroyed && InScene && ActiveChain; }
        }

        internal bool InScene
        {
            get { return transformField.root.gameObject.isSceneRoot; }
        }

        // Active itself and all its parents, in the scene or not (prefabs too).
        internal bool ActiveChain
        {
            get
            {
                for (Transform t = transformField; t != null; t = t.parent)
                {
                    if (!t.gameObject.activeSelfField)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfField == value || destroyed)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            activeSelfField = value;
            bool nowActive = activeInHierarchy;
            if (!wasActive && nowActive)
            {
                Host.Activate(this);
            }
            else if (wasActive && !nowActive)
            {
                Host.Deactivate(this);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform))
            {
                if (!(transformField is RectTransform))
                {
                    RectTransform rect = (RectTransform)CreateComponent(typeof(RectTransform));
                    components.Remove(rect);
                    rect.TakeOver(transformField);
                    components[0] = rect;
                    transformField.destroyed = true;
                    transformField = rect;
                }
                return transformField;
            }
            if (typeof(Transform).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("AddComponent can't add " + type.Name + " to '" + name + "'.");
                return null;
            }
            foreach (RequireComponentAttribute require in type.GetCustomAttributes(typeof(RequireComponentAttribute), true))
            {
                foreach (Type required in require.Types)
                {
                    if (required != null && !required.IsAbstract && GetComponent(required) == null)
                    {
                        AddComponent(required);
                    }
                }
            }
            Component component = CreateComponent(type);
            if (activeInHierarchy)
            {
                Host.ActivateComponent(component);
            }
            return component;
        }

        /// <summary>A new component without any message.</summary>
        internal Component CreateComponent(Type type)
        {
            GameObject previous = Component.Constructing;
            Component.Constructing = this;
            Component component;
            try
            {
                component = (Component)Activator.CreateInstance(type, true);
            }
            finally
            {
                Component.Constructing = previous;
            }
            component.SetOwner(this);
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found && !c.destroyed)
                {
                    return found;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> result = new List<T>();
            CollectOwn(result);
            return result.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> result = new List<T>();
            CollectInChildren(transformField, includeInactive, result);
            return result.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transformField; t != null; t = t.parent)
            {
                if (t.gameObject.ActiveChain)
                {
                    T found = t.gameObject.GetComponent<T>();
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return default(T);
        }

        private void CollectOwn<T>(List<T> result)
        {
            foreach (Component c in components)
            {
                if (c is T found && !c.destroyed)
                {
                    result.Add(found);
                }
            }
        }

        private static void CollectInChildren<T>(Transform t, bool includeInactive, List<T> result)
        {
            if (!includeInactive && !t.gameObject.ActiveChain)
            {
                return;
            }
            t.gameObject.CollectOwn(result);
            for (int i = 0; i < t.childCount; i++)
            {
                CollectInChildren(t.GetChild(i), includeInactive, result);
            }
        }
    }
}
