// Stand-in for Unity's UnityEngine.AndroidJavaObject (not the engine): there is no Java VM off Android, so, as in Unity's desktop
// player, creating one fails.
using System;
namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { throw new Exception("JNI: no Java VM in this player (class " + className + ")"); }
        public void Call(string methodName, params object[] args) { }
        public T Call<T>(string methodName, params object[] args) { return default(T); }
        public void CallStatic(string methodName, params object[] args) { }
        public T CallStatic<T>(string methodName, params object[] args) { return default(T); }
        public T GetStatic<T>(string fieldName) { return default(T); }
        public void Dispose() { }
    }
}
