// Stand-in for Unity's 2D physics (UnityEngine): axis-aligned boxes, gravity, push-out along the axis of least overlap, no friction, bounce or torque; contact and trigger messages; raycasts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        /// <summary>
        /// Only stored here: Simulate never reads it, so a body never turns by it. Unity rotates a
        /// dynamic body by its angular velocity each step.
        /// </summary>
        public float angularVelocity;
        public float gravityScale = 1;
        public float mass = 1;
        public float angularDrag = 0.05f;
        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            velocity += mode == ForceMode2D.Impulse ? force / mass : force / mass * Time.fixedDeltaTime;
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        internal abstract Vector2 Size { get; }
        internal Vector2 Center { get { return (Vector2)transform.position + offset; } }
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody2D>() != null) return t.GetComponent<Rigidbody2D>();
                return null;
            }
        }
        protected Vector2 SpriteSize()
        {
            SpriteRenderer r = GetComponent<SpriteRenderer>();
            return r != null && r.sprite != null ? r.sprite.size : Vector2.one;
        }
    }

    /// <summary>Added to an object with a sprite, it takes the sprite's size.</summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Vector2 Size { get { return size; } }
        internal override void OnAdded() { size = SpriteSize(); }
    }

    /// <summary>The bounds of the object's sprite.</summary>
    public class PolygonCollider2D : Collider2D
    {
        internal override Vector2 Size { get { return SpriteSize(); } }
    }

    public struct ContactPoint2D { public Vector2 point; public Vector2 normal; }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
        public Vector2 relativeVelocity { get; internal set; }
        public ContactPoint2D[] contacts { get; internal set; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point, normal;
        public float distance;
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        private const float TOUCH = 0.01f;
        public static Vector2 gravity = new Vector2(0, -9.81f);

        private class Contact { public Collider2D a, b; public Vector2 normal, velocity; }
        private static Dictionary<long, Contact> contacts = new Dictionary<long, Contact>();
        private static Dictionary<long, Collider2D[]> triggers = new Dictionary<long, Collider2D[]>();
        private static Dictionary<Collider2D, long> ids = new Dictionary<Collider2D, long>();

        private static int[] ignored = new int[32];

        internal static void Clear() { contacts.Clear(); triggers.Clear(); ids.Clear(); ignored = new int[32]; gravity = new Vector2(0, -9.81f); }

        /// <summary>The layer collision matrix of the project settings.</summary>
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            ignored[layer1] = ignore ? ignored[layer1] | 1 << layer2 : ignored[layer1] & ~(1 << layer2);
            ignored[layer2] = ignore ? ignored[layer2] | 1 << layer1 : ignored[layer2] & ~(1 << layer1);
        }

        private static List<T> Live<T>() where T : Component
        {
            List<T> found = new List<T>();
            foreach (GameObject g in Host.objects.ToArray())
                if (Host.InWorld(g) && g.activeInHierarchy)
                    foreach (Component c in g.components)
                        if (c is T && !c.destroyed && (!(c is Behaviour) || ((Behaviour)c).enabled)) found.Add((T)c);
            return found;
        }

        private static long Id(Collider2D c) { long id; if (!ids.TryGetValue(c, out id)) ids[c] = id = ids.Count + 1; return id; }
        private static long Key(Collider2D a, Collider2D b) { long x = Id(a), y = Id(b); return Math.Min(x, y) << 32 | Math.Max(x, y); }

        // Overlap of the two boxes on each axis; positive where they overlap.
        private static Vector2 Overlap(Collider2D a, Collider2D b)
        {
            Vector2 d = a.Center - b.Center, s = (a.Size + b.Size) / 2;
            return new Vector2(s.x - Math.Abs(d.x), s.y - Math.Abs(d.y));
        }

        private static Vector2 PushNormal(Collider2D a, Collider2D b, Vector2 o)
        {
            Vector2 d = a.Center - b.Center;
            return o.x < o.y ? new Vector2(Mathf.Sign(d.x), 0) : new Vector2(0, Mathf.Sign(d.y));
        }

        /// <summary>One fixed step of the world.</summary>
        internal static void Simulate(float dt)
        {
            List<Collider2D> colliders = Live<Collider2D>();
            Dictionary<Collider2D, Rigidbody2D> owner = new Dictionary<Collider2D, Rigidbody2D>();
            foreach (Collider2D c in colliders) owner[c] = c.attachedRigidbody;
            Dictionary<long, Contact> now = new Dictionary<long, Contact>();
            Dictionary<long, Collider2D[]> now_triggers = new Dictionary<long, Collider2D[]>();
            foreach (Rigidbody2D body in Live<Rigidbody2D>())
            {
                body.velocity += gravity * body.gravityScale * dt;
                body.position += body.velocity * dt;
                foreach (Collider2D a in colliders)
                {
                    if (owner[a] != body) continue;
                    foreach (Collider2D b in colliders)
                    {
                        if (owner[b] == body || (ignored[a.gameObject.layer] & 1 << b.gameObject.layer) != 0) continue;
                        Vector2 o = Overlap(a, b);
                        if (a.isTrigger || b.isTrigger)
                        {
                            if (o.x > 0 && o.y > 0) now_triggers[Key(a, b)] = new[] { a, b };
                            continue;
                        }
                        if (o.x < -TOUCH || o.y < -TOUCH) continue;
                        Vector2 n = PushNormal(a, b, o);
                        Rigidbody2D other = owner[b];
                        Vector2 relative = body.velocity - (other != null ? other.velocity : Vector2.zero);
                        if (o.x > 0 && o.y > 0) body.position += n * Math.Min(o.x, o.y);
                        float into = Vector2.Dot(body.velocity, n);
                        if (into < 0) body.velocity -= n * into;
                        long key = Key(a, b);
                        if (!now.ContainsKey(key)) now[key] = new Contact { a = a, b = b, normal = n, velocity = relative };
                    }
                }
            }
            // Only Enter and Exit are sent for collisions in this stub. While a contact lasts,
            // Unity also sends OnCollisionStay2D every physics step.
            foreach (var c in now)
                if (!contacts.ContainsKey(c.Key)) Notify(c.Value, "OnCollisionEnter2D");
            foreach (var c in contacts)
                if (!now.ContainsKey(c.Key)) Notify(c.Value, "OnCollisionExit2D");
            foreach (var c in now) if (contacts.ContainsKey(c.Key)) now[c.Key] = contacts[c.Key];
            contacts = now;

            foreach (var p in now_triggers) NotifyTrigger(p.Value, triggers.ContainsKey(p.Key) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            foreach (var p in triggers) if (!now_triggers.ContainsKey(p.Key)) NotifyTrigger(p.Value, "OnTriggerExit2D");
            triggers = now_triggers;
        }

        private static void NotifyTrigger(Collider2D[] pair, string message)
        {
            Host.SendToObject(pair[0].gameObject, message, pair[1]);
            Host.SendToObject(pair[1].gameObject, message, pair[0]);
        }

        // Both objects hear of the contact, each with the other's collider and the normal pointing at itself.
        private static void Notify(Contact c, string message)
        {
            // Both messages give the first collider's centre as the contact point. Unity reports a
            // point on the touching surfaces instead.
            Host.SendToObject(c.a.gameObject, message, new Collision2D { collider = c.b, relativeVelocity = c.velocity, contacts = new[] { new ContactPoint2D { normal = c.normal, point = c.a.Center } } });
            Host.SendToObject(c.b.gameObject, message, new Collision2D { collider = c.a, relativeVelocity = -c.velocity, contacts = new[] { new ContactPoint2D { normal = -c.normal, point = c.a.Center } } });
        }

        /// <summary>The nearest non-trigger collider on the mask's layers along the ray; a ray that starts inside a box hits it at distance 0.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit2D best = new RaycastHit2D { distance = float.PositiveInfinity };
            Vector2 dir = direction.normalized;
            foreach (Collider2D c in Live<Collider2D>())
            {
                if (c.isTrigger || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Vector2 min = c.Center - c.Size / 2, max = c.Center + c.Size / 2;
                float enter = 0, exit = distance;
                Vector2 normal = -dir;
                for (int axis = 0; axis < 2; axis++)
                {
                    float o = axis == 0 ? origin.x : origin.y, d = axis == 0 ? dir.x : dir.y;
                    float lo = axis == 0 ? min.x : min.y, hi = axis == 0 ? max.x : max.y;
                    if (Math.Abs(d) < 1e-6f) { if (o < lo || o > hi) { exit = -1; } continue; }
                    float t1 = (lo - o) / d, t2 = (hi - o) / d;
                    if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
                    if (t1 > enter) { enter = t1; normal = axis == 0 ? new Vector2(-Math.Sign(d), 0) : new Vector2(0, -Math.Sign(d)); }
                    exit = Math.Min(exit, t2);
                }
                if (enter <= exit && enter < best.distance)
                    best = new RaycastHit2D { collider = c, distance = enter, point = origin + dir * enter, normal = normal };
            }
            return best.collider != null ? best : new RaycastHit2D();
        }
    }
}
