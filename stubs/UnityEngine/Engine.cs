// Stand-in for the Unity engine (not Unity's code): the loop that loads scenes and runs the scripts'
// lifecycle methods and coroutines frame by frame, for a host (the example, the tests).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Game time of one frame at time scale 1.</summary>
        public const float Step = 1f / 30;

        internal class Routine
        {
            public IEnumerator Body;
            public string Name;
            public Func<bool> Ready;
        }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<GameObject> building;
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static double elapsed;
        internal static string pendingLevel;
        internal static AsyncOperation pendingOperation;
        private static int _frame;
        private static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        private static readonly Dictionary<(Type, string), MethodInfo> Methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>The live objects, in creation order.</summary>
        public static IEnumerable<GameObject> Objects { get { return objects; } }

        public static void Register(string scene, Action build)
        {
            Scenes[scene] = build;
        }

        /// <summary>Destroys every object not kept with DontDestroyOnLoad, builds the scene, then awakes it.</summary>
        public static void Load(string scene)
        {
            foreach (var o in objects.Where(o => o.transform.parent == null && !o.keep).ToList())
                Object.Destroy(o);
            building = new List<GameObject>();
            try
            {
                Scenes[scene]();
            }
            finally
            {
                Application.loadedLevelName = scene;
                var built = building;
                building = null;
                foreach (var o in built.Where(o => o.activeInHierarchy))
                    o.components.OfType<MonoBehaviour>().ToList().ForEach(Wake);
            }
        }

        /// <summary>Runs one frame: physics, Start, Update, coroutines, LateUpdate, then a pending level load.</summary>
        public static void Frame()
        {
            _frame++;
            Time.deltaTime = Step * Time.timeScale;
            elapsed += Time.deltaTime;
            foreach (var body in objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Rigidbody>()).ToList())
                body.transform.position += body.velocity * Time.deltaTime;
            foreach (var b in Behaviours().Where(b => !b.started))
                if (Runs(b))
                {
                    b.started = true;
                    Call(b, "Start");
                }
            foreach (var b in Behaviours())
                if (b.started && Runs(b))
                    Call(b, "Update");
            foreach (var b in Behaviours())
                foreach (var r in b.routines.ToList())
                    if (b.routines.Contains(r) && !b.destroyed && b.gameObject.activeInHierarchy && r.Ready())
                        Advance(b, r);
            foreach (var b in Behaviours())
                if (b.started && Runs(b))
                    Call(b, "LateUpdate");
            keys.Clear();
            if (pendingLevel != null)
            {
                var level = pendingLevel;
                pendingLevel = null;
                Load(level);
                pendingOperation.isDone = true;
            }
        }

        /// <summary>Presses a key for the next frame.</summary>
        public static void Press(KeyCode key)
        {
            keys.Add(key);
        }

        public static void SetMouse(float x, float y)
        {
            Input.mousePosition = new Vector3(x, y, 0);
        }

        public static void SetTilt(float x)
        {
            Input.acceleration = new Vector3(x, 0, 0);
        }

        /// <summary>Destroys everything and starts time, input, saved prefs and loads afresh.</summary>
        public static void Reset()
        {
            objects.ToList().ForEach(Object.Destroy);
            keys.Clear();
            elapsed = 0;
            _frame = 0;
            Time.deltaTime = 0;
            Time.timeScale = 1;
            pendingLevel = null;
            Input.mousePosition = Input.acceleration = Vector3.zero;
            AudioListener.volume = 1;
            PlayerPrefs.DeleteAll();
            Random.Seed();
        }

        private static List<MonoBehaviour> Behaviours()
        {
            return objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
        }

        private static bool Runs(MonoBehaviour b)
        {
            return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
        }

        internal static void Wake(MonoBehaviour b)
        {
            if (b.awoken || b.destroyed)
                return;
            b.awoken = true;
            Call(b, "Awake");
            if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy)
                Call(b, "OnEnable");
        }

        /// <summary>An object became active (awake or enable its scripts) or inactive (stop their coroutines).</summary>
        internal static void Activation(GameObject root, bool active)
        {
            if (building != null)
                return;
            foreach (var o in root.Hierarchy().Where(o => !active || o.activeInHierarchy).ToList())
                foreach (var b in o.components.OfType<MonoBehaviour>().ToList())
                {
                    if (!active)
                        b.routines.Clear();
                    else if (!b.awoken)
                        Wake(b);
                    else if (b.enabled)
                        Call(b, "OnEnable");
                }
        }

        internal static MethodInfo Method(Type type, string name)
        {
            if (Methods.TryGetValue((type, name), out var found))
                return found;
            for (var t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            return Methods[(type, name)] = found;
        }

        /// <summary>Calls a script's method by name if it has one; an exception is printed and the game goes on.</summary>
        internal static void Call(MonoBehaviour b, string name)
        {
            try
            {
                // Only parameterless methods are found and the result is discarded, so an
                // IEnumerator Start is never run as a coroutine, as Unity would run it.
                Method(b.GetType(), name)?.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                Report(b, name, e.InnerException);
            }
        }

        internal static void Run(MonoBehaviour b, IEnumerator body, string name)
        {
            var routine = new Routine { Body = body, Name = name };
            b.routines.Add(routine);
            Advance(b, routine);
        }

        private static void Advance(MonoBehaviour b, Routine r)
        {
            bool more;
            try
            {
                more = r.Body.MoveNext();
            }
            catch (Exception e)
            {
                Report(b, r.Body.GetType().Name, e);
                more = false;
            }
            if (!more)
            {
                b.routines.Remove(r);
                return;
            }
            var frame = _frame;
            switch (r.Body.Current)
            {
                case WaitForSeconds wait:
                    var until = elapsed + wait.seconds - 1e-4;
                    r.Ready = () => elapsed >= until;
                    break;
                case AsyncOperation operation:
                    r.Ready = () => operation.isDone;
                    break;
                default:
                    // Any other yielded value resumes at the next frame's coroutine step,
                    // including WaitForEndOfFrame, which Unity resumes at the end of the same
                    // frame.
                    r.Ready = () => _frame > frame;
                    break;
            }
        }

        private static void Report(MonoBehaviour b, string where, Exception e)
        {
            Console.WriteLine("Exception in " + b.GetType().Name + "." + where + ": " + e.GetType().Name + ": " + e.Message);
        }
    }
}
