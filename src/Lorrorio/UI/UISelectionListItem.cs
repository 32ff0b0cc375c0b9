namespace Lorrorio.UI
{
    /// <summary>
    /// An item of a UISelectionList: a selectable item that carries the data it shows.
    /// </summary>
    public class UISelectionListItem : UISelectItem
    {
    }
}
