// Stand-in for UnityEngine.UI's LayoutRebuilder: nothing is laid out or drawn, so a rebuild has nothing to do.
namespace UnityEngine.UI
{
    public class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
        }
    }
}
