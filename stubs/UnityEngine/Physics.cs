// Stand-in for Unity's physics: colliders are world axis-aligned boxes, rays and box casts, Rigidbody
// gravity and forces, landing on colliders, CharacterController.Move and the trigger and collision
// messages. Boxes stay axis-aligned (only their centers turn with the object), no friction.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        internal abstract void Box(out Vector3 min, out Vector3 max);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        internal override void Box(out Vector3 min, out Vector3 max)
        {
            Vector3 s = transform.localScale;
            Vector3 half = new Vector3(size.x * s.x, size.y * s.y, size.z * s.z) * 0.5f;
            Vector3 c = transform.position + transform.rotation * new Vector3(center.x * s.x, center.y * s.y, center.z * s.z);
            min = c - half;
            max = c + half;
        }
    }

    public class CharacterController : Collider
    {
        public float height { get; set; } = 2;
        public float radius { get; set; } = 0.5f;
        public Vector3 center { get; set; }
        public bool isGrounded { get; private set; }
        public Vector3 velocity { get; private set; }

        internal override void Box(out Vector3 min, out Vector3 max)
        {
            Vector3 half = new Vector3(radius, height * 0.5f, radius);
            min = transform.position + center - half;
            max = transform.position + center + half;
        }

        /// <summary>
        /// Moves straight to start plus motion and only settles downward onto tops, so it passes
        /// through walls and ceilings, whereas Unity's Move sweeps the capsule, stops at colliders
        /// and returns CollisionFlags.
        /// </summary>
        public void Move(Vector3 motion)
        {
            Vector3 start = transform.position;
            Box(out Vector3 oldMin, out _);
            transform.position = start + motion;
            isGrounded = motion.y <= 0 && Physics.Land(this, oldMin.y);
            velocity = Time.deltaTime > 0 ? (transform.position - start) / Time.deltaTime : Vector3.zero;
        }
    }

    public class Rigidbody : Component
    {
        public float mass { get; set; } = 1;
        public bool useGravity { get; set; } = true;

        private Vector3 _velocity;
        private Vector3 _force;

        public void AddForce(Vector3 force) => _force += force;

        internal void Step(float dt)
        {
            _velocity += (_force / mass + (useGravity ? Physics.Gravity : Vector3.zero)) * dt;
            _force = Vector3.zero;
            Collider own = GetComponent<Collider>();
            float oldBottom = 0;
            if (own != null)
            {
                own.Box(out Vector3 min, out _);
                oldBottom = min.y;
            }
            transform.position += _velocity * dt;
            // A falling body stops on top of what it lands on.
            if (_velocity.y < 0 && own != null && Physics.Land(own, oldBottom)) _velocity = Vector3.zero;
        }
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
    }

    public struct RaycastHit
    {
        /// <summary>
        /// Only the collider is set, whereas Unity's hit also carries point, normal and distance.
        /// </summary>
        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        private const float Skin = 1e-4f;
        internal static readonly Vector3 Gravity = new Vector3(0, -9.81f, 0);

        private static readonly HashSet<(Collider, Collider)> Contacts = new HashSet<(Collider, Collider)>();

        private static List<Collider> Colliders() => Object.FindObjectsOfType<Collider>().Where(c => c.enabled).ToList();

        private static bool Inside(Vector3 p, Vector3 min, Vector3 max) =>
            p.x > min.x && p.x < max.x && p.y > min.y && p.y < max.y && p.z > min.z && p.z < max.z;

        private static bool Overlap(Vector3 aMin, Vector3 aMax, Vector3 bMin, Vector3 bMax, float skin) =>
            aMin.x < bMax.x + skin && bMin.x < aMax.x + skin && aMin.y < bMax.y + skin && bMin.y < aMax.y + skin
            && aMin.z < bMax.z + skin && bMin.z < aMax.z + skin;

        // Distance along the ray to the box, or -1.
        private static float Enter(Vector3 origin, Vector3 dir, Vector3 min, Vector3 max)
        {
            float near = 0, far = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(dir[i]) < 1e-8f)
                {
                    if (origin[i] < min[i] || origin[i] > max[i]) return -1;
                    continue;
                }
                float t1 = (min[i] - origin[i]) / dir[i], t2 = (max[i] - origin[i]) / dir[i];
                near = System.Math.Max(near, System.Math.Min(t1, t2));
                far = System.Math.Min(far, System.Math.Max(t1, t2));
            }
            return near <= far ? near : -1;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask = ~(1 << 2))
        {
            hitInfo = default;
            float best = float.MaxValue;
            foreach (Collider c in Colliders())
            {
                if ((layerMask & 1 << c.gameObject.layer) == 0) continue;
                c.Box(out Vector3 min, out Vector3 max);
                if (Inside(ray.origin, min, max)) continue;
                float d = Enter(ray.origin, ray.direction, min, max);
                if (d < 0 || d > maxDistance || d >= best) continue;
                best = d;
                hitInfo = new RaycastHit { collider = c };
            }
            return hitInfo.collider != null;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) =>
            Raycast(new Ray(origin, direction), out hitInfo, maxDistance);

        /// <summary>
        /// The orientation is ignored and the box is swept axis-aligned, whereas Unity rotates the
        /// box by it.
        /// </summary>
        public static bool BoxCast(Vector3 center, Vector3 halfExtents, Vector3 direction, Quaternion orientation, float maxDistance)
        {
            foreach (Collider c in Colliders())
            {
                c.Box(out Vector3 min, out Vector3 max);
                if (Overlap(center - halfExtents, center + halfExtents, min, max, 0)) continue;
                float d = Enter(center, direction.normalized, min - halfExtents, max + halfExtents);
                if (d >= 0 && d <= maxDistance) return true;
            }
            return false;
        }

        // Puts the collider on the highest top that it came down on, or sank into less deep than any
        // other way out (as when a controller grows taller); true when it landed.
        internal static bool Land(Collider body, float oldBottom)
        {
            body.Box(out Vector3 min, out Vector3 max);
            float? top = null;
            foreach (Collider c in Colliders())
            {
                if (c.isTrigger || c.gameObject == body.gameObject) continue;
                c.Box(out Vector3 cMin, out Vector3 cMax);
                if (!(min.x < cMax.x && cMin.x < max.x && min.z < cMax.z && cMin.z < max.z)) continue;
                float up = cMax.y - min.y;
                float side = System.Math.Min(System.Math.Min(max.x - cMin.x, cMax.x - min.x), System.Math.Min(max.z - cMin.z, cMax.z - min.z));
                bool landed = oldBottom >= cMax.y - 0.05f && up >= -Skin;
                bool sunk = up > 0 && up < max.y - cMin.y && up < side;
                if ((landed || sunk) && (top == null || cMax.y > top)) top = cMax.y;
            }
            if (top == null) return false;
            body.transform.position += new Vector3(0, top.Value - min.y, 0);
            return true;
        }

        internal static void Step(float dt)
        {
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>()) body.Step(dt);
            List<Collider> colliders = Colliders();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject) continue;
                    a.Box(out Vector3 aMin, out Vector3 aMax);
                    b.Box(out Vector3 bMin, out Vector3 bMax);
                    if (!Overlap(aMin, aMax, bMin, bMax, Skin)) continue;
                    now.Add((a, b));
                    bool fresh = !Contacts.Contains((a, b));
                    // Pairs get messages whether or not either side has a Rigidbody, and
                    // collisions only get OnCollisionEnter, whereas Unity needs a Rigidbody on one
                    // side and also sends OnCollisionStay and OnCollisionExit.
                    if (a.isTrigger || b.isTrigger) Message(a, b, fresh ? "OnTriggerEnter" : "OnTriggerStay", false);
                    else if (fresh) Message(a, b, "OnCollisionEnter", true);
                }
            }
            foreach ((Collider a, Collider b) in Contacts.Where(p => !now.Contains(p)).ToList())
            {
                if ((a.isTrigger || b.isTrigger) && a && b) Message(a, b, "OnTriggerExit", false);
            }
            Contacts.Clear();
            Contacts.UnionWith(now);
        }

        private static void Message(Collider a, Collider b, string message, bool collision)
        {
            void Send(Collider to, Collider other)
            {
                foreach (Component c in to.gameObject._components.ToList())
                {
                    if (c._awoken) Engine.Send(c, message, collision ? new Collision { gameObject = other.gameObject } : other);
                }
            }
            Send(a, b);
            Send(b, a);
        }
    }
}
