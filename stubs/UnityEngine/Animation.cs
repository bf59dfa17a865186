// Stand-in for UnityEngine's animation components: Animation plays its clips by name and Animator
// plays states (in scaled time, or unscaled with AnimatorUpdateMode.UnscaledTime); nothing is posed
// or blended: a cross-fade switches at once. A clip plays once for its length. The Animator keeps
// its parameters and layer weights as set (GetBool and GetLayerWeight read them back); no state
// machine runs on them.
// Entry for tests and the host (not part of Unity's API): Animator.SetStateLength(name, seconds)
// gives a state of the scene's controller its length; a state without one is an empty state of 1 s.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class AnimationClip : Object
    {
        public float length { get; set; }
    }

    public sealed class AnimationState : Object
    {
        readonly AnimationClip clip;
        float startTime;
        internal bool enabled;
        internal AnimationState(AnimationClip clip) { this.clip = clip; name = clip.name; }

        public float time { get { return enabled ? Time.time - startTime : 0f; } set { startTime = Time.time - value; } }
        public float length { get { return clip.length; } }
        internal bool playing { get { return enabled && time < length; } }
    }

    public sealed class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        AnimationClip _clip;

        /// <summary>The default clip; it is one of the clips the Animation plays by name.</summary>
        public AnimationClip clip { get { return _clip; } set { _clip = value; if (value != null) AddClip(value, value.name); } }
        public bool isPlaying { get { return states.Values.Any(s => s.playing); } }
        public AnimationState this[string name] { get { return states.TryGetValue(name, out var s) ? s : null; } }

        public void AddClip(AnimationClip clip, string newName) { states[newName] = new AnimationState(clip); }
        public bool IsPlaying(string name) { return states.TryGetValue(name, out var s) && s.playing; }

        /// <summary>Stops the other clips and plays this one from its start; false for an unknown name.</summary>
        public bool Play(string animation)
        {
            if (!states.TryGetValue(animation, out var state)) return false;
            foreach (var s in states.Values) s.enabled = false;
            state.enabled = true;
            state.time = 0f;
            return true;
        }
        /// <summary>As Play, at once (nothing is blended), unless the clip is already playing.</summary>
        public void CrossFade(string animation) { if (!IsPlaying(animation)) Play(animation); }
        public void Sample() { }
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime { get; internal set; }
    }

    public enum AnimatorUpdateMode { Normal = 0, UnscaledTime = 2 }

    public class Animator : Behaviour
    {
        readonly Dictionary<int, float> lengths = new Dictionary<int, float>();
        readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();
        readonly Dictionary<int, float> layerWeights = new Dictionary<int, float>();
        AnimatorUpdateMode _updateMode;
        int stateHash;
        float stateStart;

        public static int StringToHash(string name)
        {
            unchecked
            {
                uint h = 2166136261;
                foreach (char c in name ?? "") h = (h ^ c) * 16777619;
                return (int)h;
            }
        }

        public void SetStateLength(string stateName, float seconds) { lengths[StringToHash(stateName)] = seconds; }

        /// <summary>The clock the states run on; a change keeps the time already spent in the state.</summary>
        public AnimatorUpdateMode updateMode
        {
            get { return _updateMode; }
            set { float elapsed = Now - stateStart; _updateMode = value; stateStart = Now - elapsed; }
        }
        float Now { get { return _updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledTime : Time.time; } }

        public void Play(int stateNameHash) { stateHash = stateNameHash; stateStart = Now; }
        /// <summary>As Play: the state starts at once.</summary>
        public void CrossFade(int stateNameHash, float transitionDuration) { Play(stateNameHash); }

        public void SetBool(int id, bool value) { bools[id] = value; }
        public bool GetBool(int id) { return bools.TryGetValue(id, out var v) && v; }

        /// <summary>Layer 0 weighs 1, the others 0, until set.</summary>
        public void SetLayerWeight(int layerIndex, float weight) { layerWeights[layerIndex] = weight; }
        public float GetLayerWeight(int layerIndex) { return layerWeights.TryGetValue(layerIndex, out var w) ? w : layerIndex == 0 ? 1f : 0f; }

        /// <summary>normalizedTime: the time in the current state over its length (past 1 once it has played through).</summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            float length = lengths.TryGetValue(stateHash, out var l) ? l : 1f;
            float elapsed = Now - stateStart;
            return new AnimatorStateInfo { normalizedTime = length > 0f ? elapsed / length : 1f };
        }
    }
}
