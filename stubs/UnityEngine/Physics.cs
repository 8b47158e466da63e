// Stands in for Unity's physics components: colliders as axis-aligned boxes, a Rigidbody that moves by its
// velocity (no gravity, no solver), and the Collision passed to OnCollisionEnter. Host runs the overlap checks.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        internal virtual Bounds LocalBounds
        {
            get
            {
                MeshFilter mf = GetComponent<MeshFilter>();
                Mesh mesh = mf == null ? null : mf.sharedMesh;
                return mesh == null ? new Bounds(Vector3.zero, Vector3.zero) : mesh.bounds;
            }
        }

        // The world box around the local bounds, scaled, rotated and moved as the transform says.
        public Bounds bounds => transform.WorldBounds(LocalBounds);
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Bounds LocalBounds => new Bounds(Vector3.zero, size);
    }

    public class MeshCollider : Collider
    {
    }

    public class Rigidbody : Component
    {
        private bool mKinematic;
        // A body made kinematic loses its velocity, as in Unity.
        public bool isKinematic
        {
            get { return mKinematic; }
            set { mKinematic = value; if (value) velocity = Vector3.zero; }
        }
        public Vector3 velocity;
        public float maxAngularVelocity = 7f;
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
    }
}
