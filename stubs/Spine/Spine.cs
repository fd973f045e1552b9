// Stand-in for the Spine runtime: only the type named by `using AnimationState = Spine.AnimationState;` and the Spine.Unity namespace that files import.
namespace Spine
{
    public class AnimationState
    {
    }
}

namespace Spine.Unity
{
    // A namespace with no type in it does not reach a referencing assembly; this internal class keeps `using Spine.Unity;` valid.
    internal static class NamespaceMarker
    {
    }
}
