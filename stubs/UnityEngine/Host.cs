// Stand-in for UnityEngine (Unity's engine): plain replacement so the app's code runs outside Unity.
// Host: the engine's side. It keeps the scene, sends the messages and runs the frames, as the
// example program and the tests ask.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        private sealed class PendingInvoke
        {
            public MonoBehaviour Target;
            public string Method;
            public double Due;
        }

        private static readonly List<GameObject> roots = new List<GameObject>();
        private static readonly List<GameObject> allObjects = new List<GameObject>();
        private static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        private static readonly List<Action> later = new List<Action>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();

        internal static bool InEndOfFrame;

        /// <summary>While true, new GameObjects stay outside the scene (for building scene and prefabs).</summary>
        public static bool Building { get; set; }

        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>Every line the app logged (Debug.Log, LogWarning, LogError, Application.OpenURL).</summary>
        public static List<string> Log { get; } = new List<string>();

        public static List<string> OpenedUrls { get; } = new List<string>();

        public static IEnumerable<GameObject> Roots
        {
            get { return roots.ToArray(); }
        }

        /// <summary>Every scene object depth-first in scene order, inactive ones too.</summary>
        internal static IEnumerable<GameObject> SceneObjects
        {
            get
            {
                List<GameObject> result = new List<GameObject>();
                foreach (GameObject root in roots.ToArray())
                {
                    CollectTree(root.transform, result);
                }
                return result;
            }
        }

        public static void Reset(string persistentDataPath)
        {
            foreach (GameObject go in allObjects)
            {
                go.destroyed = true;
                go.isSceneRoot = false;
                foreach (Component c in go.ComponentList)
                {
                    c.destroyed = true;
                }
            }
            foreach (Coroutine coroutine in coroutines)
            {
                coroutine.Stop();
            }
            allObjects.Clear();
            roots.Clear();
            prefabs.Clear();
            later.Clear();
            coroutines.Clear();
            invokes.Clear();
            Log.Clear();
            OpenedUrls.Clear();
            QuitRequested = false;
            Building = false;
            InEndOfFrame = false;
            Time.Reset();
            Input.Reset();
            Screen.Reset();
            Random.Reset();
            Application.Reset(persistentDataPath);
            PlayerPrefs.Reset();
            Resources.Reset();
            Analytics.Analytics.Reset();
        }

        public static void RegisterPrefab(string path, GameObject prefab)
        {
            prefabs[path] = prefab;
        }

        internal static GameObject FindPrefab(string path)
        {
            GameObject prefab;
            return prefabs.TryGetValue(path, out prefab) && prefab != null ? prefab : null;
        }

        /// <summary>
        /// Puts roots built while Building into the scene and activates them (Awake, OnEnable; Start
        /// comes before the first Update); objects already there get OnLevelWasLoaded(0).
        /// </summary>
        public static void LoadScene(params GameObject[] newRoots)
        {
            AsEngine(() =>
            {
                List<GameObject> before = SceneObjects.ToList();
                foreach (GameObject root in newRoots)
                {
                    root.transform.Detach();
                    AddToScene(root);
                }
                // Every object already in the scene is kept, whether it is marked
                // dontDestroyOnLoad or not. In Unity, a single-mode scene load destroys the
                // objects that are not so marked.
                foreach (GameObject go in before)
                {
                    SendToActive(go, "OnLevelWasLoaded", 0);
                }
            });
        }

        /// <summary>One frame of the given length.</summary>
        public static void RunFrame(float seconds)
        {
            AsEngine(() =>
            {
                Time.Advance(seconds);
                Input.BeginFrame();

                Action[] actions = later.ToArray();
                later.Clear();
                foreach (Action action in actions)
                {
                    Guard(action);
                }

                RunStarts();
                // Each frame sends only Update here. Unity's frame also sends FixedUpdate and
                // LateUpdate, so behaviours that rely on those get no call in this stub.
                foreach (MonoBehaviour behaviour in SceneBehaviours())
                {
                    if (behaviour.startSent && behaviour.isActiveAndEnabled)
                    {
                        Messages.Send(behaviour, "Update");
                    }
                }
                foreach (Component c in ActiveSceneComponents())
                {
                    if (c is AudioSource source && source.enabled)
                    {
                        source.Tick(seconds);
                    }
                }
                RunCoroutines(false);
                RunInvokes();
                InEndOfFrame = true;
                try
                {
                    RunCoroutines(true);
                }
                finally
                {
                    InEndOfFrame = false;
                }

                Input.EndFrame();
            });
        }

        /// <summary>Frames of the given length (the last one shorter) until that much time passed.</summary>
        public static void Run(float seconds, float frame = 1f / 30f)
        {
            if (frame <= 0f)
            {
                throw new ArgumentOutOfRangeException(nameof(frame));
            }
            double left = seconds;
            while (left > 1e-6)
            {
                float step = (float)Math.Min(frame, left);
                RunFrame(step);
                left -= step;
            }
        }

        public static void PointerDown(Vector2 screen)
        {
            Input.PointerDown(screen);
        }

        public static void PointerMove(Vector2 screen)
        {
            Input.PointerMove(screen);
        }

        public static void PointerUp(Vector2 screen)
        {
            Input.PointerUp(screen);
        }

        public static void KeyDown(KeyCode key)
        {
            Input.KeyDown(key);
        }

        /// <summary>Sends OnApplicationPause(paused) to every active behaviour now.</summary>
        public static void ApplicationPause(bool paused)
        {
            AsEngine(() =>
            {
                foreach (GameObject go in SceneObjects)
                {
                    SendToActive(go, "OnApplicationPause", paused);
                }
            });
        }

        /// <summary>As Unity on quit: OnDisable, then OnDestroy, then PlayerPrefs.Save().</summary>
        public static void Shutdown()
        {
            AsEngine(() =>
            {
                // No OnApplicationQuit is sent here. Unity sends it to the behaviours before the
                // OnDisable and OnDestroy calls on quit.
                List<GameObject> scene = SceneObjects.ToList();
                foreach (GameObject go in scene)
                {
                    foreach (Component c in go.ComponentList.ToArray())
                    {
                        if (c is Behaviour behaviour && !c.destroyed)
                        {
                            SendDisable(behaviour);
                        }
                    }
                }
                foreach (GameObject go in scene)
                {
                    foreach (Component c in go.ComponentList.ToArray())
                    {
                        if (c is MonoBehaviour behaviour && behaviour.awakeSent && !c.destroyed)
                        {
                            Messages.Send(behaviour, "OnDestroy");
                        }
                    }
                }
                foreach (GameObject go in scene)
                {
                    MarkDestroyed(go);
                }
                roots.Clear();
                invokes.Clear();
                later.Clear();
                PlayerPrefs.Save();
            });
        }

        public static Sprite BlankSprite(string name)
        {
            return new Sprite(name);
        }

        /// <summary>Runs the action at the start of the next frame.</summary>
        internal static void RunLater(Action action)
        {
            later.Add(action);
        }

        internal static void WriteLog(string line)
        {
            Log.Add(line);
            Console.Out.WriteLine(line);
        }

        // ---- scene ----

        internal static void Track(GameObject go)
        {
            allObjects.Add(go);
        }

        internal static void AddRoot(GameObject go)
        {
            go.isSceneRoot = true;
            roots.Add(go);
        }

        internal static void RemoveRoot(GameObject go)
        {
            go.isSceneRoot = false;
            roots.Remove(go);
        }

        /// <summary>Makes a root object part of the scene and activates it if it is active.</summary>
        internal static void AddToScene(GameObject go)
        {
            if (go.InScene)
            {
                return;
            }
            AddRoot(go);
            if (go.activeInHierarchy)
            {
                Activate(go);
            }
        }

        internal static IEnumerable<Component> ActiveSceneComponents()
        {
            foreach (GameObject go in SceneObjects)
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.ComponentList.ToArray())
                {
                    if (!c.destroyed)
                    {
                        yield return c;
                    }
                }
            }
        }

        private static IEnumerable<MonoBehaviour> SceneBehaviours()
        {
            return ActiveSceneComponents().OfType<MonoBehaviour>().ToList();
        }

        private static void CollectTree(Transform t, List<GameObject> result)
        {
            result.Add(t.gameObject);
            for (int i = 0; i < t.childCount; i++)
            {
                CollectTree(t.GetChild(i), result);
            }
        }

        private static GameObject[] ChildrenOf(GameObject go)
        {
            GameObject[] children = new GameObject[go.transform.childCount];
            for (int i = 0; i < children.Length; i++)
            {
                children[i] = go.transform.GetChild(i).gameObject;
            }
            return children;
        }

        // ---- messages ----

        /// <summary>Awake and OnEnable, component by component, then the children.</summary>
        internal static void Activate(GameObject go)
        {
            foreach (Component c in go.ComponentList.ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    return;
                }
                if (!c.destroyed)
                {
                    ActivateComponent(c);
                }
            }
            foreach (GameObject child in ChildrenOf(go))
            {
                if (child.activeInHierarchy)
                {
                    Activate(child);
                }
            }
        }

        internal static void ActivateComponent(Component c)
        {
            if (c is MonoBehaviour behaviour && !behaviour.awakeSent)
            {
                behaviour.awakeSent = true;
                Messages.Send(behaviour, "Awake");
            }
            if (c is Behaviour b && b.enabled && !c.destroyed && c.gameObject.activeInHierarchy)
            {
                SendEnable(b);
            }
        }

        /// <summary>OnDisable and the end of the coroutines, component by component, then the children.</summary>
        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.ComponentList.ToArray())
            {
                if (c is Behaviour behaviour)
                {
                    SendDisable(behaviour);
                }
                if (c is MonoBehaviour mono)
                {
                    StopCoroutines(mono, co => true);
                }
            }
            foreach (GameObject child in ChildrenOf(go))
            {
                Deactivate(child);
            }
        }

        internal static void SendEnable(Behaviour behaviour)
        {
            if (!behaviour.enableSent)
            {
                behaviour.enableSent = true;
                Messages.Send(behaviour, "OnEnable");
            }
        }

        internal static void SendDisable(Behaviour behaviour)
        {
            if (behaviour.enableSent)
            {
                behaviour.enableSent = false;
                Messages.Send(behaviour, "OnDisable");
            }
        }

        internal static void DestroyGameObject(GameObject go)
        {
            if (go.activeInHierarchy)
            {
                Deactivate(go);
            }
            List<GameObject> tree = new List<GameObject>();
            CollectTree(go.transform, tree);
            foreach (GameObject member in tree)
            {
                foreach (Component c in member.ComponentList.ToArray())
                {
                    if (c is MonoBehaviour behaviour && behaviour.awakeSent && !c.destroyed)
                    {
                        Messages.Send(behaviour, "OnDestroy");
                    }
                }
            }
            go.transform.Detach();
            MarkDestroyed(go);
        }

        internal static void DestroyComponent(Component c)
        {
            if (c is Behaviour behaviour)
            {
                SendDisable(behaviour);
            }
            if (c is MonoBehaviour mono)
            {
                StopCoroutines(mono, co => true);
                if (mono.awakeSent)
                {
                    Messages.Send(mono, "OnDestroy");
                }
            }
            c.gameObject.ComponentList.Remove(c);
            c.destroyed = true;
        }

        private static void MarkDestroyed(GameObject go)
        {
            List<GameObject> tree = new List<GameObject>();
            CollectTree(go.transform, tree);
            foreach (GameObject member in tree)
            {
                member.destroyed = true;
                foreach (Component c in member.ComponentList)
                {
                    c.destroyed = true;
                    if (c is MonoBehaviour mono)
                    {
                        StopCoroutines(mono, co => true);
                    }
                }
            }
        }

        private static void SendToActive(GameObject go, string message, object argument)
        {
            foreach (Component c in go.ComponentList.ToArray())
            {
                if (c is MonoBehaviour behaviour && behaviour.awakeSent && behaviour.isActiveAndEnabled)
                {
                    Messages.Send(behaviour, message, argument);
                }
            }
        }

        private static void RunStarts()
        {
            // Behaviours activated by another's Start get theirs in the same frame.
            for (int pass = 0; pass < 10; pass++)
            {
                bool any = false;
                foreach (MonoBehaviour behaviour in SceneBehaviours())
                {
                    if (behaviour.awakeSent && !behaviour.startSent && behaviour.isActiveAndEnabled)
                    {
                        behaviour.startSent = true;
                        any = true;
                        MethodInfo start = Messages.Find(behaviour.GetType(), "Start", 0);
                        if (start != null && Call(start, behaviour, null) is System.Collections.IEnumerator routine)
                        {
                            behaviour.StartCoroutine(routine);
                        }
                    }
                }
                if (!any)
                {
                    return;
                }
            }
        }

        /// <summary>Calls a method of the app the way the engine does: an exception is logged.</summary>
        internal static object Call(MethodInfo method, object target, object[] args)
        {
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        private static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        // Engine code runs with Building off, so objects the app makes are in the scene.
        private static void AsEngine(Action action)
        {
            bool building = Building;
            Building = false;
            try
            {
                action();
            }
            finally
            {
                Building = building;
            }
        }

        // ---- coroutines and invokes ----

        internal static void AddCoroutine(Coroutine coroutine)
        {
            coroutines.Add(coroutine);
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (ReferenceEquals(coroutine.owner, owner) && !coroutine.done && match(coroutine))
                {
                    coroutine.Stop();
                }
            }
            coroutines.RemoveAll(c => c.done);
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (coroutine.done)
                {
                    continue;
                }
                if (!coroutine.owner.gameObject.activeInHierarchy || coroutine.owner.destroyed)
                {
                    coroutine.Stop();
                    continue;
                }
                if (coroutine.IsReady(endOfFrame))
                {
                    coroutine.Step();
                }
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float delay)
        {
            invokes.Add(new PendingInvoke { Target = target, Method = method, Due = Time.Exact + delay });
        }

        internal static void CancelInvokes(MonoBehaviour target, string method)
        {
            invokes.RemoveAll(i => ReferenceEquals(i.Target, target) && (method == null || i.Method == method));
        }

        internal static bool IsInvoking(MonoBehaviour target, string method)
        {
            return invokes.Any(i => ReferenceEquals(i.Target, target) && i.Method == method);
        }

        private static void RunInvokes()
        {
            double now = Time.Exact + 1e-6;
            foreach (PendingInvoke invoke in invokes.Where(i => i.Due <= now).OrderBy(i => i.Due).ToList())
            {
                // Skip the ones cancelled or destroyed by an earlier invoke of this frame.
                if (!invokes.Remove(invoke) || invoke.Target.destroyed)
                {
                    continue;
                }
                MethodInfo method = Messages.Find(invoke.Target.GetType(), invoke.Method, 0);
                if (method == null || method.GetParameters().Length != 0)
                {
                    Debug.LogError("Trying to Invoke method: " + invoke.Target.GetType().Name + "." + invoke.Method + " couldn't be called.");
                    continue;
                }
                Call(method, invoke.Target, null);
            }
        }
    }
}
