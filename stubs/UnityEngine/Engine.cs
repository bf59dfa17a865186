// Stand-in for the Unity player loop: MonoBehaviour messages, coroutines and their yield
// instructions, Invoke, destruction at the end of the frame, scenes (SceneManager) and Time; each
// frame that time runs, it also moves the non-kinematic Rigidbodies and the jointed bodies
// (Joints.cs) and has Physics.cs's
// ContactTracker send the trigger and collision messages, and each frame it runs the Animators'
// update (Animation.cs) and the plug-in callbacks queued for the next frame (`later`).
// EngineHost is the one entry a host uses: register scene builders and prefabs, run frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class YieldInstruction
    {
        internal virtual bool keepWaiting { get { return false; } }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float until;
        public WaitForSecondsRealtime(float time) { until = Time.realtimeSinceStartup + time; }
        public override bool keepWaiting { get { return Time.realtimeSinceStartup < until; } }
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return !predicate(); } }
    }
    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return predicate(); } }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        /// <summary>
        /// Ignored here, so the load always finishes; Unity holds an async scene load at progress
        /// 0.9 while this is false.
        /// </summary>
        public bool allowSceneActivation { get; set; } = true;
        internal override bool keepWaiting { get { return !isDone; } }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        internal readonly string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitingOn;
        internal float waitUntil;
        internal int readyFrame;
        internal bool done;
        internal readonly List<Coroutine> waiters = new List<Coroutine>();

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner; root = routine; this.methodName = methodName;
            stack.Push(routine);
        }
        internal override bool keepWaiting { get { return !done; } }

        internal void Stop()
        {
            if (done) return;
            done = true;
            owner.coroutines.Remove(this);
            Engine.coroutines.Remove(this);
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        /// <summary>
        /// Advances by each frame's step, not by the wall clock as it does in Unity.
        /// </summary>
        public static float realtimeSinceStartup { get; internal set; }
        public static float timeSinceLevelLoad { get { return time - Engine.levelLoadTime; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        /// <summary>
        /// Follows Time.time, unlike Unity, where fixedTime moves in steps of fixedDeltaTime.
        /// </summary>
        public static float fixedTime { get { return time; } }
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    /// <summary>The host's entry: scenes, prefabs and frames.</summary>
    public static class EngineHost
    {
        public static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        public static readonly List<string> buildScenes = new List<string>();
        public static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        /// <summary>Builds a scene that a loaded asset bundle holds.</summary>
        public static Action bundleSceneBuilder;
        public static event Action<string> SceneChanged;
        public static float frameTime = 1f / 30f;

        /// <summary>Loads the first scene (build index 0 unless a name is given) at once.</summary>
        public static void Start(string sceneName = null)
        {
            Engine.LoadSceneNow(sceneName ?? buildScenes[0]);
        }

        /// <summary>One frame: time advances by a step, then Start, FixedUpdate, the Rigidbodies' step,
        /// the jointed bodies' motion and the trigger and collision messages (when time runs), Update,
        /// coroutines, the Animators' update, LateUpdate, end of frame, destruction and a pending scene
        /// load.</summary>
        public static void RunFrame() { RunFrame(frameTime); }
        public static void RunFrame(float step) { Engine.Frame(step); }
        public static void RunFrames(int count) { for (int i = 0; i < count; i++) Engine.Frame(frameTime); }
        public static void RunSeconds(float seconds) { RunFrames(Mathf.CeilToInt(seconds / frameTime)); }
        public static bool RunUntil(Func<bool> condition, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++) { if (condition()) return true; Engine.Frame(frameTime); }
            return condition();
        }

        /// <summary>The player quits: OnApplicationQuit reaches every active object's scripts.</summary>
        public static void Quit()
        {
            foreach (var go in Engine.gameObjects.ToArray())
                if (go.activeInHierarchy) go.SendMessage("OnApplicationQuit");
        }

        /// <summary>Destroys every object and forgets all state, as a fresh start of the player.</summary>
        public static void Reset()
        {
            foreach (var go in Engine.gameObjects.ToArray()) Engine.DestroyNow(go);
            Engine.gameObjects.Clear();
            Engine.coroutines.Clear();
            Engine.invokes.Clear();
            Engine.later.Clear();
            Engine.pendingDestroy.Clear();
            Engine.pendingScene = null;
            Engine.ActiveSceneData = new Engine.SceneData("", -1);
            Time.time = Time.deltaTime = Time.unscaledTime = Time.unscaledDeltaTime = Time.realtimeSinceStartup = 0f;
            Time.frameCount = 0;
            Time.timeScale = 1f;
            Engine.levelLoadTime = 0f;
            ContactTracker.Reset();
            sceneBuilders.Clear(); buildScenes.Clear(); prefabs.Clear(); AssetBundle.loaded.Clear();
            SceneChanged = null;
            Engine.ResetSceneLoadedEvent();
            PlayerPrefs.Reload();
            Input.Clear();
        }

        /// <summary>Whether a WWW download is under way.</summary>
        public static bool downloading { get { return Engine.downloads > 0; } }

        internal static void RaiseSceneChanged(string name) { SceneChanged?.Invoke(name); }
    }

    internal static class Engine
    {
        internal sealed class SceneData
        {
            public readonly string name; public readonly int buildIndex;
            public SceneData(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
        }
        internal sealed class PendingInvoke { public MonoBehaviour target; public string method; public float due, repeat; }

        internal static readonly List<GameObject> gameObjects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        internal static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
        internal static readonly SceneData DontDestroyScene = new SceneData("DontDestroyOnLoad", -1);
        internal static SceneData ActiveSceneData = new SceneData("", -1);
        internal static string pendingScene;
        internal static AsyncOperation pendingSceneOperation;
        internal static float levelLoadTime;
        internal static int downloads;

        internal static void Register(GameObject go) { gameObjects.Add(go); }
        internal static IEnumerable<GameObject> AllGameObjects() { return gameObjects.Where(g => !g.destroyed).ToList(); }

        static IEnumerable<MonoBehaviour> LiveBehaviours()
        {
            foreach (var go in gameObjects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (var c in go.components.ToArray())
                    if (c is MonoBehaviour mb && !mb.destroyed && mb.awoken) yield return mb;
            }
        }

        // ---- messages ----
        static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();
        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out var cached)) return cached;
            MethodInfo found = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1)
                    .OrderBy(m => m.GetParameters().Length).FirstOrDefault();
            methodCache[(type, name)] = found;
            return found;
        }

        internal static object CallMessage(MonoBehaviour mb, string name, object arg = null)
        {
            MethodInfo m = FindMethod(mb.GetType(), name);
            if (m == null) return null;
            object result;
            try
            {
                var ps = m.GetParameters();
                result = m.Invoke(mb, ps.Length == 0 ? null : new[] { arg ?? DefaultOf(ps[0].ParameterType) });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
            // Any message that returns an IEnumerator starts a coroutine here; Unity does so only
            // for some messages, such as Start and the collision messages.
            if (result is IEnumerator routine && mb.gameObject.activeInHierarchy) StartCoroutine(mb, routine, null);
            return result;
        }
        static object DefaultOf(Type t) { return t.IsValueType ? Activator.CreateInstance(t) : null; }

        internal static void Awaken(MonoBehaviour mb)
        {
            if (mb.awoken || mb.destroyed) return;
            mb.awoken = true;
            CallMessage(mb, "Awake");
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) { mb.enableSent = true; CallMessage(mb, "OnEnable"); }
        }

        internal static void ActivationChanged(GameObject go, bool active)
        {
            foreach (var c in go.components.ToArray())
            {
                if (!active && c is Collider collider) ContactTracker.Leave(collider);
                if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                if (active)
                {
                    if (!mb.awoken) Awaken(mb);
                    else if (mb.enabled) CallMessage(mb, "OnEnable");
                }
                else
                {
                    if (mb.awoken && mb.enabled) CallMessage(mb, "OnDisable");
                    mb.StopAllCoroutines();
                }
            }
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) ActivationChanged(child.gameObject, active);
        }

        internal static void ActivateClone(GameObject go)
        {
            if (go.activeInHierarchy) ActivationChanged(go, true);
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var co = new Coroutine(owner, routine, methodName);
            owner.coroutines.Add(co);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.Stop(); FinishWaiters(co); return; }
                if (co.done) return;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { co.Stop(); FinishWaiters(co); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.waitingOn = y;
                co.readyFrame = Time.frameCount + 1;
                if (y is WaitForSeconds w) co.waitUntil = Time.time + w.seconds;
                if (y is Coroutine child)
                {
                    if (child.done) continue;
                    child.waiters.Add(co);
                }
                return;
            }
        }

        static void FinishWaiters(Coroutine co)
        {
            foreach (var w in co.waiters.ToArray())
                if (!w.done && w.waitingOn == co) { w.waitingOn = null; Step(w); }
            co.waiters.Clear();
        }

        static bool Ready(Coroutine co, string phase)
        {
            object y = co.waitingOn;
            switch (y)
            {
                case null: return phase == "update" && Time.frameCount >= co.readyFrame;
                case WaitForSeconds _: return phase == "update" && Time.time >= co.waitUntil;
                case WaitForEndOfFrame _: return phase == "end";
                case WaitForFixedUpdate _: return phase == "fixed";
                case Coroutine c: return c.done && phase == "update";
                case YieldInstruction yi: return phase == "update" && !yi.keepWaiting;
                default: return phase == "update" && Time.frameCount >= co.readyFrame;
            }
        }

        static void RunCoroutines(string phase)
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done || co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) continue;
                if (Ready(co, phase)) { co.waitingOn = null; Step(co); }
            }
        }

        // ---- destruction ----
        internal static void ScheduleDestroy(Object obj, float delay) { pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay)); }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                bool active = go.activeInHierarchy;
                foreach (var c in go.components.ToArray()) DestroyComponent(c, active);
                go.destroyed = true;
                go.transform._parent?.children.Remove(go.transform);
                gameObjects.Remove(go);
            }
            else if (obj is Transform t) DestroyNow(t.gameObject);
            else if (obj is Component c) { DestroyComponent(c, c.gameObject.activeInHierarchy); c.gameObject.components.Remove(c); }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c, bool active)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb)
            {
                if (active && mb.awoken && mb.enabled) CallMessage(mb, "OnDisable");
                mb.StopAllCoroutines();
                invokes.RemoveAll(i => i.target == mb);
                if (mb.awoken) CallMessage(mb, "OnDestroy");
            }
            c.destroyed = true;
        }

        // ---- scenes ----
        internal static void RequestScene(string name, AsyncOperation op)
        {
            pendingScene = name;
            pendingSceneOperation = op;
        }

        internal static void LoadSceneNow(string name)
        {
            if (!EngineHost.sceneBuilders.TryGetValue(name, out var build) && AssetBundle.HoldsScene(name)) build = EngineHost.bundleSceneBuilder;
            if (build == null && !EngineHost.buildScenes.Contains(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return;
            }
            foreach (var go in gameObjects.ToArray())
                if (go.transform.parent == null && go.sceneData != DontDestroyScene) DestroyNow(go);
            ActiveSceneData = new SceneData(name, EngineHost.buildScenes.IndexOf(name));
            levelLoadTime = Time.time;
            EngineHost.RaiseSceneChanged(name);
            if (build != null) build();
            SceneManager.RaiseSceneLoaded(new Scene(ActiveSceneData));
        }
        internal static void ResetSceneLoadedEvent() { SceneManager.ClearSceneLoaded(); }

        // ---- the frame ----
        internal static void Frame(float step)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = step;
            // Not clamped here; Unity caps deltaTime at Time.maximumDeltaTime.
            Time.deltaTime = step * Time.timeScale;
            Time.unscaledTime += step;
            Time.realtimeSinceStartup += step;
            Time.time += Time.deltaTime;

            var behaviours = LiveBehaviours().Where(b => b.enabled).ToList();
            foreach (var mb in behaviours)
                if (!mb.started && !mb.destroyed) { mb.started = true; CallMessage(mb, "Start"); }

            if (Time.deltaTime > 0f)
            {
                // FixedUpdate runs exactly once per frame with the frame's step, whatever
                // fixedDeltaTime is; Unity runs it zero or more times per frame at the fixed step.
                foreach (var mb in LiveBehaviours().Where(b => b.enabled && b.started).ToList()) if (!mb.destroyed) CallMessage(mb, "FixedUpdate");
                Rigidbody.Simulate(Time.deltaTime);
                RunCoroutines("fixed");
                BodyMotion.Step(Time.deltaTime);
                ContactTracker.Step();
            }
            foreach (var mb in LiveBehaviours().Where(b => b.enabled && b.started).ToList()) if (!mb.destroyed && mb.isActiveAndEnabled) CallMessage(mb, "Update");
            RunInvokes();
            for (int n = later.Count; n > 0; n--) later.Dequeue()();
            RunCoroutines("update");
            Animator.UpdateAll();
            foreach (var mb in LiveBehaviours().Where(b => b.enabled && b.started).ToList()) if (!mb.destroyed && mb.isActiveAndEnabled) CallMessage(mb, "LateUpdate");
            RunCoroutines("end");

            foreach (var pair in pendingDestroy.Where(p => p.Value <= Time.time).ToList())
            {
                pendingDestroy.Remove(pair);
                DestroyNow(pair.Key);
            }

            if (pendingScene != null)
            {
                string name = pendingScene; var op = pendingSceneOperation;
                pendingScene = null; pendingSceneOperation = null;
                LoadSceneNow(name);
                // progress jumps from 0 to 1 at the end of the frame in which the load was
                // requested; Unity reports intermediate progress while the scene loads.
                if (op != null) { op.progress = 1f; op.isDone = true; }
            }
        }

        /// <summary>Plug-in callbacks (an ad's result) that come in the next frame.</summary>
        internal static readonly Queue<Action> later = new Queue<Action>();

        static void RunInvokes()
        {
            foreach (var inv in invokes.ToArray())
            {
                if (inv.due > Time.time || !invokes.Contains(inv)) continue;
                if (inv.repeat > 0f) inv.due += inv.repeat; else invokes.Remove(inv);
                if (!inv.target.destroyed && inv.target.gameObject.activeInHierarchy) CallMessage(inv.target, inv.method);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        readonly Engine.SceneData data;
        internal Scene(Engine.SceneData data) { this.data = data; }
        public string name { get { return data?.name; } }
        public int buildIndex { get { return data != null ? data.buildIndex : -1; } }
        public bool isLoaded { get { return data != null && data == Engine.ActiveSceneData; } }
        public bool IsValid() { return data != null; }
    }

    public static class SceneManager
    {
        public static event Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;
        internal static void RaiseSceneLoaded(Scene scene) { sceneLoaded?.Invoke(scene, LoadSceneMode.Single); }
        internal static void ClearSceneLoaded() { sceneLoaded = null; }

        public static int sceneCountInBuildSettings { get { return EngineHost.buildScenes.Count; } }
        public static Scene GetActiveScene() { return new Scene(Engine.ActiveSceneData); }
        public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName, null); }
        /// <summary>
        /// An index outside the build list throws here, whereas Unity logs an error instead.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex) { Engine.RequestScene(EngineHost.buildScenes[sceneBuildIndex], null); }
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            Engine.RequestScene(sceneName, op);
            return op;
        }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return LoadSceneAsync(EngineHost.buildScenes[sceneBuildIndex]); }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public abstract class UnityEventBase
    {
        public void RemoveAllListeners() { Clear(); }
        internal abstract void Clear();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveListener(UnityAction call) { listeners.Remove(call); }
        public void Invoke() { foreach (var l in listeners.ToArray()) l(); }
        internal override void Clear() { listeners.Clear(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { listeners.Remove(call); }
        public void Invoke(T0 arg0) { foreach (var l in listeners.ToArray()) l(arg0); }
        internal override void Clear() { listeners.Clear(); }
    }
}
