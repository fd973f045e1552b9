// Stand-in for UnityEngine.UI's RawImage: a Graphic the game only links to (its texture is never set by code).
namespace UnityEngine.UI
{
    public class RawImage : Graphic
    {
    }
}
