// Stand-in for Unity's UnityEngine.AudioSource (not the engine): nothing is heard headless; a played clip counts as playing for its length.
namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        [SerializeField] bool m_Loop;
        [SerializeField] float m_Volume = 1f;
        float m_StartedAt = float.NegativeInfinity;
        bool m_Playing;
        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
        public bool isPlaying { get { return m_Playing && m_Clip != null && (m_Loop || Time.time - m_StartedAt < m_Clip.length); } }
        public void Play() { m_Playing = true; m_StartedAt = Time.time; }
        public void Stop() { m_Playing = false; }
    }
}
