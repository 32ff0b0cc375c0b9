// Stand-in for Unity's UnityEngine.DeviceOrientation (not the engine).
namespace UnityEngine
{
    public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }
}
