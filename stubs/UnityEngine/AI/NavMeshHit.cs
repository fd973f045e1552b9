// Stand-in for UnityEngine.AI's NavMeshHit: the point found on the mesh.
namespace UnityEngine.AI
{
    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
    }
}
