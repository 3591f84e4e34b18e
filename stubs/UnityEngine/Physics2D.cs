// Stand-in for the Unity engine's 2D physics, plain with no solver: a Dynamic Rigidbody2D moves its
// transform by its velocity each fixed step (no gravity, no collision response); overlapping
// colliders send OnTriggerEnter2D/Exit2D (when either is a trigger) or OnCollisionEnter2D/Exit2D.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }
    [Flags] public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4 }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) { return m.value; }
        public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
    }

    /// <summary>
    /// Velocity moves only Dynamic bodies in Step; in Unity a Kinematic body also moves by its
    /// velocity.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
        public RigidbodyConstraints2D constraints;
        // A force over one fixed step, on a body of mass 1.
        public void AddForce(Vector2 force) { velocity += force * Time.fixedDeltaTime; }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        internal Rigidbody2D Body { get { return GetComponentInParent<Rigidbody2D>(); } }
        internal virtual Vector2 HalfSize { get { return Vector2.zero; } }
        internal Vector2 Center { get { Vector3 s = transform.lossyScale; return (Vector2)transform.position + new Vector2(offset.x * s.x, offset.y * s.y); } }
        internal virtual bool IsCircle { get { return false; } }
    }

    /// <summary>
    /// Boxes stay axis-aligned here, while Unity turns a box collider with its transform's
    /// rotation.
    /// </summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Vector2 HalfSize { get { Vector3 s = transform.lossyScale; return new Vector2(Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2); } }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); } }
        internal override Vector2 HalfSize { get { return new Vector2(WorldRadius, WorldRadius); } }
        internal override bool IsCircle { get { return true; } }
    }

    /// <summary>
    /// Carries only the other collider; Unity's Collision2D also gives contact points and relative
    /// velocity.
    /// </summary>
    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public static class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        static HashSet<(Collider2D, Collider2D)> ignored = new HashSet<(Collider2D, Collider2D)>();

        internal static void Reset() { contacts.Clear(); ignored.Clear(); }

        public static void IgnoreCollision(Collider2D a, Collider2D b) { IgnoreCollision(a, b, true); }
        public static void IgnoreCollision(Collider2D a, Collider2D b, bool ignore)
        {
            if (ignore) { ignored.Add((a, b)); ignored.Add((b, a)); } else { ignored.Remove((a, b)); ignored.Remove((b, a)); }
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            return Active().FirstOrDefault(c => (layerMask & (1 << c.gameObject.layer)) != 0 && Overlaps(c, point, radius));
        }

        static Collider2D[] Active()
        {
            return Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled).ToArray();
        }

        static bool Overlaps(Collider2D c, Vector2 point, float radius)
        {
            Vector2 center = c.Center, half = c.HalfSize;
            if (c.IsCircle) return Vector2.Distance(center, point) <= half.x + radius;
            float dx = Math.Max(Math.Abs(point.x - center.x) - half.x, 0), dy = Math.Max(Math.Abs(point.y - center.y) - half.y, 0);
            return dx * dx + dy * dy <= radius * radius;
        }

        static bool Overlaps(Collider2D a, Collider2D b)
        {
            if (a.IsCircle) return Overlaps(b, a.Center, a.HalfSize.x);
            if (b.IsCircle) return Overlaps(a, b.Center, b.HalfSize.x);
            Vector2 ca = a.Center, cb = b.Center, ha = a.HalfSize, hb = b.HalfSize;
            return Math.Abs(ca.x - cb.x) <= ha.x + hb.x && Math.Abs(ca.y - cb.y) <= ha.y + hb.y;
        }

        internal static void Step(float dt)
        {
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
                if (body.bodyType == RigidbodyType2D.Dynamic) body.transform.position += (Vector3)new Vector2((body.constraints & RigidbodyConstraints2D.FreezePositionX) != 0 ? 0 : body.velocity.x * dt,
                        (body.constraints & RigidbodyConstraints2D.FreezePositionY) != 0 ? 0 : body.velocity.y * dt);

            Collider2D[] all = Active();
            Rigidbody2D[] bodies = all.Select(c => c.Body).ToArray();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    // Any pair with at least one body is tested, so two Kinematic or Static bodies
                    // still get collision messages here; Unity by default reports only triggers
                    // for such pairs.
                    if (ignored.Contains((a, b)) || (bodies[i] == null && bodies[j] == null) || bodies[i] != null && bodies[i] == bodies[j]) continue;
                    if (Overlaps(a, b)) now.Add((a, b));
                }
            foreach (var pair in now.Where(p => !contacts.Contains(p)).ToArray()) Send(pair, "Enter");
            foreach (var pair in contacts.Where(p => !now.Contains(p)).ToArray()) Send(pair, "Exit");
            contacts = now;
        }

        static void Send((Collider2D a, Collider2D b) pair, string phase)
        {
            bool trigger = pair.a.isTrigger || pair.b.isTrigger;
            foreach (var (self, other) in new[] { (pair.a, pair.b), (pair.b, pair.a) })
            {
                if (self.destroyed || other.destroyed) continue;
                object arg = trigger ? (object)other : new Collision2D { collider = other };
                self.gameObject.SendMessage((trigger ? "OnTrigger" : "OnCollision") + phase + "2D", arg);
            }
        }
    }
}
