// Stand-in for the DOTween plug-in: the tween types (Tween, Tweener, TweenerCore, Sequence), their
// timeline (delay, loops, eases, callbacks) and the hidden "[DOTween]" object that advances them.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum LoopType { Restart, Yoyo, Incremental }
    /// <summary>
    /// Manual tweens never advance in this stub, because DOTweenComponent calls TweenManager.Update
    /// only with Normal, Late and Fixed, unlike DOTween, which advances them through
    /// DOTween.ManualUpdate.
    /// </summary>
    public enum UpdateType { Normal, Late, Fixed, Manual }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

    /// <summary>A tween or sequence. Time runs: delay, then loops × duration. Values are set by Apply.</summary>
    public abstract class Tween
    {
        public object id;
        public object target;
        public float timeScale = 1f;
        public TweenCallback onStart, onPlay, onPause, onRewind, onUpdate, onStepComplete, onComplete, onKill;

        internal float duration, delay;
        internal int loops = 1;                     // -1: infinite
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease = DOTween.defaultEaseType;
        internal float overshoot = 1.70158f, period;
        internal AnimationCurve curve;
        internal bool independent, autoKill = DOTween.defaultAutoKill, relative;
        internal UpdateType updateType = UpdateType.Normal;
        internal Sequence parent;

        internal bool active = true, playing = true, complete, startupDone, startFired, playPending = true;
        internal float delayElapsed, elapsed;       // elapsed: time past the delay, over all loops
        internal int loopIndex;

        protected Tween() { TweenManager.Add(this); }

        internal int LoopCount { get { return loops < 0 ? int.MaxValue : loops; } }
        internal float LoopsDuration { get { return loops < 0 ? float.PositiveInfinity : duration * loops; } }
        /// <summary>The length it takes inside a sequence (infinite loops become one there).</summary>
        internal float FullDuration { get { return delay + duration * Math.Max(loops, 1); } }
        internal bool IsTargetDead() { return target is UnityEngine.Object o && o == null; }

        /// <summary>Captures the start values, the first time the tween is played.</summary>
        internal abstract void Startup();
        /// <summary>Sets the values for loop number `loop` at normalized time t (0..1) inside it.</summary>
        internal abstract void Apply(int loop, float t, bool callbacks);
        internal abstract void ApplyRewind();

        internal float EaseAt(float t)
        {
            if (curve != null && curve.length > 0)
            {
                float first = curve.keys[0].time, last = curve.keys[curve.length - 1].time;
                return curve.Evaluate(first + (last - first) * t);
            }
            if (t <= 0f) return 0f;
            if (t >= 1f) return 1f;
            return EaseCurves.Evaluate(ease, t, overshoot, period);
        }

        internal static void Fire(TweenCallback callback)
        {
            if (callback == null) return;
            try { callback(); }
            catch (Exception e) { Debug.LogWarning("DOTween: an error inside a tween callback was caught: " + e); }
        }

        /// <summary>OnStart the first time, OnPlay each time it (re)starts playing.</summary>
        internal void BeginPlay(bool callbacks)
        {
            if (!startFired) { startFired = true; if (callbacks) Fire(onStart); }
            if (playPending) { playPending = false; if (callbacks) Fire(onPlay); }
        }

        /// <summary>One frame for a tween that is not inside a sequence.</summary>
        internal void Advance(float dt)
        {
            if (!active || !playing || complete) return;
            if (IsTargetDead()) { KillTween(false); return; }
            if (delayElapsed < delay)
            {
                delayElapsed += dt;
                if (delayElapsed < delay) return;
                dt = delayElapsed - delay;
                delayElapsed = delay;
            }
            BeginPlay(true);
            if (active) GoTo(elapsed + dt, true);
        }

        /// <summary>Moves to a time past the delay, firing OnUpdate, OnStepComplete and OnComplete.</summary>
        internal void GoTo(float e, bool callbacks)
        {
            if (!startupDone) { startupDone = true; Startup(); }
            float total = loops < 0 && duration <= 0f ? 0f : LoopsDuration;
            bool done = e >= total;
            e = done ? total : Math.Max(e, 0f);
            int loop = done ? Math.Max(loops, 1) - 1 : Math.Min((int)(e / duration), LoopCount - 1);
            float t = done ? 1f : Mathf.Clamp01((e - loop * duration) / duration);
            if (loop > loopIndex)
            {
                Apply(loopIndex, 1f, callbacks);   // finish the loop that was running
                if (callbacks) for (int i = loopIndex; i < loop; i++) Fire(onStepComplete);
            }
            elapsed = e; loopIndex = loop;
            Apply(loop, t, callbacks);
            if (callbacks) Fire(onUpdate);
            if (!done) { complete = false; return; }
            if (complete) return;
            complete = true;
            if (parent == null) playing = false;
            if (callbacks || parent == null) Fire(onComplete);
            if (autoKill && parent == null) KillTween(false);
        }

        internal void RewindTween(bool includeDelay)
        {
            if (startupDone) ApplyRewind();
            elapsed = 0f; loopIndex = 0; complete = false;
            delayElapsed = includeDelay ? 0f : delay;
        }

        internal void CompleteTween(bool withCallbacks)
        {
            if (!active || complete || loops < 0) return;
            BeginPlay(true);
            delayElapsed = delay;
            GoTo(LoopsDuration, withCallbacks);
        }

        internal virtual void KillTween(bool completeFirst)
        {
            if (!active) return;
            if (completeFirst) CompleteTween(true);
            if (!active) return;
            active = false; playing = false;
            Fire(onKill);
        }
    }

    public abstract class Tweener : Tween
    {
        /// <summary>From(): the current value becomes the end, the target jumps to the given start.</summary>
        internal abstract void ApplyFrom(bool isRelative);
    }

    public sealed class Sequence : Tween
    {
        sealed class Entry { public float at; public Tween tween; public TweenCallback callback; }
        readonly List<Entry> entries = new List<Entry>();
        float lastLocal = -1f, lastAddedAt;
        int lastLoop;

        internal Sequence() { ease = Ease.Linear; }

        internal void Add(float at, Tween tween, TweenCallback callback)
        {
            if (tween == null && callback == null) return;
            if (tween != null)
            {
                if (tween == this || !tween.active || tween.parent != null) return;
                TweenManager.Remove(tween);
                tween.parent = this;
                if (tween.loops < 0) tween.loops = 1;
            }
            var entry = new Entry { at = Math.Max(at, 0f), tween = tween, callback = callback };
            int i = entries.Count;
            while (i > 0 && entries[i - 1].at > entry.at) i--;   // ordered by time, stable
            entries.Insert(i, entry);
            lastAddedAt = entry.at;
            duration = Math.Max(duration, entry.at + (tween != null ? tween.FullDuration : 0f));
        }

        internal void Shift(float by)
        {
            foreach (var e in entries) e.at += by;
            duration += by;
        }

        internal void PrependEntry(Tween tween, TweenCallback callback)
        {
            float length = tween != null ? tween.FullDuration : 0f;
            if (tween == null && callback == null) return;
            Shift(length);
            Add(0f, tween, callback);
            var entry = entries.Find(e => e.tween == tween && e.callback == callback);
            if (entry == null) { Shift(-length); return; }   // the tween was refused
            entries.Remove(entry); entries.Insert(0, entry);
        }

        internal float AppendPosition { get { return duration; } }
        internal float JoinPosition { get { return lastAddedAt; } }
        internal void SetLastAdded(float at) { lastAddedAt = at; }

        internal override void Startup() { }

        internal override void Apply(int loop, float t, bool callbacks)
        {
            bool back = loopType == LoopType.Yoyo && loop % 2 == 1;
            float local = EaseAt(back ? 1f - t : t) * duration;
            float prev = lastLocal;
            if (local < prev)   // going back: the children now ahead of the playhead return to their start, last first
                for (int i = entries.Count - 1; i >= 0; i--)
                {
                    Tween c = entries[i].tween;
                    if (c != null && c.active && local - entries[i].at < c.delay && (c.elapsed > 0f || c.complete)) c.RewindTween(true);
                }
            if (loop != lastLoop && !back) prev = -1f;
            lastLocal = local; lastLoop = loop;
            foreach (var e in entries.ToArray())
            {
                if (!active) return;
                if (e.callback != null)
                {
                    if (callbacks && prev < e.at && e.at <= local) Fire(e.callback);
                    continue;
                }
                Tween c = e.tween;
                float ct = local - e.at;
                if (!c.active || ct < c.delay || c.IsTargetDead()) continue;
                if (c.complete && ct >= c.FullDuration) continue;   // already at its end
                c.BeginPlay(callbacks);
                c.GoTo(ct - c.delay, callbacks);
            }
        }

        internal override void ApplyRewind()
        {
            for (int i = entries.Count - 1; i >= 0; i--)
            {
                Tween c = entries[i].tween;
                if (c != null && c.active && (c.elapsed > 0f || c.complete)) c.RewindTween(true);
            }
            lastLocal = -1f; lastLoop = 0;
        }

        internal override void KillTween(bool completeFirst)
        {
            if (!active) return;
            base.KillTween(completeFirst);
            foreach (var e in entries) e.tween?.KillTween(false);
        }
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>A tween of one value: getter/setter, start and end, and how to mix them.</summary>
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        public DOGetter<T1> getter;
        public DOSetter<T1> setter;
        public T2 startValue, endValue;
        public TPlugOptions plugOptions;
        internal readonly Plugin<T1, T2> plugin;

        internal TweenerCore(Plugin<T1, T2> plugin, DOGetter<T1> getter, DOSetter<T1> setter, T2 endValue, float duration)
        {
            this.plugin = plugin; this.getter = getter; this.setter = setter;
            this.endValue = endValue; this.duration = Math.Max(duration, 0f);
        }

        internal override void Startup()
        {
            startValue = plugin.capture(getter());
            if (relative) endValue = plugin.add(startValue, endValue);
        }

        internal override void ApplyFrom(bool isRelative)
        {
            T2 current = plugin.capture(getter());
            startValue = isRelative ? plugin.add(current, endValue) : endValue;
            endValue = current;
            startupDone = true;
            setter(plugin.eval(startValue, endValue, 0f));
        }

        internal override void Apply(int loop, float t, bool callbacks)
        {
            bool back = loopType == LoopType.Yoyo && loop % 2 == 1;
            float e = EaseAt(back ? 1f - t : t);
            setter(plugin.eval(startValue, endValue, loopType == LoopType.Incremental ? loop + e : e));
        }

        internal override void ApplyRewind() { setter(plugin.eval(startValue, endValue, 0f)); }
    }

    /// <summary>How a value type is read, mixed (unclamped; exact at 0 and 1) and added (SetRelative).</summary>
    internal sealed class Plugin<T1, T2>
    {
        internal readonly Func<T1, T2> capture;
        internal readonly Func<T2, T2, float, T1> eval;
        internal readonly Func<T2, T2, T2> add;
        internal Plugin(Func<T1, T2> capture, Func<T2, T2, float, T1> eval, Func<T2, T2, T2> add)
        {
            this.capture = capture; this.eval = eval; this.add = add;
        }
    }

    internal static class ValuePlugins
    {
        internal static readonly Plugin<float, float> Floats = new Plugin<float, float>(v => v,
            (a, b, t) => t == 0f ? a : t == 1f ? b : a + (b - a) * t, (a, b) => a + b);
        internal static readonly Plugin<int, int> Ints = new Plugin<int, int>(v => v,
            (a, b, t) => (int)Math.Round(a + (b - a) * (double)t), (a, b) => a + b);
        internal static readonly Plugin<Vector3, Vector3> Vectors = new Plugin<Vector3, Vector3>(v => v,
            (a, b, t) => t == 0f ? a : t == 1f ? b : Vector3.LerpUnclamped(a, b, t), (a, b) => a + b);
        internal static readonly Plugin<Color, Color> Colors = new Plugin<Color, Color>(v => v,
            (a, b, t) => t == 0f ? a : t == 1f ? b : Color.LerpUnclamped(a, b, t), (a, b) => a + b);
        internal static readonly Plugin<Quaternion, Quaternion> Rotations = new Plugin<Quaternion, Quaternion>(v => v,
            (a, b, t) => t == 0f ? a : t == 1f ? b : Slerp(a, b, t), (a, b) => a * b);

        static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            float d = Quaternion.Dot(a, b);
            if (d < 0f) { b = new Quaternion(-b.x, -b.y, -b.z, -b.w); d = -d; }
            if (d > 0.9995f) return Quaternion.LerpUnclamped(a, b, t);
            double th = Math.Acos(d), sn = Math.Sin(th);
            float wa = (float)(Math.Sin((1 - t) * th) / sn), wb = (float)(Math.Sin(t * th) / sn);
            return new Quaternion(a.x * wa + b.x * wb, a.y * wa + b.y * wb, a.z * wa + b.z * wb, a.w * wa + b.w * wb);
        }

        /// <summary>A shake: random offsets from the start, `count` of them, shrinking if fadeOut; back at the start at the end.</summary>
        internal static Plugin<Vector3, Vector3> Shake(float strength, int count, bool fadeOut)
        {
            var points = new Vector3[count + 1];
            for (int i = 1; i < count; i++)
                points[i] = UnityEngine.Random.insideUnitSphere * strength * (fadeOut ? 1f - (float)i / count : 1f);
            return new Plugin<Vector3, Vector3>(v => v, (a, b, t) =>
            {
                float f = Mathf.Clamp01(t) * count;
                int i = Math.Min((int)f, count - 1);
                return a + Vector3.LerpUnclamped(points[i], points[i + 1], f - i);
            }, (a, b) => a + b);
        }
    }

    /// <summary>The hidden object whose Update/LateUpdate/FixedUpdate advance the tweens.</summary>
    public sealed class DOTweenComponent : MonoBehaviour
    {
        void Update() { TweenManager.Update(UpdateType.Normal); }
        void LateUpdate() { TweenManager.Update(UpdateType.Late); }
        void FixedUpdate() { TweenManager.Update(UpdateType.Fixed); }
    }

    /// <summary>The tweens that run on their own (not inside a sequence).</summary>
    internal static class TweenManager
    {
        internal static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenComponent runner;

        internal static void Add(Tween t)
        {
            if (runner == null)   // first tween, or the engine was reset: the old tweens are stale
            {
                if ((object)runner != null) { foreach (var old in tweens) { old.active = false; old.playing = false; } tweens.Clear(); }
                var go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<DOTweenComponent>();
            }
            tweens.Add(t);
        }

        internal static void Remove(Tween t) { tweens.Remove(t); }

        internal static void Update(UpdateType type)
        {
            foreach (var t in tweens.ToArray())
            {
                if (!t.active || t.updateType != type) continue;
                float dt = (t.independent ? Time.unscaledDeltaTime : Time.deltaTime) * t.timeScale * DOTween.timeScale;
                try { t.Advance(dt); }
                catch (Exception e)
                {
                    Debug.LogWarning("DOTween: a tween was killed after an error (its target may be gone): " + e.Message);
                    t.KillTween(false);
                }
            }
            tweens.RemoveAll(t => !t.active);
        }
    }

    /// <summary>What WaitForCompletion/WaitForKill return: the engine polls keepWaiting each frame.</summary>
    internal sealed class TweenWait : YieldInstruction
    {
        readonly Tween tween; readonly bool untilKilled;
        internal TweenWait(Tween tween, bool untilKilled) { this.tween = tween; this.untilKilled = untilKilled; }
        internal override bool keepWaiting { get { return tween.active && (untilKilled || !tween.complete); } }
    }
}

namespace DG.Tweening.Plugins.Options
{
    // Option holders named by the TweenerCore type arguments; the stand-in keeps no options in them.
    public struct NoOptions { }
    public struct FloatOptions { public bool snapping; }
    public struct ColorOptions { public bool alphaOnly; }
    public struct VectorOptions { public bool snapping; }
    public struct QuaternionOptions { public RotateMode rotateMode; }
}
