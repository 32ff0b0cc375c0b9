using System.Collections.Generic;
using UnityEngine;

namespace GALROTEC.Flow
{
    /// <summary>
    /// Where a container puts its items: the step from one item to the next along the policy's
    /// direction, how many items make one step, and the drag and display modes it imposes.
    /// </summary>
    public abstract class PositionPolicy : MonoBehaviour
    {
        [SerializeField, UnitDirection]
        private Vector2 _direction = Vector2.down;

        public virtual UIDragMode? Drag { get { return null; } }

        public virtual UIContainerDisplayMode? DisplayMode { get { return null; } }

        /// <summary>
        /// The item's size, the default step before a direction is applied.
        /// </summary>
        public static Vector2 GetDefaultItemDelta(IContainer container, RectTransform item)
        {
            return item.rect.size;
        }

        public virtual Vector2 GetItemDelta(IContainer container, RectTransform item)
        {
            return Vector2.Scale(GetDefaultItemDelta(container, item), _direction);
        }

        public Vector2 GetItemDelta(ItemBase item)
        {
            return GetItemDelta(item.Container, item.RTransform);
        }

        public virtual int ItemMultiplier()
        {
            return 1;
        }

        public abstract void PlaceElement(ItemBase item, IndexInterval visibleElements, IndexInterval displayedElements, int visibleIndexOffset, float offset);

        public virtual void OrderElements<T>(List<T> virtualElements, IndexInterval visibleElements, IndexInterval displayedElements) where T : ItemBase
        {
        }
    }
}
