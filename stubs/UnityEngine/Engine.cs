// Stand-in for the Unity player loop: the host (example, tests) builds scenes, advances frames
// and presses keys here. Messages (Awake, Start, Update, FixedUpdate, LateUpdate, OnTriggerEnter),
// coroutines, end-of-frame destroys and level loads run as Unity runs them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    /// <summary>
    /// Runs a simulated frame loop over shared static lists. Reset and level loads clear the scene.
    /// Step starts a frame, awakes the objects built since then, and runs FixedUpdate in fixed-size
    /// steps. It then runs Update, coroutines and LateUpdate, and destroys whatever is due. A level
    /// requested during a frame loads only after that frame ends. Scripts are reached through Call,
    /// which finds their methods by reflection and caches them.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> pendingDestroys = new List<Object>();
        internal static bool building = true, inFrame;
        static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();
        static string pendingLevel;
        static int awakeCounter;
        static double fixedAccumulator;

        /// <summary>Exceptions thrown by scripts: logged and kept, the loop goes on as in Unity.</summary>
        public static readonly List<Exception> errors = new List<Exception>();
        /// <summary>Runs at the start of every frame, for plug-ins that deliver network traffic.</summary>
        public static event Action FrameStarting;
        /// <summary>Runs on Reset, for plug-ins that keep state of their own.</summary>
        public static event Action Resetting;

        /// <summary>A new empty scene at time 0; objects made until the next frame are its scene objects.</summary>
        public static void Reset()
        {
            ClearScene();
            sceneBuilders.Clear();
            errors.Clear();
            pendingLevel = null;
            Time.time = 0; Time.deltaTime = 0; Time.timeScale = 1; Time.frameCount = 0;
            fixedAccumulator = 0;
            Input.Clear();
            Physics.ignoredLayers.Clear();
            Application.activeScene = "";
            Resetting?.Invoke();
        }

        static void ClearScene()
        {
            foreach (var o in objects) { o.destroyed = true; foreach (var c in o.components) c.destroyed = true; }
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); pendingDestroys.Clear();
            Physics.Clear();
            building = true;
        }

        /// <summary>Registers how the level of that name is built when it is loaded.</summary>
        public static void RegisterScene(string name, Action build) => sceneBuilders[name] = build;

        /// <summary>Takes an object out of the running scene, to serve as a prefab for Instantiate.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            foreach (var t in go.GetComponentsInChildren<Transform>(true))
            {
                t.gameObject.inScene = false;
                objects.Remove(t.gameObject);
            }
            return go;
        }

        public static IEnumerable<GameObject> SceneObjects => objects.Where(o => !o.destroyed);

        public static void Press(KeyCode key) => Input.pending.Add(key);
        public static void SetTouches(params Touch[] touches) => Input.touches = touches;

        /// <summary>Sends OnPointerDown then OnPointerUp to an active UI object's handlers.</summary>
        public static void Tap(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            var data = new PointerEventData();
            foreach (var h in go.GetComponents<IPointerDownHandler>()) Guard(() => h.OnPointerDown(data));
            foreach (var h in go.GetComponents<IPointerUpHandler>()) Guard(() => h.OnPointerUp(data));
        }

        /// <summary>Runs frames of dt real seconds until the time has passed or the condition holds.</summary>
        public static void Run(float seconds, float dt = 1f / 60f, Func<bool> until = null)
        {
            int frames = (int)Math.Round(seconds / dt);
            for (int i = 0; i < frames && !(until?.Invoke() ?? false); i++) Step(dt);
        }

        /// <summary>One frame of dt real seconds.</summary>
        public static void Step(float dt)
        {
            inFrame = true;
            FlushAwake();
            Time.frameCount++;
            Input.NextFrame();
            FrameStarting?.Invoke();
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            RunStarts();
            fixedAccumulator += Time.deltaTime;
            float frameDelta = Time.deltaTime;
            // The fixed steps a frame may run have no cap here, unlike Unity, where
            // Time.maximumDeltaTime bounds them. At a fixedDeltaTime of 0.02, Run(1, dt: 1) runs
            // 50 FixedUpdate and physics steps inside one frame. The 1e-6 slack keeps float drift
            // from dropping a step that is due.
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                foreach (var b in Live(true)) Call(b, "FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
            }
            Time.deltaTime = frameDelta;
            RunStarts();
            foreach (var b in Live(true)) Call(b, "Update");
            ResumeCoroutines();
            foreach (var b in Live(true)) Call(b, "LateUpdate");
            foreach (var o in pendingDestroys.ToList())
                if (o.destroyAt <= Time.time || o.destroyed) { pendingDestroys.Remove(o); DestroyNow(o); }
            inFrame = false;
            if (pendingLevel != null) { var l = pendingLevel; pendingLevel = null; LoadLevelNow(l); }
        }

        internal static void LoadLevel(string name)
        {
            if (inFrame) pendingLevel = name;
            else LoadLevelNow(name);
        }

        static void LoadLevelNow(string name)
        {
            ClearScene();
            Application.activeScene = name;
            Debug.Log("Level loaded: " + name);
            if (sceneBuilders.TryGetValue(name, out var build)) build();
        }

        static void FlushAwake()
        {
            // Objects made since Reset or a level load get Awake only at the start of the next
            // Step, unlike Unity, which awakes scene objects as the scene loads. While the host is
            // still building, fields that scripts set in Awake are unset.
            if (!building) return;
            building = false;
            foreach (var o in objects.ToList())
                if (o.transform.parent == null) AwakeUnder(o);
        }

        /// <summary>Awake for every component that has just become active in the scene.</summary>
        internal static void AwakeUnder(GameObject go)
        {
            if (building || !go.inScene || !go.activeInHierarchy) return;
            foreach (var c in go.components.ToList())
            {
                if (!(c is MonoBehaviour mb) || mb.awoken || mb.destroyed) continue;
                mb.awoken = true;
                mb.order = awakeCounter++;
                behaviours.Add(mb);
                Call(mb, "Awake");
                if (!go.activeInHierarchy) return;
            }
            foreach (var child in go.transform.children.ToList()) AwakeUnder(child.gameObject);
        }

        static List<MonoBehaviour> Live(bool needStarted) =>
            behaviours.Where(b => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy && (!needStarted || b.started)).ToList();

        static void RunStarts()
        {
            foreach (var b in Live(false))
            {
                if (b.started || !b.enabled || !b.gameObject.activeInHierarchy) continue;
                b.started = true;
                Call(b, "Start");
            }
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                foreach (var t in go.GetComponentsInChildren<Transform>(true).Reverse())
                {
                    var g = t.gameObject;
                    g.destroyed = true;
                    foreach (var c in g.components) c.destroyed = true;
                    objects.Remove(g);
                }
                coroutines.RemoveAll(c => c.owner.destroyed);
                go.transform.parent?.children.Remove(go.transform);
            }
            else if (o is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                coroutines.RemoveAll(k => k.owner == c);
            }
            behaviours.RemoveAll(b => b.destroyed);
        }

        internal static void StopCoroutinesUnder(GameObject go) =>
            coroutines.RemoveAll(c => c.owner.gameObject == go || Ancestors(c.owner.transform).Contains(go.transform));

        static IEnumerable<Transform> Ancestors(Transform t)
        {
            for (var p = t; p != null; p = p.parent) yield return p;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (owner.gameObject == null || !owner.gameObject.activeInHierarchy || owner.destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the game object is inactive");
                return null;
            }
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            Advance(co);
            if (!co.done) coroutines.Add(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            while (co.stack.Count > 0)
            {
                var top = co.stack.Peek();
                bool more = false;
                Guard(() => more = top.MoveNext());
                if (!more) { co.stack.Pop(); continue; }
                var y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.readyFrame = Time.frameCount + 1;
                co.resumeAt = y is WaitForSeconds w ? Time.time + w.seconds : 0;
                return;
            }
            co.done = true;
        }

        static void ResumeCoroutines()
        {
            foreach (var co in coroutines.ToList())
            {
                if (co.done || !coroutines.Contains(co)) continue;
                if (Time.frameCount < co.readyFrame || Time.time < co.resumeAt - 1e-5f) continue;
                Advance(co);
                if (co.done) coroutines.Remove(co);
            }
        }

        /// <summary>The method of that name on the type or a base type, private ones included.</summary>
        public static MethodInfo FindMethod(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .FirstOrDefault(x => x.Name == name);
            return methodCache[(type, name)] = m;
        }

        /// <summary>Calls a script's method by name, as Unity's messages do; false if it has none.</summary>
        public static bool Call(Component target, string method, params object[] args)
        {
            var m = FindMethod(target.GetType(), method);
            if (m == null) return false;
            object result = null;
            Guard(() => result = m.Invoke(target, m.GetParameters().Length == 0 ? null : args));
            if (result is IEnumerator e && target is MonoBehaviour mb) StartCoroutine(mb, e);
            return true;
        }

        /// <summary>Calls the method on every MonoBehaviour of every active object in the scene.</summary>
        public static void Broadcast(string method, params object[] args)
        {
            foreach (var b in behaviours.ToList())
                if (!b.destroyed && b.gameObject.activeInHierarchy) Call(b, method, args);
        }

        internal static void SendTrigger(GameObject go, Collider other)
        {
            foreach (var c in go.components.ToList())
                if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed && go.activeInHierarchy) Call(mb, "OnTriggerEnter", other);
        }

        static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                errors.Add(e);
                Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
            }
        }
    }
}
