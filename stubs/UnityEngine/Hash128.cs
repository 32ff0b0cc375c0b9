// Stand-in for Unity's UnityEngine.Hash128 (not the engine): a 128-bit hash, written as 32 hex digits.
using System;
namespace UnityEngine
{
    [Serializable]
    public struct Hash128
    {
        ulong m_U0, m_U1;
        public bool isValid { get { return m_U0 != 0 || m_U1 != 0; } }
        public override string ToString() { return m_U0.ToString("x16") + m_U1.ToString("x16"); }
        public static Hash128 Parse(string hashString)
        {
            var h = new Hash128();
            h.m_U0 = Convert.ToUInt64(hashString.Substring(0, 16), 16); h.m_U1 = Convert.ToUInt64(hashString.Substring(16, 16), 16);
            return h;
        }
        public static bool operator ==(Hash128 a, Hash128 b) { return a.m_U0 == b.m_U0 && a.m_U1 == b.m_U1; }
        public static bool operator !=(Hash128 a, Hash128 b) { return !(a == b); }
        public override bool Equals(object o) { return o is Hash128 && this == (Hash128)o; }
        public override int GetHashCode() { return m_U0.GetHashCode() ^ m_U1.GetHashCode(); }
    }
}
