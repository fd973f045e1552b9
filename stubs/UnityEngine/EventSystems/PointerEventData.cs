// Stand-in for UnityEngine.EventSystems' PointerEventData: the pointer position and movement that handlers read.
namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Unity's constructor takes an EventSystem.
    /// </summary>
    public class PointerEventData
    {
        public Vector2 position { get; set; }

        public Vector2 delta { get; set; }
    }
}
