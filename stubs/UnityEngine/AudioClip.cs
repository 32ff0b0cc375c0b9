// Stand-in for Unity's UnityEngine.AudioClip (not the engine): a sound; nothing plays headless.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; internal set; }
    }
}
