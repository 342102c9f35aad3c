// Stand-in for the Unity engine's physics: box colliders, rigidbodies that hold their state, and
// Physics.Raycast against the box colliders of the active objects. Nothing is simulated.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody body = t.GetComponent<Rigidbody>();
                    if (body != null)
                        return body;
                }
                return null;
            }
        }

        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        /// <summary>
        /// The world-space box that holds the eight corners of the rotated, scaled box.
        /// </summary>
        public override Bounds bounds
        {
            get
            {
                Vector3 half = size * 0.5f;
                var result = new Bounds(transform.TransformPoint(center), Vector3.zero);
                for (int corner = 0; corner < 8; corner++)
                {
                    var offset = new Vector3((corner & 1) == 0 ? -half.x : half.x,
                                             (corner & 2) == 0 ? -half.y : half.y,
                                             (corner & 4) == 0 ? -half.z : half.z);
                    result.Encapsulate(transform.TransformPoint(center + offset));
                }
                return result;
            }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public Vector3 centerOfMass;
        public float mass = 1f;
        public bool isKinematic;
        public bool useGravity = true;

        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public Quaternion rotation
        {
            get { return transform.rotation; }
            set { transform.rotation = value; }
        }

        public Vector3 worldCenterOfMass
        {
            get { return transform.TransformPoint(centerOfMass); }
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            RaycastHit hitInfo;
            return Raycast(origin, direction, out hitInfo, maxDistance, layerMask);
        }

        /// <summary>
        /// The nearest enabled, non-trigger collider on an active object of a layer in layerMask
        /// that the ray enters within maxDistance.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            var ray = new Ray(origin, direction);
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (Collider collider in AllColliders())
            {
                // Trigger colliders are always skipped here, while Unity by default
                // (Physics.queriesHitTriggers) lets a raycast hit them too.
                if (!collider.enabled || collider.isTrigger || (layerMask & (1 << collider.gameObject.layer)) == 0)
                    continue;
                // The ray is tested against the collider's axis-aligned world bounds, not its
                // shape, and the normal is that bound's face. A rotated BoxCollider is hit
                // anywhere in the box around its corners, and a plain Collider only at the point
                // of its zero-size bounds, unlike Unity, which hits the collider's real surface.
                Bounds bounds = collider.bounds;
                float distance;
                if (!bounds.IntersectRay(ray, out distance) || distance > maxDistance || (found && distance >= hitInfo.distance))
                    continue;
                Vector3 point = ray.GetPoint(distance);
                hitInfo = new RaycastHit { point = point, distance = distance, collider = collider, normal = FaceNormal(bounds, point) };
                found = true;
            }
            return found;
        }

        static Vector3 FaceNormal(Bounds bounds, Vector3 point)
        {
            Vector3 local = point - bounds.center;
            Vector3 extents = bounds.extents;
            float dx = extents.x > 0f ? System.Math.Abs(local.x) / extents.x : 0f;
            float dy = extents.y > 0f ? System.Math.Abs(local.y) / extents.y : 0f;
            float dz = extents.z > 0f ? System.Math.Abs(local.z) / extents.z : 0f;
            if (dx >= dy && dx >= dz)
                return new Vector3(Mathf.Sign(local.x), 0f, 0f);
            if (dy >= dz)
                return new Vector3(0f, Mathf.Sign(local.y), 0f);
            return new Vector3(0f, 0f, Mathf.Sign(local.z));
        }

        static IEnumerable<Collider> AllColliders()
        {
            foreach (GameObject gameObject in PlayerLoop.objects)
                if (gameObject.activeInHierarchy)
                    foreach (Collider collider in gameObject.GetComponents<Collider>())
                        yield return collider;
        }
    }
}
