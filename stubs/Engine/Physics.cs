// Stand-in for Unity's physics types (Rigidbody, Collider, BoxCollider, Collision, Physics.Raycast,
// RaycastHit, ForceMode). There is no solver: a Rigidbody holds its velocity, which the host loop
// adds to the position of non-kinematic bodies each frame (no gravity, no contacts); contacts are
// delivered by the host with Host.Send. Raycast tests a ray against the bounds of the active,
// enabled BoxColliders and nothing else.
namespace UnityEngine
{
    public enum ForceMode { Impulse }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;

        public void AddForce(float x, float y, float z, ForceMode mode) { AddForce(new Vector3(x, y, z), mode); }
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (isKinematic) return;
            velocity += force;
        }
        public void AddRelativeForce(Vector3 force, ForceMode mode) { AddForce(transform.rotation * force, mode); }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger;
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        /// <summary>The world box around the collider: its size scaled by the transform, turned by the rotation and boxed again along the axes.</summary>
        public override Bounds bounds
        {
            get
            {
                Quaternion r = transform.rotation;
                Vector3 e = Vector3.Scale(transform.lossyScale, size) * 0.5f;
                Vector3 a = r * new Vector3(e.x, 0, 0), b = r * new Vector3(0, e.y, 0), c = r * new Vector3(0, 0, e.z);
                Vector3 ext = new Vector3(Mathf.Abs(a.x) + Mathf.Abs(b.x) + Mathf.Abs(c.x), Mathf.Abs(a.y) + Mathf.Abs(b.y) + Mathf.Abs(c.y), Mathf.Abs(a.z) + Mathf.Abs(b.z) + Mathf.Abs(c.z));
                return new Bounds(transform.position, ext * 2f);
            }
        }
    }

    /// <summary>A contact, made by the host for OnCollisionEnter: the other object.</summary>
    public class Collision
    {
        public Collision(GameObject other) { gameObject = other; }
        public GameObject gameObject { get; }
        public Transform transform { get { return gameObject.transform; } }
    }

    public struct RaycastHit
    {
        public Vector3 normal;
        public Collider collider;
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public static class Physics
    {
        /// <summary>The nearest active, enabled BoxCollider whose bounds the ray enters within maxDistance (a box the ray starts in is not hit).</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Vector3 d = direction.normalized;
            float best = maxDistance;
            bool found = false;
            foreach (GameObject go in Host.Objects)
            {
                if (!go.activeInHierarchy) continue;
                foreach (BoxCollider box in go.GetComponents<BoxCollider>())
                {
                    if (!box.enabled) continue;
                    Bounds bb = box.bounds;
                    float[] o = Axes(origin), v = Axes(d), lo = Axes(bb.min), hi = Axes(bb.max);
                    float tIn = float.NegativeInfinity, tOut = float.PositiveInfinity;
                    int axis = 0;
                    bool miss = false;
                    for (int i = 0; i < 3 && !miss; i++)
                    {
                        if (Mathf.Abs(v[i]) < 1e-8f) { miss = o[i] < lo[i] || o[i] > hi[i]; continue; }
                        float t1 = (lo[i] - o[i]) / v[i], t2 = (hi[i] - o[i]) / v[i];
                        if (Mathf.Min(t1, t2) > tIn) { tIn = Mathf.Min(t1, t2); axis = i; }
                        tOut = Mathf.Min(tOut, Mathf.Max(t1, t2));
                        miss = tIn > tOut;
                    }
                    float[] n = new float[3];
                    n[axis] = v[axis] > 0 ? -1f : 1f;
                    if (miss || tIn < 0f || tIn > best) continue;
                    best = tIn;
                    found = true;
                    hitInfo = new RaycastHit { normal = new Vector3(n[0], n[1], n[2]), collider = box };
                }
            }
            return found;
        }

        static float[] Axes(Vector3 v) { return new[] { v.x, v.y, v.z }; }
    }
}
