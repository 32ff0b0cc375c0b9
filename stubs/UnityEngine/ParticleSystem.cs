// Stand-in for Unity's UnityEngine.ParticleSystem (not the engine): keeps its settings; a played system is alive for its duration.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        // Unity's modules are views onto the system's settings.
        public struct MainModule
        {
            readonly ParticleSystem m_System;
            internal MainModule(ParticleSystem s) { m_System = s; }
            public bool loop { get { return m_System.m_Loop; } set { m_System.m_Loop = value; } }
            public float simulationSpeed { get { return m_System.m_SimulationSpeed; } set { m_System.m_SimulationSpeed = value; } }
        }
        public struct EmissionModule
        {
            readonly ParticleSystem m_System;
            internal EmissionModule(ParticleSystem s) { m_System = s; }
            public bool enabled { get { return m_System.m_Emission; } set { m_System.m_Emission = value; } }
        }
        [SerializeField] bool m_Loop = true, m_Emission = true, m_PlayOnAwake = true;
        [SerializeField] float m_Duration = 5f, m_SimulationSpeed = 1f;
        float m_StartedAt = float.NegativeInfinity;
        bool m_Played;
        public MainModule main { get { return new MainModule(this); } }
        public EmissionModule emission { get { return new EmissionModule(this); } }
        public void Play(bool withChildren) { m_Played = true; m_StartedAt = Time.time; if (withChildren) foreach (var c in GetComponentsInChildren<ParticleSystem>()) if (c != this) c.Play(false); }
        // Removes the particles shown: a system that does not loop has none left to live.
        public void Clear() { if (!m_Loop) m_Played = false; foreach (var c in GetComponentsInChildren<ParticleSystem>()) if (c != this) c.Clear(); }
        // Alive while looping or within its duration since it played (or since its object woke, when it plays on awake).
        public bool IsAlive(bool withChildren)
        {
            bool alive = (m_Played || m_PlayOnAwake) && (m_Loop || Time.time - (m_Played ? m_StartedAt : 0f) < m_Duration / Mathf.Max(m_SimulationSpeed, 1e-4f));
            if (!alive && withChildren) foreach (var c in GetComponentsInChildren<ParticleSystem>()) if (c != this && c.IsAlive(false)) return true;
            return alive;
        }
    }
}
