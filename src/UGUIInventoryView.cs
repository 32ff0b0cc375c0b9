/*
 * Show replaces the list contents and restarts a delayed refresh on the shared CoroutineHelper,
 * stopping any earlier one so only the latest list gets refreshed. After 0.1 s, each tile with a
 * UGUIBaseDeckCardView reloads its data. Subclasses may override both steps.
 */
using System.Collections;
using System.Collections.Generic;
using Lorrorio.Core;
using PRIDEREN.Events;
using PRIDEREN.Model;
using UnityEngine;

/// <summary>
/// An inventory screen: the cards shown in its current list, whose tiles load their content a
/// moment after the list is filled.
/// </summary>
public class UGUIInventoryView : MonoBehaviour
{
    [SerializeField]
    protected DeckBuildingEventDispatcher _eventDispatcher;
    [SerializeField]
    protected UGUIInventoryListView _currentInventoryListView;

    private Coroutine _loadListContentRoutine;

    public UGUIInventoryListView CurrentInventoryListView { get { return _currentInventoryListView; } }

    public virtual void Show(List<CollectionCard> cards)
    {
        gameObject.SetActive(true);
        _currentInventoryListView.SelectionList.Replace(cards);
        if (_loadListContentRoutine != null)
        {
            // The routine is stopped on the same helper that started it; StopCoroutine on this
            // object would not find it.
            CoroutineHelper.Instance.StopCoroutine(_loadListContentRoutine);
        }
        _loadListContentRoutine = CoroutineHelper.Instance.StartCoroutine(LoadListContent());
    }

    protected virtual IEnumerator LoadListContent()
    {
        yield return new WaitForSeconds(0.1f);
        foreach (var item in _currentInventoryListView.SelectionList.GetItems())
        {
            var card = item.gameObject.GetComponent<UGUIBaseDeckCardView>();
            if (card != null)
            {
                card.RefreshData();
            }
        }
    }
}
