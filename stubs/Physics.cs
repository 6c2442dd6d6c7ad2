// Stand-in for the Unity engine's plain physics, cameras and navigation: box and sphere colliders
// as axis-aligned shapes, Rigidbody velocity with gravity (no bouncing, no solver), contact and
// trigger messages each fixed step, Physics.Raycast, Camera with a perspective projection, and a
// NavMeshAgent that walks straight to its destination (no navmesh).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        static int nextId;
        internal int id = nextId++;
        public bool isTrigger { get; set; }
        public bool enabled { get; set; } = true;
        public Vector3 center { get; set; }

        internal override Component CopyFor(GameObject go)
        {
            var copy = (Collider)base.CopyFor(go);
            copy.id = nextId++;
            return copy;
        }

        internal Rigidbody attachedRigidbody
        {
            get
            {
                for (var t = transform; t is not null; t = t.parent)
                    if (t.GetComponent<Rigidbody>() is Rigidbody rb) return rb;
                return null;
            }
        }

        internal Vector3 WorldCenter => transform.TransformPoint(center);

        /// <summary>Half sizes of the world box that holds the shape.</summary>
        internal abstract Vector3 Extents { get; }

        internal bool Contains(Vector3 p)
        {
            var d = p - WorldCenter;
            if (this is SphereCollider s) return d.magnitude <= s.radius;
            var e = Extents;
            return Math.Abs(d.x) <= e.x && Math.Abs(d.y) <= e.y && Math.Abs(d.z) <= e.z;
        }

        /// <summary>Touching counts as overlapping, so a body resting on the ground is in contact.</summary>
        internal bool Overlaps(Collider other)
        {
            var a = WorldCenter; var b = other.WorldCenter;
            if (this is SphereCollider s1 && other is SphereCollider s2) return (a - b).magnitude <= s1.radius + s2.radius;
            if (other is SphereCollider) return other.Overlaps(this);
            var e = Extents + other.Extents;
            if (this is SphereCollider s)
            {
                var f = other.Extents;
                var closest = new Vector3(Math.Clamp(a.x, b.x - f.x, b.x + f.x), Math.Clamp(a.y, b.y - f.y, b.y + f.y), Math.Clamp(a.z, b.z - f.z, b.z + f.z));
                return (closest - a).magnitude <= s.radius;
            }
            return Math.Abs(a.x - b.x) <= e.x && Math.Abs(a.y - b.y) <= e.y && Math.Abs(a.z - b.z) <= e.z;
        }

        /// <summary>Distance along the ray to where it enters this shape, or -1.</summary>
        internal float Enter(Ray ray)
        {
            var c = WorldCenter;
            if (this is SphereCollider s)
            {
                var oc = ray.origin - c;
                float b = Vector3.Dot(oc, ray.direction), k = oc.sqrMagnitude - s.radius * s.radius, disc = b * b - k;
                if (disc < 0) return -1;
                float t = -b - (float)Math.Sqrt(disc);
                return t >= 0 ? t : -1;
            }
            var e = Extents;
            float near = 0, far = float.MaxValue;
            float[] o = { ray.origin.x - c.x, ray.origin.y - c.y, ray.origin.z - c.z };
            float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] h = { e.x, e.y, e.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f) { if (Math.Abs(o[i]) > h[i]) return -1; continue; }
                float t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
                if (near > far) return -1;
            }
            return near;
        }
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = new Vector3(1, 1, 1);

        /// <summary>
        /// The size is not multiplied by the transform's scale, while Unity scales a BoxCollider
        /// with its object.
        /// </summary>
        internal override Vector3 Extents
        {
            get
            {
                var q = transform.rotation;
                Vector3 ax = q * Vector3.right, ay = q * Vector3.up, az = q * Vector3.forward, h = size / 2;
                return new Vector3(
                    Math.Abs(ax.x) * h.x + Math.Abs(ay.x) * h.y + Math.Abs(az.x) * h.z,
                    Math.Abs(ax.y) * h.x + Math.Abs(ay.y) * h.y + Math.Abs(az.y) * h.z,
                    Math.Abs(ax.z) * h.x + Math.Abs(ay.z) * h.y + Math.Abs(az.z) * h.z);
            }
        }
    }

    public sealed class SphereCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
        /// <summary>
        /// The radius ignores the transform's scale; Unity scales a sphere's radius by its largest
        /// scale axis.
        /// </summary>
        internal override Vector3 Extents => new Vector3(radius, radius, radius);
    }

    public sealed class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }

        /// <summary>A force applied over one fixed step, to a body of unit mass.</summary>
        public void AddForce(Vector3 force) => velocity += force * Time.fixedStep;
    }

    public sealed class Collision
    {
        /// <summary>
        /// Only the other collider is carried; Unity's Collision also gives contact points and
        /// relative velocity.
        /// </summary>
        public Collider collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider?.transform;
    }

    public static class Physics
    {
        static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);
        internal static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        static List<Collider> Colliders() =>
            Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider>()).Where(c => c.enabled).ToList();

        /// <summary>Moves the bodies, then sends Enter for each new overlap and Stay for each lasting one.</summary>
        internal static void Step(float dt)
        {
            foreach (var o in Engine.objects.Where(o => o.activeInHierarchy).ToList())
                if (o.GetComponent<Rigidbody>() is Rigidbody rb && !rb.isKinematic)
                {
                    if (rb.useGravity) rb.velocity += gravity * dt;
                    o.transform.position += rb.velocity * dt;
                }
            var all = Colliders();
            var now = new HashSet<(Collider, Collider)>();
            var order = new List<(Collider, Collider)>();
            foreach (var a in all)
            {
                var ra = a.attachedRigidbody;
                if (ra is null) continue;
                foreach (var b in all)
                {
                    var rb = b.attachedRigidbody;
                    // Pairs are tested even when both bodies are kinematic, or a kinematic body
                    // meets a collider without a Rigidbody, so OnCollision messages go out where
                    // Unity sends none.
                    if (a == b || ra == rb || (rb is not null && b.id < a.id)) continue;
                    var pair = a.id < b.id ? (a, b) : (b, a);
                    if (a.Overlaps(b) && now.Add(pair)) order.Add(pair);
                }
            }
            foreach (var (a, b) in order)
            {
                bool enter = !contacts.Contains((a, b)), trigger = a.isTrigger || b.isTrigger;
                string message = (trigger ? "OnTrigger" : "OnCollision") + (enter ? "Enter" : "Stay");
                Send(a, b, message, trigger);
                Send(b, a, message, trigger);
            }
            // No Exit message is sent when a pair stops overlapping; Unity calls OnCollisionExit
            // or OnTriggerExit then.
            contacts = now;
        }

        static void Send(Collider to, Collider other, string message, bool trigger)
        {
            if (!to.gameObject.activeInHierarchy || !other.gameObject.activeInHierarchy || !to.enabled || !other.enabled) return;
            object arg = trigger ? other : new Collision { collider = other };
            foreach (var b in to.gameObject.components.OfType<MonoBehaviour>().ToList()) Engine.Call(b, message, arg);
        }

        public static bool Raycast(Ray ray, out RaycastHit hit) => Raycast(ray.origin, ray.direction, out hit, float.PositiveInfinity);

        /// <summary>The nearest collider the ray enters within maxDistance; a collider that holds the
        /// origin is not hit.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance) =>
            Cast(new Ray(origin, direction), out hit, maxDistance, true);

        internal static bool Cast(Ray ray, out RaycastHit hit, float maxDistance, bool hitTriggers)
        {
            hit = default;
            float best = maxDistance;
            foreach (var c in Colliders())
            {
                if ((!hitTriggers && c.isTrigger) || c.Contains(ray.origin)) continue;
                float t = c.Enter(ray);
                if (t >= 0 && t <= best) { best = t; hit = new RaycastHit { collider = c, distance = t, point = ray.origin + ray.direction * t }; }
            }
            return hit.collider is not null;
        }
    }

    public sealed class Camera : Behaviour
    {
        /// <summary>
        /// A constant here, while Unity's fieldOfView is a settable property that starts at 60.
        /// </summary>
        const float fieldOfView = 60;

        /// <summary>The active camera tagged MainCamera.</summary>
        public static Camera main =>
            Engine.objects.Where(o => o.tag == "MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c is not null && c.isActiveAndEnabled);

        float TanHalf => (float)Math.Tan(fieldOfView * Math.PI / 360);
        float Aspect => (float)Screen.width / Screen.height;

        public Ray ScreenPointToRay(Vector3 p)
        {
            float x = (p.x / Screen.width * 2 - 1) * TanHalf * Aspect, y = (p.y / Screen.height * 2 - 1) * TanHalf;
            return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1));
        }

        /// <summary>Where a world point is seen on screen, in pixels; z is its depth in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            var l = Quaternion.Inverse(transform.rotation) * (world - transform.position);
            return new Vector3((l.x / (l.z * TanHalf * Aspect) + 1) / 2 * Screen.width, (l.y / (l.z * TanHalf) + 1) / 2 * Screen.height, l.z);
        }
    }

    public sealed class NavMeshAgent : Behaviour
    {
        Vector3 target;
        bool hasPath, stopped;
        public float speed { get; set; } = 3.5f;
        public float stoppingDistance { get; set; }
        public bool updatePosition { get; set; } = true;
        public bool updateRotation { get; set; } = true;
        /// <summary>
        /// Always false in this stub; in Unity it is true while a requested path is still being
        /// computed.
        /// </summary>
        public bool pathPending => false;
        public Vector3 velocity { get; set; }

        public Vector3 destination
        {
            get => target;
            set { target = value; hasPath = true; }
        }

        /// <summary>
        /// Always true in this stub; Unity returns false when the destination request fails.
        /// </summary>
        public bool SetDestination(Vector3 value) { destination = value; return true; }
        public void Stop() => stopped = true;
        public void Resume() => stopped = false;

        public float remainingDistance => hasPath ? (target - transform.position).magnitude : 0;

        public Vector3 desiredVelocity =>
            hasPath && !stopped && remainingDistance > stoppingDistance ? (target - transform.position).normalized * speed : Vector3.zero;

        internal static void StepAll(float dt)
        {
            foreach (var o in Engine.objects.Where(o => o.activeInHierarchy).ToList())
                if (o.GetComponent<NavMeshAgent>() is NavMeshAgent a && a.enabled) a.Step(dt);
        }

        void Step(float dt)
        {
            var to = target - transform.position;
            float room = to.magnitude - stoppingDistance;
            if (!hasPath || stopped || room <= 0 || dt <= 0) { velocity = Vector3.zero; return; }
            var move = to.normalized * Math.Min(speed * dt, room);
            velocity = move / dt;
            if (updatePosition) transform.position += move;
            var flat = new Vector3(move.x, 0, move.z);
            if (updateRotation && flat.sqrMagnitude > 1e-8f) transform.rotation = Quaternion.LookRotation(flat);
        }
    }
}
