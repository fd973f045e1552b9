// Stand-in for UnityEngine.Audio's AudioMixer: takes the exposed parameters that the game sets; nothing is heard, and
// nothing reads them back.
namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        public bool SetFloat(string name, float value)
        {
            return true;
        }
    }
}
