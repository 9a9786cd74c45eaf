// Stand-in for the Unity engine, written for this project's scripts: a plain 2D physics step with
// gravity, landing on the top of solid boxes, ground friction, trigger boxes and ray casts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
    }

    public abstract class Collider2D : Component
    {
        public bool isTrigger;
        internal abstract Vector2 min { get; }
        internal abstract Vector2 max { get; }
    }

    public class BoxCollider2D : Collider2D
    {
        /// <summary>
        /// In world units, whatever the transform's scale.
        /// </summary>
        public Vector2 size = new Vector2(1, 1);

        internal override Vector2 min => (Vector2)transform.position - size / 2;
        internal override Vector2 max => (Vector2)transform.position + size / 2;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
    }

    public static class Physics2D
    {
        const float Gravity = -9.81f;
        const float Friction = 0.4f;
        // A body standing on a top may sit this far below it from rounding and still land.
        const float Tolerance = 0.01f;

        internal static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
        internal static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            var pair = Pair(layer1, layer2);
            if (ignore) {
                ignored.Add(pair);
            } else {
                ignored.Remove(pair);
            }
        }

        /// <summary>
        /// The nearest active box on a layer in layerMask that the ray meets within distance; one
        /// that holds the origin is met at once.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var hit = new RaycastHit2D();
            float nearest = float.MaxValue;
            foreach (var box in Colliders().Where(c => (layerMask & 1 << c.gameObject.layer) != 0)) {
                float enter = 0, leave = distance;
                if (Slab(origin.x, direction.x, box.min.x, box.max.x, ref enter, ref leave)
                    && Slab(origin.y, direction.y, box.min.y, box.max.y, ref enter, ref leave) && enter < nearest) {
                    nearest = enter;
                    hit.collider = box;
                }
            }
            return hit;
        }

        // Narrows [enter, leave] to the part of the ray inside the box along one axis.
        static bool Slab(float origin, float direction, float min, float max, ref float enter, ref float leave)
        {
            if (direction == 0) {
                return origin >= min && origin <= max;
            }
            float t1 = (min - origin) / direction, t2 = (max - origin) / direction;
            enter = Math.Max(enter, Math.Min(t1, t2));
            leave = Math.Min(leave, Math.Max(t1, t2));
            return enter <= leave;
        }

        // Ignoring is symmetric, so each pair of layers is kept in one order.
        static (int, int) Pair(int a, int b) => (Math.Min(a, b), Math.Max(a, b));

        static List<Collider2D> Colliders() =>
            Engine.objects.Where(o => o.active).SelectMany(o => o.components.OfType<Collider2D>()).ToList();

        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            var boxes = Colliders();
            foreach (var body in Engine.objects.Where(o => o.active).SelectMany(o => o.components.OfType<Rigidbody2D>()).ToList()) {
                body.velocity.y += Gravity * body.gravityScale * dt;
                var own = body.GetComponent<Collider2D>();
                Vector3 before = body.transform.position;
                Vector3 after = before + (Vector3)(body.velocity * dt);
                if (own != null) {
                    float half = (own.max.y - own.min.y) / 2, width = own.max.x - own.min.x;
                    float? top = null;
                    foreach (var box in boxes.Where(b => !b.isTrigger && b.gameObject != body.gameObject
                        && !ignored.Contains(Pair(b.gameObject.layer, body.gameObject.layer)))) {
                        bool wasAbove = before.y - half >= box.max.y - Tolerance;
                        bool overlapsX = Math.Abs(after.x - (box.min.x + box.max.x) / 2) < (width + box.max.x - box.min.x) / 2;
                        if (wasAbove && after.y - half < box.max.y && overlapsX && (top == null || box.max.y > top)) {
                            top = box.max.y;
                        }
                    }
                    if (top != null) {
                        after.y = top.Value + half;
                        body.velocity.y = 0;
                        float slow = -Friction * Gravity * body.gravityScale * dt;
                        body.velocity.x = Math.Abs(body.velocity.x) <= slow ? 0 : body.velocity.x - Math.Sign(body.velocity.x) * slow;
                    }
                }
                body.transform.position = after;
            }
            Triggers();
        }

        // A trigger box that starts to overlap a box of another root object calls OnTriggerEnter2D on
        // both objects, once, until they part or one of them is off.
        static void Triggers()
        {
            var boxes = Colliders();
            touching.RemoveWhere(p => !p.Item1.gameObject.active || !p.Item2.gameObject.active);
            for (int i = 0; i < boxes.Count; i++) {
                for (int j = i + 1; j < boxes.Count; j++) {
                    var a = boxes[i];
                    var b = boxes[j];
                    if (!a.isTrigger && !b.isTrigger || Root(a.transform) == Root(b.transform)) {
                        continue;
                    }
                    bool overlap = a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y;
                    if (!overlap) {
                        touching.Remove((a, b));
                    } else if (touching.Add((a, b))) {
                        Engine.Send(a.gameObject, "OnTriggerEnter2D", b);
                        Engine.Send(b.gameObject, "OnTriggerEnter2D", a);
                    }
                }
            }
        }

        static Transform Root(Transform t) => t.parent == null ? t : Root(t.parent);
    }
}
