/*
 * Fills a UISelectionList with collection cards. After a short delay it refreshes each tile's card
 * view. It also switches fullscreen on or off for every tile. Hide stops the pending refresh
 * coroutine. Destroyed items have their card content despawned and their game object destroyed.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Lorrorio.UI;
using PRIDEREN.Model;
using Lorrorio.Core;

public class UGUIBaseDeckListView : MonoBehaviour
{
	[SerializeField]
	protected UISelectionList _selectionList;

	private Coroutine _loadListContentRoutine;

	private void Start()
	{
		_selectionList.OnItemDestroyed.AddListener( OnItemDestroyed );
	}

	public virtual void Show( List<CollectionCard> cards )
	{
		_selectionList.Hide();
		gameObject.SetActive( true );

		_selectionList.Replace( cards );
		// The coroutine runs on CoroutineHelper, not on this object, so deactivating this object
		// does not stop it. Hide stops it explicitly.
		_loadListContentRoutine = CoroutineHelper.Instance.StartCoroutine( LoadListContent() );

		DisableFullscreen( false );
	}

	public virtual void Hide()
	{
		DisableFullscreen( true );
		if ( _loadListContentRoutine != null )
		{
			CoroutineHelper.Instance.StopCoroutine( _loadListContentRoutine );
			_loadListContentRoutine = null;
		}
		_selectionList.Hide();
		gameObject.SetActive( false );
	}

	protected virtual IEnumerator LoadListContent()
	{
		// Waits 0.1 seconds after Replace before the items are refreshed.
		yield return new WaitForSeconds( 0.1f );
		foreach ( var item in _selectionList.GetItems() )
		{
			var card = item.gameObject.GetComponent<UGUIBaseDeckCardView>();
			if ( card != null )
			{
				card.RefreshData();
			}
		}
	}

	public void DisableFullscreen( bool isDisabled )
	{
		// Returns early when the list has no items collection yet, for example before the first
		// Show.
		if ( _selectionList.GetItems() == null )
		{
			return;
		}

		foreach ( var item in _selectionList.GetItems() )
		{
			var card = item.gameObject.GetComponent<UGUIBaseDeckCardView>();
			if ( card != null )
			{
				card.DisableFullScreen( isDisabled );
			}
		}
	}

	private void OnItemDestroyed( UISelectionListItem item )
	{
		if ( item != null && item.gameObject != null )
		{
			var card = item.gameObject.GetComponent<UGUIBaseDeckCardView>();
			if ( card != null )
			{
				card.DestroyContent();

				Destroy( card.gameObject ); //in case it was cloned for drag n drop
			}
		}
	}
}
