// Plain stand-in for the Unity engine: 2D circle and box colliders, overlap and ray queries, and
// bodies moved by their velocity and drag. There is no collision response.
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    /// <summary>
    /// Holds only the collider; Unity's RaycastHit2D also reports point, normal, distance and
    /// fraction, and converts to bool.
    /// </summary>
    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public abstract class Collider2D : Behaviour
    {
        internal abstract bool Overlaps(Vector2 center, float radius);

        /// <summary>How far along the ray it enters this collider: 0 from inside, negative when it misses.</summary>
        internal abstract float Enter(Vector2 origin, Vector2 direction);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        /// <summary>
        /// Ignores the collider offset and the transform scale, both of which Unity applies to the
        /// circle.
        /// </summary>
        internal override bool Overlaps(Vector2 center, float r) => (center - (Vector2)transform.position).magnitude <= radius + r;

        internal override float Enter(Vector2 origin, Vector2 direction)
        {
            Vector2 m = origin - (Vector2)transform.position;
            float c = Vector2.Dot(m, m) - radius * radius;
            if (c <= 0) return 0;
            float b = Vector2.Dot(m, direction);
            float disc = b * b - c;
            return disc < 0 || b > 0 ? -1 : -b - Mathf.Sqrt(disc);
        }
    }

    /// <summary>An axis-aligned box of the given full size, centred on its transform.</summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal override bool Overlaps(Vector2 center, float r)
        {
            Vector2 p = transform.position, half = size / 2;
            var nearest = new Vector2(Mathf.Clamp(center.x, p.x - half.x, p.x + half.x), Mathf.Clamp(center.y, p.y - half.y, p.y + half.y));
            return (center - nearest).magnitude <= r;
        }

        internal override float Enter(Vector2 origin, Vector2 direction)
        {
            Vector2 p = transform.position, half = size / 2;
            float near = 0, far = float.PositiveInfinity;
            float[] o = { origin.x - p.x, origin.y - p.y }, d = { direction.x, direction.y }, h = { half.x, half.y };
            for (int i = 0; i < 2; i++)
            {
                if (Mathf.Abs(d[i]) < 1e-6f)
                {
                    if (Mathf.Abs(o[i]) > h[i]) return -1;
                    continue;
                }
                float t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
                near = System.Math.Max(near, System.Math.Min(t1, t2));
                far = System.Math.Min(far, System.Math.Max(t1, t2));
            }
            return near <= far ? near : -1;
        }
    }

    public static class Physics2D
    {
        static Collider2D[] On(int layerMask) =>
            Host.Live().OfType<Collider2D>().Where(c => (layerMask & 1 << c.gameObject.layer) != 0).ToArray();

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = -1) =>
            On(layerMask).Where(c => c.Overlaps(point, radius)).ToArray();

        /// <summary>The nearest collider within distance; one that holds the origin is hit at once.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -1)
        {
            RaycastHit2D hit = default;
            foreach (Collider2D c in On(layerMask))
            {
                float t = c.Enter(origin, direction.normalized);
                if (t >= 0 && t <= distance)
                {
                    distance = t;
                    hit.collider = c;
                }
            }
            return hit;
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float drag;

        /// <summary>
        /// Only drag slows the body; Unity also pulls a dynamic body down by gravity, with
        /// gravityScale defaulting to 1.
        /// </summary>
        internal void Move(float dt)
        {
            velocity = velocity * (1 / (1 + drag * dt));
            transform.position += (Vector3)(velocity * dt);
        }
    }
}
