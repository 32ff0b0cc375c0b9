// Stand-in for Unity's UnityEngine.Coroutine (not the engine): a running coroutine; EngineLoop steps it each frame.
using System.Collections;
using System.Collections.Generic;
namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Routine;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;
        internal object m_Wait;
        internal int m_Frame;
        internal float m_ResumeAt;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner; m_Routine = routine; m_Stack.Push(routine);
        }
    }
}
