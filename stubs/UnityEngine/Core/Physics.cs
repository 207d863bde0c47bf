// Stand-in for the Unity engine: plain physics (colliders are their bounds, bodies move by velocity, trigger/collision messages, queries).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Impulse = 1
    }

    public enum RigidbodyConstraints
    {
        FreezeRotation = 112
    }

    public enum QueryTriggerInteraction
    {
        Ignore = 1
    }

    public struct LayerMask
    {
        int mask;

        public static implicit operator int(LayerMask m) { return m.mask; }
        public static implicit operator LayerMask(int mask) { return new LayerMask { mask = mask }; }
    }

    /// <summary>An axis-aligned box in world space.</summary>
    public struct Bounds
    {
        internal Vector3 lo, hi;

        public Vector3 min { get { return lo; } }
        public Vector3 max { get { return hi; } }

        internal bool Intersects(Bounds b)
        {
            return lo.x <= b.hi.x && hi.x >= b.lo.x && lo.y <= b.hi.y && hi.y >= b.lo.y && lo.z <= b.hi.z && hi.z >= b.lo.z;
        }

        internal Vector3 Closest(Vector3 p)
        {
            return new Vector3(Mathf.Clamp(p.x, lo.x, hi.x), Mathf.Clamp(p.y, lo.y, hi.y), Mathf.Clamp(p.z, lo.z, hi.z));
        }

        internal Bounds Grown(float by)
        {
            var d = new Vector3(by, by, by);
            return new Bounds { lo = lo - d, hi = hi + d };
        }
    }

    public struct RaycastHit
    {
        internal Collider collider;
        internal Vector3 hitPoint, hitNormal;
        internal float distance;

        /// <summary>The hit collider's rigidbody transform, or the collider's own; null when nothing was hit.</summary>
        public Transform transform { get { return (object)collider == null ? null : Physics.Body(collider)?.transform ?? collider.transform; } }
        public Vector3 point { get { return hitPoint; } }
        public Vector3 normal { get { return hitNormal; } }
    }

    public class Collision
    {
        internal Collider collider;

        /// <summary>The other body's transform (its rigidbody's, if it has one).</summary>
        public Transform transform { get { return Physics.Body(collider)?.transform ?? collider.transform; } }
    }

    /// <summary>No gravity, no solver: each physics step moves a non-kinematic body by its velocity (slowed by drag).</summary>
    public class Rigidbody : Component
    {
        public bool isKinematic;
        public Vector3 velocity;
        public float drag;
        public float angularDrag = 0.05f;
        public RigidbodyConstraints constraints;

        public void AddForce(Vector3 force) { AddForceAtPosition(force, transform.position, ForceMode.Force); }

        /// <summary>Changes velocity (unit mass) by force (Impulse) or by force over one physics step (Force); kinematic bodies ignore it.</summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode)
        {
            // The position argument is ignored, so a force applied away from the centre never
            // turns the body, unlike Unity, where an off-centre force also adds torque.
            if (!isKinematic)
            {
                velocity += force * (mode == ForceMode.Impulse ? 1f : Time.fixedDeltaTime);
            }
        }
    }

    /// <summary>A collider is the world box around its local shape.</summary>
    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        internal abstract Vector3 Center { get; }
        internal abstract Vector3 Size { get; }

        public Bounds bounds
        {
            get
            {
                Transform t = transform;
                Vector3 h = Size * 0.5f, c = Center;
                var b = new Bounds { lo = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), hi = new Vector3(float.MinValue, float.MinValue, float.MinValue) };
                for (int i = 0; i < 8; i++)
                {
                    Vector3 p = t.Point(c + new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z));
                    b.lo = new Vector3(Math.Min(b.lo.x, p.x), Math.Min(b.lo.y, p.y), Math.Min(b.lo.z, p.z));
                    b.hi = new Vector3(Math.Max(b.hi.x, p.x), Math.Max(b.hi.y, p.y), Math.Max(b.hi.z, p.z));
                }
                return b;
            }
        }
    }

    internal class BoxCollider : Collider
    {
        internal Vector3 center;
        internal Vector3 size = Vector3.one;

        internal override Vector3 Center { get { return center; } }
        internal override Vector3 Size { get { return size; } }
    }

    public class SphereCollider : Collider
    {
        internal float radius = 0.5f;

        /// <summary>
        /// The centre is fixed at the object's origin in this stub, unlike Unity's SphereCollider,
        /// which has a settable center offset.
        /// </summary>
        internal override Vector3 Center { get { return Vector3.zero; } }
        internal override Vector3 Size { get { return Vector3.one * (radius * 2f); } }
    }

    /// <summary>Upright (Y axis) capsule.</summary>
    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float height = 2f;
        internal float radius = 0.5f;

        internal override Vector3 Center { get { return center; } }
        internal override Vector3 Size { get { return new Vector3(radius * 2f, Math.Max(height, radius * 2f), radius * 2f); } }
    }

    public class MeshCollider : Collider
    {
        internal Vector3 center;
        internal Vector3 size = Vector3.one;

        /// <summary>
        /// No mesh is used: the collider is a box of the given size around the given centre, unlike
        /// Unity, which collides against the assigned mesh.
        /// </summary>
        internal override Vector3 Center { get { return center; } }
        internal override Vector3 Size { get { return size; } }
    }

    public static class Physics
    {
        /// <summary>Overlapping pairs of the last step (a key per pair of collider ids).</summary>
        static HashSet<long> touching = new HashSet<long>();

        internal static void Forget() { touching.Clear(); }

        /// <summary>The nearest Rigidbody on the collider's object or a parent (Unity's attachedRigidbody).</summary>
        internal static Rigidbody Body(Collider c)
        {
            Rigidbody rb = c.GetComponentInParent<Rigidbody>();
            return rb ? rb : null;
        }

        static bool Live(Collider c) { return !c.Destroyed && c.enabled && c.go.activeInHierarchy; }

        static List<Collider> Colliders()
        {
            var list = new List<Collider>();
            foreach (Component c in Engine.All)
            {
                if (c is Collider k && Live(k))
                {
                    list.Add(k);
                }
            }
            return list;
        }

        static float Axis(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }

        /// <summary>Slab test of a ray (unit direction) against a box; an origin inside counts only if `inside`.</summary>
        static bool Ray(Bounds b, Vector3 o, Vector3 d, bool inside, out float dist, out Vector3 normal)
        {
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            dist = 0f;
            normal = Vector3.zero;
            for (int i = 0; i < 3; i++)
            {
                float oi = Axis(o, i), di = Axis(d, i), lo = Axis(b.lo, i), hi = Axis(b.hi, i);
                if (Math.Abs(di) < 1e-9f)
                {
                    if (oi < lo || oi > hi)
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
                if (t1 > t2)
                {
                    (t1, t2) = (t2, t1);
                }
                if (t1 > near)
                {
                    near = t1;
                    float s = di > 0f ? -1f : 1f;
                    normal = new Vector3(i == 0 ? s : 0f, i == 1 ? s : 0f, i == 2 ? s : 0f);
                }
                far = Math.Min(far, t2);
            }
            if (near > far || far < 0f || near < 0f && !inside)
            {
                return false;
            }
            dist = Math.Max(near, 0f);
            return true;
        }

        /// <summary>Nearest hit against collider bounds on the mask; a ray starting inside a collider does not hit it.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            hitInfo = default(RaycastHit);
            Vector3 d = direction.normalized;
            bool hit = false;
            foreach (Collider c in Colliders())
            {
                if ((layerMask & (1 << c.go.layer)) == 0 || c.isTrigger && queryTriggerInteraction == QueryTriggerInteraction.Ignore)
                {
                    continue;
                }
                // The ray is tested against the collider's world bounds, so a sphere, capsule or
                // rotated box is hit on its enclosing axis-aligned box, and the normal is always
                // one of that box's face axes; Unity hits the real shape.
                if (Ray(c.bounds, origin, d, false, out float dist, out Vector3 n) && dist <= maxDistance && (!hit || dist < hitInfo.distance))
                {
                    hit = true;
                    hitInfo = new RaycastHit { collider = c, hitPoint = origin + d * dist, hitNormal = n, distance = dist };
                }
            }
            return hit;
        }

        /// <summary>Colliders on the mask whose bounds touch the sphere, triggers included.</summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            return Colliders().FindAll(c => (layerMask & (1 << c.go.layer)) != 0 && (c.bounds.Closest(position) - position).sqrMagnitude <= radius * radius).ToArray();
        }

        /// <summary>One physics step after FixedUpdate: move bodies, then contact messages, then particle collisions.</summary>
        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            foreach (Component c in Engine.All.ToArray())
            {
                if (c is Rigidbody rb && !rb.Destroyed && !rb.isKinematic && rb.go.activeInHierarchy)
                {
                    rb.velocity *= Mathf.Clamp01(1f - rb.drag * dt);
                    // Bodies only drift by velocity: nothing pushes overlapping colliders apart,
                    // so solid bodies pass through each other, whereas Unity resolves the contact.
                    rb.transform.position += rb.velocity * dt;
                }
            }
            List<Collider> cols = Colliders();
            var boxes = cols.ConvertAll(c => c.bounds);
            var bodies = cols.ConvertAll(Body);
            var now = new HashSet<long>();
            var sends = new List<(Collider a, Collider b, string message)>();
            for (int i = 0; i < cols.Count; i++)
            {
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Rigidbody ra = bodies[i], rb = bodies[j];
                    bool trigger = cols[i].isTrigger || cols[j].isTrigger;
                    bool moving = ra != null && !ra.isKinematic || rb != null && !rb.isKinematic;
                    if (ra == null && rb == null || ReferenceEquals(ra, rb) || !trigger && !moving || !boxes[i].Intersects(boxes[j]))
                    {
                        continue;
                    }
                    Collider a = cols[i], b = cols[j];
                    long key = a.id < b.id ? (long)a.id << 32 | (uint)b.id : (long)b.id << 32 | (uint)a.id;
                    now.Add(key);
                    // Only Enter and Stay messages exist here; a pair that stops touching just
                    // drops out of the set, and no OnTriggerExit or OnCollisionExit is ever sent,
                    // unlike Unity.
                    sends.Add((a, b, (trigger ? "OnTrigger" : "OnCollision") + (touching.Contains(key) ? "Stay" : "Enter")));
                }
            }
            touching = now;
            foreach ((Collider a, Collider b, string message) s in sends)
            {
                Deliver(s.a, s.b, s.message);
                Deliver(s.b, s.a, s.message);
            }
            Particles(cols);
        }

        /// <summary>Sends a contact message to the scripts on the collider's object and on its rigidbody's object (disabled scripts too).</summary>
        static void Deliver(Collider self, Collider other, string message)
        {
            if (!Live(self) || !Live(other))
            {
                return;
            }
            object arg = message.StartsWith("OnTrigger") ? other : (object)new Collision { collider = other };
            Rigidbody rb = Body(self);
            SendAll(self.go, message, arg);
            if (rb != null && !ReferenceEquals(rb.go, self.go))
            {
                SendAll(rb.go, message, arg);
            }
        }

        static void SendAll(GameObject g, string message, object arg)
        {
            foreach (Component c in g.comps.ToArray())
            {
                if (c is MonoBehaviour)
                {
                    Engine.Send(c, message, arg);
                }
            }
        }

        /// <summary>A playing ParticleSystem hits the colliders (not its own object's, not triggers) up to 6 m ahead of it, within 1 m of its axis.</summary>
        static void Particles(List<Collider> cols)
        {
            foreach (Component c in Engine.All.ToArray())
            {
                if (!(c is ParticleSystem ps) || ps.Destroyed || !ps.isPlaying || !ps.go.activeInHierarchy
                    || !ps.go.comps.Exists(m => m is MonoBehaviour && Engine.Find(m.GetType(), "OnParticleCollision", true) != null))
                {
                    continue;
                }
                Transform root = ps.transform.root;
                var hit = new List<GameObject>();
                foreach (Collider k in cols)
                {
                    if (Live(k) && !k.isTrigger && !ReferenceEquals(k.transform.root, root) && !hit.Contains(k.go)
                        && Ray(k.bounds.Grown(1f), ps.transform.position, ps.transform.forward, true, out float dist, out Vector3 n) && dist <= 6f)
                    {
                        hit.Add(k.go);
                    }
                }
                foreach (GameObject g in hit)
                {
                    if (ps.isPlaying && ps.go.activeInHierarchy)
                    {
                        SendAll(ps.go, "OnParticleCollision", g);
                    }
                }
            }
        }
    }
}
