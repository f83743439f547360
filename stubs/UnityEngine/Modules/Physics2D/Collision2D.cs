// Stand-in for UnityEngine (Unity engine): Collision2D — the details the host passes to OnCollision*2D (there is no physics to make them).
namespace UnityEngine
{
    public class Collision2D
    {
        // For the host: collider is the incoming one, otherCollider the one whose script is told.
        public Collision2D(Collider2D collider, Collider2D otherCollider)
        {
            this.collider = collider;
            this.otherCollider = otherCollider;
        }

        public Collider2D collider { get; }

        public Collider2D otherCollider { get; }

        public Rigidbody2D rigidbody
        {
            get { return collider.attachedRigidbody; }
        }

        // As Unity: the incoming body's object when it has a Rigidbody2D, else the collider's.
        public GameObject gameObject
        {
            get { return rigidbody != null ? rigidbody.gameObject : collider.gameObject; }
        }

        public Transform transform
        {
            get { return gameObject.transform; }
        }
    }
}
