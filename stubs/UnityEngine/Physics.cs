// A stand-in for the Unity engine, not Unity: 2D colliders, raycasts and rigidbodies.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0f, -9.81f);

        // pairs of a trigger and a collider that overlapped at the last frame
        internal static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var hit = new RaycastHit2D();
            Vector2 dir = direction.normalized;
            foreach (Collider2D c in Colliders().Where(c => ((1 << c.gameObject.layer) & layerMask) != 0))
            {
                float d = c.RayDistance(origin, dir);
                if (d <= distance && (hit.collider == null || d < hit.distance))
                {
                    hit = new RaycastHit2D { collider = c, distance = d };
                }
            }
            return hit;
        }

        internal static IEnumerable<Collider2D> Colliders() =>
            GameObject.scene.SelectMany(o => o.components.OfType<Collider2D>()).Where(c => c.enabled);
    }

    /// <summary>
    /// Colliders here stay axis-aligned and centred on their object whatever its rotation, with no
    /// offset. Unity's colliders turn with the transform.
    /// </summary>
    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        // a collider is a box of half size `half` rounded by `round`, centred on its object
        internal virtual Vector2 half => new Vector2(0f, 0f);
        internal virtual float round => 0f;

        // whether this collider, centred at `at`, would overlap the other; touching is not overlapping
        internal bool Overlaps(Collider2D other, Vector2 at)
        {
            Vector2 p = other.transform.position;
            float gapX = Math.Abs(at.x - p.x) - half.x - other.half.x, gapY = Math.Abs(at.y - p.y) - half.y - other.half.y;
            float r = round + other.round;
            if (r == 0f)
            {
                return gapX < 0f && gapY < 0f;
            }
            gapX = Math.Max(gapX, 0f);
            gapY = Math.Max(gapY, 0f);
            return gapX * gapX + gapY * gapY < r * r;
        }

        // distance along the ray to this collider: 0 from inside, infinity where it misses
        internal float RayDistance(Vector2 origin, Vector2 dir)
        {
            Vector2 c = transform.position;
            if (round > 0f)
            {
                float ox = origin.x - c.x, oy = origin.y - c.y;
                float b = ox * dir.x + oy * dir.y, k = ox * ox + oy * oy - round * round;
                if (k <= 0f) return 0f;
                float disc = b * b - k;
                return b > 0f || disc < 0f ? float.PositiveInfinity : -b - (float)Math.Sqrt(disc);
            }
            float near = 0f, far = float.PositiveInfinity;
            foreach (var (o, d, min, max) in new[] { (origin.x, dir.x, c.x - half.x, c.x + half.x), (origin.y, dir.y, c.y - half.y, c.y + half.y) })
            {
                if (d == 0f)
                {
                    if (o < min || o > max) return float.PositiveInfinity;
                    continue;
                }
                float t1 = (min - o) / d, t2 = (max - o) / d;
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far ? near : float.PositiveInfinity;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);
        internal override Vector2 half => size / 2f;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override float round => radius;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;
    }
}
