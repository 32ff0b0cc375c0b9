// Stand-in for Unity's UnityEngine.AndroidJavaObject (not the engine): the device's Java side is not rebuilt, so an object
// stands for a Java object that takes every call: a call or field read that answers a Java object answers another such object
// (the activity, its package manager, ...), any other answers the default value, and nothing runs on the Java side (a runnable
// handed to it is not run).
using System;
namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { }
        public void Call(string methodName, params object[] args) { }
        public T Call<T>(string methodName, params object[] args) { return Answer<T>(); }
        public void CallStatic(string methodName, params object[] args) { }
        public T CallStatic<T>(string methodName, params object[] args) { return Answer<T>(); }
        public T GetStatic<T>(string fieldName) { return Answer<T>(); }
        public void Dispose() { }

        static T Answer<T>()
        {
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject("java.lang.Object") : default(T);
        }
    }
}
