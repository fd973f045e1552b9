// Stand-in for the Unity player's frame loop: boots the game, steps fixed frames of 1/30 s as fast as it can (so a run is the same
// every time) and sends the Unity messages, in Unity's order, to every enabled Behaviour it finds them on (any access level).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        public const float FrameTime = 1f / 30f;

        internal const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // Where Resources/ and Scenes/ are looked up; the game's build copies them beside its assembly.
        public static string ContentRoot { get; set; } = AppContext.BaseDirectory;

        // The game's assembly: its [RuntimeInitializeOnLoadMethod] methods run at Boot, and layout component names resolve in it first.
        public static Assembly GameAssembly { get; set; }

        // Application.persistentDataPath (PlayerPrefs.json). Setting it (e.g. to a temp folder) makes PlayerPrefs reload from there.
        public static string SaveDirectory
        {
            get { return Application.persistentDataPath; }
            set
            {
                saveDirectory = value;
                PlayerPrefs.Unload();
            }
        }

        internal static string saveDirectory;
        internal static string activeScene = "";

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        private static readonly List<Behaviour> pendingStart = new List<Behaviour>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<InvokeCall> invokes = new List<InvokeCall>();
        private static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly List<SceneLoad> sceneLoads = new List<SceneLoad>();
        private static readonly Dictionary<(Type, string, Type), MethodInfo> methodCache = new Dictionary<(Type, string, Type), MethodInfo>();

        private sealed class InvokeCall
        {
            public MonoBehaviour owner;
            public string methodName;
            public double due;
            public bool finished;
        }

        private sealed class SceneLoad
        {
            public string name;
            public AsyncOperation operation;
        }

        // ---- Entry points for the console player and the tests ----

        // Starts the game as a Unity build does: loads the "Startup" scene (Awake/OnEnable of its objects), then runs the game's
        // static [RuntimeInitializeOnLoadMethod] methods (Unity's default: after the first scene is loaded). Start comes with the first Step.
        public static void Boot(Assembly gameAssembly)
        {
            GameAssembly = gameAssembly;
            LoadSceneNow("Startup");
            foreach (Type type in LayoutLoader.Types(gameAssembly))
            {
                foreach (MethodInfo method in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (method.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute), false) && method.GetParameters().Length == 0)
                    {
                        Call(method, null, null);
                    }
                }
            }
        }

        // One frame: pending Start, FixedUpdate and physics (trigger/collision messages), Update, coroutines, Invoke timers,
        // LateUpdate, end-of-frame coroutines, the destroy queue, a pending scene load.
        public static void Step()
        {
            Time.Advance();
            AdvanceSceneLoads();
            RunStarts();
            if (Time.deltaTime > 0f)
            {
                SendToEnabled("FixedUpdate");
                Physics.Simulate();
            }
            SendToEnabled("Update");
            RunCoroutines(false);
            RunInvokes();
            SendToEnabled("LateUpdate");
            RunCoroutines(true);
            ProcessDestroyQueue();
            ProcessSceneLoad();
            behaviours.RemoveAll(b => b.destroyed);
        }

        // Runs round(seconds * 30) frames (a wait of that much game time at timeScale 1).
        public static void RunSeconds(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames; i++)
            {
                Step();
            }
        }

        // As Unity on quit: OnApplicationQuit to every behaviour, then PlayerPrefs are written.
        public static void Quit()
        {
            foreach (Behaviour b in behaviours.ToArray())
            {
                if (b.awoken && !b.destroyed)
                {
                    Send(b, "OnApplicationQuit");
                }
            }
            PlayerPrefs.Save();
        }

        // Forgets the whole world without sending any message (objects become "null"), and clears the engine's static state:
        // scene, clock, timeScale, random seed, loaded prefabs and assets, PlayerPrefs cache (reloaded from disk on next use).
        // ContentRoot and SaveDirectory stay as set.
        public static void Reset()
        {
            foreach (GameObject root in roots.ToArray())
            {
                MarkDestroyed(root);
            }
            roots.Clear();
            behaviours.Clear();
            pendingStart.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            sceneLoads.Clear();
            activeScene = "";
            GameAssembly = null;
            Resources.Clear();
            LayoutLoader.ClearCache();
            PlayerPrefs.Unload();
            Physics.Clear();
            Time.ResetClock();
            Random.InitState(Random.DefaultSeed);
        }

        // The root objects of the world (the scene's and the DontDestroyOnLoad ones), in order.
        public static List<GameObject> GetRootObjects()
        {
            return roots.FindAll(go => !go.destroyed);
        }

        // An object by path from a root, "Canvas/Lobby/btnStart" (inactive objects too); null if there is none.
        public static GameObject FindPath(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            string[] parts = path.Split('/', 2);
            foreach (GameObject root in roots.ToArray())
            {
                if (root.destroyed || root.name != parts[0])
                {
                    continue;
                }
                if (parts.Length == 1)
                {
                    return root;
                }
                Transform found = root.transform.Find(parts[1]);
                if (!(found is null))
                {
                    return found.gameObject;
                }
            }
            return null;
        }

        // ---- Scenes ----

        internal static string ScenePath(string name)
        {
            return Path.Combine(ContentRoot, "Scenes", name + ".layout");
        }

        internal static void QueueSceneLoad(string name, AsyncOperation operation)
        {
            sceneLoads.Add(new SceneLoad { name = name, operation = operation });
        }

        // Unloads every root that is not DontDestroyOnLoad, builds Scenes/<name>.layout and wakes its active objects.
        internal static bool LoadSceneNow(string name)
        {
            string file = ScenePath(name);
            if (!File.Exists(file))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded: there is no " + file);
                return false;
            }
            foreach (GameObject root in roots.ToArray())
            {
                if (!root.dontDestroyOnLoad)
                {
                    DestroyNow(root);
                }
            }
            activeScene = name;
            foreach (GameObject root in LayoutLoader.Build(file, false))
            {
                RefreshTree(root);
            }
            return true;
        }

        private static void AdvanceSceneLoads()
        {
            foreach (SceneLoad load in sceneLoads)
            {
                if (load.operation != null && load.operation.progress < 0.9f)
                {
                    load.operation.progress = Math.Min(0.9f, load.operation.progress + 0.3f);
                }
            }
        }

        private static void ProcessSceneLoad()
        {
            if (sceneLoads.Count == 0)
            {
                return;
            }
            SceneLoad load = sceneLoads[0];
            AsyncOperation operation = load.operation;
            if (operation != null && (operation.progress < 0.9f || !operation.allowSceneActivation))
            {
                return;
            }
            sceneLoads.RemoveAt(0);
            LoadSceneNow(load.name);
            if (operation != null)
            {
                operation.progress = 1f;
                operation.isDone = true;
            }
        }

        // ---- Lifecycle ----

        // Brings one behaviour in line with its object's state: Awake once when first active in the world (enabled or not),
        // OnEnable/OnDisable as it becomes enabled-and-active or stops being so, Start queued before its first Update;
        // an object that goes inactive stops its coroutines.
        internal static void Refresh(Behaviour b)
        {
            GameObject go = b.gameObject;
            if (b.destroyed || go.building || go.destroyed || go.dying)
            {
                return;
            }
            bool active = go.activeInHierarchy;
            if (active && !b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
                if (b.destroyed)
                {
                    return;
                }
                active = go.activeInHierarchy;
            }
            bool wanted = active && b.m_Enabled;
            if (wanted && !b.enabledState)
            {
                b.enabledState = true;
                if (!b.started && !b.startQueued)
                {
                    b.startQueued = true;
                    pendingStart.Add(b);
                }
                Send(b, "OnEnable");
            }
            else if (!wanted && b.enabledState)
            {
                b.enabledState = false;
                Send(b, "OnDisable");
            }
            if (!active && b is MonoBehaviour mb)
            {
                StopCoroutines(mb, c => true);
            }
        }

        internal static void RefreshTree(GameObject root)
        {
            foreach (GameObject go in Subtree(root))
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (c is Behaviour b)
                    {
                        Refresh(b);
                    }
                }
            }
        }

        // The object and all its descendants, parents first.
        internal static List<GameObject> Subtree(GameObject root)
        {
            List<GameObject> list = new List<GameObject>();
            AddSubtree(root.transform, list);
            return list;
        }

        private static void AddSubtree(Transform t, List<GameObject> list)
        {
            list.Add(t.gameObject);
            foreach (Transform child in t.children)
            {
                AddSubtree(child, list);
            }
        }

        private static void RunStarts()
        {
            bool startedAny = true;
            while (startedAny && pendingStart.Count > 0)
            {
                startedAny = false;
                Behaviour[] batch = pendingStart.ToArray();
                pendingStart.Clear();
                foreach (Behaviour b in batch)
                {
                    if (b.destroyed || b.started)
                    {
                        b.startQueued = false;
                        continue;
                    }
                    if (!b.enabledState)
                    {
                        pendingStart.Add(b);
                        continue;
                    }
                    b.started = true;
                    b.startQueued = false;
                    startedAny = true;
                    Send(b, "Start");
                }
            }
        }

        private static void SendToEnabled(string message)
        {
            foreach (Behaviour b in behaviours.ToArray())
            {
                if (b.enabledState && b.started && !b.destroyed)
                {
                    Send(b, message);
                }
            }
        }

        // ---- Destroy ----

        internal static void QueueDestroy(Object obj)
        {
            if (Object.IsAlive(obj) && !destroyQueue.Contains(obj))
            {
                destroyQueue.Add(obj);
            }
        }

        private static void ProcessDestroyQueue()
        {
            while (destroyQueue.Count > 0)
            {
                Object[] batch = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object obj in batch)
                {
                    DestroyNow(obj);
                }
            }
        }

        // OnDisable (enabled ones), then OnDestroy (awoken ones), then the objects are gone ("null").
        internal static void DestroyNow(Object obj)
        {
            if (!Object.IsAlive(obj))
            {
                return;
            }
            if (obj is GameObject go)
            {
                if (go.isAsset)
                {
                    Debug.LogError("Destroying assets is not permitted: " + go.name);
                    return;
                }
                List<GameObject> tree = Subtree(go);
                foreach (GameObject g in tree)
                {
                    g.dying = true;
                }
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.components.ToArray())
                    {
                        if (c is Behaviour b && b.enabledState && !b.destroyed)
                        {
                            b.enabledState = false;
                            Send(b, "OnDisable");
                        }
                    }
                }
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.components.ToArray())
                    {
                        if (c is Behaviour b && b.awoken && !b.destroyed)
                        {
                            Send(b, "OnDestroy");
                        }
                    }
                }
                go.transform.SetParentRaw(null);
                roots.Remove(go);
                MarkDestroyed(go);
            }
            else if (obj is Component component)
            {
                if (component is Transform)
                {
                    Debug.LogError("Can't destroy Transform component of " + component.name);
                    return;
                }
                if (!(component.gameObject is null) && component.gameObject.isAsset)
                {
                    Debug.LogError("Destroying assets is not permitted: " + component.name);
                    return;
                }
                if (component is Behaviour b)
                {
                    if (b.enabledState)
                    {
                        b.enabledState = false;
                        Send(b, "OnDisable");
                    }
                    if (b.awoken && !b.destroyed)
                    {
                        Send(b, "OnDestroy");
                    }
                }
                MarkComponentDestroyed(component);
                if (!(component.gameObject is null))
                {
                    component.gameObject.components.Remove(component);
                }
            }
            else
            {
                obj.destroyed = true;
            }
        }

        // The object and its whole subtree are gone ("null"), without messages.
        internal static void MarkDestroyed(GameObject root)
        {
            foreach (GameObject go in Subtree(root))
            {
                go.destroyed = true;
                foreach (Component c in go.components)
                {
                    MarkComponentDestroyed(c);
                }
            }
        }

        private static void MarkComponentDestroyed(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb, co => true);
                CancelInvokes(mb, null);
            }
        }

        // ---- Coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine coroutine = new Coroutine(owner, routine, methodName);
            coroutines.Add(coroutine);
            StepCoroutine(coroutine);
            return coroutine;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in coroutines)
            {
                if (!c.done && ReferenceEquals(c.owner, owner) && match(c))
                {
                    c.done = true;
                }
            }
        }

        // Runs the coroutine to its next yield; a yielded IEnumerator runs nested, at once.
        private static void StepCoroutine(Coroutine co)
        {
            co.stepFrame = Time.frameCount;
            co.waitingFor = null;
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co.done = true;
                    return;
                }
                if (co.done)
                {
                    return;
                }
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0)
                    {
                        co.done = true;
                    }
                    continue;
                }
                object yielded = top.Current;
                if (yielded is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                co.waitingFor = yielded;
                if (yielded is WaitForSeconds wait)
                {
                    co.resumeAt = Time.timeD + wait.seconds;
                }
                return;
            }
        }

        // After Update (endOfFrame false): the coroutines whose wait is over (null: the next frame; WaitForSeconds: game time;
        // a Coroutine: its end; an AsyncOperation: isDone). At the end of the frame (true): those waiting for WaitForEndOfFrame.
        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done)
                {
                    continue;
                }
                object wait = co.waitingFor;
                if (endOfFrame != wait is WaitForEndOfFrame)
                {
                    continue;
                }
                if (!endOfFrame && co.stepFrame >= Time.frameCount)
                {
                    continue;
                }
                bool ready = true;
                if (wait is WaitForSeconds)
                {
                    ready = Time.timeD >= co.resumeAt - 1e-9;
                }
                else if (wait is Coroutine other)
                {
                    ready = other.done;
                }
                else if (wait is AsyncOperation operation)
                {
                    ready = operation.isDone;
                }
                if (ready)
                {
                    StepCoroutine(co);
                }
            }
            coroutines.RemoveAll(c => c.done);
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour owner, string methodName, float time)
        {
            invokes.Add(new InvokeCall { owner = owner, methodName = methodName, due = Time.timeD + Math.Max(0f, time) });
        }

        internal static void CancelInvokes(MonoBehaviour owner, string methodName)
        {
            foreach (InvokeCall call in invokes)
            {
                if (ReferenceEquals(call.owner, owner) && (methodName == null || call.methodName == methodName))
                {
                    call.finished = true;
                }
            }
        }

        private static void RunInvokes()
        {
            List<InvokeCall> due = invokes.FindAll(c => !c.finished && Time.timeD >= c.due - 1e-9);
            due.Sort((a, b) => a.due.CompareTo(b.due));
            foreach (InvokeCall call in due)
            {
                if (call.finished)
                {
                    continue;
                }
                call.finished = true;
                MethodInfo method = FindMethod(call.owner.GetType(), call.methodName);
                if (method == null)
                {
                    Debug.LogError("Trying to Invoke method: " + call.owner.GetType().Name + "." + call.methodName + " couldn't be called.");
                    continue;
                }
                Call(method, call.owner, null);
            }
            invokes.RemoveAll(c => c.finished);
        }

        // ---- Messages ----

        // An instance method of that name (parameterless, or taking one argType), any access level, on the type or its bases.
        internal static MethodInfo FindMethod(Type type, string name, Type argType = null)
        {
            var key = (type, name, argType);
            MethodInfo method;
            if (methodCache.TryGetValue(key, out method))
            {
                return method;
            }
            Type[] parameters = argType == null ? Type.EmptyTypes : new[] { argType };
            for (Type t = type; t != null && method == null; t = t.BaseType)
            {
                method = t.GetMethod(name, AnyInstance, null, parameters, null);
            }
            methodCache[key] = method;
            return method;
        }

        // Calls the message method if the behaviour has one.
        internal static void Send(Behaviour b, string message, object arg = null, Type argType = null)
        {
            MethodInfo method = FindMethod(b.GetType(), message, argType);
            if (method != null)
            {
                Call(method, b, argType == null ? null : new[] { arg });
            }
        }

        // An exception the method throws is logged and the loop goes on, as in Unity.
        private static void Call(MethodInfo method, object target, object[] args)
        {
            try
            {
                method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
        }
    }
}
