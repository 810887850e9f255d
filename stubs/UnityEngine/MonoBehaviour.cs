// Stand-in for UnityEngine (Unity's engine): plain replacement so the app's code runs outside Unity.
// MonoBehaviour: the base of the app's scripts; messages (Awake, Start, Update, ...) are found by
// name through reflection, as Unity does; coroutines and Invoke run with the host's frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awakeSent;
        internal bool startSent;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                Debug.LogError("StartCoroutine: the routine is null.");
                return null;
            }
            return StartRoutine(routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            if (!CanStartCoroutine())
            {
                return null;
            }
            MethodInfo method = Messages.Find(GetType(), methodName, 1);
            if (method == null || !typeof(IEnumerator).IsAssignableFrom(method.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            object[] args = method.GetParameters().Length == 0 ? null : new object[] { value };
            IEnumerator routine = (IEnumerator)Host.Call(method, this, args);
            return routine == null ? null : StartRoutine(routine, methodName);
        }

        public void StopCoroutine(string methodName)
        {
            Host.StopCoroutines(this, c => c.methodName == methodName);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Host.StopCoroutines(this, c => ReferenceEquals(c.routine, routine));
        }

        public void StopCoroutine(Coroutine routine)
        {
            Host.StopCoroutines(this, c => ReferenceEquals(c, routine));
        }

        public void StopAllCoroutines()
        {
            Host.StopCoroutines(this, c => true);
        }

        /// <summary>
        /// Only the one-shot Invoke is provided. Unity also offers InvokeRepeating, which this stub
        /// does not define.
        /// </summary>
        public void Invoke(string methodName, float time)
        {
            Host.AddInvoke(this, methodName, time);
        }

        public void CancelInvoke()
        {
            Host.CancelInvokes(this, null);
        }

        public void CancelInvoke(string methodName)
        {
            Host.CancelInvokes(this, methodName);
        }

        /// <summary>
        /// Only the overload that takes a method name is defined. Unity also has a parameterless
        /// IsInvoking that checks for any pending invoke on the behaviour.
        /// </summary>
        public bool IsInvoking(string methodName)
        {
            return Host.IsInvoking(this, methodName);
        }

        private bool CanStartCoroutine()
        {
            if (gameObject.activeInHierarchy && !destroyed)
            {
                return true;
            }
            Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
            return false;
        }

        private Coroutine StartRoutine(IEnumerator routine, string methodName)
        {
            if (methodName == null && !CanStartCoroutine())
            {
                return null;
            }
            Coroutine coroutine = new Coroutine(this, routine, methodName);
            Host.AddCoroutine(coroutine);
            coroutine.Step();
            return coroutine;
        }
    }

    /// <summary>
    /// Finds the methods Unity calls by name: the most derived declaration, private or public.
    /// </summary>
    internal static class Messages
    {
        private static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>A method taking argCount parameters, or none.</summary>
        public static MethodInfo Find(Type type, string name, int argCount)
        {
            (Type, string, int) key = (type, name, argCount);
            MethodInfo found;
            if (cache.TryGetValue(key, out found))
            {
                return found;
            }
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo method in t.GetMethods(flags))
                {
                    int count = method.GetParameters().Length;
                    if (method.Name == name && (count == argCount || count == 0))
                    {
                        if (found == null || count == argCount)
                        {
                            found = method;
                        }
                    }
                }
            }
            cache[key] = found;
            return found;
        }

        /// <summary>Calls the message if the behaviour has it; false when it has none.</summary>
        public static bool Send(Component target, string name, params object[] args)
        {
            MonoBehaviour behaviour = target as MonoBehaviour;
            if (behaviour == null)
            {
                return false;
            }
            MethodInfo method = Find(behaviour.GetType(), name, args.Length);
            if (method == null)
            {
                return false;
            }
            Host.Call(method, behaviour, method.GetParameters().Length == 0 ? null : args);
            return true;
        }
    }
}
