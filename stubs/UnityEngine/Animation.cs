// Stand-in for UnityEngine's animation components: Animation plays its clips by name and Animator
// plays states (in scaled time, or unscaled with AnimatorUpdateMode.UnscaledTime), calling the
// StateMachineBehaviours put on them as they are entered, stay current and are left; nothing is
// posed or blended: a cross-fade switches at once. A clip plays once for its length. The Animator
// keeps its parameters and layer weights as set (GetBool and GetLayerWeight read them back). Play and
// CrossFade switch the state at once (GetCurrentAnimatorStateInfo reports it), except that the state
// already current carries on unless a normalizedTime is given (which restarts it); the behaviours hear
// of it at the Animator's next update (once a frame, after Update, where Unity calls them), which
// also takes the transitions below. A state is left only by a Play or by such a transition.
// Entry for tests and the host (not part of Unity's API), standing for the scene's controller asset:
//   animator.SetStateLength(name, seconds)       the state's length (a state without one: 1 s)
//   animator.SetStateTag(name, tag)              the tag its AnimatorStateInfo.tagHash reports
//   animator.AddStateBehaviour(name, behaviour)  a StateMachineBehaviour on the state
//   animator.AddTransition(from, to, exitTime, boolParameter, value)
//                                                a transition taken at the exit time (normalized;
//                                                1 when not given) if the bool parameter, when one
//                                                is named, has the value
using System;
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

    /// <summary>A state as the Animator reports it: its name (IsName), tag and time.</summary>
    public struct AnimatorStateInfo
    {
        internal int nameHash;
        public float normalizedTime { get; internal set; }
        public int tagHash { get; internal set; }
        public bool IsName(string name) { return Animator.StringToHash(name) == nameHash; }
    }

    /// <summary>Put on a state of an Animator (Animator.AddStateBehaviour); the Animator calls it as
    /// its layer enters, stays in and leaves that state.</summary>
    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public enum AnimatorUpdateMode { Normal = 0, UnscaledTime = 2 }

    public class Animator : Behaviour
    {
        /// <summary>What a Unity controller asset holds: the states' lengths, tags, behaviours and
        /// transitions. An instantiated copy of the Animator shares it, as copies share the asset.</summary>
        sealed class Controller
        {
            public readonly Dictionary<int, State> states = new Dictionary<int, State>();
            public State Get(int hash) { return states.TryGetValue(hash, out var s) ? s : null; }
            public State Define(string name)
            {
                int hash = StringToHash(name);
                if (!states.TryGetValue(hash, out var s)) states[hash] = s = new State();
                return s;
            }
        }
        sealed class State
        {
            public float length = 1f;
            public int tagHash;
            public readonly List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
            public readonly List<Transition> transitions = new List<Transition>();
        }
        sealed class Transition { public int to; public float exitTime; public int parameter; public bool hasParameter, value; }

        /// <summary>A layer's current state since start; unheard: switched by Play since the last update,
        /// from the state left (as it was when left), which the behaviours have not heard of yet.</summary>
        struct Layer { public int hash; public float start; public bool unheard; public AnimatorStateInfo left; }

        readonly Controller controller = new Controller();
        // The runtime state is not copied by Instantiate: a copy starts with the controller's defaults.
        [NonSerialized] readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();
        [NonSerialized] readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        [NonSerialized] readonly Dictionary<int, float> layerWeights = new Dictionary<int, float>();
        [NonSerialized] readonly Dictionary<int, Layer> layers = new Dictionary<int, Layer>();
        AnimatorUpdateMode _updateMode;

        public static int StringToHash(string name)
        {
            unchecked
            {
                uint h = 2166136261;
                foreach (char c in name ?? "") h = (h ^ c) * 16777619;
                return (int)h;
            }
        }

        // ---- entry for tests and the host (the scene's controller asset is not written) ----
        public void SetStateLength(string stateName, float seconds) { controller.Define(stateName).length = seconds; }
        public void SetStateTag(string stateName, string tag) { controller.Define(stateName).tagHash = StringToHash(tag); }
        public void AddStateBehaviour(string stateName, StateMachineBehaviour behaviour) { controller.Define(stateName).behaviours.Add(behaviour); }
        /// <summary>From a state once its normalizedTime reaches exitTime (0: at once) and, when a bool
        /// parameter is named, that parameter has the value. A state's transitions are tried in the
        /// order added; the first that holds is taken.</summary>
        public void AddTransition(string fromState, string toState, float exitTime = 1f, string boolParameter = null, bool value = true)
        {
            controller.Define(fromState).transitions.Add(new Transition
            {
                to = StringToHash(toState), exitTime = exitTime,
                hasParameter = boolParameter != null, parameter = StringToHash(boolParameter), value = value
            });
        }

        /// <summary>The clock the states run on; a change keeps the time already spent in the states.</summary>
        public AnimatorUpdateMode updateMode
        {
            get { return _updateMode; }
            set
            {
                float now = Now;
                _updateMode = value;
                foreach (var key in layers.Keys.ToList()) { var l = layers[key]; l.start += Now - now; layers[key] = l; }
            }
        }
        float Now { get { return _updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledTime : Time.time; } }
        float LengthOf(int hash) { return controller.Get(hash)?.length ?? 1f; }

        public void Play(string stateName) { Play(StringToHash(stateName)); }
        public void Play(int stateNameHash) { Play(stateNameHash, -1, float.NegativeInfinity); }
        /// <summary>Layer -1 is the base layer; a normalizedTime starts the state that far into it (the
        /// default, negative infinity, starts it at 0, or leaves the layer's current state playing on).</summary>
        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            if (layer < 0) layer = 0;
            Layer l = LayerAt(layer);
            if (float.IsNegativeInfinity(normalizedTime) && l.hash == stateNameHash) return;
            if (!l.unheard) { l.unheard = true; l.left = Info(l); }
            l.hash = stateNameHash;
            l.start = Now - (float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime) * LengthOf(stateNameHash);
            layers[layer] = l;
        }
        /// <summary>As Play: nothing is blended.</summary>
        public void CrossFade(int stateNameHash, float transitionDuration) { Play(stateNameHash); }
        public void CrossFade(int stateNameHash, float transitionDuration, int layer) { Play(stateNameHash, layer, float.NegativeInfinity); }
        public void SetFloat(int id, float value) { floats[id] = value; }
        public float GetFloat(int id) { return floats.TryGetValue(id, out var v) ? v : 0f; }

        public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
        public void SetBool(int id, bool value) { bools[id] = value; }
        public bool GetBool(int id) { return bools.TryGetValue(id, out var v) && v; }

        /// <summary>Layer 0 weighs 1, the others 0, until set.</summary>
        public void SetLayerWeight(int layerIndex, float weight) { layerWeights[layerIndex] = weight; }
        public float GetLayerWeight(int layerIndex) { return layerWeights.TryGetValue(layerIndex, out var w) ? w : layerIndex == 0 ? 1f : 0f; }

        /// <summary>normalizedTime: the time in the layer's current state over its length (past 1 once it
        /// has played through). Before any state is entered the layer is in an empty state (no name,
        /// no tag) since time 0.</summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return Info(LayerAt(layerIndex)); }

        Layer LayerAt(int index) { return layers.TryGetValue(index, out var l) ? l : new Layer(); }
        AnimatorStateInfo Info(Layer l)
        {
            State s = controller.Get(l.hash);
            float length = s?.length ?? 1f;
            return new AnimatorStateInfo { nameHash = l.hash, tagHash = s?.tagHash ?? 0, normalizedTime = length > 0f ? (Now - l.start) / length : 1f };
        }

        /// <summary>
        /// The Animator's update, once a frame after Update (EngineHost's frame), for enabled Animators
        /// on active objects. On each layer: after a Play since the last update (the last Play, when
        /// several), or else when the first transition of the current state that holds is taken, the
        /// behaviours hear of the switch: OnStateExit of the state left (its info as it was left), then
        /// OnStateEnter of the state entered. A layer that stays in its state calls OnStateUpdate. A
        /// Play made from those calls is heard of at the next update.
        /// </summary>
        internal static void UpdateAll()
        {
            foreach (var animator in FindObjectsOfType<Animator>())
                if (animator.isActiveAndEnabled && !animator.destroyed) animator.Step();
        }

        void Step()
        {
            foreach (int index in layers.Keys.OrderBy(k => k).ToList())
            {
                Layer l = layers[index];
                if (!l.unheard)
                {
                    State s = controller.Get(l.hash);
                    float t = Info(l).normalizedTime;
                    var taken = s?.transitions.FirstOrDefault(tr => t >= tr.exitTime && (!tr.hasParameter || GetBool(tr.parameter) == tr.value));
                    if (taken == null)
                    {
                        if (s != null) foreach (var b in s.behaviours.ToList()) b.OnStateUpdate(this, Info(l), index);
                        continue;
                    }
                    l.left = Info(l);
                    l.hash = taken.to;
                    l.start = Now;
                }
                l.unheard = false;
                layers[index] = l;
                State from = controller.Get(l.left.nameHash), to = controller.Get(l.hash);
                if (from != null) foreach (var b in from.behaviours.ToList()) b.OnStateExit(this, l.left, index);
                if (to != null) foreach (var b in to.behaviours.ToList()) b.OnStateEnter(this, Info(l), index);
            }
        }
    }
}
