// Stand-in for Unity's physics, done plainly: every collider is a box around its transform.
// Raycasts hit the nearest enabled collider of an active object; once a frame a trigger that
// starts or stops overlapping a collider, where either object has a Rigidbody or a
// CharacterController, sends OnTriggerEnter/OnTriggerExit to both objects, and a solid collider
// of an object with a non-kinematic Rigidbody that starts touching another solid collider sends
// OnCollisionEnter to both. Rigidbodies hold their values.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force,
        Acceleration,
        Impulse,
        VelocityChange
    }

    public struct Ray
    {
        private Vector3 dir;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            dir = direction.normalized;
        }

        public Vector3 origin { get; set; }

        public Vector3 direction
        {
            get { return dir; }
            set { dir = value.normalized; }
        }

        public Vector3 GetPoint(float distance)
        {
            return origin + dir * distance;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Vector2 textureCoord { get; set; }
        public Collider collider { get; internal set; }

        public Transform transform
        {
            get { return collider == null ? null : collider.transform; }
        }

        public Rigidbody rigidbody
        {
            get { return collider == null ? null : collider.GetComponent<Rigidbody>(); }
        }
    }

    /// <summary>
    /// Holds only the other collider; Unity's Collision also carries contacts, relative velocity
    /// and impulse, which this stub lacks.
    /// </summary>
    public class Collision
    {
        public Collider collider { get; internal set; }

        public GameObject gameObject
        {
            get { return collider.gameObject; }
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        /// <summary>Half the box's size in its own axes, scaled.</summary>
        internal virtual Vector3 HalfSize
        {
            get { return Abs(transform.lossyScale) * 0.5f; }
        }

        internal virtual Vector3 LocalCenter
        {
            get { return Vector3.zero; }
        }

        internal static Vector3 Abs(Vector3 v)
        {
            return new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z));
        }

        internal Vector3 WorldCenter
        {
            get { return transform.TransformPoint(LocalCenter); }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public Vector3 size { get; set; } = Vector3.one;

        internal override Vector3 HalfSize
        {
            get { return Abs(Vector3.Scale(size, transform.lossyScale)) * 0.5f; }
        }

        internal override Vector3 LocalCenter
        {
            get { return center; }
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public float radius { get; set; } = 0.5f;

        internal override Vector3 HalfSize
        {
            get
            {
                Vector3 s = Abs(transform.lossyScale);
                // A cube, not a sphere: half side is radius times the largest scale, so radius 0.5
                // at scale (2, 1, 1) gives half size 1 on every axis, and corners hit where a
                // Unity sphere would miss.
                return Vector3.one * (radius * Mathf.Max(s.x, Mathf.Max(s.y, s.z)));
            }
        }

        internal override Vector3 LocalCenter
        {
            get { return center; }
        }
    }

    /// <summary>
    /// No mesh is used: it is the plain box of the transform's scale from Collider, unlike Unity,
    /// which tests the mesh itself.
    /// </summary>
    public class MeshCollider : Collider
    {
    }

    public class CharacterController : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;

        internal override Vector3 HalfSize
        {
            get { return Abs(Vector3.Scale(new Vector3(radius, Mathf.Max(height * 0.5f, radius), radius), transform.lossyScale)); }
        }

        internal override Vector3 LocalCenter
        {
            get { return center; }
        }

        /// <summary>Moves the transform by motion; nothing blocks it.</summary>
        public void Move(Vector3 motion)
        {
            // Returns nothing and sets no grounded state, unlike Unity's Move, which returns
            // CollisionFlags.
            transform.position += motion;
        }
    }

    /// <summary>
    /// Nothing integrates these values: velocity never moves the transform and useGravity adds no
    /// fall, unlike Unity's simulated body.
    /// </summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public bool freezeRotation { get; set; }
        public float mass { get; set; } = 1f;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            // Velocity changes at once, where Unity applies the force at the next physics step;
            // with mass 2 and fixedDeltaTime 0.02, Force mode adds force times 0.01.
            if (mode == ForceMode.VelocityChange)
                velocity += force;
            else if (mode == ForceMode.Impulse)
                velocity += force / mass;
            else
                velocity += force * (mode == ForceMode.Force ? Time.fixedDeltaTime / mass : Time.fixedDeltaTime);
        }
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;

        private static readonly List<KeyValuePair<Collider, Collider>> touching = new List<KeyValuePair<Collider, Collider>>();
        private static readonly List<KeyValuePair<Collider, Collider>> colliding = new List<KeyValuePair<Collider, Collider>>();

        internal static void Reset()
        {
            touching.Clear();
            colliding.Clear();
        }

        private static List<Collider> Live()
        {
            List<Collider> list = new List<Collider>();
            foreach (GameObject go in Engine.AllGameObjects())
                if (go.activeInHierarchy)
                    foreach (Collider c in go.GetComponents<Collider>())
                        if (c.enabled)
                            list.Add(c);
            return list;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = new RaycastHit();
            bool hit = false;
            Vector3 dir = direction.normalized;
            foreach (Collider c in Live())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0)
                    continue;
                RaycastHit h;
                if (HitBox(c, origin, dir, out h) && h.distance <= maxDistance && (!hit || h.distance < hitInfo.distance))
                {
                    hitInfo = h;
                    hit = true;
                }
            }
            return hit;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }

        /// <summary>Slab test in the box's own axes; a ray that starts inside does not hit, as in Unity.</summary>
        private static bool HitBox(Collider c, Vector3 origin, Vector3 dir, out RaycastHit hit)
        {
            hit = new RaycastHit();
            Quaternion inv = Quaternion.Inverse(c.transform.rotation);
            Vector3 o = inv * (origin - c.WorldCenter);
            Vector3 d = inv * dir;
            Vector3 half = c.HalfSize;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            int axis = 0;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(d[i]) < 1e-8f)
                {
                    if (Mathf.Abs(o[i]) > half[i])
                        return false;
                    continue;
                }
                float t1 = (-half[i] - o[i]) / d[i];
                float t2 = (half[i] - o[i]) / d[i];
                if (t1 > t2)
                {
                    float t = t1;
                    t1 = t2;
                    t2 = t;
                }
                if (t1 > near)
                {
                    near = t1;
                    axis = i;
                }
                far = Mathf.Min(far, t2);
            }
            if (near > far || near < 0f)
                return false;
            Vector3 local = o + d * near;
            Vector3 n = Vector3.zero;
            n[axis] = -Mathf.Sign(d[axis]);
            hit.distance = near;
            hit.point = origin + dir * near;
            hit.normal = c.transform.rotation * n;
            hit.collider = c;
            // Filled for every box from the hit's local x and y, where Unity gives texture
            // coordinates only for a MeshCollider hit and zero otherwise.
            hit.textureCoord = new Vector2(half.x > 0f ? local.x / (2f * half.x) + 0.5f : 0.5f, half.y > 0f ? local.y / (2f * half.y) + 0.5f : 0.5f);
            return true;
        }

        private static void Bounds(Collider c, out Vector3 min, out Vector3 max)
        {
            Vector3 center = c.WorldCenter;
            Vector3 half = c.HalfSize;
            Quaternion r = c.transform.rotation;
            Vector3 ext = Collider.Abs(r * new Vector3(half.x, 0f, 0f)) + Collider.Abs(r * new Vector3(0f, half.y, 0f)) + Collider.Abs(r * new Vector3(0f, 0f, half.z));
            min = center - ext;
            max = center + ext;
        }

        private static bool Overlap(Collider a, Collider b)
        {
            Vector3 amin, amax, bmin, bmax;
            Bounds(a, out amin, out amax);
            Bounds(b, out bmin, out bmax);
            // Compares world axis-aligned bounds of each rotated box, so a rotated box overlaps
            // sooner than under Unity's exact shape test.
            return amin.x <= bmax.x && amax.x >= bmin.x && amin.y <= bmax.y && amax.y >= bmin.y && amin.z <= bmax.z && amax.z >= bmin.z;
        }

        private static bool Moves(Collider c)
        {
            return c.GetComponent<Rigidbody>() != null || c.GetComponent<CharacterController>() != null;
        }

        private static int IndexOf(List<KeyValuePair<Collider, Collider>> list, Collider a, Collider b)
        {
            return list.FindIndex(p => (ReferenceEquals(p.Key, a) && ReferenceEquals(p.Value, b)) || (ReferenceEquals(p.Key, b) && ReferenceEquals(p.Value, a)));
        }

        internal static void UpdateTriggers()
        {
            List<Collider> live = Live();
            List<KeyValuePair<Collider, Collider>> now = Overlapping(live, c => c.isTrigger, (a, b) => Moves(a) || Moves(b));
            List<KeyValuePair<Collider, Collider>> before = Keep(touching, now);
            foreach (KeyValuePair<Collider, Collider> p in before)
                if (IndexOf(now, p.Key, p.Value) < 0 && p.Key != null && p.Value != null)
                    Notify(p, "OnTriggerExit", c => c);
            foreach (KeyValuePair<Collider, Collider> p in now)
                if (IndexOf(before, p.Key, p.Value) < 0)
                    Notify(p, "OnTriggerEnter", c => c);

            // Only OnCollisionEnter is sent; there is no OnCollisionStay, OnCollisionExit or
            // OnTriggerStay as in Unity.
            now = Overlapping(live, c => !c.isTrigger && Falls(c), (a, b) => !b.isTrigger);
            before = Keep(colliding, now);
            foreach (KeyValuePair<Collider, Collider> p in now)
                if (IndexOf(before, p.Key, p.Value) < 0)
                    Notify(p, "OnCollisionEnter", c => new Collision { collider = c });
        }

        private static bool Falls(Collider c)
        {
            Rigidbody body = c.GetComponent<Rigidbody>();
            return body != null && !body.isKinematic;
        }

        /// <summary>Each overlapping pair of a collider that is first and one of another object that goes with it.</summary>
        private static List<KeyValuePair<Collider, Collider>> Overlapping(List<Collider> live, System.Func<Collider, bool> first, System.Func<Collider, Collider, bool> with)
        {
            List<KeyValuePair<Collider, Collider>> pairs = new List<KeyValuePair<Collider, Collider>>();
            foreach (Collider a in live)
            {
                if (!first(a))
                    continue;
                foreach (Collider b in live)
                    if (b.gameObject != a.gameObject && with(a, b) && IndexOf(pairs, a, b) < 0 && Overlap(a, b))
                        pairs.Add(new KeyValuePair<Collider, Collider>(a, b));
            }
            return pairs;
        }

        /// <summary>Keeps this frame's pairs and returns last frame's.</summary>
        private static List<KeyValuePair<Collider, Collider>> Keep(List<KeyValuePair<Collider, Collider>> kept, List<KeyValuePair<Collider, Collider>> now)
        {
            List<KeyValuePair<Collider, Collider>> before = new List<KeyValuePair<Collider, Collider>>(kept);
            kept.Clear();
            kept.AddRange(now);
            return before;
        }

        /// <summary>Sends the message to both objects, each with what it met as argument gives it.</summary>
        private static void Notify(KeyValuePair<Collider, Collider> pair, string message, System.Func<Collider, object> argument)
        {
            foreach (MonoBehaviour mb in pair.Key.gameObject.GetComponents<MonoBehaviour>())
                Engine.Call(mb, message, argument(pair.Value));
            foreach (MonoBehaviour mb in pair.Value.gameObject.GetComponents<MonoBehaviour>())
                Engine.Call(mb, message, argument(pair.Key));
        }
    }
}
