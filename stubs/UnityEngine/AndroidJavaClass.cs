// Stand-in for Unity's UnityEngine.AndroidJavaClass (not the engine): a Java class of the device, which is not rebuilt (see AndroidJavaObject).
namespace UnityEngine
{
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
