/*
 * Receives a click on one of its items, together with the pointer data.
 */
using UnityEngine.EventSystems;

namespace GALROTEC.Flow
{
    public interface IContainer
    {
        void OnItemClicked(ItemBase item, PointerEventData eventData);
    }
}
