// Stands in for the Unity engine: the player loop. The host and the tests run frames with it; time advances by
// simulated steps (no sleeping): Start, FixedUpdate, mouse messages, Update, Invoke, coroutines, LateUpdate,
// end of frame, then the destroys that are due.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class FrameDriver
    {
        private sealed class InvokeEntry
        {
            public MonoBehaviour owner;
            public string methodName;
            public float due;
            public float repeatRate;
            public bool cancelled;
        }

        private sealed class DestroyEntry
        {
            public Object target;
            public float due;
        }

        private static readonly List<GameObject> gameObjects = new List<GameObject>();
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        // The bodies the physics step moves, as they were added.
        private static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();
        private static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        private static readonly List<DestroyEntry> destroys = new List<DestroyEntry>();
        private static readonly ConcurrentQueue<AsyncOperation> completedOperations = new ConcurrentQueue<AsyncOperation>();

        // Seconds of game time one frame advances.
        public static float DeltaTime { get; set; } = 0.1f;

        // Runs one frame.
        public static void Step()
        {
            UnityEngine.Networking.UnityWebRequest.WaitForRequestsInFlight();
            SceneManager.ProcessLoads();

            Time.frameCountValue++;
            Time.unscaledDeltaTimeValue = DeltaTime;
            Time.deltaTimeValue = DeltaTime * Time.timeScale;
            Time.timeValue += Time.deltaTimeValue;
            Time.realtimeValue += DeltaTime;

            Input.BeginFrame();
            RaiseCompletedOperations();

            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.destroyed && mb.enableSent)
                {
                    EnsureStarted(mb);
                }
            }

            // Catches up with no cap, so a long frame runs every fixed step it owes; Unity clamps
            // a frame's delta time to Time.maximumDeltaTime, which bounds these steps.
            while (Time.fixedDeltaTime > 0f && Time.fixedTimeValue + Time.fixedDeltaTime <= Time.timeValue)
            {
                Time.fixedTimeValue += Time.fixedDeltaTime;
                Time.inFixedStep = true;
                try
                {
                    SendToRunning("FixedUpdate");
                    bodies.RemoveAll(body => body.destroyed);
                    bool moved = false;
                    foreach (Rigidbody2D body in bodies.ToArray())
                    {
                        if (body.gameObject.activeInHierarchy)
                        {
                            body.Step(Time.fixedDeltaTime);
                            moved = true;
                        }
                    }
                    if (moved)
                    {
                        Physics2D.SendCollisionStay();
                    }
                }
                finally
                {
                    Time.inFixedStep = false;
                }
            }

            Input.SendMouseMessages();
            SendToRunning("Update");
            RunInvokes();
            Coroutine.RunFrame();
            SendToRunning("LateUpdate");
            Coroutine.RunEndOfFrame();
            RunDestroys();
        }

        public static void Run(int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                Step();
            }
        }

        public static void RunSeconds(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / DeltaTime - 0.0001f);
            Run(frames);
        }

        // Runs frames until done() is true (checked before each frame) or maxSeconds of frames have run.
        public static bool RunUntil(Func<bool> done, float maxSeconds)
        {
            float elapsed = 0f;
            while (!done())
            {
                if (elapsed >= maxSeconds)
                {
                    return false;
                }
                Step();
                elapsed += DeltaTime;
            }
            return true;
        }

        // Destroys every object (those kept by DontDestroyOnLoad too) and forgets invokes, coroutines, time, scenes and input.
        public static void Reset()
        {
            foreach (GameObject go in gameObjects.ToArray())
            {
                if (!go.destroyed && go.transform.parent == null)
                {
                    DestroyNow(go);
                }
            }
            gameObjects.Clear();
            behaviours.Clear();
            bodies.Clear();
            invokes.Clear();
            destroys.Clear();
            completedOperations.Clear();
            Coroutine.StopEverything();
            Time.Reset();
            DeltaTime = 0.1f;
            SceneManager.ResetState();
            Input.Reset();
            PlayerPrefs.Unload();
            Resources.Clear();
        }

        // Sends OnApplicationQuit to every active script.
        public static void Quit()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.destroyed && mb.gameObject.activeInHierarchy)
                {
                    Messages.Call(mb, "OnApplicationQuit");
                }
            }
            PlayerPrefs.Save();
        }

        // Sends OnApplicationPause(paused) to every active script.
        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.destroyed && mb.gameObject.activeInHierarchy)
                {
                    Messages.Send(mb, "OnApplicationPause", paused);
                }
            }
        }

        private static void SendToRunning(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.destroyed || !mb.enableSent || !Messages.Has(mb.GetType(), message))
                {
                    continue;
                }
                EnsureStarted(mb);
                if (!mb.destroyed && mb.enableSent)
                {
                    Messages.Call(mb, message);
                }
            }
        }

        private static void EnsureStarted(MonoBehaviour mb)
        {
            if (!mb.started)
            {
                mb.started = true;
                Messages.Call(mb, "Start");
            }
        }

        // ---- objects and components ----

        internal static void Register(GameObject go)
        {
            gameObjects.Add(go);
        }

        internal static void Unregister(GameObject go)
        {
            gameObjects.Remove(go);
        }

        internal static IEnumerable<GameObject> AllGameObjects()
        {
            return gameObjects.ToArray();
        }

        internal static IEnumerable<Object> FindActiveObjects(Type type, bool firstOnly, bool includeInactive = false)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in gameObjects)
            {
                if (go.destroyed || (!includeInactive && !go.activeInHierarchy))
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    found.Add(go);
                }
                foreach (Component c in go.components)
                {
                    if (!c.destroyed && type.IsInstanceOfType(c))
                    {
                        found.Add(c);
                    }
                }
                if (firstOnly && found.Count > 0)
                {
                    break;
                }
            }
            return found;
        }

        internal static Component AddComponent(GameObject go, Type type, bool fillReferences)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(go.transform is RectTransform))
                {
                    return ReplaceTransform(go, new RectTransform());
                }
                return type.IsInstanceOfType(go.transform) ? go.transform : null;
            }
            // Only m_Type0 is honoured; Unity also adds the components named by m_Type1 and
            // m_Type2.
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (required.m_Type0 != null && go.GetComponent(required.m_Type0) == null)
                {
                    AddComponent(go, required.m_Type0, fillReferences);
                }
            }
            if (type.IsDefined(typeof(DisallowMultipleComponent), true) && go.GetComponent(type) != null)
            {
                Debug.LogError("Can't add component '" + type.Name + "' to " + go.name + " because such a component is already added to the game object!");
                return null;
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(go, c);
            if (fillReferences)
            {
                SerializedReferences.Fill(c);
            }
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && go.activeInHierarchy)
            {
                Activate(mb);
            }
            return c;
        }

        internal static void Attach(GameObject go, Component c)
        {
            c.gameObjectValue = go;
            go.components.Add(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                behaviours.Add(mb);
            }
            Rigidbody2D body = c as Rigidbody2D;
            if (body != null)
            {
                bodies.Add(body);
            }
        }

        // A RectTransform takes the place of the plain Transform, keeping the hierarchy and the local values.
        internal static Transform ReplaceTransform(GameObject go, Transform replacement)
        {
            Transform old = go.transform;
            replacement.gameObjectValue = go;
            replacement.CopyLocalFrom(old);
            replacement.parentValue = old.parentValue;
            if (old.parentValue != null)
            {
                List<Transform> siblings = old.parentValue.children;
                siblings[siblings.IndexOf(old)] = replacement;
            }
            foreach (Transform child in old.children)
            {
                child.parentValue = replacement;
                replacement.children.Add(child);
            }
            old.children.Clear();
            old.parentValue = null;
            old.destroyed = true;
            go.components[0] = replacement;
            return replacement;
        }

        // ---- lifecycle ----

        private static void Activate(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Messages.Call(mb, "Awake");
            }
            if (mb.enabledValue && !mb.enableSent && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.enableSent = true;
                Messages.Call(mb, "OnEnable");
            }
        }

        private static void Deactivate(MonoBehaviour mb)
        {
            if (mb.enableSent)
            {
                mb.enableSent = false;
                Messages.Call(mb, "OnDisable");
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || mb.destroyed || mb.gameObjectValue == null || !mb.gameObjectValue.activeInHierarchy)
            {
                return;
            }
            if (mb.enabledValue)
            {
                Activate(mb);
            }
            else
            {
                Deactivate(mb);
            }
        }

        // The object and those under it that follow its active state: Awake/OnEnable on activation, OnDisable
        // (and the end of their coroutines) on deactivation.
        internal static void HierarchyActiveChanged(GameObject go, bool active)
        {
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed || go.activeInHierarchy != active)
                {
                    continue;
                }
                if (active)
                {
                    Activate(mb);
                }
                else
                {
                    Deactivate(mb);
                    Coroutine.StopAll(mb);
                }
            }
            // On deactivation, a child its parent's OnDisable has just deactivated is still owed its OnDisable.
            foreach (Transform child in go.transform.children.ToArray())
            {
                if ((child.gameObject.activeSelfValue || !active) && !child.gameObject.destroyed)
                {
                    HierarchyActiveChanged(child.gameObject, active);
                }
            }
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour owner, string methodName, float time, float repeatRate)
        {
            if (!Messages.Has(owner.GetType(), methodName))
            {
                Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + methodName + " couldn't be called.");
                return;
            }
            InvokeEntry entry = new InvokeEntry();
            entry.owner = owner;
            entry.methodName = methodName;
            entry.due = Time.time + time;
            entry.repeatRate = repeatRate;
            invokes.Add(entry);
        }

        internal static void CancelInvokes(MonoBehaviour owner, string methodName)
        {
            foreach (InvokeEntry entry in invokes.ToArray())
            {
                if (ReferenceEquals(entry.owner, owner) && (methodName == null || entry.methodName == methodName))
                {
                    entry.cancelled = true;
                    invokes.Remove(entry);
                }
            }
        }

        private static void RunInvokes()
        {
            foreach (InvokeEntry entry in invokes.ToArray())
            {
                while (!entry.cancelled && entry.due <= Time.time)
                {
                    if (entry.owner.destroyed)
                    {
                        entry.cancelled = true;
                        invokes.Remove(entry);
                        break;
                    }
                    if (entry.repeatRate > 0f)
                    {
                        entry.due += entry.repeatRate;
                    }
                    else
                    {
                        entry.cancelled = true;
                        invokes.Remove(entry);
                    }
                    Messages.Call(entry.owner, entry.methodName);
                }
            }
        }

        // ---- AsyncOperation ----

        internal static void QueueCompleted(AsyncOperation operation)
        {
            completedOperations.Enqueue(operation);
        }

        private static void RaiseCompletedOperations()
        {
            AsyncOperation operation;
            while (completedOperations.TryDequeue(out operation))
            {
                try
                {
                    operation.RaiseCompleted();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        // ---- Destroy ----

        internal static void ScheduleDestroy(Object target, float delay)
        {
            DestroyEntry entry = new DestroyEntry();
            entry.target = target;
            entry.due = delay > 0f ? Time.time + delay : float.NegativeInfinity;
            destroys.Add(entry);
        }

        private static void RunDestroys()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (DestroyEntry entry in destroys.ToArray())
                {
                    if (entry.due <= Time.time)
                    {
                        destroys.Remove(entry);
                        any = true;
                        if (!entry.target.destroyed)
                        {
                            DestroyNow(entry.target);
                        }
                    }
                }
            }
        }

        internal static void DestroyNow(Object target)
        {
            GameObject go = target as GameObject;
            if (go != null)
            {
                DestroyGameObject(go);
                return;
            }
            Component c = target as Component;
            if (c == null)
            {
                target.destroyed = true;
                return;
            }
            if (c is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                Deactivate(mb);
                if (mb.awoken)
                {
                    Messages.Call(mb, "OnDestroy");
                }
                Forget(mb);
            }
            // By reference: a game class may override Equals for its own kind only.
            c.gameObjectValue.components.RemoveAll(x => ReferenceEquals(x, c));
            c.destroyed = true;
        }

        private static void DestroyGameObject(GameObject go)
        {
            if (go.destroyed)
            {
                return;
            }
            List<GameObject> tree = new List<GameObject>();
            Collect(go, tree);
            if (go.activeInHierarchy)
            {
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.components.ToArray())
                    {
                        MonoBehaviour mb = c as MonoBehaviour;
                        if (mb != null && !mb.destroyed)
                        {
                            Deactivate(mb);
                        }
                    }
                }
            }
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && !mb.destroyed)
                    {
                        Coroutine.StopAll(mb);
                        if (mb.awoken)
                        {
                            Messages.Call(mb, "OnDestroy");
                        }
                    }
                }
            }
            Transform t = go.transform;
            if (t.parentValue != null)
            {
                t.parentValue.children.Remove(t);
            }
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.components)
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null)
                    {
                        Forget(mb);
                    }
                    c.destroyed = true;
                }
                g.destroyed = true;
                gameObjects.Remove(g);
            }
        }

        private static void Collect(GameObject go, List<GameObject> tree)
        {
            tree.Add(go);
            foreach (Transform child in go.transform.children.ToArray())
            {
                Collect(child.gameObject, tree);
            }
        }

        private static void Forget(MonoBehaviour mb)
        {
            Coroutine.StopAll(mb);
            CancelInvokes(mb, null);
            behaviours.RemoveAll(x => ReferenceEquals(x, mb));
        }
    }
}
