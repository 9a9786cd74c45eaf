// Stand-in for the Unity engine, written for this project's scripts: the player loop that the
// host (example/) drives one frame at a time, and the scenes it registers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static string pendingScene;
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();

        public static string SceneName { get; private set; }
        public static int Frame { get; private set; }
        public static bool Ended { get; internal set; }

        /// <summary>
        /// The builder creates the scene's objects when SceneManager.LoadScene(name) takes effect.
        /// </summary>
        public static void RegisterScene(string name, Action builder) => builders[name] = builder;

        public static void DeclareAxis(string name, KeyCode negative, KeyCode positive) => Input.axes[name] = (negative, positive);

        /// <summary>
        /// A new game: clears the engine's own state (not the scripts' statics) and loads the first
        /// scene on the next frame.
        /// </summary>
        public static void Start(string firstScene)
        {
            objects.Clear();
            Frame = 0;
            Ended = false;
            SceneName = null;
            Physics2D.ignored.Clear();
            Physics2D.touching.Clear();
            Input.Read(new KeyCode[0]);
            pendingScene = firstScene;
        }

        /// <summary>
        /// One frame of 0.02 s with these keys held: scene load, Start, input, FixedUpdate, physics,
        /// Update, then coroutines.
        /// </summary>
        public static void RunFrame(IEnumerable<KeyCode> held)
        {
            Frame++;
            if (pendingScene != null) {
                // Loading destroys every object of the old scene, and with them their coroutines.
                objects.Clear();
                Physics2D.touching.Clear();
                SceneName = pendingScene;
                pendingScene = null;
                builders[SceneName]();
                // Walking the behaviours wakes each active one, all before any Start.
                Behaviours().ToList();
            }
            foreach (var b in Behaviours()) {
                if (!b.started) {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            Input.Read(held);
            Each("FixedUpdate");
            Physics2D.Step();
            Each("Update");
            foreach (var b in Behaviours()) {
                foreach (var c in b.coroutines.ToList()) {
                    // A routine stopped earlier in this pass is no longer in the list.
                    if (b.coroutines.Contains(c) && c.Ready() && !c.Advance()) {
                        b.coroutines.Remove(c);
                    }
                }
            }
        }

        // Awake runs as soon as a behaviour's object is first seen active: right after the scene's
        // build, or later if it was off then.
        static IEnumerable<MonoBehaviour> Behaviours()
        {
            foreach (var o in objects.ToList()) {
                foreach (var b in o.components.OfType<MonoBehaviour>().ToList()) {
                    if (o.active) {
                        if (!b.awoken) {
                            b.awoken = true;
                            Call(b, "Awake");
                        }
                        yield return b;
                    }
                }
            }
        }

        static void Each(string method)
        {
            foreach (var b in Behaviours()) {
                Call(b, method);
            }
        }

        internal static void Send(GameObject target, string method, object argument)
        {
            foreach (var b in target.components.OfType<MonoBehaviour>().ToList()) {
                Call(b, method, argument);
            }
        }

        // The scripts declare these messages public or private alike, so they are found by name.
        static void Call(MonoBehaviour b, string method, params object[] arguments)
        {
            var m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try {
                m?.Invoke(b, arguments);
            } catch (TargetInvocationException e) {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }
}
