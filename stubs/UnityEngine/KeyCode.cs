// Stand-in for Unity's UnityEngine.KeyCode (not the engine): the keys the game names.
namespace UnityEngine
{
    public enum KeyCode { None = 0, Tab = 9, Return = 13, Escape = 27, F = 102, L = 108, F1 = 282, F2 = 283, UpArrow = 273, DownArrow = 274, LeftControl = 306 }
}
