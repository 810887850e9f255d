// Stand-in for UnityEngine (Unity's engine): plain replacement so the app's code runs outside Unity.
// Object: the base of everything the engine owns, with Unity's "destroyed counts as null" rule,
// Instantiate, Destroy and the scene-wide Find calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string objectName = "";

        internal bool destroyed;

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName()
        {
            return objectName;
        }

        internal virtual void SetName(string value)
        {
            objectName = value ?? "";
        }

        internal static bool IsAlive(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xAlive = IsAlive(x);
            bool yAlive = IsAlive(y);
            if (!xAlive || !yAlive)
            {
                return xAlive == yAlive;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object o)
        {
            return IsAlive(o);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : (other == null && !IsAlive(this));
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        /// <summary>
        /// Only the single-argument form exists here. Unity's Instantiate also has overloads that
        /// take a parent Transform or a position and rotation.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        public static Object Instantiate(Object original)
        {
            if (!IsAlive(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            if (original is GameObject go)
            {
                return Cloner.Clone(go, null);
            }
            if (original is Component component)
            {
                Dictionary<Object, Object> map = Cloner.NewMap();
                Cloner.Clone(component.gameObject, map);
                return map[component];
            }
            // Anything that is neither a GameObject nor a component throws here. Unity also clones
            // other Object kinds, such as ScriptableObjects and materials.
            throw new ArgumentException("Only GameObjects and components can be instantiated here.");
        }

        public static void Destroy(Object obj)
        {
            if (!IsAlive(obj))
            {
                return;
            }
            if (obj is GameObject go)
            {
                Host.DestroyGameObject(go);
            }
            else if (obj is Transform)
            {
                Debug.LogError("Can't destroy Transform component of '" + obj.name + "'.");
            }
            else if (obj is Component component)
            {
                Host.DestroyComponent(component);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (IsAlive(go))
            {
                go.transform.root.gameObject.dontDestroyOnLoad = true;
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (Component c in Host.ActiveSceneComponents())
            {
                if (c is T found)
                {
                    return found;
                }
            }
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> result = new List<T>();
            foreach (Component c in Host.ActiveSceneComponents())
            {
                if (c is T found)
                {
                    result.Add(found);
                }
            }
            return result.ToArray();
        }
    }

    /// <summary>
    /// Instantiate's copy of a hierarchy: new objects and components, the serialized fields
    /// (public or [SerializeField]) copied, references inside the hierarchy pointed at the copy.
    /// </summary>
    internal static class Cloner
    {
        // Keys by reference: Object's own equality treats destroyed objects as equal to null.
        public static Dictionary<Object, Object> NewMap()
        {
            return new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
        }

        public static GameObject Clone(GameObject original, Dictionary<Object, Object> map)
        {
            map = map ?? NewMap();
            GameObject clone = CopyObjects(original, null, map);
            clone.name = original.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component source)
                {
                    Component target = (Component)pair.Value;
                    CopyFields(source, target, map);
                    target.CopyStateFrom(source, o => Remap(o, map));
                }
            }
            if (!Host.Building)
            {
                Host.AddToScene(clone);
            }
            return clone;
        }

        private static GameObject CopyObjects(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = GameObject.CreateDetached(original.name, original.transform.GetType());
            copy.activeSelfField = original.activeSelf;
            map[original] = copy;
            map[original.transform] = copy.transform;
            copy.transform.CopyTransformFrom(original.transform);
            foreach (Component c in original.ComponentList)
            {
                if (c is Transform || c.destroyed)
                {
                    continue;
                }
                map[c] = copy.CreateComponent(c.GetType());
            }
            if (parent != null)
            {
                copy.transform.AttachTo(parent);
            }
            for (int i = 0; i < original.transform.childCount; i++)
            {
                CopyObjects(original.transform.GetChild(i).gameObject, copy.transform, map);
            }
            return copy;
        }

        private static Object Remap(Object o, Dictionary<Object, Object> map)
        {
            Object mapped;
            if (!ReferenceEquals(o, null) && map.TryGetValue(o, out mapped))
            {
                return mapped;
            }
            return o;
        }

        private static void CopyFields(object source, object target, Dictionary<Object, Object> map, int depth = 0)
        {
            for (Type t = source.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsSerialized(field))
                    {
                        continue;
                    }
                    object value;
                    if (TryCopyValue(field.GetValue(source), field.FieldType, map, depth, out value))
                    {
                        field.SetValue(target, value);
                    }
                }
            }
        }

        private static bool IsSerialized(FieldInfo field)
        {
            if (field.IsInitOnly || field.IsLiteral || field.IsDefined(typeof(NonSerializedAttribute)))
            {
                return false;
            }
            return field.IsPublic || field.IsDefined(typeof(SerializeField));
        }

        // Copies a value the way Unity's serializer would; false for kinds it does not serialize,
        // which then keep the clone's initial value.
        private static bool TryCopyValue(object value, Type type, Dictionary<Object, Object> map, int depth, out object copy)
        {
            copy = value;
            if (typeof(Object).IsAssignableFrom(type))
            {
                copy = Remap((Object)value, map);
                return true;
            }
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal))
            {
                return true;
            }
            if (typeof(Delegate).IsAssignableFrom(type) || type.IsInterface || type.IsAbstract || type == typeof(object))
            {
                return false;
            }
            // Any struct is copied whole here, private fields included, even when it lacks
            // [Serializable]. Unity's serializer copies only built-in structs and [Serializable]
            // ones, and only their serialized fields.
            if (type.IsValueType)
            {
                return true;
            }
            // A null array, List or [Serializable] class value stays null in the clone here.
            // Unity's serializer does not keep nulls for these kinds, so in Unity the copy gets an
            // empty array or list, or a new instance.
            if (value == null)
            {
                return true;
            }
            if (depth > 10)
            {
                return false;
            }
            if (type.IsArray)
            {
                Type element = type.GetElementType();
                Array source = (Array)value;
                Array array = Array.CreateInstance(element, source.Length);
                for (int i = 0; i < source.Length; i++)
                {
                    object item;
                    if (TryCopyValue(source.GetValue(i), element, map, depth + 1, out item))
                    {
                        array.SetValue(item, i);
                    }
                }
                copy = array;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type element = type.GetGenericArguments()[0];
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object entry in (IList)value)
                {
                    object item;
                    list.Add(TryCopyValue(entry, element, map, depth + 1, out item) ? item : null);
                }
                copy = list;
                return true;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && !type.IsGenericType)
            {
                object instance = Activator.CreateInstance(type, true);
                CopyFields(value, instance, map, depth + 1);
                copy = instance;
                return true;
            }
            return false;
        }
    }
}
