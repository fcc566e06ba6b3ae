// Stand-in for the engine's 2D physics world (Physics2D, RaycastHit2D, Collision2D): overlap,
// raycast and linecast queries over the scene's colliders honouring layer masks (triggers are hit
// too, as by default), and the step that runs before the scripts' FixedUpdate/Update: bodies move
// by their velocity, then OnTriggerEnter2D/Stay2D/Exit2D and OnCollisionEnter2D/Stay2D/Exit2D
// go to the scripts on both objects of each touching pair that has a Rigidbody2D. There is no
// gravity and no contact response (bodies pass through each other; scripts react to the messages).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        internal float distance;

        /// <summary>True when something was hit.</summary>
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public class Collision2D
    {
        /// <summary>The other collider of the contact.</summary>
        public Collider2D collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public static class Physics2D
    {
        // Touching pairs as of the last step (first collider has the lower instance id).
        static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        [ModuleInitializer]
        internal static void Hook() => EngineLoop.FixedStep += Step;

        static IEnumerable<Collider2D> Colliders(int layerMask) =>
            EngineLoop.SceneObjects().Where(g => (layerMask & (1 << g.layer)) != 0)
                .SelectMany(g => g.GetComponents<Collider2D>()).Where(c => c.Simulated);

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) =>
            OverlapCircleAll(point, radius, layerMask).FirstOrDefault();

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
        {
            var circle = new Shape { center = point, radius = radius };
            return Colliders(layerMask).Where(c => Geometry.Overlap(circle, c.WorldShape())).ToArray();
        }

        /// <summary>Fills results with up to its length of colliders and returns how many.</summary>
        public static int OverlapCircleNonAlloc(Vector2 point, float radius, Collider2D[] results, int layerMask)
        {
            Collider2D[] all = OverlapCircleAll(point, radius, layerMask);
            int n = Math.Min(all.Length, results.Length);
            Array.Copy(all, results, n);
            return n;
        }

        /// <summary>The nearest collider along the ray within distance (a ray starting inside one hits it at distance 0).</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            RaycastHit2D[] hits = Cast(origin, direction.normalized, distance, layerMask);
            return hits.Length > 0 ? hits[0] : default;
        }

        /// <summary>Fills results with the colliders crossing the segment, nearest first; returns how many.
        /// Slots past the count keep what they held.</summary>
        public static int LinecastNonAlloc(Vector2 start, Vector2 end, RaycastHit2D[] results, int layerMask)
        {
            Vector2 d = end - start;
            RaycastHit2D[] hits = Cast(start, d.normalized, d.magnitude, layerMask);
            int n = Math.Min(hits.Length, results.Length);
            Array.Copy(hits, results, n);
            return n;
        }

        static RaycastHit2D[] Cast(Vector2 origin, Vector2 dir, float distance, int layerMask)
        {
            var hits = new List<RaycastHit2D>();
            foreach (Collider2D c in Colliders(layerMask))
            {
                float? t = Geometry.Ray(origin, dir, distance, c.WorldShape());
                if (t.HasValue) hits.Add(new RaycastHit2D { collider = c, distance = t.Value });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        /// <summary>The collider under a world point, nearest the camera (lowest z) first; for input picking.</summary>
        internal static Collider2D OverlapPoint(Vector2 point) =>
            Colliders(~0).Where(c => Geometry.Overlap(new Shape { center = point }, c.WorldShape()))
                .OrderBy(c => c.transform.position.z).FirstOrDefault();

        static void Step()
        {
            float dt = Time.deltaTime;
            if (dt <= 0f) return; // time stopped (timeScale 0): no physics step, as in the engine
            foreach (Rigidbody2D rb in EngineLoop.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Rigidbody2D>()).ToArray())
                if (!rb.destroyed) rb.Integrate(dt);

            var now = new HashSet<(Collider2D, Collider2D)>();
            Collider2D[] all = Colliders(~0).ToArray();
            Shape[] shapes = all.Select(c => c.WorldShape()).ToArray();
            Rigidbody2D[] bodies = all.Select(c => c.attachedRigidbody).ToArray();
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                {
                    if (bodies[i] == null && bodies[j] == null) continue;
                    if (bodies[i] != null && bodies[i] == bodies[j]) continue;
                    if (!Geometry.Overlap(shapes[i], shapes[j])) continue;
                    now.Add(all[i].GetInstanceID() < all[j].GetInstanceID() ? (all[i], all[j]) : (all[j], all[i]));
                }

            foreach (var pair in now.ToArray())
                Send(pair, touching.Contains(pair) ? "Stay2D" : "Enter2D");
            foreach (var pair in touching.Where(p => !now.Contains(p)).ToArray())
                Send(pair, "Exit2D");
            touching.Clear();
            touching.UnionWith(now);
        }

        /// <summary>Trigger or collision message to both sides (each collider's object and its body's object).</summary>
        static void Send((Collider2D a, Collider2D b) pair, string phase)
        {
            bool trigger = pair.a.isTrigger || pair.b.isTrigger;
            string message = (trigger ? "OnTrigger" : "OnCollision") + phase;
            Deliver(pair.a, pair.b, message, trigger);
            Deliver(pair.b, pair.a, message, trigger);
        }

        static void Deliver(Collider2D self, Collider2D other, string message, bool trigger)
        {
            if (self.destroyed) return;
            object arg = trigger ? other : new Collision2D { collider = other };
            GameObject own = self.gameObject;
            GameObject body = self.attachedRigidbody?.gameObject;
            foreach (GameObject go in body != null && body != own ? new[] { own, body } : new[] { own })
                foreach (MonoBehaviour mb in go.activeInHierarchy ? go.GetComponents<MonoBehaviour>() : new MonoBehaviour[0])
                {
                    if (mb.destroyed) continue;
                    MethodInfo m = Lifecycle.FindMethod(mb.GetType(), message);
                    if (m != null) EngineLoop.Call(mb, m, m.GetParameters().Length == 0 ? null : new[] { arg });
                }
        }
    }

    /// <summary>Overlap and ray tests between circles and convex polygons.</summary>
    internal static class Geometry
    {
        public static bool Overlap(Shape a, Shape b)
        {
            if (a.corners == null && b.corners == null) return (a.center - b.center).magnitude <= a.radius + b.radius;
            if (a.corners == null) return CirclePolygon(a, b.corners);
            if (b.corners == null) return CirclePolygon(b, a.corners);
            return !Separated(a.corners, b.corners) && !Separated(b.corners, a.corners);
        }

        static bool CirclePolygon(Shape c, Vector2[] poly)
        {
            if (Inside(c.center, poly)) return true;
            for (int i = 0; i < poly.Length; i++)
                if (SegmentDistance(c.center, poly[i], poly[(i + 1) % poly.Length]) <= c.radius) return true;
            return false;
        }

        static bool Inside(Vector2 p, Vector2[] poly)
        {
            int sign = 0;
            for (int i = 0; i < poly.Length; i++)
            {
                float cross = Cross(poly[(i + 1) % poly.Length] - poly[i], p - poly[i]);
                int s = Math.Sign(cross);
                if (s == 0) continue;
                if (sign == 0) sign = s;
                else if (s != sign) return false;
            }
            return true;
        }

        static float SegmentDistance(Vector2 p, Vector2 a, Vector2 b)
        {
            Vector2 ab = b - a;
            float t = ab.sqrMagnitude == 0f ? 0f : Mathf.Clamp01(Vector2.Dot(p - a, ab) / ab.sqrMagnitude);
            return (a + ab * t - p).magnitude;
        }

        // True when an edge normal of a separates the two polygons.
        static bool Separated(Vector2[] a, Vector2[] b)
        {
            for (int i = 0; i < a.Length; i++)
            {
                Vector2 e = a[(i + 1) % a.Length] - a[i];
                var axis = new Vector2(-e.y, e.x);
                float aMin = a.Min(p => Vector2.Dot(p, axis)), aMax = a.Max(p => Vector2.Dot(p, axis));
                float bMin = b.Min(p => Vector2.Dot(p, axis)), bMax = b.Max(p => Vector2.Dot(p, axis));
                if (aMax < bMin || bMax < aMin) return true;
            }
            return false;
        }

        static float Cross(Vector2 a, Vector2 b) => a.x * b.y - a.y * b.x;

        /// <summary>Distance along the (unit) ray to the shape within max, 0 from inside; null if missed.</summary>
        public static float? Ray(Vector2 o, Vector2 d, float max, Shape s)
        {
            if (s.corners == null)
            {
                Vector2 f = o - s.center;
                float c = f.sqrMagnitude - s.radius * s.radius;
                if (c <= 0f) return 0f;
                float b = Vector2.Dot(f, d), disc = b * b - c;
                if (disc < 0f) return null;
                float t = -b - (float)Math.Sqrt(disc);
                return t >= 0f && t <= max ? t : (float?)null;
            }
            if (Inside(o, s.corners)) return 0f;
            float? best = null;
            for (int i = 0; i < s.corners.Length; i++)
            {
                Vector2 a = s.corners[i], e = s.corners[(i + 1) % s.corners.Length] - a;
                float den = Cross(d, e);
                if (den == 0f) continue;
                float t = Cross(a - o, e) / den, u = Cross(a - o, d) / den;
                if (t >= 0f && t <= max && u >= 0f && u <= 1f && (best == null || t < best)) best = t;
            }
            return best;
        }
    }
}
