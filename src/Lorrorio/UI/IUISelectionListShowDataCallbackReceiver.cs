namespace Lorrorio.UI
{
    /// <summary>
    /// A component of a UISelectionList item that shows the item's data.
    /// </summary>
    public interface IUISelectionListShowDataCallbackReceiver<T>
    {
        void ShowData(T data);
    }
}
