// Stand-in for Unity's UnityEngine.UI.VerticalLayoutGroup (not the engine).
namespace UnityEngine.UI
{
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
}
