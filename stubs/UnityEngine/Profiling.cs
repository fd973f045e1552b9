// Stand-in for UnityEngine.Profiling: src only imports the namespace (GameApp.cs); one internal marker type makes it exist.
namespace UnityEngine.Profiling
{
    internal static class NamespaceMarker
    {
    }
}
