// Stand-in for the DOTween plug-in: the DOTween entry class (To, Sequence, Kill/Complete by target)
// and the eases (Penner's formulas on normalized time).
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease
    {
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo,
        InCirc, OutCirc, InOutCirc, InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack,
        InBounce, OutBounce, InOutBounce, Flash, InFlash, OutFlash, InOutFlash, INTERNAL_Zero, INTERNAL_Custom
    }

    public static class DOTween
    {
        public static Ease defaultEaseType = Ease.OutQuad;
        public static bool defaultAutoKill = true;
        public static float timeScale = 1f;

        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        { return new TweenerCore<float, float, FloatOptions>(ValuePlugins.Floats, getter, setter, endValue, duration); }
        public static TweenerCore<int, int, NoOptions> To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        { return new TweenerCore<int, int, NoOptions>(ValuePlugins.Ints, getter, setter, endValue, duration); }
        public static TweenerCore<Vector3, Vector3, VectorOptions> To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        { return new TweenerCore<Vector3, Vector3, VectorOptions>(ValuePlugins.Vectors, getter, setter, endValue, duration); }
        public static TweenerCore<Color, Color, ColorOptions> To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        { return new TweenerCore<Color, Color, ColorOptions>(ValuePlugins.Colors, getter, setter, endValue, duration); }
        /// <summary>
        /// This overload takes a Quaternion end value and slerps towards it with NoOptions, while
        /// DOTween's own To for a Quaternion getter takes a Vector3 of Euler angles and returns
        /// TweenerCore&lt;Quaternion, Vector3, QuaternionOptions&gt;, so calls written for one form
        /// do not compile against the other.
        /// </summary>
        public static TweenerCore<Quaternion, Quaternion, NoOptions> To(DOGetter<Quaternion> getter, DOSetter<Quaternion> setter, Quaternion endValue, float duration)
        { return new TweenerCore<Quaternion, Quaternion, NoOptions>(ValuePlugins.Rotations, getter, setter, endValue, duration); }
        /// <summary>Tweens only the alpha of a colour.</summary>
        public static TweenerCore<float, float, FloatOptions> ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
        { return To(() => getter().a, a => { Color c = getter(); c.a = a; setter(c); }, endValue, duration); }

        public static Sequence Sequence() { return new Sequence(); }

        /// <summary>Kills the running tweens whose target or id is the given object; returns how many.</summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            int n = 0;
            foreach (var t in TweenManager.tweens.ToArray()) if (t.active && Matches(t, targetOrId)) { t.KillTween(complete); n++; }
            return n;
        }
        /// <summary>Sends the tweens whose target or id is the given object to their end; returns how many.</summary>
        public static int Complete(object targetOrId, bool withCallbacks = false)
        {
            int n = 0;
            foreach (var t in TweenManager.tweens.ToArray())
                if (t.active && !t.complete && t.loops >= 0 && Matches(t, targetOrId)) { t.CompleteTween(withCallbacks); n++; }
            return n;
        }
        public static int KillAll(bool complete = false)
        {
            int n = 0;
            foreach (var t in TweenManager.tweens.ToArray()) if (t.active) { t.KillTween(complete); n++; }
            return n;
        }
        public static int CompleteAll(bool withCallbacks = false)
        {
            int n = 0;
            foreach (var t in TweenManager.tweens.ToArray()) if (t.active && !t.complete && t.loops >= 0) { t.CompleteTween(withCallbacks); n++; }
            return n;
        }
        /// <summary>
        /// Counts only tweens that are also playing, so a paused tween of the target gives false
        /// here, unlike DOTween, whose IsTweening returns true for any active tween unless its
        /// optional alsoCheckIfIsPlaying argument is true.
        /// </summary>
        public static bool IsTweening(object targetOrId)
        {
            return TweenManager.tweens.Exists(t => t.active && t.playing && Matches(t, targetOrId));
        }

        static bool Matches(Tween t, object targetOrId)
        {
            return targetOrId != null && (ReferenceEquals(t.target, targetOrId) || (t.id != null && t.id.Equals(targetOrId)));
        }
    }

    /// <summary>Ease functions of normalized time t in (0, 1); 0 and 1 map to 0 and 1.</summary>
    internal static class EaseCurves
    {
        const float PI = (float)Math.PI, HalfPI = PI / 2f, TwoPI = PI * 2f;

        internal static float Evaluate(Ease ease, float t, float overshoot, float period)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1f - Mathf.Cos(t * HalfPI);
                case Ease.OutSine: return Mathf.Sin(t * HalfPI);
                case Ease.InOutSine: return -0.5f * (Mathf.Cos(PI * t) - 1f);
                case Ease.InQuad: return In(t, 2);
                case Ease.OutQuad: return Out(t, 2);
                case Ease.InOutQuad: return InOut(t, 2);
                case Ease.InCubic: return In(t, 3);
                case Ease.OutCubic: return Out(t, 3);
                case Ease.InOutCubic: return InOut(t, 3);
                case Ease.InQuart: return In(t, 4);
                case Ease.OutQuart: return Out(t, 4);
                case Ease.InOutQuart: return InOut(t, 4);
                case Ease.InQuint: return In(t, 5);
                case Ease.OutQuint: return Out(t, 5);
                case Ease.InOutQuint: return InOut(t, 5);
                case Ease.InExpo: return Mathf.Pow(2f, 10f * (t - 1f));
                case Ease.OutExpo: return 1f - Mathf.Pow(2f, -10f * t);
                case Ease.InOutExpo: return t < 0.5f ? 0.5f * Mathf.Pow(2f, 20f * t - 10f) : 1f - 0.5f * Mathf.Pow(2f, -20f * t + 10f);
                case Ease.InCirc: return 1f - Mathf.Sqrt(1f - t * t);
                case Ease.OutCirc: return Mathf.Sqrt(1f - (t - 1f) * (t - 1f));
                case Ease.InOutCirc:
                    return t < 0.5f ? 0.5f * (1f - Mathf.Sqrt(1f - 4f * t * t)) : 0.5f * (Mathf.Sqrt(1f - (2f * t - 2f) * (2f * t - 2f)) + 1f);
                case Ease.InBack: return t * t * ((overshoot + 1f) * t - overshoot);
                case Ease.OutBack: { float u = t - 1f; return u * u * ((overshoot + 1f) * u + overshoot) + 1f; }
                case Ease.InOutBack:
                {
                    float s = overshoot * 1.525f, u = t * 2f;
                    if (u < 1f) return 0.5f * (u * u * ((s + 1f) * u - s));
                    u -= 2f;
                    return 0.5f * (u * u * ((s + 1f) * u + s) + 2f);
                }
                case Ease.InElastic: return -Wave(t - 1f, 10f, overshoot, period > 0f ? period : 0.3f);
                case Ease.OutElastic: return Wave(t, -10f, overshoot, period > 0f ? period : 0.3f) + 1f;
                case Ease.InOutElastic:
                {
                    float p = period > 0f ? period : 0.45f, u = 2f * t - 1f;
                    return u < 0f ? -0.5f * Wave(u, 10f, overshoot, p) : 0.5f * Wave(u, -10f, overshoot, p) + 1f;
                }
                case Ease.InBounce: return 1f - Bounce(1f - t);
                case Ease.OutBounce: return Bounce(t);
                case Ease.InOutBounce: return t < 0.5f ? 0.5f * (1f - Bounce(1f - 2f * t)) : 0.5f * (1f + Bounce(2f * t - 1f));
                // Flash eases are modelled without their flashes: a plain ramp (Flash) or its quadratic forms.
                case Ease.Flash: return t;
                case Ease.InFlash: return In(t, 2);
                case Ease.OutFlash: return Out(t, 2);
                case Ease.InOutFlash: return InOut(t, 2);
                case Ease.INTERNAL_Zero: return 1f;
                default: return Evaluate(DOTween.defaultEaseType == Ease.Unset ? Ease.OutQuad : DOTween.defaultEaseType, t, overshoot, period);
            }
        }

        static float In(float t, int p) { return Mathf.Pow(t, p); }
        static float Out(float t, int p) { return 1f - Mathf.Pow(1f - t, p); }
        static float InOut(float t, int p) { return t < 0.5f ? Mathf.Pow(2f, p - 1) * Mathf.Pow(t, p) : 1f - Mathf.Pow(2f - 2f * t, p) / 2f; }

        /// <summary>Penner's elastic wave a·2^(k·u)·sin((u − s)·2π/p), with amplitude a (at least 1) and period p.</summary>
        static float Wave(float u, float k, float a, float p)
        {
            float s;
            if (a < 1f) { a = 1f; s = p / 4f; }
            else s = p / TwoPI * (float)Math.Asin(1f / a);
            return a * Mathf.Pow(2f, k * u) * Mathf.Sin((u - s) * TwoPI / p);
        }

        static float Bounce(float t)
        {
            const float n = 7.5625f, d = 2.75f;
            if (t < 1f / d) return n * t * t;
            if (t < 2f / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
            if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
            t -= 2.625f / d;
            return n * t * t + 0.984375f;
        }
    }
}
