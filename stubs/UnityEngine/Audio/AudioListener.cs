// Stand-in for UnityEngine's AudioListener: a component the game enables, disables and adds; nothing is heard.
namespace UnityEngine
{
    public class AudioListener : Behaviour
    {
    }
}
