// Stand-in for Unity's UnityEngine.ResourceRequest (not the engine): a Resources load finished on the next frame.
using System;
namespace UnityEngine
{
    public class ResourceRequest : AsyncOperation
    {
        Object m_Asset;
        internal ResourceRequest(Func<Object> load) : base(null) { m_Load = load; }
        readonly Func<Object> m_Load;
        public Object asset { get { if (!isDone) m_Asset = m_Load(); return m_Asset; } }
        internal override void Work() { m_Asset = m_Load(); }
    }
}
