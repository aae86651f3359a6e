// Stand-in for the Unity engine: plain physics, each collider an axis-aligned box around its object's position.
using NV = System.Numerics.Vector3;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool isTrigger;
        internal virtual Vector3 Center => Vector3.zero;
        internal abstract Vector3 Size { get; }

        // The corners of the box, grown by margin
        internal (NV min, NV max) Box(float margin)
        {
            NV center = (transform.position + Center).N, half = Size.N / 2 + new NV(margin);
            return (center - half, center + half);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);
        internal override Vector3 Center => center;
        internal override Vector3 Size => size;
    }

    public class CharacterController : Collider
    {
        public float radius = 0.5f;
        public float height = 2;
        public bool isGrounded { get; private set; }
        internal override Vector3 Size => new Vector3(radius * 2, height, radius * 2);

        // Moves the object; its bottom stops on the ground, the plane y = 0
        public void Move(Vector3 motion)
        {
            // Colliders never block the move here; Unity's Move stops at solid colliders in its
            // way and slides along them.
            Vector3 position = transform.position + motion;
            isGrounded = position.y <= height / 2;
            if (isGrounded)
                position.y = height / 2;
            transform.position = position;
        }
    }

    public class Collision
    {
        public Collider collider;
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Transform transform;
        public Vector3 point;
    }

    public static class Physics
    {
        internal static HashSet<(GameObject, GameObject)> touching = new HashSet<(GameObject, GameObject)>(); // Pairs that overlapped at the last step

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity) => Cast(new Ray(origin, direction), 0, out hitInfo, maxDistance);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity) => Cast(ray, 0, out hitInfo, maxDistance);
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance) => Cast(new Ray(origin, direction), radius, out hitInfo, maxDistance);
        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo) => Cast(ray, radius, out hitInfo, float.PositiveInfinity);

        static List<Collider> Colliders() => Engine.objects.SelectMany(o => o.components.OfType<Collider>()).ToList();

        // The nearest collider whose box, grown by radius, the ray enters, leaving out the boxes that it starts in
        static bool Cast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            NV o = ray.origin.N, d = ray.direction.N;
            foreach (Collider collider in Colliders())
            {
                var (min, max) = collider.Box(radius);
                float enter = 0, exit = maxDistance;
                bool inside = true;
                for (int i = 0; i < 3; i++)
                {
                    bool outside = o[i] < min[i] || o[i] > max[i];
                    inside &= !outside;
                    if (d[i] == 0)
                    {
                        if (outside)
                            exit = -1;
                        continue;
                    }
                    float a = (min[i] - o[i]) / d[i], b = (max[i] - o[i]) / d[i];
                    enter = Math.Max(enter, Math.Min(a, b));
                    exit = Math.Min(exit, Math.Max(a, b));
                }
                if (!inside && enter <= exit)
                {
                    maxDistance = enter;
                    hitInfo = new RaycastHit { transform = collider.transform, point = ray.origin + ray.direction * enter };
                }
            }
            return hitInfo.transform != null;
        }

        // Each physics step: the messages for each pair of objects of different roots whose colliders overlap, once a pair
        internal static void Step()
        {
            HashSet<(GameObject, GameObject)> now = new HashSet<(GameObject, GameObject)>();
            List<Collider> colliders = Colliders();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (Root(a.transform) == Root(b.transform) || !Overlap(a, b) || !now.Add((a.gameObject, b.gameObject)))
                        continue;
                    bool first = !touching.Contains((a.gameObject, b.gameObject));
                    // No Exit or OnCollisionStay message is ever sent here, unlike Unity, and
                    // overlapping boxes are never pushed apart.
                    if (a.isTrigger || b.isTrigger)
                    {
                        if (first)
                            Tell(a, b, "OnTriggerEnter", c => c);
                        Tell(a, b, "OnTriggerStay", c => c);
                    }
                    else if (first)
                        Tell(a, b, "OnCollisionEnter", c => new Collision { collider = c });
                }
            touching = now;
        }

        static Transform Root(Transform t) => t.parent == null ? t : Root(t.parent);

        static bool Overlap(Collider a, Collider b)
        {
            var (aMin, aMax) = a.Box(0);
            var (bMin, bMax) = b.Box(0);
            return aMin.X < bMax.X && aMax.X > bMin.X && aMin.Y < bMax.Y && aMax.Y > bMin.Y && aMin.Z < bMax.Z && aMax.Z > bMin.Z;
        }

        // Each side's scripts get the other's collider
        static void Tell(Collider a, Collider b, string message, Func<Collider, object> about)
        {
            foreach (MonoBehaviour script in a.gameObject.components.OfType<MonoBehaviour>().ToList())
                Engine.Send(script, message, about(b));
            foreach (MonoBehaviour script in b.gameObject.components.OfType<MonoBehaviour>().ToList())
                Engine.Send(script, message, about(a));
        }
    }
}
