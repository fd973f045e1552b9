// Stand-in for UnityEngine.AI's NavMesh: the whole ground is open and flat, so every point is on the mesh
// and a path is the straight line from source to target.
namespace UnityEngine.AI
{
    public static class NavMesh
    {
        public const int AllAreas = -1;

        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit();
            hit.position = sourcePosition;
            return true;
        }

        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            path.SetStraight(sourcePosition, targetPosition);
            return true;
        }
    }
}
