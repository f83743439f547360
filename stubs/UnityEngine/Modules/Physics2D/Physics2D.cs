// Stand-in for UnityEngine (Unity engine): Physics2D — no physics world here, so every query returns no hit; gravity is kept as set.
namespace UnityEngine
{
    public static class Physics2D
    {
        public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            return new RaycastHit2D();
        }

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            return new RaycastHit2D[0];
        }

        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask)
        {
            return new RaycastHit2D();
        }

        public static RaycastHit2D[] BoxCastAll(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask)
        {
            return new RaycastHit2D[0];
        }

        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
        {
            return new RaycastHit2D();
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }

        public Vector2 point { get; internal set; }

        // True when something was hit.
        public static implicit operator bool(RaycastHit2D hit)
        {
            return hit.collider != null;
        }
    }
}
