// Stand-ins for UnityEngine's rays and physics: Physics.Raycast tests the active world objects
// (not UI) that hold a Collider, or are blank placeholders, as spheres around their positions
// (a collider's radius, a placeholder's half its scale); the one whose surface the ray meets
// first is hit, at that point.
namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }

        public Vector3 GetPoint(float distance)
        {
            return origin + direction * distance;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;

        public Transform transform
        {
            get { return collider == null ? null : collider.transform; }
        }
    }

    public class Collider : Component
    {
        public float radius = 0.5f;
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            float best = float.MaxValue;
            foreach (Object o in EngineLoop.FindAll(typeof(GameObject), false))
            {
                GameObject go = (GameObject)o;
                Collider collider = null;
                foreach (Component c in go.m_Components)
                {
                    if (c is Collider)
                    {
                        collider = (Collider)c;
                    }
                }
                if ((collider == null && !go.m_IsBlank) || go.GetComponentInParent<Canvas>() != null)
                {
                    continue;
                }
                Vector3 scale = go.transform.lossyScale;
                float radius = collider != null ? collider.radius : 0.5f * Mathf.Max(Mathf.Abs(scale.x), Mathf.Max(Mathf.Abs(scale.y), Mathf.Abs(scale.z)));
                Vector3 toCenter = go.transform.position - ray.origin;
                float along = Vector3.Dot(toCenter, ray.direction);
                float off = (toCenter - ray.direction * along).magnitude;
                float entry = along - Mathf.Sqrt(Mathf.Max(radius * radius - off * off, 0f));
                if (along < 0f || off > radius || entry >= best)
                {
                    continue;
                }
                best = entry;
                if (collider == null)
                {
                    collider = go.AddComponent<Collider>();
                    collider.radius = radius;
                }
                hitInfo.collider = collider;
                hitInfo.point = ray.GetPoint(best);
                hitInfo.distance = best;
            }
            return hitInfo.collider != null;
        }
    }
}
