// Stand-in for Unity's UnityEngine.UI.HorizontalLayoutGroup (not the engine).
namespace UnityEngine.UI
{
    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
}
