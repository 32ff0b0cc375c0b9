// Stand-in for Unity's UnityEngine.WaitForSeconds (not the engine): resumes a coroutine once game time has passed.
namespace UnityEngine
{
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }
}
