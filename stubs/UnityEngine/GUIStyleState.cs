// Stand-in for Unity's UnityEngine.GUIStyleState (not the engine): a style's look in one state.
namespace UnityEngine
{
    public class GUIStyleState
    {
        public Color textColor = Color.black;
        public Texture2D background;
    }
}
