/*
 * Shows one card as a tile in a selection list. It reads the tile's item data, which is either a
 * CollectionCard or a Card. It spawns a detailed card view from the menu card pool under _root and
 * loads that card's art into it asynchronously. RefreshData checks whether the spawned view still
 * matches the item data: if not, DestroyContent despawns it and LoadContent spawns a fresh one
 * through CreateBaseCard. The pending art request lives in _artRequest and is cancelled on
 * disable, on despawn and before each new request. A dummy separator Card swaps the card root for
 * the separator object.
 */
using Lorrorio;
using Lorrorio.Core.Extensions;
using Lorrorio.Tween;
using Lorrorio.UI;
using PRIDEREN;
using PRIDEREN.Data;
using PRIDEREN.Effects;
using PRIDEREN.Events;
using PRIDEREN.Model;
using PathologicalGames;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UGUIBaseDeckCardView : MonoBehaviour, IUISelectionListShowDataCallbackReceiver<CollectionCard>
{
	/// <summary>
	/// The Card item last loaded. RefreshData compares it by reference, not by Id.
	/// </summary>
	private Card m_pCard;
	/// <summary>
	/// The collection entry whose art is loaded. For Card data it is looked up by static id in the
	/// user's collection, so it can be null.
	/// </summary>
	private CollectionCard m_pCollectionCardToDisplay;

	[SerializeField]
	protected DeckBuildingEventDispatcher _eventDispatcher;
	[SerializeField]
	protected GameObject _cardBasePrefab;
	[SerializeField]
	protected Button _fullscreenButton;
	[SerializeField]
	protected TweenGroup _fullscreenTween;
	[SerializeField]
	protected Transform _root;
	[SerializeField]
	protected CanvasGroup _canvasGroup;
	[SerializeField]
	private GameObject _toggleGroup;
	[SerializeField]
	private Toggle _toggle;
	[SerializeField]
	private GameObject _cardInvalid;

	[Header( "Separator Stuff" )]
	[SerializeField]
	protected GameObject m_pSeparator;

	protected UISelectionListItem _selectionItem;

	protected UGUIDetailedCardView _cardView;

	public TweenGroup ChildFullscreenInTween { get { return _cardView.FullscreenInTween; } }
	public TweenGroup ChildFullscreenOutTween { get { return _cardView.FullscreenOutTween; } }
	public TweenGroup FullscreenTween { get { return _fullscreenTween; } }
	public Button FullscreenButton { get { return _fullscreenButton; } }
	/// <summary>
	/// Set only when the item data is a CollectionCard, and null for plain Card data. This is the
	/// value sent by the toggle event and the show-detail event.
	/// </summary>
	public CollectionCard CollectionCard { get; private set; }
	public CollectionCard GetCollectionCardToDisplay() { return m_pCollectionCardToDisplay; }

	public readonly CardToggleEvent OnToggleValueChanged = new CardToggleEvent();
	public UGUIDetailedCardView CardView { get { return _cardView; } }
	public bool IsContentLoaded { get { return _isContentLoaded; } }
	public bool GetHidden { get { return _cardView.GetHidden; } }

	protected bool _isContentLoaded;
	protected bool _isCountShown;
	protected bool _disableFullscreen;
	/// <summary>
	/// The art load still in flight. Cancelling it before it is replaced or despawned stops an
	/// older request from finishing into a reused view.
	/// </summary>
	ArtManager.Texture2DRequest _artRequest;

	private void Awake()
	{
		_selectionItem = GetComponent<UISelectionListItem>();
	}

	private void OnEnable()
	{
		if ( _fullscreenButton != null )
		{
			// OnDisable removes every listener, so each enable/disable cycle leaves exactly one
			// ShowDetail listener.
			_fullscreenButton.onClick.AddListener( ShowDetail );
		}

		_isCountShown = false;
	}

	private void OnDisable()
	{
		if ( _fullscreenButton != null )
		{
			_fullscreenButton.onClick.RemoveAllListeners();
		}

		// Clears subscribers so a reused tile never calls handlers from its earlier use.
		OnToggleValueChanged.RemoveAllListeners();
		_isContentLoaded = false;

		if ( _artRequest != null )
		{
			_artRequest.Cancel();
			_artRequest = null;
		}
	}


	public void ShowData( CollectionCard card )
	{
		RefreshData();
	}

	public void ShowData( Card card )
	{
		RefreshData();
	}

	/// <summary>
	/// Runs the disable cleanup, then hands the card view back to the pool.
	/// </summary>
	public void OnPooled()
	{
		OnDisable();
		DestroyContent();
	}

    
	/// <summary>
	/// Reloads in three cases: there is no card data yet, a CollectionCard's entity Id differs from
	/// the view's, or a Card is not the same object as m_pCard. For example, a view showing Id 5
	/// that gets a CollectionCard with entity Id 7 is despawned and respawned. If none of these
	/// hold, only the art is reloaded in place.
	/// </summary>
	public virtual void RefreshData()
	{
		if ( _cardView != null )
		{
			bool shouldReloadContent = false;
			if ( _cardView.CardData == null )
			{
				shouldReloadContent = true;
			}
			else if ( _selectionItem.data is CollectionCard && _cardView.CardData.Id != ( _selectionItem.data as CollectionCard ).Entity.Id )
			{
				shouldReloadContent = true;
			}
			else if ( _selectionItem.data is Card && !object.ReferenceEquals( _selectionItem.data, m_pCard ) )
			{
				shouldReloadContent = true;
			}
			
			if ( shouldReloadContent )
			{
				DestroyContent();
			}
			else if ( m_pCollectionCardToDisplay != null )
			{
				LoadArt( m_pCollectionCardToDisplay.Data, m_pCollectionCardToDisplay.CardArtData );
			}
		}

		Card cardData = _selectionItem.data as Card;
		if ( cardData != null && cardData.IsDummySeparator() )
		{
			SetAsSeparator( true );
		}
		else
		{
			SetAsSeparator( false );
		}

		// After DestroyContent, _cardView is null, so this spawns a new view. Otherwise the base
		// LoadContent does nothing.
		LoadContent();
	}

    
	public void DestroyContent()
	{
		if ( _artRequest != null )
		{
			_artRequest.Cancel();
			_artRequest = null;
		}

		if ( _cardView )
		{
			// Resets to placeholder art before despawning so the pooled view does not carry this
			// card's art into its next use.
			_cardView.CardBackground.texture = ApplicationContextProxy.PlaceholderArtProvider.PlaceholderCardArt;
			_cardView.FullscreenInTween.UpdateTime( 0f ); //workaround, don't know why the tween is always enabled

			PoolManager.Pools[Constants.kMenuCardPoolName].Despawn( _cardView.transform );
			_cardView = null;
			// Clearing the view and the flag lets the next LoadContent spawn again.
			_isContentLoaded = false;
		}
	}


	protected virtual void LoadContent()
	{
		if ( !_cardView )
		{
			CreateBaseCard();
		}
	}

    
	/// <summary>
	/// The flag is stored so a view spawned later gets it in CreateBaseCard.
	/// </summary>
	public virtual void SetShowCount( bool isShown )
	{
		_isCountShown = isShown;
		if ( _cardView != null )
		{
			_cardView.SetCountShown( isShown );
		}
	}


	public void ToggleValueChanged( bool value )
	{
		OnToggleValueChanged.Invoke( value, CollectionCard );
	}


	public void SetToggleValue( bool value )
	{
		if ( _toggle != null )
		{
			_toggle.isOn = value;
		}
	}


	public void SetToggleVisible( bool visible )
	{
		if ( _toggleGroup != null )
		{
			_toggleGroup.SetActive( visible );
		}
	}

    
	protected virtual void CreateBaseCard()
	{
		if ( _cardView == null )
		{
			SpawnPool pool = PoolManager.Pools[Constants.kMenuCardPoolName];
			if ( pool != null )
			{
				var go = pool.Spawn( _cardBasePrefab, Vector3.zero, Quaternion.identity ).gameObject;
				var goTransform = go.GetComponent<RectTransform>();
				// Passing false keeps the prefab's local layout instead of keeping its world
				// position.
				goTransform.SetParent( _root, false );
				goTransform.localScale = Vector3.one;
				_cardView = go.GetComponent<UGUIDetailedCardView>();
			}
		}

		if ( _selectionItem == null )
		{
			_selectionItem = GetComponent<UISelectionListItem>();
		}

		// Cleared first so a tile that switched between Card and CollectionCard data holds no old
		// card.
		m_pCard = null;
		CollectionCard = null;

		if ( _selectionItem.data is CollectionCard )
		{
			CollectionCard = _selectionItem.data as CollectionCard;
			m_pCollectionCardToDisplay = CollectionCard;
		}
		else if ( _selectionItem.data is Card )
		{
			Card cardData = _selectionItem.data as Card;
			m_pCard = cardData;

			// May return null when the collection has no such card; then no art is loaded.
			m_pCollectionCardToDisplay = ApplicationContextProxy.UserProfile.Collection.GetCardByStaticId( cardData.StaticID );
		}

		if ( _cardView )
		{
			_cardView.RefreshData();
			_cardView.SetCountShown( _isCountShown );
		}

		// Not-owned state and inventory strings apply only to CollectionCard data. The jump-start
		// animation is turned off for that data and on for plain Card data.
		if ( CollectionCard != null )
		{
			var data = CollectionCard.Data;
			if ( !CollectionCard.Owned )
			{
				_cardView.ShowNotOwned();
			}

			_cardView.ShowInventoryString( data );
			_cardView.ShowFullscreenInventoryString( data );

			_cardView.JumpStartAnimationEnabled = false;
		}
		else
		{
			_cardView.JumpStartAnimationEnabled = true;
		}

		if ( m_pCollectionCardToDisplay != null )
		{
			var cardArtData = m_pCollectionCardToDisplay.CardArtData;
			var cardData = m_pCollectionCardToDisplay.Data;

			LoadArt( cardData, cardArtData );
		}
	}

	/// <summary>
	/// Hides the card and cancels any pending request. It shows the placeholder, then builds the
	/// art path from the series name and the art id. It requests the framed image cropped to the
	/// slim or the hand-full rect, and the callback reveals the card. _isContentLoaded becomes true
	/// when the request is made, not when it completes.
	/// </summary>
	private void LoadArt( CardData cardData, CardArtData cardArtData )
	{
		_cardView.HideCard( true );

		if ( _artRequest != null )
		{
			_artRequest.Cancel();
		}

		_cardView.CardBackground.texture = ApplicationContextProxy.PlaceholderArtProvider.PlaceholderCardArt;

		SeriesType seriesIndex = cardData.Series;
		string resourceFile = ArtManager.GetCardArtPath( seriesIndex.ToString(), cardArtData.ArtId );

		if ( _cardView.GetSlimVersion )
		{
			// The callback checks _cardView because the view may have been despawned before the
			// image arrived.
			_artRequest = ArtManager.RequestFramedRawImage( cardArtData, resourceFile, _cardView.CardBackground, cardArtData.SlimRect, () => {
				if ( _cardView ) {
					_cardView.HideCard( false );
				}
			});
		}
		else
		{
			_artRequest = ArtManager.RequestFramedRawImage( cardArtData, resourceFile, _cardView.CardBackground, cardArtData.HandFullRect, () => {
				if ( _cardView ) {
					_cardView.HideCard( false );
				}
			});
		}
		_isContentLoaded = true;
	}

	public void DisableFullScreen( bool isDisabled )
	{
		_disableFullscreen = isDisabled;
	}

	public void ShowNewCardTag()
	{
		if ( _cardView )
		{
			_cardView.ShowNewCardTag();
		}
	}

	public void HideInformation()
	{
		if ( _cardView )
		{
			_cardView.HideInformation();
		}
	}

	/// <summary>
	/// Does nothing while the Nissa trials are completed but the menu tutorial is not. Otherwise,
	/// unless fullscreen is disabled, it closes the effect help popup and raises show-detail with
	/// CollectionCard, which is null for Card data.
	/// </summary>
	public virtual void ShowDetail()
	{
		if ( ApplicationContextProxy.UserProfile.Tutorials.CompletedMenuTutorialFTUE == false &&
			ApplicationContextProxy.UserProfile.Tutorials.CompletedNissaTrials == true ) {
			return;
		}

		if ( !_disableFullscreen )
		{
			EffectController.ShowEffectHelpPopup( false );
			_eventDispatcher.OnShowDetailEvent.Invoke( CollectionCard );
		}
	}


	/// <summary>
	/// Rebinds _cardView to whatever detailed view exists in the children. The data-taking
	/// CloneView uses this to adopt its copied child.
	/// </summary>
	public void RefreshCardView()
	{
		_cardView = GetComponentInChildren<UGUIDetailedCardView>();
	}

	/// <summary>
	/// The copied detailed view is destroyed immediately, so the clone's RefreshData spawns its own
	/// pooled view instead of sharing the copy.
	/// </summary>
	public virtual UGUIBaseDeckCardView CloneView()
	{
		if ( _selectionItem == null )
		{
			_selectionItem = GetComponent<UISelectionListItem>();
		}

		var clone = Instantiate( gameObject );
		clone.GetOrAddComponent<UISelectionListItem>().data = _selectionItem.data;
		DestroyImmediate( clone.GetComponentInChildren<UGUIDetailedCardView>().gameObject );
		var view = clone.GetComponent<UGUIBaseDeckCardView>();
		view.RefreshData();

		return view;
	}

	/// <summary>
	/// Keeps the copied child view and binds it, rather than spawning and loading a new one.
	/// </summary>
	public virtual UGUIBaseDeckCardView CloneView( object data )
	{
		var clone = Instantiate( gameObject );
		clone.GetOrAddComponent<UISelectionListItem>().data = data;
		var view = clone.GetComponent<UGUIBaseDeckCardView>();
		view.RefreshCardView();

		return view;
	}

	/// <summary>
	/// Each frame it interpolates the mask size and the art rect by the same eased time, then
	/// updates any extra tweens after the yield. For example, with duration 0.5, fromSize (100,140)
	/// and toSize (200,280), at t 0.25 the time is 0.5 and a linear ease gives (150,210). The
	/// animation stops early if the view is despawned.
	/// </summary>
	public IEnumerator AnimateSizeChange( Rect from, Rect to, float duration, Vector2 fromSize, Vector2 toSize, List<TweenGroup> tweens = null )
	{
		float t = 0f;
		float normalizeTime = 0f;
		var easingFunction = Interpolate.Ease( Interpolate.EaseType.Linear );
		Rect rect = new Rect();

		while ( t < duration )
		{
			t += Time.deltaTime;
			// Clamped to 1 so a frame that overshoots duration does not move past the target.
			normalizeTime = ( t / duration ) <= 1.0f ? t / duration : 1f;
			var easeTime = easingFunction( normalizeTime );

			float width = fromSize.x + ( toSize.x - fromSize.x ) * easeTime;
			float height = fromSize.y + ( toSize.y - fromSize.y ) * easeTime;
			var size = new Vector2( width, height );

			if ( _cardView == null )
			{
				yield break;
			}

			_cardView.CardMask.rectTransform.sizeDelta = size;
			( _cardView.CardMask.rectTransform.parent as RectTransform ).sizeDelta = size;
			( _cardView.CardMask.rectTransform.parent.parent.parent as RectTransform ).sizeDelta = size;
			rect.x = from.x + ( to.x - from.x ) * easeTime;
			rect.y = from.y + ( to.y - from.y ) * easeTime;
			rect.height = from.height + ( to.height - from.height ) * easeTime;
			rect.width = from.width + ( to.width - from.width ) * easeTime;
			ArtManager.SetMaskingSize( rect, _cardView.CardBackground.rectTransform, _cardView.CardMask.rectTransform );
			yield return null;

			if ( tweens != null )
			{
				for ( int i = 0; i < tweens.Count; i++ )
				{
					if ( tweens[i] != null )
					{
						tweens[i].UpdateTime( normalizeTime );
					}
				}
			}
		}
	}

	public void EnableInputs( bool enable )
	{
		_canvasGroup.blocksRaycasts = enable;
		_canvasGroup.interactable = enable;
	}

	private void SetAsSeparator( bool bSeparator )
	{
		if ( m_pSeparator != null )
		{
			m_pSeparator.SetActive( bSeparator );
		}

		// Show / Hide card view
		if ( _root != null )
		{
			_root.gameObject.SetActive( !bSeparator );
		}
	}
}
