// Stand-in for the Unity engine (not Unity's code): the player loop that Unity runs around the
// game's scripts. The host program registers scenes, loads them, runs frames and presses keys.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>Every frame lasts this long in game time (scaled by Time.timeScale), so runs repeat.</summary>
        public const float FrameLength = 1f / 30f;
        /// <summary>Timers due within this much of now are due: summed frame lengths drift in float.</summary>
        internal const float Epsilon = 1e-3f;
        /// <summary>An asynchronous scene load completes after this many seconds of frames, whatever the time scale.</summary>
        public const float AsyncLoadSeconds = 5;

        internal class Invocation { public MonoBehaviour owner; public string method; public float due, rate; }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Object> destroyQueue = new List<Object>();
        internal static List<Invocation> invokes = new List<Invocation>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static int frame;
        static readonly Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string, Action)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static bool building;
        static int? pendingScene;
        static float loadIn;
        static Dictionary<FieldInfo, object> initial;

        /// <summary>Everything the game logged, in order: Debug output, sounds, scene loads, URLs.</summary>
        public static List<string> Lines = new List<string>();
        /// <summary>Receives each logged line as it happens (the console host prints it).</summary>
        public static Action<string> Output;
        public static bool QuitRequested;
        public static Scene ActiveScene;

        public static void Log(string line) { Lines.Add(line); Output?.Invoke(line); }

        public static void RegisterScene(int buildIndex, string name, Action build) => scenes[buildIndex] = (name, build);

        /// <summary>Opens a scene by build index or name now, as pressing Play on it in the editor.</summary>
        public static void LoadScene(string nameOrIndex)
        {
            int index = Resolve(nameOrIndex);
            if (index < 0) throw new ArgumentException($"Scene '{nameOrIndex}' is not registered.");
            Load(index);
        }

        internal static int Resolve(string nameOrIndex) => scenes.Where(s => s.Value.name == nameOrIndex || s.Key.ToString() == nameOrIndex)
            .Select(s => s.Key).DefaultIfEmpty(-1).First();

        internal static void RequestLoad(string nameOrIndex, float after = 0)
        {
            int index = Resolve(nameOrIndex);
            if (index < 0) Debug.LogError($"Scene '{nameOrIndex}' couldn't be loaded because it has not been added to the build settings.");
            else (pendingScene, loadIn) = (index, after);
        }

        static void Load(int index)
        {
            pendingScene = null;
            foreach (var go in Live().Where(g => g.transform.parent == null && !g.keptOnLoad).ToList()) DestroyNow(go);
            ActiveScene = new Scene { name = scenes[index].name, buildIndex = index };
            Log($"Scene loaded: {index} {scenes[index].name}");
            Build(scenes[index].build);
        }

        /// <summary>Runs a builder that creates objects and sets their fields; they wake after it ends.</summary>
        public static void Build(Action build)
        {
            var before = Live().ToList();
            building = true;
            try { build(); }
            finally { building = false; }
            foreach (var go in Live().Except(before).Where(g => g.transform.parent == null).ToList()) Activate(go);
        }

        /// <summary>Keeps a builder-made object out of the scene as an asset that Instantiate copies.</summary>
        public static GameObject Prefab(GameObject go) { go.asset = true; return go; }

        public static GameObject Find(string name) => Live().FirstOrDefault(g => g.activeInHierarchy && g.name == name);
        public static IEnumerable<GameObject> Live() => objects.Where(g => !g.destroyed).ToList();

        public static void PressKey(KeyCode key) => Input.keys.Add(key);
        public static void Touch() => Input.touchCount = 1;

        /// <summary>Runs frames until the given game seconds have passed (frames still run while time is frozen).</summary>
        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Max(1, (int)Math.Round(seconds / FrameLength)); i++) Frame();
        }

        /// <summary>Runs one frame; true when a scene was loaded at its end.</summary>
        public static bool Frame()
        {
            frame++;
            Time.deltaTime = FrameLength * Time.timeScale;
            Time.time += Time.deltaTime;
            var behaviours = Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Behaviour>()).ToList();
            foreach (var b in behaviours.Where(b => !b.started && Running(b))) { b.started = true; Call(b, "Start"); }
            Physics.Step();
            foreach (var b in behaviours.Where(b => b.started && Running(b))) Call(b, "Update");
            foreach (var i in invokes.Where(i => i.due <= Time.time + Epsilon).ToList())
            {
                if (i.rate < 0) invokes.Remove(i); else i.due += Math.Max(i.rate, FrameLength);
                if (i.owner) Call(i.owner, i.method);
            }
            foreach (var c in coroutines.ToList())
            {
                if (!c.owner || !c.owner.gameObject.activeInHierarchy) coroutines.Remove(c);
                else if (c.Ready && !Guard(c.owner, c.Step)) coroutines.Remove(c);
            }
            foreach (var b in behaviours.Where(Running)) b.EngineTick();
            GUI.drawn.Clear();
            foreach (var b in behaviours.Where(b => b.started && Running(b))) Call(b, "OnGUI");
            foreach (var o in destroyQueue.ToList()) DestroyNow(o);
            destroyQueue.Clear();
            Input.keys.Clear();
            Input.touchCount = 0;
            loadIn -= FrameLength;
            if (!(pendingScene is int next) || loadIn > Epsilon) return false;
            Load(next);
            return true;
        }

        static bool Running(Behaviour b) => b && b.enabled && b.gameObject.activeInHierarchy;

        /// <summary>Awake (once) and OnEnable for each behaviour of a branch that has just become active.</summary>
        internal static void Activate(GameObject go)
        {
            if (!building)
                foreach (var b in Branch(go).SelectMany(g => g.components.OfType<Behaviour>()).ToList()) Wake(b);
        }

        internal static void Wake(Behaviour b)
        {
            if (building || !b.gameObject.activeInHierarchy) return;
            if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
            if (b.enabled && b.gameObject.activeInHierarchy) Call(b, "OnEnable");
        }

        static IEnumerable<GameObject> Branch(GameObject go) =>
            new[] { go }.Concat(go.transform.children.Where(c => c.gameObject.activeSelf).SelectMany(c => Branch(c.gameObject))).ToList();

        internal static void Deactivate(GameObject go)
        {
            foreach (var g in Branch(go))
                foreach (var b in g.components.OfType<Behaviour>().Where(b => b.awoken && b.enabled).ToList())
                {
                    coroutines.RemoveAll(c => c.owner == b);
                    Call(b, "OnDisable");
                }
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is Component c)
            {
                if (c is Behaviour b && b.awoken && b.enabled && c.gameObject.activeInHierarchy) Call(b, "OnDisable");
                c.gameObject.components.Remove(c);
                c.destroyed = true;
                return;
            }
            if (!(obj is GameObject go)) { obj.destroyed = true; return; }
            if (go.activeInHierarchy) Deactivate(go);
            foreach (var t in go.transform.Tree().ToList())
            {
                foreach (var part in t.gameObject.components) part.destroyed = true;
                t.gameObject.destroyed = true;
                invokes.RemoveAll(i => i.owner?.gameObject == t.gameObject);
                coroutines.RemoveAll(co => co.owner.gameObject == t.gameObject);
            }
            go.transform.SetParent(null);
            objects.RemoveAll(g => g.destroyed);
        }

        /// <summary>Calls a parameterless method of that name, as Unity calls its messages.</summary>
        internal static void Call(Component target, string name)
        {
            var m = Method(target.GetType(), name, 0);
            if (m != null) Guard(target, () => m.Invoke(target, null));
        }

        /// <summary>SendMessage: each MonoBehaviour's method of that name taking no argument or the value given.</summary>
        internal static bool Send(GameObject go, string name, object value)
        {
            bool received = false;
            foreach (var b in go.components.OfType<MonoBehaviour>().ToList())
            {
                var one = Method(b.GetType(), name, 1);
                bool fits = one != null && (value == null ? !one.GetParameters()[0].ParameterType.IsValueType
                                                         : one.GetParameters()[0].ParameterType.IsInstanceOfType(value));
                var m = fits ? one : Method(b.GetType(), name, 0);
                if (m == null) continue;
                received = true;
                Guard(b, () => m.Invoke(b, m.GetParameters().Length == 1 ? new[] { value } : null));
            }
            return received;
        }

        internal static MethodInfo Method(Type type, string name, int parameters)
        {
            if (methods.TryGetValue((type, name, parameters), out var found)) return found;
            for (var t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
            return methods[(type, name, parameters)] = found;
        }

        /// <summary>As in Unity, an exception in one script is logged and the frame goes on.</summary>
        static bool Guard(Object context, Action action)
        {
            try { action(); return true; }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Debug.LogError($"{e.GetType().Name}: {e.Message} ({context?.GetType().Name} on {(context as Component)?.gameObject.name})");
                return false;
            }
        }

        /// <summary>
        /// A fresh start of the app: no objects, and every static (the engine's settings, prefs and
        /// input, and the game's own) back at the value it had before the first run. Scenes stay.
        /// </summary>
        public static void Reset()
        {
            foreach (var go in Live()) go.destroyed = true;
            objects.Clear(); destroyQueue.Clear(); invokes.Clear(); coroutines.Clear(); Lines.Clear();
            pendingScene = null; QuitRequested = false; ActiveScene = default; frame = 0;
            initial ??= typeof(Host).Assembly.GetTypes()
                .Where(t => t != typeof(Host) && !t.IsGenericTypeDefinition && !t.Name.StartsWith("<"))
                .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Where(f => !f.IsLiteral && !f.IsInitOnly).ToDictionary(f => f, f => f.GetValue(null));
            foreach (var (field, value) in initial)
            {
                field.SetValue(null, value);
                value?.GetType().GetMethod("Clear", Type.EmptyTypes)?.Invoke(value, null);
            }
            Random.InitState(1);
        }
    }
}
