// Stand-in for the Unity engine (not Unity's code): animator parameters and timed states, and
// audio sources that log what they play (and music cut off with its object) and play for the
// clip's length.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        /// <summary>
        /// A plain field defaulting to 1 second here; in Unity an animation clip's length is
        /// read-only and comes from its content.
        /// </summary>
        public float length = 1;
    }

    public class AudioClip : Object
    {
        /// <summary>
        /// Also a settable field with a default of 1 here, whereas Unity's AudioClip.length is
        /// read-only.
        /// </summary>
        public float length = 1;
    }

    /// <summary>A state of an animator controller: entered by a trigger or bool parameter (or CrossFade), left when its length has passed.</summary>
    public class AnimatorState
    {
        public string name;
        public int layer;
        public float length = 1;
        public string parameter;
        /// <summary>The controller's entry state: it plays when the animator starts.</summary>
        public bool entry;
        public StateMachineBehaviour[] behaviours = new StateMachineBehaviour[0];
        /// <summary>Animation events: the function sent to the animator's object once the state's time passes each mark.</summary>
        public (float time, string function)[] events = new (float, string)[0];
    }

    public class RuntimeAnimatorController : Object
    {
        public List<AnimatorState> states = new List<AnimatorState>();
    }

    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
        public AnimatorOverrideController(RuntimeAnimatorController controller) { states = controller?.states ?? states; }
        public AnimationClip this[string name]
        {
            get => clips.TryGetValue(name, out var clip) ? clip : null;
            set => clips[name] = value;
        }
    }

    public struct AnimatorStateInfo
    {
        internal string fullName;
        public float normalizedTime { get; internal set; }
        public bool IsName(string name) => name == fullName || name == fullName?.Split('.').Last();
    }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<int, object> parameters = new Dictionary<int, object>();
        readonly Dictionary<int, (AnimatorState state, float time)> layers = new Dictionary<int, (AnimatorState, float)>();
        readonly Dictionary<AnimatorState, StateMachineBehaviour[]> instances = new Dictionary<AnimatorState, StateMachineBehaviour[]>();

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        /// <summary>FNV-1a over the characters: the same id for the same name in every run.</summary>
        public static int StringToHash(string name)
        {
            uint h = 2166136261;
            foreach (char c in name) h = (h ^ c) * 16777619;
            return (int)h;
        }

        public void SetBool(string name, bool value) => SetBool(StringToHash(name), value);
        public void SetBool(int id, bool value) { parameters[id] = value; if (value) Enter(id); }
        public void SetInteger(string name, int value) => SetInteger(StringToHash(name), value);
        public void SetInteger(int id, int value) => parameters[id] = value;
        public void SetFloat(int id, float value) => parameters[id] = value;
        public void SetTrigger(string name) => SetTrigger(StringToHash(name));
        public void SetTrigger(int id) { parameters[id] = true; if (Enter(id)) parameters.Remove(id); }
        public bool GetBool(string name) => parameters.TryGetValue(StringToHash(name), out var v) && v is bool b && b;
        public int GetInteger(string name) => parameters.TryGetValue(StringToHash(name), out var v) && v is int i ? i : 0;

        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer)
        {
            var state = runtimeAnimatorController?.states.FirstOrDefault(s => s.layer == layer && s.name == stateName);
            if (state == null) Debug.LogError($"Animator.CrossFade: State could not be found: {stateName}");
            else Begin(state);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            layers.TryGetValue(layerIndex, out var current)
                ? new AnimatorStateInfo { fullName = current.state.name, normalizedTime = current.time / current.state.length }
                : default;

        void Start()
        {
            var entry = runtimeAnimatorController?.states.FirstOrDefault(s => s.entry);
            if (entry != null) Begin(entry);
        }

        bool Enter(int parameter)
        {
            var state = runtimeAnimatorController?.states.FirstOrDefault(s => s.parameter != null && StringToHash(s.parameter) == parameter);
            if (state == null || (layers.TryGetValue(state.layer, out var current) && current.state == state)) return false;
            Begin(state);
            return true;
        }

        void Begin(AnimatorState state)
        {
            if (layers.ContainsKey(state.layer)) End(state.layer);
            layers[state.layer] = (state, 0);
            foreach (var b in Behaviours(state)) b.OnStateEnter(this, GetCurrentAnimatorStateInfo(state.layer), state.layer);
        }

        void End(int layer)
        {
            var info = GetCurrentAnimatorStateInfo(layer);
            var state = layers[layer].state;
            layers.Remove(layer);
            foreach (var b in Behaviours(state)) b.OnStateExit(this, info, layer);
        }

        StateMachineBehaviour[] Behaviours(AnimatorState state) => instances.TryGetValue(state, out var list) ? list
            : instances[state] = state.behaviours.Select(b => (StateMachineBehaviour)Instantiate(b)).ToArray();

        internal override void EngineTick()
        {
            foreach (var layer in layers.Keys.ToList())
            {
                var (state, time) = layers[layer];
                layers[layer] = (state, time + Time.deltaTime);
                foreach (var e in state.events.Where(e => e.time >= time && e.time < time + Time.deltaTime))
                    gameObject.SendMessage(e.function, null, SendMessageOptions.DontRequireReceiver);
                // Unlike Unity, where a state stays until a transition leaves it, a state here
                // ends once its length has passed and leaves its layer empty.
                // GetCurrentAnimatorStateInfo then returns a default value.
                if (time + Time.deltaTime >= state.length) End(layer);
            }
        }
    }

    /// <summary>Logs each clip it plays; a clip plays for its length (in real time, as audio ignores timeScale).</summary>
    public class AudioSource : Behaviour
    {
        AudioClip assigned;
        /// <summary>Assigning a different clip stops the one playing.</summary>
        public AudioClip clip { get => assigned; set { if (value != assigned) Stop(); assigned = value; } }
        public bool loop, playOnAwake;
        public float volume = 1, pitch = 1;
        AudioClip playing;
        float played;

        public bool isPlaying => playing && (loop || played < playing.length);

        public void Play()
        {
            if (!clip) return;
            playing = clip;
            played = 0;
            Host.Log("Sound: " + clip.name);
        }
        public void Stop() => playing = null;
        public void PlayOneShot(AudioClip oneShot) { if (oneShot) Host.Log("Sound: " + oneShot.name); }

        void OnEnable() { if (playOnAwake) Play(); }
        void OnDisable()
        {
            if (isPlaying && loop) Host.Log("Sound stopped: " + playing.name);
            Stop();
        }
        internal override void EngineTick() => played += Host.FrameLength;
    }
}
