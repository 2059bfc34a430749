// Stand-in for Unity's UnityEngine.AudioSource; engine stand-in, Unity is not rebuilt here. No sound:
// it keeps its settings and records the clips it played.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        private AudioClip m_Clip;
        private bool m_Mute;
        private float m_Volume = 1f;
        private bool m_Loop;

        /// <summary>
        /// Every clip played, in order (Play and PlayOneShot), muted or not: a muted source still
        /// plays, silently. Nothing is added when the call plays nothing (no clip, or the source is
        /// disabled or inactive).
        /// </summary>
        public readonly List<AudioClip> Played = new List<AudioClip>();

        public AudioClip LastPlayed
        {
            get { return Played.Count > 0 ? Played[Played.Count - 1] : null; }
        }

        public AudioClip clip
        {
            get { return m_Clip; }
            set { m_Clip = value; }
        }

        public bool mute
        {
            get { return m_Mute; }
            set { m_Mute = value; }
        }

        /// <summary>
        /// Kept within 0..1.
        /// </summary>
        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = value < 0f ? 0f : (value > 1f ? 1f : value); }
        }

        public bool loop
        {
            get { return m_Loop; }
            set { m_Loop = value; }
        }

        /// <summary>
        /// Plays clip from the start.
        /// </summary>
        public void Play()
        {
            if (!CanPlay(m_Clip))
            {
                return;
            }
            Played.Add(m_Clip);
        }

        /// <summary>
        /// Plays the given clip once, over whatever clip is playing; clip is unchanged.
        /// </summary>
        public void PlayOneShot(AudioClip clip)
        {
            if (clip == null)
            {
                Debug.LogError("PlayOneShot was called with a null AudioClip.");
                return;
            }
            if (!CanPlay(clip))
            {
                return;
            }
            Played.Add(clip);
        }

        private bool CanPlay(AudioClip clipToPlay)
        {
            if (clipToPlay == null)
            {
                return false;
            }
            if (!isActiveAndEnabled)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return false;
            }
            return true;
        }
    }
}
