// Stand-in for UnityEngine (Unity's engine): plain replacement so the app's code runs outside Unity.
// Component (a part of a GameObject) and Behaviour (a component that can be enabled).
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        // Set while GameObject creates a component, so gameObject is known in its constructor.
        [ThreadStatic]
        internal static GameObject Constructing;

        private GameObject owner;

        public Component()
        {
            owner = Constructing;
        }

        public GameObject gameObject
        {
            get { return owner; }
        }

        public Transform transform
        {
            get { return owner == null ? null : owner.transform; }
        }

        internal void SetOwner(GameObject go)
        {
            owner = go;
        }

        internal override string GetName()
        {
            return owner == null ? base.GetName() : owner.name;
        }

        internal override void SetName(string value)
        {
            if (owner == null)
            {
                base.SetName(value);
            }
            else
            {
                owner.name = value;
            }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return gameObject.GetComponent(type);
        }

        public T[] GetComponents<T>()
        {
            return gameObject.GetComponents<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return gameObject.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return gameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return gameObject.GetComponentInParent<T>();
        }

        /// <summary>Instantiate: copies the engine-side state of this component type.</summary>
        internal virtual void CopyStateFrom(Component source, Func<Object, Object> remap)
        {
        }
    }

    public class Behaviour : Component
    {
        private bool enabledField = true;

        // True between the OnEnable and the OnDisable the engine sent.
        internal bool enableSent;

        public bool enabled
        {
            get { return enabledField; }
            set
            {
                if (enabledField == value)
                {
                    return;
                }
                enabledField = value;
                if (gameObject != null && gameObject.activeInHierarchy)
                {
                    if (value)
                    {
                        Host.SendEnable(this);
                    }
                    else
                    {
                        Host.SendDisable(this);
                    }
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return enabledField && !destroyed && gameObject != null && gameObject.activeInHierarchy; }
        }

        internal override void CopyStateFrom(Component source, Func<Object, Object> remap)
        {
            enabledField = ((Behaviour)source).enabledField;
        }
    }
}
