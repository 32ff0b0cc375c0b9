/*
 * Lays carousel items out in a line centred on the middle of the displayed index range, one step
 * apart, where a step is the base item delta plus a serialized spacing. Dragging is fixed to
 * inertia-snap and display to one item. PlaceElement and OrderElements compute the same centre
 * index, so the item placed at the origin is also the one restacked in front.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GALROTEC.Flow
{
    public class CarouselPolicy : PositionPolicy
    {
        [SerializeField]
        Vector2 _spacing;

        public sealed override UIDragMode? Drag { get { return UIDragMode.InertiaSnap; } }
        public sealed override UIContainerDisplayMode? DisplayMode { get { return UIContainerDisplayMode.DisplayOne; } }

        public Vector2 Spacing
        {
            get { return _spacing; }
            set { _spacing = value; }
        }

        public override Vector2 GetItemDelta(IContainer container, RectTransform item)
        {
            Vector2 itemDelta = base.GetItemDelta(container, item);
            // Spacing is added to the base delta, so it widens or narrows every step between
            // items.
            itemDelta += _spacing;
            return itemDelta;
        }

        public override void PlaceElement(ItemBase item, IndexInterval visibleElements, IndexInterval displayedElements, int visibleIndexOffset, float offset)
        {
            // The midpoint is floored, so an even-sized range leans left: for displayed 3..6,
            // (6+3)/2 = 4.5 becomes 4.
            int center = Mathf.FloorToInt((displayedElements.LastIndex + displayedElements.FirstIndex) / 2f);
            // This is the item's distance from the centre: visible first 2 with offset 3 gives
            // index 5, and 5 - 4 = 1, so the item sits one step from the origin, shifted back by
            // the fractional scroll offset.
            int virtualIndex = visibleElements.FirstIndex + visibleIndexOffset - center;

            item.RTransform.localPosition = (virtualIndex - offset) * GetItemDelta(item);
        }

        public sealed override void OrderElements<T>(List<T> virtualElements, IndexInterval visibleElements, IndexInterval displayedElements)
        {
            int center = Mathf.FloorToInt((displayedElements.LastIndex + displayedElements.FirstIndex) / 2f);
            // Assumes virtualElements[0] is the item at visibleElements.FirstIndex.
            virtualElements[center - visibleElements.FirstIndex].RTransform.SetAsFirstSibling();

            int centerIndex = center - visibleElements.FirstIndex;
            int sibling = 1;

            // Works outward one ring at a time and moves each item to first sibling, so the
            // outermost items end up earliest in the sibling list and the centre item ends up
            // after them all, which draws it on top. The loop ends once both sides have run past
            // the list.
            for (; ; )
            {
                int down = centerIndex - sibling;
                int up = centerIndex + sibling;

                bool downdone = false;
                bool updone = false;

                if (down >= 0)
                {
                    virtualElements[down].RTransform.SetAsFirstSibling();
                }
                else
                {
                    downdone = true;
                }

                if (up < virtualElements.Count)
                {
                    virtualElements[up].RTransform.SetAsFirstSibling();
                }
                else
                {
                    updone = true;
                }

                if (downdone && updone)
                    break;

                sibling++;
            }
        }
    }
}
