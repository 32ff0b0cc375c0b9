// Stand-in for Unity's UnityEngine.AndroidJavaRunnable (not the engine).
namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();
}
