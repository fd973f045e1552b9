// Stand-in for UnityEngine.EventSystems' EventSystem: only the type that event data is created with (nothing routes input here).
namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
    }
}
