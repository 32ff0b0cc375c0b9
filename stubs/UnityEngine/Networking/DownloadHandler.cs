// Stand-in for Unity's UnityEngine.Networking.DownloadHandler (not the engine): receives a response's body.
using System;
namespace UnityEngine.Networking
{
    public abstract class DownloadHandler : IDisposable
    {
        byte[] m_Data;
        public byte[] data { get { return m_Data; } }
        public string text { get { return m_Data == null ? null : System.Text.Encoding.UTF8.GetString(m_Data); } }
        public bool isDone { get; private set; }
        internal virtual void Receive(byte[] bytes) { m_Data = bytes; isDone = true; }
        public virtual void Dispose() { }
    }
}
