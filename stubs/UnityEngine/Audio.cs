// Stand-in for UnityEngine's AudioSource and AudioClip (Unity engine is not available here): silent state holders that play for the clip's length.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; set; }
    }

    public sealed class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        [SerializeField] float m_Volume = 1f;
        public bool loop;
        bool playing;
        float startTime;
        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
        // Playing lasts the clip's length in real time (a looping clip until paused).
        public bool isPlaying
        {
            get { return playing && m_Clip != null && (loop || Time.unscaledTime - startTime < m_Clip.length); }
        }
        public void Play() { playing = true; startTime = Time.unscaledTime; }
        public void Pause() { playing = false; }
    }
}
