// Stand-in for the Unity engine's 2D physics (Rigidbody2D, circle and box colliders, trigger and collision messages): plain, at fixed steps on scaled time.
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;

namespace UnityEngine
{
    public enum CollisionDetectionMode2D
    {
        Discrete,
        Continuous
    }

    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float gravityScale = 1f;
        public float mass = 1f;
        public bool isKinematic;
        public bool simulated = true;
        public CollisionDetectionMode2D collisionDetectionMode;

        /// <summary>
        /// A force acts over one fixed step; an impulse changes the velocity at once.
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            float scale = mode == ForceMode2D.Force ? Time.fixedDeltaTime : 1f;
            velocity = velocity + force * (scale / mass);
        }

        public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force)
        {
            float scale = mode == ForceMode2D.Force ? Time.fixedDeltaTime : 1f;
            // Torque is divided by mass here, whereas Unity divides it by the body's rotational
            // inertia.
            angularVelocity += torque * Mathf.Rad2Deg * scale / mass;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        public Rigidbody2D attachedRigidbody
        {
            get { return GetComponentInParent<Rigidbody2D>(); }
        }

        internal Vector2 Center
        {
            get { return transform.TransformPoint(new Vector3(offset.x, offset.y, 0f)); }
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal Vector2 HalfExtents
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Vector2(Mathf.Abs(size.x * s.x) * 0.5f, Mathf.Abs(size.y * s.y) * 0.5f);
            }
        }
    }

    public class Collision2D
    {
        public Collider2D collider;
        public Collider2D otherCollider;
        public Rigidbody2D rigidbody;

        public GameObject gameObject
        {
            get { return collider.gameObject; }
        }

        public Transform transform
        {
            get { return collider.transform; }
        }
    }

    /// <summary>
    /// Moves the bodies, then finds the colliders that newly touch a collider with a body: a trigger among them sends
    /// OnTriggerEnter2D, two solid ones send OnCollisionEnter2D and a body is stopped at a collider without one.
    /// </summary>
    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0f, -9.81f);

        static HashSet<long> contacts = new HashSet<long>();

        internal static void Reset()
        {
            contacts.Clear();
        }

        internal static void Simulate(float dt)
        {
            List<Collider2D> colliders = new List<Collider2D>();
            foreach (GameObject go in EngineLoop.Objects)
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.components)
                {
                    Rigidbody2D body = c as Rigidbody2D;
                    // Kinematic bodies are skipped entirely here, whereas Unity still moves a
                    // kinematic body by its velocity. collisionDetectionMode is never read, so
                    // Continuous behaves exactly like Discrete.
                    if (body != null && !body.destroyed && body.simulated && !body.isKinematic)
                    {
                        body.velocity = body.velocity + gravity * (body.gravityScale * dt);
                        Vector2 v = body.velocity * dt;
                        body.transform.position = body.transform.position + new Vector3(v.x, v.y, 0f);
                        body.transform.localEulerAngles = body.transform.localEulerAngles + new Vector3(0f, 0f, body.angularVelocity * dt);
                    }
                    Collider2D col = c as Collider2D;
                    if (col != null && !col.destroyed && col.enabled)
                    {
                        colliders.Add(col);
                    }
                }
            }

            HashSet<long> now = new HashSet<long>();
            List<KeyValuePair<Collider2D, Collider2D>> entered = new List<KeyValuePair<Collider2D, Collider2D>>();
            Dictionary<Collider2D, Rigidbody2D> bodies = colliders.ToDictionary(c => c, c => c.attachedRigidbody);
            foreach (Collider2D a in colliders.Where(c => bodies[c] != null))
            {
                foreach (Collider2D b in colliders)
                {
                    if (a == b || (bodies[b] != null && bodies[b] == bodies[a] ) || (bodies[b] != null && b.id < a.id))
                    {
                        continue;
                    }
                    Vector2 push;
                    if (!Overlap(a, b, out push))
                    {
                        continue;
                    }
                    long key = Key(a, b);
                    now.Add(key);
                    if (!contacts.Contains(key))
                    {
                        entered.Add(new KeyValuePair<Collider2D, Collider2D>(a, b));
                    }
                    // Two solid colliders that both have bodies only exchange messages and are
                    // never pushed apart, unlike Unity, which resolves contacts between dynamic
                    // bodies. A stop against a bodiless collider only removes the velocity into
                    // the surface and ignores friction.
                    if (!a.isTrigger && !b.isTrigger && bodies[b] == null)
                    {
                        Stop(bodies[a], push);
                    }
                }
            }
            contacts = now;

            // Only enter messages are sent, whereas Unity also sends the matching Stay and Exit
            // messages for these pairs.
            foreach (KeyValuePair<Collider2D, Collider2D> pair in entered)
            {
                Collider2D a = pair.Key, b = pair.Value;
                if (a.destroyed || b.destroyed)
                {
                    continue;
                }
                if (a.isTrigger || b.isTrigger)
                {
                    Send(a, "OnTriggerEnter2D", b);
                    Send(b, "OnTriggerEnter2D", a);
                }
                else
                {
                    Send(a, "OnCollisionEnter2D", new Collision2D { collider = b, otherCollider = a, rigidbody = bodies[b] });
                    Send(b, "OnCollisionEnter2D", new Collision2D { collider = a, otherCollider = b, rigidbody = bodies[a] });
                }
            }
        }

        static long Key(Collider2D a, Collider2D b)
        {
            long x = a.id, y = b.id;
            return x < y ? (x << 32) | (uint)y : (y << 32) | (uint)x;
        }

        static void Send(Collider2D col, string message, object argument)
        {
            if (col.destroyed || !col.gameObject.activeInHierarchy)
            {
                return;
            }
            // Only enabled MonoBehaviours on the collider's own object hear the message. Unity
            // also calls disabled ones and those on the attached Rigidbody2D's object.
            foreach (MonoBehaviour mb in col.gameObject.components.OfType<MonoBehaviour>().ToArray())
            {
                if (mb.enabled && mb.awoken)
                {
                    EngineLoop.Call(mb, message, argument);
                }
            }
        }

        static void Stop(Rigidbody2D body, Vector2 push)
        {
            body.transform.position = body.transform.position + new Vector3(push.x, push.y, 0f);
            Vector2 normal = push.normalized;
            float into = body.velocity.x * normal.x + body.velocity.y * normal.y;
            if (into < 0f)
            {
                body.velocity = body.velocity - normal * into;
            }
        }

        /// <summary>
        /// push moves a out of b.
        /// </summary>
        static bool Overlap(Collider2D a, Collider2D b, out Vector2 push)
        {
            push = Vector2.zero;
            CircleCollider2D ca = a as CircleCollider2D, cb = b as CircleCollider2D;
            BoxCollider2D ba = a as BoxCollider2D, bb = b as BoxCollider2D;
            if (ca != null && cb != null)
            {
                Vector2 d = ca.Center - cb.Center;
                float r = ca.WorldRadius + cb.WorldRadius;
                if (d.sqrMagnitude >= r * r)
                {
                    return false;
                }
                float m = d.magnitude;
                push = m > 0f ? d / m * (r - m) : new Vector2(0f, r);
                return true;
            }
            if (ca != null && bb != null)
            {
                return CircleBox(ca, bb, out push);
            }
            if (ba != null && cb != null)
            {
                bool hit = CircleBox(cb, ba, out push);
                push = -push;
                return hit;
            }
            if (ba != null && bb != null)
            {
                Vector2 d = ba.Center - bb.Center, e = ba.HalfExtents + bb.HalfExtents;
                float ox = e.x - Mathf.Abs(d.x), oy = e.y - Mathf.Abs(d.y);
                if (ox <= 0f || oy <= 0f)
                {
                    return false;
                }
                push = ox < oy ? new Vector2(d.x < 0 ? -ox : ox, 0f) : new Vector2(0f, d.y < 0 ? -oy : oy);
                return true;
            }
            return false;
        }

        static bool CircleBox(CircleCollider2D circle, BoxCollider2D box, out Vector2 push)
        {
            push = Vector2.zero;
            Vector2 c = circle.Center, b = box.Center, h = box.HalfExtents;
            Vector2 closest = new Vector2(Mathf.Clamp(c.x, b.x - h.x, b.x + h.x), Mathf.Clamp(c.y, b.y - h.y, b.y + h.y));
            Vector2 d = c - closest;
            float r = circle.WorldRadius;
            if (d.sqrMagnitude >= r * r)
            {
                return false;
            }
            float m = d.magnitude;
            if (m > 0f)
            {
                push = d / m * (r - m);
            }
            else
            {
                push = new Vector2(0f, b.y + h.y - c.y + r);
            }
            return true;
        }
    }
}
