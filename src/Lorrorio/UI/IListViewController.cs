using UnityEngine.EventSystems;

namespace Lorrorio.UI
{
    /// <summary>
    /// The list that an item reports its clicks to.
    /// </summary>
    public interface IListViewController
    {
        UnityEngine.Object[] CustomData { get; }
        void OnItemClicked(ListViewItemBase item, PointerEventData eventData);
    }
}
