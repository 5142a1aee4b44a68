// Stand-in for UnityEngine's physics: colliders exist, but there is no physics world, so casts hit nothing.
namespace UnityEngine
{
    public class Collider : Component
    {
    }

    public class Collision
    {
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            return false;
        }

        public static bool Linecast(Vector3 start, Vector3 end, int layerMask)
        {
            return false;
        }
    }
}
