// Stand-in for Unity's engine (UnityEngine): plain physics. Colliders are boxes (a capsule's box
// from its height and radius); ray casts and capsule checks test them; trigger overlaps send
// OnTriggerEnter and OnTriggerExit; a Rigidbody keeps velocity but nothing moves it and there is
// no collision solving (the host sends OnCollisionEnter as the physics engine would).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        /// <summary>The world box: by default the object's scale around its position.</summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, Abs(transform.lossyScale)); } }

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; !ReferenceEquals(t, null); t = t.parent)
                {
                    Rigidbody rb = t.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        internal static Vector3 Abs(Vector3 v) { return new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z)); }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        public override Bounds bounds
        {
            // The box keeps the world axes and ignores rotation here; Unity's bounds enclose the
            // rotated collider.
            get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(size, Abs(transform.lossyScale))); }
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        public float height = 2f;

        public override Bounds bounds
        {
            get
            {
                Vector3 s = Abs(transform.lossyScale);
                float d = radius * 2f;
                return new Bounds(transform.TransformPoint(center), new Vector3(d * s.x, Mathf.Max(height, d) * s.y, d * s.z));
            }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        public bool isKinematic;
        public bool freezeRotation;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            // Velocity changes at once here; Unity applies added forces in the next physics step.
            switch (mode)
            {
                case ForceMode.Force: velocity += force / mass * Time.fixedDeltaTime; break;
                case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                default: velocity += force; break;
            }
        }

        public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) { AddForce(transform.rotation * force, mode); }

        /// <summary>
        /// The position is ignored here, so no torque arises; Unity also spins the body about its
        /// center of mass.
        /// </summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force) { AddForce(force, mode); }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider { get; internal set; }
        public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }

        public Transform transform
        {
            get
            {
                if (collider == null) return null;
                Rigidbody rb = rigidbody;
                return rb != null ? rb.transform : collider.transform;
            }
        }
    }

    /// <summary>
    /// Only the other collider is carried here; Unity's Collision also reports contacts, impulse
    /// and relative velocity.
    /// </summary>
    public class Collision
    {
        public Collision(Collider collider) { this.collider = collider; }

        public Collider collider { get; private set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
        public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static List<Collider> Colliders(int layerMask)
        {
            var list = new List<Collider>();
            foreach (GameObject go in Engine.SceneObjects())
                if ((layerMask & (1 << go.layer)) != 0)
                    foreach (Component c in go.components)
                        if (c is Collider col && col.enabled && !col.destroyed) list.Add(col);
            return list;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }

        /// <summary>The nearest collider on the ray; one that the ray starts inside is not hit, as in Unity.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = new RaycastHit();
            if (direction.sqrMagnitude < 1e-12f) return false;
            Ray ray = new Ray(origin, direction);
            bool found = false;
            foreach (Collider c in Colliders(layerMask))
            {
                // Each collider is tested as its axis-aligned box here, so capsules and turned
                // boxes are hit as boxes.
                Bounds b = c.bounds;
                float d;
                if (b.Contains(origin) || !b.IntersectRay(ray, out d) || d > maxDistance) continue;
                if (found && d >= hitInfo.distance) continue;
                found = true;
                hitInfo = new RaycastHit { point = ray.GetPoint(d), distance = d, collider = c };
                hitInfo.normal = FaceNormal(b, hitInfo.point);
            }
            return found;
        }

        static Vector3 FaceNormal(Bounds b, Vector3 p)
        {
            Vector3 e = b.extents, q = p - b.center;
            float nx = e.x > 0 ? Mathf.Abs(q.x) / e.x : 0, ny = e.y > 0 ? Mathf.Abs(q.y) / e.y : 0, nz = e.z > 0 ? Mathf.Abs(q.z) / e.z : 0;
            if (nx >= ny && nx >= nz) return new Vector3(q.x >= 0 ? 1 : -1, 0, 0);
            if (ny >= nz) return new Vector3(0, q.y >= 0 ? 1 : -1, 0);
            return new Vector3(0, 0, q.z >= 0 ? 1 : -1);
        }

        /// <summary>Whether any collider of the layers touches the capsule from start to end.</summary>
        public static bool CheckCapsule(Vector3 start, Vector3 end, float radius, int layerMask = DefaultRaycastLayers)
        {
            // Seventeen points on the segment are checked here, so a thin collider lying between
            // them can be missed.
            const int samples = 16;
            foreach (Collider c in Colliders(layerMask))
            {
                Bounds b = c.bounds;
                for (int i = 0; i <= samples; i++)
                    if (b.SqrDistance(Vector3.Lerp(start, end, i / (float)samples)) <= radius * radius) return true;
            }
            return false;
        }

        /// <summary>One physics step's trigger events: a trigger and another collider that start or stop overlapping.</summary>
        internal static void UpdateTriggers()
        {
            List<Collider> all = Colliders(~0);
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    // No Rigidbody is needed here; Unity sends trigger messages only when one of
                    // the pair has one, and it also sends OnTriggerStay.
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && a.bounds.Intersects(b.bounds))
                        now.Add((a, b));
                }
            foreach (var pair in now)
                if (!touching.Contains(pair)) Send("OnTriggerEnter", pair);
            foreach (var pair in touching)
                if (!now.Contains(pair)) Send("OnTriggerExit", pair);
            touching.Clear();
            touching.UnionWith(now);
        }

        static void Send(string message, (Collider a, Collider b) pair)
        {
            if (pair.a == null || pair.b == null) return;
            pair.a.gameObject.SendMessage(message, pair.b, SendMessageOptions.DontRequireReceiver);
            pair.b.gameObject.SendMessage(message, pair.a, SendMessageOptions.DontRequireReceiver);
        }

        internal static void Reset() { touching.Clear(); }
    }
}
