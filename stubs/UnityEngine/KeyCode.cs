// Stand-in for Unity's UnityEngine.KeyCode (not the engine): the keys the game names.
namespace UnityEngine
{
    public enum KeyCode { None = 0, Escape = 27, F = 102, L = 108, F1 = 282, F2 = 283, LeftControl = 306 }
}
