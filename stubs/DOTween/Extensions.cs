// Stand-in for the DOTween plug-in: the extension methods the game chains on tweens (settings,
// sequences, control) and the shortcuts on Transform, Material and the UI (DOMove, DOScale, DOFade...).
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>Settings, callbacks and sequence building; each returns its receiver.</summary>
    public static class TweenSettingsExtensions
    {
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween { t.autoKill = autoKillOnCompletion; return t; }
        public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }
        public static T SetTarget<T>(this T t, object target) where T : Tween { t.target = target; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { return SetLoops(t, loops, t.loopType); }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops < 0 ? (t.parent != null ? 1 : -1) : Math.Max(loops, 1);
            t.loopType = loopType;
            return t;
        }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; t.curve = null; return t; }
        public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween { t.overshoot = overshoot; return SetEase(t, ease); }
        public static T SetEase<T>(this T t, Ease ease, float amplitude, float period) where T : Tween
        {
            t.overshoot = amplitude; t.period = period;
            return SetEase(t, ease);
        }
        /// <summary>The curve's value over its key times is the ease; a missing or keyless curve keeps the current ease.</summary>
        public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween
        {
            if (animCurve != null && animCurve.length > 0) t.curve = animCurve;
            return t;
        }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = Math.Max(delay, 0f); return t; }
        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween { t.relative = isRelative; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.independent = isIndependentUpdate; return t; }
        public static T SetUpdate<T>(this T t, UpdateType updateType, bool isIndependentUpdate = false) where T : Tween
        {
            t.updateType = updateType; t.independent = isIndependentUpdate;
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
        public static T OnPlay<T>(this T t, TweenCallback action) where T : Tween { t.onPlay = action; return t; }
        public static T OnPause<T>(this T t, TweenCallback action) where T : Tween { t.onPause = action; return t; }
        public static T OnRewind<T>(this T t, TweenCallback action) where T : Tween { t.onRewind = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween { t.onStepComplete = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween { t.onKill = action; return t; }

        /// <summary>Makes it a FROM tween: the current value becomes the end and the target jumps to the given value now.</summary>
        public static T From<T>(this T t, bool isRelative = false) where T : Tweener
        {
            if (t.active && !t.startupDone) t.ApplyFrom(isRelative);
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t) { s.Add(s.AppendPosition, t, null); return s; }
        public static Sequence Prepend(this Sequence s, Tween t) { if (t != null) s.PrependEntry(t, null); return s; }
        public static Sequence Join(this Sequence s, Tween t) { s.Add(s.JoinPosition, t, null); return s; }
        public static Sequence Insert(this Sequence s, float atPosition, Tween t) { s.Add(atPosition, t, null); return s; }
        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            s.SetLastAdded(s.AppendPosition);
            s.duration += Math.Max(interval, 0f);
            return s;
        }
        public static Sequence PrependInterval(this Sequence s, float interval) { s.Shift(Math.Max(interval, 0f)); s.SetLastAdded(0f); return s; }
        public static Sequence AppendCallback(this Sequence s, TweenCallback callback) { s.Add(s.AppendPosition, null, callback); return s; }
        public static Sequence PrependCallback(this Sequence s, TweenCallback callback) { s.PrependEntry(null, callback); return s; }
        public static Sequence InsertCallback(this Sequence s, float atPosition, TweenCallback callback) { s.Add(atPosition, null, callback); return s; }
    }

    /// <summary>Control and queries of a tween.</summary>
    public static class TweenExtensions
    {
        /// <summary>Sends it to its end and fires OnComplete (no effect with infinite loops); withCallbacks fires a sequence's inner callbacks.</summary>
        public static void Complete(this Tween t) { Complete(t, false); }
        public static void Complete(this Tween t, bool withCallbacks) { t?.CompleteTween(withCallbacks); }
        public static void Kill(this Tween t, bool complete = false) { t?.KillTween(complete); }
        public static T Play<T>(this T t) where T : Tween
        {
            if (t != null && t.active && !t.playing && !t.complete) { t.playing = true; t.playPending = true; }
            return t;
        }
        public static T Pause<T>(this T t) where T : Tween
        {
            if (t != null && t.active && t.playing) { t.playing = false; Tween.Fire(t.onPause); }
            return t;
        }
        public static void TogglePause(this Tween t) { if (t != null && t.playing) t.Pause(); else t.Play(); }
        /// <summary>Back to the start values, paused.</summary>
        public static void Rewind(this Tween t, bool includeDelay = true)
        {
            if (t == null || !t.active) return;
            t.RewindTween(includeDelay);
            t.playing = false;
            Tween.Fire(t.onRewind);
        }
        /// <summary>Back to the start values and playing again (OnPlay fires again, OnStart does not).</summary>
        public static void Restart(this Tween t, bool includeDelay = true, float changeDelayTo = -1f)
        {
            if (t == null || !t.active) return;
            if (changeDelayTo >= 0f) t.delay = changeDelayTo;
            t.RewindTween(includeDelay);
            t.playing = true; t.playPending = true;
        }

        public static bool IsActive(this Tween t) { return t != null && t.active; }
        public static bool IsPlaying(this Tween t) { return t != null && t.active && t.playing; }
        public static bool IsComplete(this Tween t) { return t != null && t.active && t.complete; }
        public static int CompletedLoops(this Tween t) { return t == null ? 0 : t.complete ? t.LoopCount : t.loopIndex; }
        public static float Duration(this Tween t, bool includeLoops = true) { return t == null ? 0f : includeLoops ? t.LoopsDuration : t.duration; }
        public static float Elapsed(this Tween t, bool includeLoops = true)
        {
            if (t == null) return 0f;
            return includeLoops ? t.elapsed : t.complete ? t.duration : t.elapsed - t.loopIndex * t.duration;
        }

        /// <summary>For a coroutine: waits until the tween completes or is killed.</summary>
        public static YieldInstruction WaitForCompletion(this Tween t) { return t == null ? null : new TweenWait(t, false); }
        /// <summary>For a coroutine: waits until the tween is killed.</summary>
        public static YieldInstruction WaitForKill(this Tween t) { return t == null ? null : new TweenWait(t, true); }
    }

    /// <summary>Shortcuts on Transform, Material and components; the tween's target is the receiver.</summary>
    public static class ShortcutExtensions
    {
        internal static TweenerCore<T, T, O> Make<T, O>(Plugin<T, T> plugin, object target, DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration)
            where O : struct
        {
            return new TweenerCore<T, T, O>(plugin, getter, setter, endValue, duration) { target = target };
        }
        static Tweener Move(Transform t, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 end, float duration)
        {
            return Make<Vector3, VectorOptions>(ValuePlugins.Vectors, t, getter, setter, end, duration);
        }
        static Tweener Axis(object target, DOGetter<float> getter, DOSetter<float> setter, float end, float duration)
        {
            return Make<float, FloatOptions>(ValuePlugins.Floats, target, getter, setter, end, duration);
        }

        /// <summary>
        /// Here, and in the other move shortcuts, snapping is ignored, unlike DOTween, where true
        /// makes the tween snap its values to whole numbers.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        { return Move(target, () => target.position, v => target.position = v, endValue, duration); }
        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        { return Axis(target, () => target.position.x, x => { var p = target.position; p.x = x; target.position = p; }, endValue, duration); }
        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        { return Axis(target, () => target.position.y, y => { var p = target.position; p.y = y; target.position = p; }, endValue, duration); }
        public static Tweener DOMoveZ(this Transform target, float endValue, float duration, bool snapping = false)
        { return Axis(target, () => target.position.z, z => { var p = target.position; p.z = z; target.position = p; }, endValue, duration); }
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        { return Move(target, () => target.localPosition, v => target.localPosition = v, endValue, duration); }
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        { return Axis(target, () => target.localPosition.x, x => { var p = target.localPosition; p.x = x; target.localPosition = p; }, endValue, duration); }
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        { return Axis(target, () => target.localPosition.y, y => { var p = target.localPosition; p.y = y; target.localPosition = p; }, endValue, duration); }
        public static Tweener DOLocalMoveZ(this Transform target, float endValue, float duration, bool snapping = false)
        { return Axis(target, () => target.localPosition.z, z => { var p = target.localPosition; p.z = z; target.localPosition = p; }, endValue, duration); }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        { return Move(target, () => target.localScale, v => target.localScale = v, endValue, duration); }
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        { return DOScale(target, new Vector3(endValue, endValue, endValue), duration); }

        /// <summary>Fast: the shortest way to the rotation; the other modes tween the Euler angles (the Add modes by the given amount).</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            if (mode == RotateMode.Fast) return DORotateQuaternion(target, Quaternion.Euler(endValue), duration);
            return Move(target, () => target.eulerAngles, v => target.eulerAngles = v, endValue, duration).SetRelative(mode != RotateMode.FastBeyond360);
        }
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            if (mode == RotateMode.Fast) return DOLocalRotateQuaternion(target, Quaternion.Euler(endValue), duration);
            return Move(target, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration).SetRelative(mode != RotateMode.FastBeyond360);
        }
        public static Tweener DORotateQuaternion(this Transform target, Quaternion endValue, float duration)
        { return Make<Quaternion, NoOptions>(ValuePlugins.Rotations, target, () => target.rotation, q => target.rotation = q, endValue, duration); }
        public static Tweener DOLocalRotateQuaternion(this Transform target, Quaternion endValue, float duration)
        { return Make<Quaternion, NoOptions>(ValuePlugins.Rotations, target, () => target.localRotation, q => target.localRotation = q, endValue, duration); }

        /// <summary>Shakes the position around where it is (vibrato shakes a second; randomness is not used) and returns there.</summary>
        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            // A whole number of shakes over the duration, at least 2: with vibrato 10 and 0.5
            // seconds, that is 5.
            int count = Math.Max(2, (int)Math.Round(vibrato * duration));
            return Make<Vector3, VectorOptions>(ValuePlugins.Shake(strength, count, fadeOut), target, () => target.position, v => target.position = v, Vector3.zero, duration)
                .SetEase(Ease.Linear);
        }

        public static Tweener DOColor(this Material target, Color endValue, float duration) { return DOColor(target, endValue, "_Color", duration); }
        public static Tweener DOColor(this Material target, Color endValue, string property, float duration)
        { return Make<Color, ColorOptions>(ValuePlugins.Colors, target, () => target.GetColor(property), c => target.SetColor(property, c), endValue, duration); }
        public static Tweener DOFade(this Material target, float endValue, float duration) { return DOFade(target, endValue, "_Color", duration); }
        public static Tweener DOFade(this Material target, float endValue, string property, float duration)
        {
            return Axis(target, () => target.GetColor(property).a, a => { var c = target.GetColor(property); c.a = a; target.SetColor(property, c); }, endValue, duration);
        }
        public static Tweener DOFloat(this Material target, float endValue, string property, float duration)
        { return Axis(target, () => target.GetFloat(property), v => target.SetFloat(property, v), endValue, duration); }

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        { return Make<Color, ColorOptions>(ValuePlugins.Colors, target, () => target.color, c => target.color = c, endValue, duration); }
        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        { return Axis(target, () => target.color.a, a => { var c = target.color; c.a = a; target.color = c; }, endValue, duration); }

        public static int DOKill(this Component target, bool complete = false) { return DOTween.Kill(target, complete); }
        public static int DOKill(this Material target, bool complete = false) { return DOTween.Kill(target, complete); }
        public static int DOComplete(this Component target, bool withCallbacks = false) { return DOTween.Complete(target, withCallbacks); }
        public static int DOComplete(this Material target, bool withCallbacks = false) { return DOTween.Complete(target, withCallbacks); }
    }

    /// <summary>Shortcuts on the UI: Graphic (Image, Text...) colours and alphas, CanvasGroup alpha.</summary>
    public static class ShortcutExtensions46
    {
        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        { return ShortcutExtensions.Make<Color, ColorOptions>(ValuePlugins.Colors, target, () => target.color, c => target.color = c, endValue, duration); }
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return ShortcutExtensions.Make<float, FloatOptions>(ValuePlugins.Floats, target, () => target.color.a,
                a => { var c = target.color; c.a = a; target.color = c; }, endValue, duration);
        }
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        { return ShortcutExtensions.Make<float, FloatOptions>(ValuePlugins.Floats, target, () => target.alpha, a => target.alpha = a, endValue, duration); }
    }
}
