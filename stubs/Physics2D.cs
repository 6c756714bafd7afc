// A plain stand-in for Unity's engine: 2D colliders (axis-aligned boxes), queries and trigger messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider2D : Component
    {
        public bool isTrigger;
        public abstract Bounds bounds { get; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        /// <summary>
        /// Position and size only: the collider's offset and the object's scale and rotation, which
        /// Unity's bounds include, are not modelled.
        /// </summary>
        public override Bounds bounds => new Bounds(transform.position, size);
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point, normal;
    }

    public static class Physics2D
    {
        // Every layer but 2, Ignore Raycast.
        const int DefaultRaycastLayers = ~(1 << 2);

        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        static IEnumerable<Collider2D> Colliders(int layerMask)
        {
            return Host.Components<Collider2D>().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0);
        }

        static Vector2 Closest(Bounds b, Vector2 p) => new Vector2(Mathf.Clamp(p.x, b.min.x, b.max.x), Mathf.Clamp(p.y, b.min.y, b.max.y));

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            return Colliders(layerMask).FirstOrDefault(c => Vector2.Distance(Closest(c.bounds, point), point) <= radius);
        }

        /// <summary>With a zero direction, the collider under the origin.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            return CircleCast(origin, 0, direction, float.PositiveInfinity, DefaultRaycastLayers);
        }

        /// <summary>The nearest collider that the circle meets moving from origin along direction.</summary>
        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
        {
            direction = direction.normalized;
            var best = new RaycastHit2D();
            float bestT = float.PositiveInfinity;
            foreach (var c in Colliders(layerMask))
            {
                Bounds b = c.bounds;
                float t = Vector2.Distance(Closest(b, origin), origin) <= radius ? 0 : Enter(origin, radius, direction, b);
                if (t > distance || t >= bestT) continue;
                Vector2 centre = origin + direction * t;
                Vector2 point = Closest(b, centre);
                bestT = t;
                best = new RaycastHit2D { collider = c, point = point, normal = centre.Equals(point) ? -direction : (centre - point).normalized };
            }
            return best;
        }

        // When a circle starting outside the box first touches it: the ray against the box grown by
        // the radius, then against the corner's circle where it enters at a corner.
        static float Enter(Vector2 o, float r, Vector2 d, Bounds b)
        {
            float tEnter = 0, tExit = float.PositiveInfinity;
            if (!Slab(o.x, d.x, b.min.x - r, b.max.x + r, ref tEnter, ref tExit) || !Slab(o.y, d.y, b.min.y - r, b.max.y + r, ref tEnter, ref tExit))
                return float.PositiveInfinity;
            Vector2 p = o + d * tEnter;
            Vector2 corner = Closest(b, p);
            if (p.x == corner.x || p.y == corner.y) return tEnter;
            Vector2 f = o - corner;
            float half = Vector2.Dot(f, d), disc = half * half - (f.sqrMagnitude - r * r);
            float t = -half - MathF.Sqrt(disc);
            return disc < 0 || t < 0 ? float.PositiveInfinity : t;
        }

        static bool Slab(float o, float d, float min, float max, ref float tEnter, ref float tExit)
        {
            if (d == 0) return o >= min && o <= max;
            float t1 = (min - o) / d, t2 = (max - o) / d;
            tEnter = Math.Max(tEnter, Math.Min(t1, t2));
            tExit = Math.Min(tExit, Math.Max(t1, t2));
            return tEnter <= tExit;
        }

        /// <summary>After each fixed step: trigger enter and exit messages to the components of both objects.</summary>
        internal static void Step()
        {
            // Any trigger box meeting any other box raises the messages, whatever their layers;
            // Unity also needs a Rigidbody2D on one of the two and honours the layer collision
            // matrix.
            var all = Colliders(~0).ToArray();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                    if ((all[i].isTrigger || all[j].isTrigger) && all[i].gameObject != all[j].gameObject && Overlap(all[i].bounds, all[j].bounds))
                        now.Add((all[i], all[j]));
            foreach (var pair in now.Where(p => !touching.Contains(p))) Notify(pair, "OnTriggerEnter2D");
            foreach (var pair in touching.Where(p => !now.Contains(p))) Notify(pair, "OnTriggerExit2D");
            touching = now;
        }

        static bool Overlap(Bounds a, Bounds b)
        {
            return a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y;
        }

        static void Notify((Collider2D a, Collider2D b) pair, string message)
        {
            foreach (var (self, other) in new[] { (pair.a, pair.b), (pair.b, pair.a) })
                if (self.gameObject && self.gameObject.activeInHierarchy)
                    foreach (var c in self.gameObject.components.ToArray()) Host.Send(c, message, other);
        }
    }
}
