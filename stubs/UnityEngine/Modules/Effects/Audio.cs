// Stand-in for UnityEngine (Unity engine): AudioClip and AudioSource — no sound; a source keeps its clip, volume and loop, and plays for the clip's length.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        [SerializeField] private float m_Length;

        private AudioClip()
        {
        }

        // In seconds; a blank placeholder clip lasts 0.
        public float length
        {
            get { return m_Length; }
        }
    }

    public class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_Clip;
        [SerializeField] private float m_Volume = 1f;
        [SerializeField] private bool m_Loop;
        private bool playing;
        private float startedAt;

        public AudioClip clip
        {
            get { return m_Clip; }
            set { m_Clip = value; }
        }

        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = Mathf.Clamp01(value); }
        }

        public bool loop
        {
            get { return m_Loop; }
            set { m_Loop = value; }
        }

        // From Play until Stop, or until the clip's length has passed in real time unless it loops.
        public bool isPlaying
        {
            get { return playing && m_Clip != null && (m_Loop || Time.unscaledTime - startedAt < m_Clip.length); }
        }

        public void Play()
        {
            playing = m_Clip != null;
            startedAt = Time.unscaledTime;
        }

        public void Stop()
        {
            playing = false;
        }

        // Plays over the clip without changing it or the play state.
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
        }
    }
}
