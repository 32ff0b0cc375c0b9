// Stand-in for Unity's UnityEngine.UI.GridLayoutGroup (not the engine): children in a grid of cells.
namespace UnityEngine.UI
{
    public class GridLayoutGroup : LayoutGroup
    {
        [SerializeField] Vector2 m_CellSize = new Vector2(100, 100), m_Spacing;
        public Vector2 spacing { get { return m_Spacing; } set { m_Spacing = value; } }
        public override void CalculateLayoutInputVertical() { }
        public override void SetLayoutHorizontal() { }
        public override void SetLayoutVertical() { }
    }
}
