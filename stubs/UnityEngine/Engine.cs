// Stand-in for Unity's engine: not a Unity API. It holds the loaded scene and runs the frame loop
// as Unity's player does: Start, fixed steps with the physics, Update, coroutines, then input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        private const float FrameTime = 1.0f / 60.0f;
        private const float FixedStep = 0.02f;

        internal static List<GameObject> building = new List<GameObject>();
        internal static List<GameObject> scene = new List<GameObject>();

        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public double resumeAt;
            public int frame;
            public bool done;
        }

        private static readonly List<Routine> routines = new List<Routine>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static double now;
        private static double fixedTime;
        private static int frame;

        /// <summary>
        /// True once Application.Quit has been called; the host ends then.
        /// </summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>
        /// Replaces the loaded scene with the objects made since the last load, then wakes every
        /// component once all of them exist.
        /// </summary>
        public static void Load()
        {
            scene = building;
            building = new List<GameObject>();
            routines.Clear();
            now = fixedTime = 0;
            frame = 0;
            Time.timeScale = 1;
            QuitRequested = false;
            Input.Clear();

            foreach (var component in scene.SelectMany(o => o.components).ToArray())
                Call(component, "Awake");
        }

        /// <summary>
        /// One frame, 1/60 s of game time.
        /// </summary>
        public static void Frame()
        {
            float delta = FrameTime * Time.timeScale;
            frame++;
            now += delta;
            fixedTime += delta;
            Each(null);

            Time.deltaTime = FixedStep;
            while (fixedTime >= FixedStep - 1e-6)
            {
                fixedTime -= FixedStep;
                Each("FixedUpdate");
                foreach (var body in Object.FindObjectsOfType<Rigidbody2D>())
                    body.Step(FixedStep);
            }

            Time.deltaTime = delta;
            Each("Update");

            foreach (var routine in routines.ToArray())
                if (!routine.done && routine.frame < frame && now >= routine.resumeAt - 1e-6)
                    Resume(routine);
            routines.RemoveAll(r => r.done);

            Input.NextFrame();
        }

        /// <summary>
        /// Calls the method on each enabled behaviour of an active object, after its Start if it
        /// has not had one; with null, only the Start calls.
        /// </summary>
        private static void Each(string method)
        {
            foreach (var behaviour in scene.SelectMany(o => o.components).OfType<MonoBehaviour>().ToArray())
            {
                if (!behaviour.enabled || !behaviour.gameObject.activeInHierarchy)
                    continue;
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
                if (method != null)
                    Call(behaviour, method);
            }
        }

        private static void Call(Component component, string name)
        {
            var key = (component.GetType(), name);
            if (!methods.TryGetValue(key, out var method))
                methods[key] = method = key.Item1.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            method?.Invoke(component, null);
        }

        internal static void StartRoutine(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            Resume(routine);
        }

        internal static void StopRoutines(MonoBehaviour owner)
        {
            foreach (var routine in routines)
                if (routine.owner == owner)
                    routine.done = true;
        }

        /// <summary>
        /// Runs the coroutine to its next yield: a WaitForSeconds waits that long in scaled time,
        /// anything else a frame.
        /// </summary>
        private static void Resume(Routine routine)
        {
            if (!routine.body.MoveNext())
            {
                routine.done = true;
                return;
            }
            routine.frame = frame;
            routine.resumeAt = now + (routine.body.Current is WaitForSeconds wait ? wait.seconds : 0);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// Links and quitting are this stand-in's devices: each prints a line.
    /// </summary>
    public static class Application
    {
        public static void OpenURL(string url)
        {
            Debug.Log("open " + url);
        }

        public static void Quit()
        {
            Debug.Log("quit");
            Engine.QuitRequested = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }
}
