// Stand-in for the Unity engine's player loop and scene loading (Unity is not on these machines):
// one 0.02 s frame at a time, messages found by name, scenes built by the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Loop
    {
        public const float Step = 0.02f;
        internal const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public class Timer
        {
            public MonoBehaviour Owner;
            public string Method;
            public IEnumerator Routine;
            public double Due;
            public float Rate;
            public long Frame;
        }

        public static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<Component> Components = new List<Component>();
        internal static readonly List<Timer> Invokes = new List<Timer>();
        static readonly List<Timer> routines = new List<Timer>();
        static readonly List<Object> doomed = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>The scenes in build order: a name and the code that builds it.</summary>
        public static (string name, Action build)[] Scenes = new (string, Action)[0];
        /// <summary>Every error a script threw; the frame goes on, as in the engine.</summary>
        public static readonly List<string> Errors = new List<string>();
        public static double Now;
        public static long FrameCount;
        public static int LoadedLevel;
        internal static int? levelToLoad;
        static bool building;

        /// <summary>Starts the game afresh at the given scene.</summary>
        public static void Boot(string scene)
        {
            Objects.ForEach(o => o.destroyed = true);
            Components.ForEach(c => c.destroyed = true);
            Objects.Clear(); Components.Clear(); Invokes.Clear(); routines.Clear(); doomed.Clear(); Errors.Clear();
            Now = 0; FrameCount = 0; levelToLoad = null;
            Time.timeScale = 1;
            AudioListener.pause = false;
            Application.quitting = false;
            PlayerPrefs.DeleteAll();
            Build(Array.FindIndex(Scenes, s => s.name == scene));
        }

        static void Build(int index)
        {
            building = true;
            LoadedLevel = index;
            Scenes[index].build();
            building = false;
            Wake();
        }

        /// <summary>Runs Awake once for each component whose GameObject is active for the first time.</summary>
        internal static void Wake()
        {
            if (building) return;
            foreach (var c in Components.ToList())
                if (!c.awoken && !c.destroyed && c.gameObject.activeInHierarchy)
                {
                    c.awoken = true;
                    if (c is MonoBehaviour) Call(c, "Awake");
                }
        }

        static bool Live(Component c) =>
            !c.destroyed && !doomed.Contains(c) && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled);

        /// <summary>Runs Start for each component that is awake, live and not started, those that Start makes included.</summary>
        static void Starts()
        {
            for (bool any = true; any;)
            {
                any = false;
                foreach (var c in Components.OfType<MonoBehaviour>().ToList())
                    if (c.awoken && !c.started && Live(c)) { c.started = any = true; Call(c, "Start"); }
            }
        }

        public static void Frame()
        {
            Starts();
            // Each frame is a fixed 0.02 s of game time scaled by timeScale. Unity instead
            // measures the real time between frames.
            Time.deltaTime = Step * Time.timeScale;
            // FixedUpdate runs once per frame, or not at all when time is stopped. Unity runs it
            // as many times as its fixed step fits into the elapsed time.
            if (Time.timeScale > 0) Send("FixedUpdate");
            Send("Update");
            Now += Time.deltaTime;
            FrameCount++;
            foreach (var t in Invokes.ToList())
                if (t.Due <= Now + 1e-6 && Invokes.Contains(t))
                {
                    // A repeating Invoke runs at most once per frame, even when more than one
                    // period has passed; its due time advances by one Rate each run.
                    if (t.Rate < 0) Invokes.Remove(t); else t.Due += t.Rate;
                    Call(t.Owner, t.Method);
                }
            foreach (var t in routines.ToList())
                if (!Live(t.Owner)) routines.Remove(t);
                else if (t.Frame < FrameCount && t.Due <= Now + 1e-6) Resume(t);
            Send("LateUpdate");
            Input.EndFrame();
            Flush();
            Starts();
        }

        static void Send(string message)
        {
            foreach (var c in Components.OfType<MonoBehaviour>().ToList())
                if (c.started && Live(c)) Call(c, message);
        }

        internal static void Resume(Timer t)
        {
            routines.Remove(t);
            if (!t.Routine.MoveNext()) return;
            t.Due = Now + (t.Routine.Current is WaitForSeconds w ? w.seconds : 0);
            t.Frame = FrameCount;
            routines.Add(t);
        }

        internal static void Stop(MonoBehaviour owner) => routines.RemoveAll(t => t.Owner == owner);

        internal static void Destroy(Object o) => doomed.Add(o);

        static void Flush()
        {
            foreach (var o in doomed.ToList())
                if (o is Component c) Remove(c);
                else Remove(((GameObject)o).transform);
            doomed.Clear();
            if (levelToLoad is int index)
            {
                levelToLoad = null;
                foreach (var g in Objects.Where(g => g.transform.parent == null && !g.kept).ToList()) Remove(g.transform);
                Build(index);
            }
        }

        static void Remove(Component c)
        {
            if (c is Transform t)
            {
                foreach (var child in t.children.ToList()) Remove(child);
                t.parent = null;
                t.gameObject.components.ForEach(x => x.destroyed = true);
                Components.RemoveAll(t.gameObject.components.Contains);
                Objects.Remove(t.gameObject);
                t.gameObject.destroyed = true;
            }
            else
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                Components.Remove(c);
            }
            Invokes.RemoveAll(x => x.Owner.destroyed);
        }

        /// <summary>Takes a scene object out of the scene so that it serves as a prefab asset.</summary>
        public static GameObject Asset(GameObject go)
        {
            foreach (var t in go.GetComponentsInChildren<Transform>())
            {
                Objects.Remove(t.gameObject);
                Components.RemoveAll(t.gameObject.components.Contains);
            }
            return go;
        }

        /// <summary>Calls the named method, of any access and inherited ones included, with the argument when it takes one.</summary>
        public static bool Call(Component target, string method, object arg = null)
        {
            var type = target.GetType();
            if (!methods.TryGetValue((type, method), out var m))
            {
                for (var t = type; m == null && t != null; t = t.BaseType)
                    m = t.GetMethods(Declared).FirstOrDefault(x => x.Name == method && x.GetParameters().Length < 2);
                methods[(type, method)] = m;
            }
            if (m == null) return false;
            try
            {
                var result = m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
                if (result is IEnumerator routine && target is MonoBehaviour mb) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Errors.Add(e.InnerException.ToString());
                Console.WriteLine("Error: " + e.InnerException);
            }
            return true;
        }
    }
}
