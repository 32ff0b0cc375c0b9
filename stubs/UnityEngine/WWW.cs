// Stand-in for Unity's UnityEngine.WWW (not the engine): a GET through UnityWebRequest (real HTTP).
using UnityEngine.Networking;
namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        readonly UnityWebRequest m_Request;
        public WWW(string url) { m_Request = UnityWebRequest.Get(url); m_Request.Send(); }
        public static string EscapeURL(string s) { return System.Net.WebUtility.UrlEncode(s); }
        public bool isDone { get { return m_Request.isDone; } }
        public override bool keepWaiting { get { return !isDone; } }
        public string error { get { return isDone ? m_Request.error : null; } }
        public byte[] bytes { get { return isDone && m_Request.downloadHandler.data != null ? m_Request.downloadHandler.data : new byte[0]; } }
        public string text { get { return isDone ? m_Request.downloadHandler.text : ""; } }
        public Texture2D texture
        {
            get { var t = new Texture2D(2, 2); t.LoadImage(bytes); return t; }
        }
    }
}
