/*
 * Holds a sound id whose setter calls changeProperty with PLAY_SOUND and the id on every
 * assignment, so repeating the same id still triggers it.
 */
using UnityEngine;

public class SoundComponent:IData,IComp
{
    public static string PLAY_SOUND = "play-sound";
    string _soundId;
    public string soundId {
        get
        {
            return _soundId;
        }
        set
        {
            _soundId = value;
            changeProperty(PLAY_SOUND, soundId);
        }
    }
}
