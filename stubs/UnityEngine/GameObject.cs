// Stand-in for the Unity engine, written for this project's scripts: objects, their transforms
// and behaviours. Objects join the scene being built or played; see Engine.cs.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class GameObject
    {
        public string name;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }
        internal readonly List<Component> components = new List<Component>();
        bool activeSelf = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        /// <summary>
        /// True when this object and every parent are active.
        /// </summary>
        public bool active => activeSelf && (transform.parent == null || transform.parent.gameObject.active);

        public void SetActive(bool value)
        {
            activeSelf = value;
            if (!value) {
                // Whatever is now off, this object or a child, stops its coroutines.
                foreach (var o in Engine.objects.Where(o => !o.active)) {
                    foreach (var b in o.components.OfType<MonoBehaviour>()) {
                        b.coroutines.Clear();
                    }
                }
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.active);
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Transform parent;

        /// <summary>
        /// World position: the parent's position plus localPosition scaled by the parent's localScale.
        /// </summary>
        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + Scale(localPosition, parent.localScale, false);
            set => localPosition = parent == null ? value : Scale(value - parent.position, parent.localScale, true);
        }

        static Vector3 Scale(Vector3 v, Vector3 s, bool divide) =>
            divide ? new Vector3(v.x / s.x, v.y / s.y, v.z / s.z) : new Vector3(v.x * s.x, v.y * s.y, v.z * s.z);
    }

    public class MonoBehaviour : Component
    {
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal bool awoken;
        internal bool started;

        /// <summary>
        /// Runs the routine at once up to its first yield; the engine resumes it each frame after Update.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { body = routine };
            if (coroutine.Advance()) {
                coroutines.Add(coroutine);
            }
        }
    }

    internal class Coroutine
    {
        internal IEnumerator body;
        int since;

        /// <summary>
        /// Runs to the next yield and notes the frame it waits from; false once the routine ends.
        /// </summary>
        internal bool Advance()
        {
            since = Engine.Frame;
            return body.MoveNext();
        }

        internal bool Ready() => body.Current switch {
            WaitForSeconds wait => Engine.Frame - since >= wait.frames,
            WaitUntil wait => wait.predicate(),
            _ => Engine.Frame > since,
        };
    }

    public sealed class WaitForSeconds
    {
        internal readonly int frames;

        public WaitForSeconds(float seconds)
        {
            // Whole frames of game time; the small margin keeps 1.5 s at 75 frames despite rounding.
            frames = (int)System.Math.Ceiling(seconds / Time.fixedDeltaTime - 0.001);
        }
    }

    public sealed class WaitUntil
    {
        internal readonly System.Func<bool> predicate;

        public WaitUntil(System.Func<bool> predicate)
        {
            this.predicate = predicate;
        }
    }
}
