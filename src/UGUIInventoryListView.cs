using Lorrorio.UI;
using UnityEngine;

/// <summary>
/// One list of an inventory screen: the selection list its card tiles fill.
/// </summary>
public class UGUIInventoryListView : MonoBehaviour
{
    [SerializeField]
    private UISelectionList _selectionList;

    public UISelectionList SelectionList { get { return _selectionList; } }
}
