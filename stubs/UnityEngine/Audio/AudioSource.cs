// Stand-in for UnityEngine's AudioSource: nothing is heard, but a played clip counts as playing for its length
// (forever when looping) or until Stop.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's AudioSource, this stub has no volume, pitch, time or PlayDelayed, and
    /// PlayOneShot takes no volume scale.
    /// </summary>
    public class AudioSource : Behaviour
    {
        private AudioClip m_Clip;
        private bool m_Loop;
        private bool playing;
        private float remaining;
        private readonly List<float> oneShots = new List<float>();

        public AudioClip clip
        {
            get { return m_Clip; }
            set { m_Clip = value; }
        }

        public bool loop
        {
            get { return m_Loop; }
            set { m_Loop = value; }
        }

        public bool isPlaying
        {
            get { return playing || oneShots.Count > 0; }
        }

        public void Play()
        {
            playing = m_Clip != null;
            remaining = playing ? m_Clip.length : 0f;
        }

        public void PlayOneShot(AudioClip clip)
        {
            if (clip != null)
            {
                oneShots.Add(clip.length);
            }
        }

        public void Stop()
        {
            playing = false;
            oneShots.Clear();
        }

        private void Update()
        {
            float dt = Time.unscaledDeltaTime;
            if (playing && !m_Loop)
            {
                remaining -= dt;
                playing = remaining > 0f;
            }
            for (int i = oneShots.Count - 1; i >= 0; i--)
            {
                oneShots[i] -= dt;
                if (oneShots[i] <= 0f)
                {
                    oneShots.RemoveAt(i);
                }
            }
        }
    }
}
