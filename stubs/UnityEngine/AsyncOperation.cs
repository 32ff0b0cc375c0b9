// Stand-in for Unity's UnityEngine.AsyncOperation (not the engine): work that EngineLoop finishes on a later frame.
using System;
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        readonly Action m_Work;
        Action<AsyncOperation> m_Completed;
        public bool isDone { get; private set; }
        public float progress { get; private set; }
        public event Action<AsyncOperation> completed
        {
            add { if (isDone) value(this); else m_Completed += value; }
            remove { m_Completed -= value; }
        }

        internal AsyncOperation(Action work) { m_Work = work; EngineLoop.s_Operations.Add(this); }

        // Still waiting on outside work (a web request): the operation finishes on a later frame.
        internal virtual bool Pending { get { return false; } }
        internal virtual void Work() { if (m_Work != null) m_Work(); }

        // Runs the work at the start of the next frame.
        internal void Step()
        {
            if (Pending) return;
            EngineLoop.s_Operations.Remove(this);
            Work();
            progress = 1f; isDone = true;
            if (m_Completed != null) m_Completed(this);
        }
    }
}
