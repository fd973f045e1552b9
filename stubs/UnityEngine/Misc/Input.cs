// Stand-in for UnityEngine's Input: there is no touch screen; the player drives the UI through EventSystems.PointerInput.
namespace UnityEngine
{
    public static class Input
    {
        public static int touchCount
        {
            get { return 0; }
        }
    }
}
