// Stand-in for UnityEngine.UI's ScrollRect: a component the game only links to and enables or disables; nothing scrolls.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
    }
}
