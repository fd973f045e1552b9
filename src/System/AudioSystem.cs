/*
 * Plays music and one-shot sound effects from clips assigned in the Inspector. It keeps on/off
 * switches and volumes (default 100) in local storage and applies them as exposed AudioMixer
 * parameters. Init must run before any property setter or play call, because it supplies the
 * storage the setters write to and builds the name-to-clip tables that playback reads.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class AudioSystem : MonoBehaviour
{
    public AudioMixer audioMixer;
    public AudioSource musicAudioSource;
    public AudioSource soundAudioSource;

    [SerializeField]
    private AudioClip[] musicClip;
    [SerializeField]
    private AudioClip[] soundClip;

    Dictionary<string, AudioClip> musicTable = new Dictionary<string, AudioClip>();
    Dictionary<string, AudioClip> soundTable = new Dictionary<string, AudioClip>();

    private const string MusicPath = "Sounds/Music/";
    private const string SoundPath = "Sounds/Sound/";

    private const string MusicVolumeStr = "MusicVolume";
    private const string SoundVolumeStr = "SoundVolume";

    private const string MUSIC_KEY = "Music";
    private const string SOUND_KEY = "Sound";

    LocalStorageSystem localStorageSystem;

    private bool musicOn;
    private bool soundOn;
    /// <summary>
    /// -1 marks a volume not yet loaded. It differs from the default 100 and any stored
    /// non-negative volume, so the assignment in Init passes the change check and applies the
    /// volume to the mixer.
    /// </summary>
    private int musicVolume = -1;
    private int soundVolume = -1;

    public void Init(LocalStorageSystem localStorageSystem)
    {
        this.localStorageSystem = localStorageSystem;

        // The on/off flags are read before the volumes, so the volume setters already see the
        // stored switch and apply 0 for a channel that is off.
        musicOn = localStorageSystem.GetInt(MUSIC_KEY, 1) == 1;

        MusicVolume = localStorageSystem.GetInt(MusicVolumeStr, 100);

        soundOn = localStorageSystem.GetInt(SOUND_KEY, 1) == 1;

        SoundVolume = localStorageSystem.GetInt(SoundVolumeStr, 100);

        CreateClipTable();
    }

    /// <summary>
    /// The setter writes storage and updates the mixer on every assignment, even an unchanged one,
    /// unlike the volume setters.
    /// </summary>
    public bool MusicOn
    {
        set
        {
            musicOn = value;
            localStorageSystem.SetInt(MUSIC_KEY, (value ? 1 : 0));

            SetVolume(MusicVolumeStr, musicOn ? musicVolume : 0);
        }
        get
        {
            return musicOn;
        }
    }

    public bool SoundOn
    {
        set
        {
            soundOn = value;
            localStorageSystem.SetInt(SOUND_KEY, (value ? 1: 0));

            SetVolume(SoundVolumeStr, soundOn ? soundVolume : 0);
        }
        get
        {
            return soundOn;
        }
    }

    public int MusicVolume
    {
        get
        {
            return musicVolume;
        }
        set
        {
            // Only a changed value is stored and applied. While music is off, the new volume is
            // remembered but the mixer stays at level 0.
            if (musicVolume != value)
            {
                musicVolume = value;
                localStorageSystem.SetInt(MusicVolumeStr, value);

                SetVolume(MusicVolumeStr, musicOn? musicVolume:0);
            }
        }
    }

    public int SoundVolume
    {
        get
        {
            return soundVolume;
        }
        set
        {
            if (soundVolume != value)
            {
                soundVolume = value;
                localStorageSystem.SetInt(SoundVolumeStr, value);

                SetVolume(SoundVolumeStr, soundOn ? soundVolume : 0);
            }
        }
    }
    private void CreateClipTable()
    {
        musicTable.Clear();
        soundTable.Clear();

        // Dictionary.Add throws ArgumentException if two clips share a name, and a null array
        // element throws when its name is read.
        int clipLen = musicClip.Length;

        for (int i = 0; i < clipLen; i++)
        {
            musicTable.Add(musicClip[i].name, musicClip[i]);
        }

        clipLen = soundClip.Length;

        for (int i = 0; i < clipLen; i++)
        {
            soundTable.Add(soundClip[i].name, soundClip[i]);
        }
    }

    /// <summary>
    /// Only the sound table is searched. An unknown id throws KeyNotFoundException, unlike
    /// PlaySound, which ignores it.
    /// </summary>
    public AudioClip GetClipById(string soundId)
    {
        return soundTable[soundId];
    }

    private void SetVolume(string name, int value)
    {
        // Maps the volume linearly: 100 gives 0, 50 gives -25 and 0 gives -50. The name is both
        // the mixer's exposed parameter and the storage key.
        float volume = (value * 0.5f - 50);

        audioMixer.SetFloat(name, volume);
    }

    public void PlayMusic(string name, bool isLoop = true)
    {
        // An unknown name leaves the current music playing untouched.
        musicTable.TryGetValue(name, out AudioClip clip);
        if (clip == null)
        {
            return;
        }

        // The current clip is stopped before the swap, so asking for the clip that is already
        // playing restarts it from the beginning.
        if (musicAudioSource.isPlaying)
        {
            musicAudioSource.Stop();
        }

        musicAudioSource.clip = clip;
        musicAudioSource.loop = isLoop;

        musicAudioSource.Play();
    }
    public void StopMusic()
    {
        musicAudioSource.Stop();
    }

    public void PlaySound(string name)
    {
        soundTable.TryGetValue(name, out AudioClip clip);
        if (clip == null)
        {
            return;
        }

        // PlayOneShot lets several effects overlap on one source without replacing its clip.
        soundAudioSource.PlayOneShot(clip);
    }

    protected void PlayClipOnAudioSource(AudioSource source, AudioClip clip, bool isLoop)
    {

    }

    public void PlayClickSound()
    {
        // The click effect plays only if a clip with that name was assigned in soundClip;
        // otherwise PlaySound returns silently.
        PlaySound(SoundDefine.SFX_UI_Click);
    }

}
