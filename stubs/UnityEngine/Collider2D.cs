// Stand-in for the engine's 2D physics components: Collider2D, BoxCollider2D, CircleCollider2D and
// Rigidbody2D. Shapes are taken in world space from the object's transform (position, rotation,
// scale over the parent chain) and the collider's offset. Serialized fields carry the engine's
// scene-file names (m_Size, m_Radius, m_Offset, m_IsTrigger, m_Mass) for prefab files.
using System;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        [SerializeField] bool m_IsTrigger;
        [SerializeField] Vector2 m_Offset;

        public bool isTrigger { get => m_IsTrigger; set => m_IsTrigger = value; }

        /// <summary>The world-space box around the shape (flat in z, at the object's depth).</summary>
        public Bounds bounds
        {
            get
            {
                Shape s = WorldShape();
                Vector2 min, max;
                if (s.corners == null)
                {
                    min = s.center - Vector2.one * s.radius;
                    max = s.center + Vector2.one * s.radius;
                }
                else
                {
                    min = max = s.corners[0];
                    foreach (Vector2 c in s.corners)
                    {
                        min = new Vector2(Math.Min(min.x, c.x), Math.Min(min.y, c.y));
                        max = new Vector2(Math.Max(max.x, c.x), Math.Max(max.y, c.y));
                    }
                }
                Vector3 center = (min + max) * 0.5f;
                center.z = transform.position.z;
                return new Bounds(center, max - min);
            }
        }

        /// <summary>The body this collider moves with: a Rigidbody2D on its object or an ancestor.</summary>
        internal Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();

        /// <summary>Takes part in physics: enabled, on an active scene object.</summary>
        internal bool Simulated => !destroyed && enabled && gameObject != null && !gameObject.isAsset && gameObject.activeInHierarchy;

        internal Vector2 Offset => m_Offset;

        internal Vector2 WorldOffsetPoint => transform.TransformPoint(m_Offset);

        internal abstract Shape WorldShape();
    }

    public class BoxCollider2D : Collider2D
    {
        [SerializeField] Vector2 m_Size = Vector2.one;

        public Vector2 size { get => m_Size; set => m_Size = value; }

        internal override Shape WorldShape()
        {
            Vector2 h = m_Size * 0.5f, o = Offset;
            var local = new[] { new Vector2(-h.x, -h.y), new Vector2(h.x, -h.y), new Vector2(h.x, h.y), new Vector2(-h.x, h.y) };
            var corners = new Vector2[4];
            for (int i = 0; i < 4; i++) corners[i] = transform.TransformPoint(o + local[i]);
            return new Shape { corners = corners };
        }
    }

    public class CircleCollider2D : Collider2D
    {
        [SerializeField] float m_Radius = 0.5f;

        public float radius { get => m_Radius; set => m_Radius = value; }

        /// <summary>The radius grows with the larger of the x and y scales, as in the engine.</summary>
        internal override Shape WorldShape()
        {
            Vector3 s = transform.lossyScale;
            return new Shape { center = WorldOffsetPoint, radius = m_Radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)) };
        }
    }

    /// <summary>A body moved by the physics step: velocity in units per second; forces change it at the next step.</summary>
    public sealed class Rigidbody2D : Component
    {
        [SerializeField] float m_Mass = 1f;
        Vector2 pendingForce;

        public Vector2 velocity { get; set; }

        /// <summary>A continuous force: at the next step the velocity changes by force / mass * step time.</summary>
        public void AddForce(Vector2 force) => pendingForce += force;

        internal void Integrate(float dt)
        {
            velocity += pendingForce / m_Mass * dt;
            pendingForce = Vector2.zero;
            transform.position += (Vector3)(velocity * dt);
        }
    }

    /// <summary>A collider's world shape: a circle, or a convex polygon (corners in order).</summary>
    internal struct Shape
    {
        public Vector2 center;
        public float radius;
        public Vector2[] corners;
    }
}
