namespace GALROTEC.Flow
{
    /// <summary>
    /// Items one under the other, in list order.
    /// </summary>
    public class VerticalListPolicy : PositionPolicy
    {
        public override void PlaceElement(ItemBase item, IndexInterval visibleElements, IndexInterval displayedElements, int visibleIndexOffset, float offset)
        {
            item.RTransform.localPosition = (visibleElements.FirstIndex + visibleIndexOffset - offset) * GetItemDelta(item);
        }
    }
}
