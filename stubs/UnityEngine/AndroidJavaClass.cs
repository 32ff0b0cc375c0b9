// Stand-in for Unity's UnityEngine.AndroidJavaClass (not the engine): no Java VM off Android, so creating one fails.
namespace UnityEngine
{
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
