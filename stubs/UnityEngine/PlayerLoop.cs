// A stand-in for the Unity engine, not Unity's code: the player loop, scenes, time and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        /// <summary>
        /// The code that creates each scene's objects, by scene name; it stands for the scene files.
        /// </summary>
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static string pendingScene;
        static readonly List<Routine> routines = new List<Routine>();
        static int frameCount;
        static double Now => frameCount * (double)Time.deltaTime;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public double wakeAt;
            public int lastFrame;
        }

        /// <summary>
        /// Runs one frame: a pending scene load, Awake and Start to new components, Update to all,
        /// then the coroutines that are due.
        /// </summary>
        public static void Frame()
        {
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                foreach (var go in objects.ToArray())
                    if (!go.keep) Object.Destroy(go);
                if (Scenes.TryGetValue(scene, out var build)) build();
                else Debug.Log("Scene '" + scene + "' couldn't be loaded");
            }
            foreach (var c in Live()) if (!c.awoken) { c.awoken = true; Send(c, "Awake"); }
            foreach (var c in Live()) if (!c.started) { c.started = true; Send(c, "Start"); }
            foreach (var c in Live()) if (c.started) Send(c, "Update");
            foreach (var r in routines.ToArray())
                if (routines.Contains(r) && r.lastFrame < frameCount && Now >= r.wakeAt - 1e-6) Step(r);
            frameCount++;
        }

        static List<Component> Live() => objects.SelectMany(o => o.components).ToList();

        /// <summary>
        /// Calls the named method, public or not, if the component has one; an exception is printed.
        /// </summary>
        internal static void Send(Component c, string message, object arg = null)
        {
            var method = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null || c.destroyed) return;
            try { method.Invoke(c, method.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Debug.Log(e.InnerException); }
        }

        internal static void Destroy(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                objects.Remove(go);
                foreach (var c in go.components)
                {
                    Send(c, "OnDisable");
                    c.destroyed = true;
                }
            }
            obj.destroyed = true;
            routines.RemoveAll(r => r.owner.destroyed);
        }

        internal static void StartRoutine(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            Step(routine);
        }

        internal static void StopRoutine(IEnumerator body) => routines.RemoveAll(r => r.body == body);

        // Runs the routine up to its next yield: null waits a frame, WaitForSeconds that much game time.
        static void Step(Routine r)
        {
            r.lastFrame = frameCount;
            try
            {
                if (r.body.MoveNext())
                {
                    r.wakeAt = r.body.Current is WaitForSeconds wait ? Now + wait.seconds : 0;
                    return;
                }
            }
            catch (Exception e) { Debug.Log(e); }
            routines.Remove(r);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        // Each frame is 0.02 s of game time.
        public static float deltaTime => 0.02f;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Takes effect at the start of the next frame.
        /// </summary>
        public static void LoadScene(string sceneName) => PlayerLoop.pendingScene = sceneName;
    }
}
