// Stand-in for the Unity engine (not the engine): cameras, rays and the physics queries, against box
// colliders.
namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin { get; }
        public Vector3 direction { get; }

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Transform transform { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
    }

    public class Camera : Behaviour
    {
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5;
        public float fieldOfView { get; set; } = 60;

        // Half the screen's height spans the orthographic size, or the half field of view.
        float Span(float depth) => orthographic ? orthographicSize : depth * Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);

        public Ray ScreenPointToRay(Vector3 position)
        {
            float half = Screen.height / 2f;
            Vector3 offset = (transform.right * (position.x - Screen.width / 2f) + transform.up * (position.y - half)) * (Span(1) / half);
            return orthographic ? new Ray(transform.position + offset, transform.forward) : new Ray(transform.position, transform.forward + offset);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            float depth = Vector3.Dot(d, transform.forward), half = Screen.height / 2f, scale = half / Span(depth);
            return new Vector3(Screen.width / 2f + Vector3.Dot(d, transform.right) * scale, half + Vector3.Dot(d, transform.up) * scale, depth);
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        // Slabs in the box's own space; a ray that starts inside does not hit it.
        internal bool Cast(Vector3 origin, Vector3 direction, float radius, out float distance)
        {
            Vector3 o = transform.InverseTransformPoint(origin) - center;
            Vector3 d = transform.InverseTransformPoint(origin + direction) - center - o;
            float near = 0, far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                // The box is grown by the radius along each of its own axes, in its scaled local
                // units, so a sphere cast sweeps a box rather than Unity's sphere.
                float half = size[i] / 2 + radius;
                if (Mathf.Abs(d[i]) < 1e-6f)
                {
                    far = Mathf.Abs(o[i]) > half ? -1 : far;
                    continue;
                }
                float t1 = (-half - o[i]) / d[i], t2 = (half - o[i]) / d[i];
                near = Mathf.Max(near, Mathf.Min(t1, t2));
                far = Mathf.Min(far, Mathf.Max(t1, t2));
            }
            distance = near;
            return near > 0 && near <= far;
        }
    }

    public class Rigidbody : Component
    {
        public bool freezeRotation { get; set; }
    }

    // Enabled colliders of active objects, nearest first.
    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return SphereCast(ray.origin, 0, ray.direction, out hitInfo, float.PositiveInfinity);
        }

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            bool found = false;
            // Only box colliders are tested and there is no layer mask, whereas Unity's queries
            // cover every collider type.
            foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>())
            {
                if (box.enabled && box.Cast(origin, direction.normalized, radius, out float distance) && distance <= maxDistance && (!found || distance < hitInfo.distance))
                {
                    found = true;
                    hitInfo = new RaycastHit { transform = box.transform, point = origin + direction.normalized * distance, distance = distance };
                }
            }
            return found;
        }
    }
}
