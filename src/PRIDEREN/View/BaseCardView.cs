/*
 * Abstract base for card views: subclasses supply the card data, art data, card model and vanguard
 * flag, and this class pushes them into serialized UI references, skipping most that are left
 * unassigned. Setters fill title, description, rarity icons, colour chips, shield counts,
 * experience bars and mana state. The full description is cached by SetDescription, and SetLayout
 * parses it into TextData segments held in m_vDescriptionTextData. Saga and vanguard index views
 * read those segments when clicked and show one at a time. AnimateSizeChange is a coroutine that
 * resizes the card and its art mask together, optionally alongside a TweenGroup.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Serialization;
using System.Collections.Generic;
using System.Collections;
using TMPro;
using PRIDEREN.Data;
using PRIDEREN.Controller;
using PRIDEREN.Model;
using System;
using Lorrorio;
using Lorrorio.Core;
using Lorrorio.Core.Extensions;
using Localization = Lorrorio.Localization;
using Lorrorio.Tween;
using Solmevio.Utils;

namespace PRIDEREN.View
{
	public abstract class BaseCardView : MonoBehaviour
	{
		[Header ("Texts")]
		[	FormerlySerializedAs ("_textFullscreenTitle")]
		[SerializeField] protected TextMeshProUGUI textFullscreenTitle;
		[	FormerlySerializedAs ("_textDescription")]
		[SerializeField] protected TextMeshProUGUI textDescription;

		/// <summary>
		/// Last description written by a non-partial SetDescription; saga and vanguard layouts
		/// parse this string, and partial writes leave it alone so a segment can be shown without
		/// losing the full text.
		/// </summary>
		protected string m_sTextDescription;

		[Header ("Card Rarity")]
		[	FormerlySerializedAs ("_rarity")]
		[	FormerlySerializedAs ("_seriesIcon")]
		[SerializeField] protected Image _rarityIcon;
		[	FormerlySerializedAs ("cardType")]
		[	FormerlySerializedAs ("_cardType")]
		[SerializeField] protected Image _typeIcon;
		[SerializeField] protected Image _masterpieceBorder;
		[SerializeField] protected Image _masterpieceIcon;
		/// <summary>
		/// Every image here gets the rarity colour in SetRarity; the loop has no null checks, so
		/// the list must be assigned and its entries set.
		/// </summary>
		[SerializeField] protected List<Image> _rarityColored;

		[Header ("Color")]
		[SerializeField] protected Transform _colorRoot;
		[SerializeField] GameObject _colorPrefab;
		/// <summary>
		/// Instanced under _colorRoot by ShowJumpStartAnimation, so a later SetColor, which
		/// destroys every child of that root, also removes it.
		/// </summary>
		[SerializeField] RectTransform m_pJumpStartAnimationPrefab;

		/// <summary>
		/// Created on demand by SetSelected and destroyed on deselect.
		/// </summary>
		[SerializeField][HideInInspector] protected GameObject _selector;

		[Header ("Support Shield")]
		[SerializeField] protected GameObject m_pShieldContent;
		[SerializeField] protected Text m_textShieldCount;

		[Header ("Texture")]
		[SerializeField] protected RawImage imageBackground;
		[SerializeField] protected RectTransform _backgroundSizer;
		[SerializeField] protected Interpolate.EaseType easeType;
		[SerializeField] protected FullscreenCardArtView m_pFullscreenArtView;
		/// <summary>
		/// When true, OnClickArt does nothing; written only through SetFullscreenArtViewDisabled.
		/// </summary>
		protected bool m_bIgnoreFullscreenArt = false;
		/// <summary>
		/// Added to the card's own sizeDelta on every animation frame but not to _backgroundSizer.
		/// </summary>
		[SerializeField] protected Vector2 bottomMaskOffset = new Vector2(0f, 0f);

		[Header("Callback")]
		protected Action m_delCloseAction;

		/// <summary>
		/// Updated by SetMaskingSize only while the background has a texture.
		/// </summary>
		protected Rect _currentRect;
		protected Vector2 _currentSize;

		/// <summary>
		/// Cached CardViewLayoutVisibility children, inactive ones included; filled on first use
		/// and rebuilt only when forced.
		/// </summary>
		CardViewLayoutVisibility[] m_vLayoutVisibiltiy;

		[Header ("ExpProgress")]
		[SerializeField] protected GameObject m_pContentExp;
	    [SerializeField] protected Image m_imageExpFill;
		[SerializeField] protected GameObject m_pContentStats;
		[SerializeField] protected GameObject m_pContentMastered;
		[SerializeField] protected GameObject m_pContentGainedExp;
		[SerializeField] protected TextMeshProUGUI m_textGainedExp;

		[Header ("Jump Start")]
		[SerializeField] protected Text _manaCost;
		[SerializeField] protected TextMeshProUGUI _manaText;
		[SerializeField] Image m_imageManaFill;
		[SerializeField] GameObject m_pContentManaFull;

		[Header ("Saga")]
		[SerializeField] protected TextMeshProUGUI m_textSagaTitle;
		[SerializeField] protected SagaIndexView m_pSagaIndexSample;
		protected List<SagaIndexView> m_lSagaIndices;

		/// <summary>
		/// Segments parsed from the description, shared by saga and vanguard layouts; SetSagaIndex
		/// and SetSelectedVanguardAbility index straight into it.
		/// </summary>
		protected Model.DescriptionGenerator.TextData[] m_vDescriptionTextData;

		[Header ("SplitCard")]
		[SerializeField] protected GameObject m_pCardIcon;
		[SerializeField] protected Image m_pBackManaFill;

		[Header ("Vanguard")]
		[SerializeField][HideInInspector] List<VanguardIndexView> m_lVanguardIndexViews = new List<VanguardIndexView>();
		[SerializeField] protected VanguardIndexView m_pSampleVanguardItemView;
		[SerializeField] protected Text m_textVanguardShield;
		[SerializeField] protected TextMeshProUGUI m_textVanguardDescription;
		[SerializeField] protected GameObject m_pContentPassive;
		[SerializeField] protected GameObject m_pContentVanguardAbility;
		[SerializeField] protected Button m_buttonVanguardConfirm;
		/// <summary>
		/// Read back by OnClickVanguardActionConfirm to pick which ability to activate.
		/// </summary>
		int m_iSelectedVanguardAbility;

		abstract public CardArt CardArt {
			get;
		}

		abstract public PRIDEREN.Data.CardData GetCardData();
		abstract public bool IsVanguard();
		abstract public PRIDEREN.Model.Card GetCard();
		abstract public PRIDEREN.Data.CardArtData GetCardArtData();

		/// <summary>
		/// A full write is skipped when the text is unchanged; otherwise it updates the label,
		/// caches the text and clears saga index views built from the old text. A partial write, as
		/// made by SetSagaIndex, only changes the label and always runs.
		/// </summary>
		public void SetDescription( string description, bool bPartial = false )
		{
			if( !bPartial && m_sTextDescription == description )
			{
				return;
			}

			if ( textDescription != null )
			{
				textDescription.text = description;
			}

			if( !bPartial )
			{
				m_sTextDescription = description;

				ClearSagaViews();
			}
		}

		public virtual void SetTitle(string name)
		{
			if ( m_textSagaTitle != null ) {
				m_textSagaTitle.text = name;

				// The saga title gets tighter line spacing only when the current locale equals the
				// four-character code built from the Russian local code.
				string code = Service.InitializeLocalizationService.GetLocalCode( SystemLanguage.Russian);
				if( Localization.Localization.GetLocale() == Localization.Data.LocalizationDataUtils.FormatToFourCharsCode( code ) ) {
					m_textSagaTitle.lineSpacing = -7.5f;
				}
			}
		}

		public void SetFullscreenTitle(string fullscreenTitle)
		{
			if (null != textFullscreenTitle)
			{
				textFullscreenTitle.text = fullscreenTitle;
			}
		}

		public void SetColor(ManaData manaData)
		{
			// Chips are rebuilt from scratch: every child of _colorRoot is removed at once, then
			// one chip is made per colour from ManaUtilities.GetCardColors, e.g. a two-colour cost
			// gives two chips.
			_colorRoot.DestroyAllChildrenImmediate();

			List<Color> cardColors = ManaUtilities.GetCardColors( manaData );
			foreach( Color cardColor in cardColors )
			{
				GameObject createColor = Instantiate( _colorPrefab );

				UGUIDeckColorView deckColorView = createColor.GetComponent<UGUIDeckColorView>();
				deckColorView.SetDeckColor(cardColor);

				RectTransform colorTransform = createColor.GetComponent<RectTransform>();
				// Passing false keeps the prefab's local layout rather than its world position
				// under the new parent.
				colorTransform.SetParent(_colorRoot, false);
			}
		}

		public void ShowJumpStartAnimation() {
			if( m_pJumpStartAnimationPrefab != null ) {
				RectTransform createPrefab = Instantiate( m_pJumpStartAnimationPrefab );
				if( createPrefab != null ) {
					createPrefab.SetParent( _colorRoot, false );
				}
			}
		}

		/// <summary>
		/// Masterpiece shows the series border and icon and a white type icon; any other rarity
		/// hides both and tints the type icon with the rarity colour.
		/// </summary>
		public virtual void SetRarity(SeriesType serie, Rarity rarity)
		{
			if( _rarityIcon != null )
			{
				_rarityIcon.gameObject.SetActive(true);

				_rarityIcon.sprite = IconFactory.Instance.GetSpriteForSerie(serie);
				_rarityIcon.color = IconFactory.Instance.GetRarityColor(rarity);
			}

			if( _typeIcon != null )
			{
				_typeIcon.color = rarity == Rarity.Masterpiece ? Color.white: IconFactory.Instance.GetRarityColor(rarity);
			}

			if ( rarity == Rarity.Masterpiece ) {
				if ( _masterpieceBorder != null ) {
					_masterpieceBorder.gameObject.SetActive(true);
					_masterpieceBorder.sprite = IconFactory.Instance.GetMasterpieceBorderForSerie(serie);
				}
				if ( _masterpieceIcon != null ) {
					_masterpieceIcon.gameObject.SetActive(true);
					_masterpieceIcon.sprite = IconFactory.Instance.GetMasterpieceIconForSerie(serie);
				}
			} else {
				if ( _masterpieceBorder != null ) {
					_masterpieceBorder.gameObject.SetActive(false);
				}
				if ( _masterpieceIcon != null ) {
					_masterpieceIcon.gameObject.SetActive(false);
				}
			}

			foreach ( Image rarityColored in _rarityColored ) {
				rarityColored.color = IconFactory.Instance.GetRarityColor(rarity);
			}
		}

		/// <summary>
		/// Selecting builds the selection effect only when none exists and parents it to this card;
		/// deselecting destroys it, and once Unity has destroyed it the field compares equal to
		/// null, so the next selection builds a new one.
		/// </summary>
		public virtual void SetSelected( bool selected )
		{
			if(selected)
			{
				if(_selector == null)
				{
					VFXFactory vfxFactory = VFXFactory.Instance;

					_selector = vfxFactory.CreateCreatureSelection().gameObject;
					_selector.transform.SetParent(transform, false);
				}
			}
			else
			{
				if(_selector != null)
				{
					Destroy(_selector);
				}
			}
		}

		/// <summary>
		/// Requires imageBackground and CardArt to be set; without a texture neither the mask nor
		/// _currentRect changes.
		/// </summary>
		protected void SetMaskingSize(Rect rect)
		{
			if(imageBackground.texture != null)
			{
				ArtManager.SetMaskingSize(rect, imageBackground, CardArt.Data.TextureSizeRefType);

				_currentRect = rect;
			}
		}

		/// <summary>
		/// Any tween starts at once, before the delay, with target replacing the first parameter's
		/// destination. Each frame then eases size and mask rect from start to end values, and the
		/// coroutine finishes only after the tween stops playing. A zero duration skips the loop,
		/// so nothing is resized.
		/// </summary>
		protected IEnumerator AnimateSizeChange(Rect from, Rect to, float duration, Vector2 fromSize, Vector2 toSize, TweenGroup tween = null, float delayBeforeAnim = 0f, Transform target = null )
		{
			RectTransform rect = (RectTransform)transform;
			Rect maskRect = new Rect();

			float timer = 0f;
			float normalizeTime = 0f;

			Interpolate.Function easingFunction = Interpolate.Ease( easeType );

			if( tween != null )
			{
				if (target != null)
				{
					tween.tweenParameter[0].destinationTarget = target;
				}

				StartCoroutine( tween.PlayGroupForceUpdate() );
			}

			yield return new WaitForSeconds( delayBeforeAnim ); //small delay before starting the animation

			while (timer < duration)
			{
				// The timer is clamped so the last frame lands on exactly 1 and the end values are
				// reached; e.g. duration 0.5 with 0.2 s frames gives 0.4, 0.8 and then 1.0.
				timer = Mathf.Min(timer + Time.deltaTime, duration);
				normalizeTime = timer/duration;
				float easedTime = easingFunction(normalizeTime);

				Vector2 size = new Vector2(fromSize.x + (toSize.x - fromSize.x) * easedTime, fromSize.y + (toSize.y - fromSize.y) * easedTime);
				// The card rect carries the extra bottom offset, while the background sizer gets
				// the plain interpolated size.
				rect.sizeDelta = size + bottomMaskOffset;
				_backgroundSizer.sizeDelta = size;

				_currentSize = size;

				maskRect.x = from.x + (to.x - from.x) * easedTime;
				maskRect.y = from.y + (to.y - from.y) * easedTime;
				maskRect.height = from.height + (to.height - from.height) * easedTime;
				maskRect.width = from.width + (to.width - from.width) * easedTime;

				SetMaskingSize(maskRect);

				yield return null;
			}

			if( tween != null )
			{
				while (tween.IsPlaying )
				{
					yield return null;
				}
			}
		}

		/// <summary>
		/// Saga and vanguard setup run only in their cases, and both must run before the visibility
		/// components are updated; every CardViewLayoutVisibility child then gets the layout type
		/// and vanguard flag.
		/// </summary>
		public void SetLayout( TextureSizeType eLayout, bool bVanguard )
		{
			if( eLayout == TextureSizeType.Saga )
			{
				SetSagaLayout( true );
			}

			if( bVanguard )
			{
				SetVanguardLayout( true );
			}

			UpdateLayoutVisibiltiyComponents();
			for( int i = 0, iLength = m_vLayoutVisibiltiy.Length; i < iLength; ++i ) {
				m_vLayoutVisibiltiy[i].SetLayout( eLayout, bVanguard );
			}
		}

		/// <summary>
		/// The lookup runs once; children added later are missed unless bForce is passed.
		/// </summary>
		void UpdateLayoutVisibiltiyComponents( bool bForce = false )
		{
			if( bForce )
			{
				m_vLayoutVisibiltiy = null;
			}
			if( m_vLayoutVisibiltiy == null ) {
				m_vLayoutVisibiltiy = GetComponentsInChildren<CardViewLayoutVisibility>( true );
			}
		}

		/// <summary>
		/// Resets to the default texture layout, keeping the vanguard flag from the subclass.
		/// </summary>
		protected void ResetCardLayout()
		{
			SetLayout( TextureSizeType.Default, IsVanguard() );
		}

		public void OnClickArt()
		{
			if( !m_bIgnoreFullscreenArt )
			{
				ShowFullscreenArtView();
			}
		}

		/// <summary>
		/// The flag is always stored, but the background's raycast target is toggled only when both
		/// the fullscreen prefab and the background are assigned.
		/// </summary>
		public void SetFullscreenArtViewDisabled( bool bDisabled )
		{
			m_bIgnoreFullscreenArt = bDisabled;
			if( m_pFullscreenArtView != null && imageBackground != null )
			{
				if( bDisabled )
				{
					imageBackground.raycastTarget = false;
				}
				else
				{
					imageBackground.raycastTarget = true;
				}
			}
		}

		/// <summary>
		/// The fullscreen view is built as a sibling of this card and needs both card data and art
		/// data. Its starting size depends on the art layout: Default gives 614.4 square, Saga
		/// about 383 by 896, anything else 512 square.
		/// </summary>
		public void ShowFullscreenArtView()
		{
			if( m_pFullscreenArtView != null )
			{
				CardData cardData = GetCardData();
				CardArtData cardArtData = GetCardArtData();
				if( cardData != null && cardArtData != null ) {
					FullscreenCardArtView createView = Instantiate(m_pFullscreenArtView);
					createView.transform.SetParent(transform.parent, false);

					createView.SetCardData( cardData, cardArtData );

					Vector2 vStartSize;
					switch( cardArtData.TextureSizeRefType )
					{
						case TextureSizeType.Default: 	vStartSize = new Vector2( 512, 512 ) * 1.2f; break;
						case TextureSizeType.Saga: 		vStartSize = new Vector2( 218.86f, 512 ) * 1.75f; break;
						default: 						vStartSize = new Vector2( 512, 512 ) * 1f; break;
					}

					createView.SetAnimationData( imageBackground, vStartSize );
				}
			}
		}

		/// <summary>
		/// Only alpha changes, so the active state set by SetShieldCount is kept; m_pShieldContent
		/// is used here without a null check.
		/// </summary>
		public void SetShieldCountVisibility( bool bVisible )
		{
			CanvasGroup content = m_pShieldContent.GetComponent<CanvasGroup>();
			if( content != null )
			{
				if( bVisible )
				{
					content.alpha = 1;
				}
				else
				{
					content.alpha = 0;
				}
			}

		}

		/// <summary>
		/// The shield content is active when the count is above zero or the card is indestructible.
		/// The label shows "∞" for indestructible, otherwise the count, or empty at zero; e.g. (0,
		/// false) hides the content with empty text, (3, true) shows "∞". The vanguard label always
		/// shows the raw count.
		/// </summary>
		public void SetShieldCount( int iCount, bool bIndestructable  )
		{
			if( m_pShieldContent != null )
			{
				m_pShieldContent.SetActive( iCount > 0 || bIndestructable );
			}

			if( m_textShieldCount != null ) {
				string sCntMod = null;
				if( bIndestructable )
				{
					sCntMod = string.Format("{0}", "∞" );
				}
				else if( iCount > 0 )
				{
					sCntMod = string.Format("{0}", iCount );
				}
				else
				{
					sCntMod = string.Empty;
				}

				m_textShieldCount.text = sCntMod;
			}

			if( m_textVanguardShield != null && IsVanguard() ) {
				m_textVanguardShield.text = string.Format("{0}", iCount );
			}
		}

		/// <summary>
		/// Nothing changes without card data. The no-target state uses a fixed colour and the
		/// no-target sprite; otherwise the rarity tint, white for Masterpiece, and the normal type
		/// sprite come back.
		/// </summary>
		protected void SetHasTargetIcon( Image pTypeIcon, bool bNoTarget )
		{
			CardData cardData = GetCardData();
			if( cardData != null ) {
				if( bNoTarget ) {
					pTypeIcon.color = Constants.kNoTargetColor;
					pTypeIcon.sprite = IconFactory.Instance.GetNoTargetIcon (cardData.Types);
				} else {
					pTypeIcon.color = cardData.Rarity == PRIDEREN.Data.Rarity.Masterpiece ? Color.white : IconFactory.Instance.GetRarityColor(cardData.Rarity);
					Sprite pSprite = IconFactory.Instance.GetCardTypeIcon (cardData.Types, cardData.Rarity);
					pTypeIcon.sprite = pSprite;
				}
			}
		}

		/// <summary>
		/// Only one action is held; a later call replaces it. DoCloseAction runs it if set, and
		/// vanguard cancel and confirm both go through it.
		/// </summary>
		public void SetCloseAction( Action delCloseAction )
		{
			m_delCloseAction = delCloseAction;
		}

		public void DoCloseAction()
		{
			if( m_delCloseAction != null ) {
				m_delCloseAction();
			}
		}

		public void SetExpContentVisible( bool bVisible )
		{
			if( m_pContentExp != null )
			{
				m_pContentExp.SetActive( bVisible );
			}
		}

		/// <summary>
		/// Nothing happens at all when m_textGainedExp is unassigned, not even hiding the gained
		/// content; a positive amount fills the localized format with it.
		/// </summary>
		public void SetExpGained( int iAmount )
		{
			if( m_textGainedExp != null )
			{
				if( iAmount > 0 )
				{
					if( m_pContentGainedExp != null )
					{
						m_pContentGainedExp.gameObject.SetActive( true );
					}
					m_textGainedExp.text = string.Format(Localization.Localization.GetString("PlayerProgress_ExpProgress"), iAmount);
				}
				else
				{
					if( m_pContentGainedExp != null )
					{
						m_pContentGainedExp.gameObject.SetActive( false );
					}
				}
			}
		}

		/// <summary>
		/// Float division, e.g. 30 of 120 gives 0.25; a zero total throws no exception but gives an
		/// infinite or NaN ratio.
		/// </summary>
		public void SetExpAmount( float fCurrent, int iTotal )
		{
			float fAmount = (fCurrent / iTotal );

			if( m_imageExpFill != null )
			{
				m_imageExpFill.fillAmount = fAmount;
			}
		}

		public void SetStatsVisible( bool bVisible )
		{
			if( m_pContentStats != null )
			{
				m_pContentStats.SetActive( bVisible );
			}
		}

		/// <summary>
		/// Returns the tween only when content is shown with a tween requested and a TweenGroup is
		/// present, so callers can wait on it; otherwise returns null.
		/// </summary>
		public TweenGroup SetMasteredContentVisible( bool bVisible, bool bWithTween = false )
		{
			TweenGroup pTween = null;
			if( m_pContentMastered != null )
			{
				m_pContentMastered.SetActive( bVisible );
				if( bVisible && bWithTween )
				{
					pTween = m_pContentMastered.GetComponent<TweenGroup>();
					if( pTween != null )
					{
						pTween.PlayGroup();
					}
				}
			}
			return pTween;
		}

		/// <summary>
		/// Base version returns null, so SetMana treats the card as having no model and shows the
		/// full cost.
		/// </summary>
		virtual protected System.Object GetSelectionItemData()
		{
			return null;
		}

		/// <summary>
		/// Without a model the label shows the full converted cost. With one, needed = cost minus
		/// accumulated: cost 5 with 3 accumulated shows 2 and fills 0.6; with 5 accumulated the
		/// cost labels are hidden and the target is checked. Enough mana but no valid target hides
		/// the castable icon and switches the type icon to no-target.
		/// </summary>
		virtual protected void SetMana( ManaData manaCost )
		{
			Card pCardModel = GetSelectionItemData() as Card;
			float fCMC = ManaUtilities.GetCMC(manaCost);
			string sCMC = string.Empty;
			bool isCastableIconVisible = false;
			bool bCheckInvalidTarget = false;

			if( pCardModel != null )
			{
				float fAccumulatedMana = ManaUtilities.GetCMC(pCardModel.Mana.Accumulated);
				float fNeeded = fCMC - fAccumulatedMana;

				bool bHasEnoughMana = true;
				if (fNeeded <= 0f)
				{
					bHasEnoughMana = true;
				}
				else
				{
					bHasEnoughMana = false;
					sCMC = fNeeded.ToString();
				}

				if (_manaCost != null) {
					_manaCost.transform.parent.gameObject.SetActive( !bHasEnoughMana );
				}
				if (_manaText != null)
				{
					_manaText.transform.parent.gameObject.SetActive( !bHasEnoughMana );
				}

				// With enough mana sCMC stays empty, so the cost labels keep their old text while
				// their parents are hidden.
				if( bHasEnoughMana )
				{
					pCardModel.Controller.CardController.CheckValidTarget( pCardModel );

					if( !pCardModel.Castable.HasValidTarget) {
						isCastableIconVisible = false;
						bCheckInvalidTarget = true;
					} else {
						isCastableIconVisible = true;
					}
				}
				else
				{
					isCastableIconVisible = false;
				}

				if( m_imageManaFill != null )
				{
					float fRatio = (fAccumulatedMana / fCMC);
					m_imageManaFill.fillAmount = fRatio;
				}
			}
			else
			{
				sCMC = fCMC.ToString();
				isCastableIconVisible = false;
			}

			if( !string.IsNullOrEmpty( sCMC ) )
			{
				if (_manaText != null)
				{
					_manaText.text = sCMC;
				}

				if (_manaCost)
				{
					_manaCost.text = sCMC;
				}
			}

			if( m_pContentManaFull != null )
			{
				m_pContentManaFull.SetActive( isCastableIconVisible );
			}

			if( bCheckInvalidTarget )
			{
				// The no-target icon is applied through Scheduler at end of frame rather than
				// immediately.
				Scheduler.Execute( () =>
				{
					SetHasTargetIcon(_typeIcon, true);
				}, new WaitForEndOfFrame () );
			}
		}

		/// <summary>
		/// Existing index views are reused when the count matches, and the method returns false;
		/// otherwise they are rebuilt as active siblings of the hidden sample, and it returns true
		/// so the caller can pick a first selection.
		/// </summary>
		bool CreateSagaIndexView( int iAmount )
		{
			bool bCreateSagaIndex = true;
			if( m_lSagaIndices != null && m_lSagaIndices.Count == iAmount )
			{
				bCreateSagaIndex = false;
			}

			if( bCreateSagaIndex ) {
				ClearSagaViews();

				if( m_pSagaIndexSample != null )
				{
					Transform pParentTransform = m_pSagaIndexSample.transform.parent;
					for( int i = 0; i < iAmount; ++i ) {
						SagaIndexView pCreate = Instantiate( m_pSagaIndexSample );
						pCreate.transform.SetParent( pParentTransform, false );
						pCreate.gameObject.SetActive( true );

						m_lSagaIndices.Add( pCreate );
					}
				}
			}

			return bCreateSagaIndex;
		}

		/// <summary>
		/// Ensures the list exists: existing views are destroyed and the list emptied, or a new
		/// list is created.
		/// </summary>
		void ClearSagaViews()
		{
			if( m_lSagaIndices != null )
			{
				for( int i = 0; i < m_lSagaIndices.Count; ++i )
				{
					if( m_lSagaIndices[i] != null )
					{
						Destroy( m_lSagaIndices[i].gameObject );
					}
				}
				m_lSagaIndices.Clear();
			}
			else
			{
				m_lSagaIndices = new List<SagaIndexView>();
			}
		}

		/// <summary>
		/// The cached description is split into segments, one index view each. Views for segments
		/// with no saga values are hidden; the others get a numeral title and a click that selects
		/// their first saga value. If no description has been cached yet, the whole call is queued
		/// through Scheduler to run again.
		/// </summary>
		protected virtual void SetSagaLayout( bool bEnabled )
		{
			if( m_pSagaIndexSample == null )
			{
				return;
			}

			m_pSagaIndexSample.gameObject.SetActive( false );
			if( bEnabled )
			{
				string sDescription = m_sTextDescription;
				if( sDescription != null ) {
					Model.DescriptionGenerator.TextData[] vDescriptions = Model.DescriptionGenerator.GetDescriptionLocalizedAdvanced( sDescription );
					m_vDescriptionTextData = vDescriptions;

					bool bCreateNewViews = CreateSagaIndexView( vDescriptions.Length );

					int? iFirstSetActiveIndex = null;
					for( int i = 0; i < vDescriptions.Length; ++i ) {
						Model.DescriptionGenerator.TextData textData = vDescriptions[i];
						SagaIndexView saga = m_lSagaIndices[i];

						int[] vSagaValue = textData.GetSagaValue();
						if( vSagaValue == null ) {
							if( i == 0 && vDescriptions.Length == 0 ) {
								vSagaValue = new int[] { 1 };
								Debug.LogWarning( "Saga should have more than 1 description!" );
								iFirstSetActiveIndex = 0;
							} else {
								saga.gameObject.SetActive( false );
							}
						} else {
							if( iFirstSetActiveIndex == null ) {
								iFirstSetActiveIndex = i;
							}
							string sSagaIndex = Model.DescriptionGenerator.DecimalArrayToRomanNumber( "-", vSagaValue );
							saga.SetTitle( sSagaIndex );
							saga.SetClickListener(CreateCallToActionCallback(vSagaValue[0]));
						}
					}

					// The first segment with saga values is selected only when views were rebuilt,
					// so re-parsing with the same segment count keeps the shown segment.
					if( bCreateNewViews && iFirstSetActiveIndex != null ) {
						SetSagaIndex( iFirstSetActiveIndex.Value );
					}
				} else {
					Scheduler.Execute( () =>
					{
						SetSagaLayout( true );
					} );
				}
			}
			else
			{
				SetDescription( m_sTextDescription );
			}
		}

	    /// <summary>
	    /// Each callback captures its own saga number, not the loop variable, so each button
	    /// selects its own value.
	    /// </summary>
	    private UnityAction CreateCallToActionCallback(int iIndex)
	    {
	        return () =>
	        {
	            SetSagaIndex(iIndex);
	        };
	    }

		/// <summary>
		/// A saga number maps to the first segment whose HasSaga accepts it; with no match the
		/// number itself is used as a position, and out-of-range positions do nothing. The segment
		/// is shown with its numerals joined by commas and a " - " prefix as a partial write, so
		/// the full description stays cached, and the view at that position is highlighted.
		/// </summary>
		virtual public void SetSagaIndex( int iSagaIndex )
		{
			int iDescriptionIndex = iSagaIndex;
			for( int i = 0; i < m_vDescriptionTextData.Length; ++i )
			{
				if( m_vDescriptionTextData[i].HasSaga( iSagaIndex ) )
				{
					iDescriptionIndex = i;
					break;
				}
			}

			if( iDescriptionIndex < 0 || iDescriptionIndex >= m_vDescriptionTextData.Length )
			{
				return;
			}

			Model.DescriptionGenerator.TextData textData = m_vDescriptionTextData[iDescriptionIndex];
			string sDescription = m_vDescriptionTextData[iDescriptionIndex].GetText();
			int[] vSagaValues = textData.GetSagaValue();
			if( vSagaValues != null )
			{
				string sSagaIndex = Model.DescriptionGenerator.DecimalArrayToRomanNumber(",", vSagaValues );
				sDescription = string.Format("{0} - {1}", sSagaIndex, sDescription );
			}

			SetDescription(sDescription, true);

			for( int i = 0; i < m_lSagaIndices.Count; ++i )
			{
				SagaIndexView pSaga = m_lSagaIndices[i];
				if( pSaga != null )
				{
					pSaga.SetSelected( iDescriptionIndex == i );
				}
			}
		}

		/// <summary>
		/// The back fill is 1 - needed / cost, where accumulated mana is summed over all six
		/// colours: cost 4 with 1 accumulated gives needed 3 and fill 0.25; any surplus clamps
		/// needed to 0 and fill to 1. A null cost leaves fill 0 and the icon at full scale,
		/// otherwise it shrinks to 0.85. accumulated must be non-null when cost is given.
		/// </summary>
		public void SetManaBack( ManaData accumulated, ManaData cost, bool bAnimateModifyCost = false )
		{
			if( m_pBackManaFill != null ) {
				float fRatio = 0f;

				if( cost != null )
				{
					float fCMC = ManaUtilities.GetCMC( cost );
					float fNeeded = 0;
					fNeeded = fCMC - (accumulated.Colorless + accumulated.Green + accumulated.Blue + accumulated.Black + accumulated.Red + accumulated.White);

					if( fNeeded < 0f ) {
						fNeeded = 0;
					}

					fRatio = 1 - ( fNeeded / fCMC );
				}

				m_pBackManaFill.fillAmount = fRatio;
			}

			if( m_pCardIcon != null ) {
				Vector3 vScale;
				if( cost != null )
				{
					vScale = Vector3.one * 0.85f;
				}
				else
				{
					vScale = Vector3.one;
				}
				m_pCardIcon.transform.localScale = vScale;
			}
		}

		/// <summary>
		/// Only grows the pool; new views start inactive like the hidden sample, and views past
		/// iAmount are hidden. Without a sample nothing changes.
		/// </summary>
		protected void SetVanguardIndices( int iAmount )
		{
			if( m_pSampleVanguardItemView != null )
			{
				m_pSampleVanguardItemView.gameObject.SetActive( false );
				if( m_lVanguardIndexViews.Count < iAmount )
				{
					Transform pParent = m_pSampleVanguardItemView.transform.parent;
					for( int i = m_lVanguardIndexViews.Count; i < iAmount; ++i ) {
						VanguardIndexView pCreate = Instantiate( m_pSampleVanguardItemView );
						pCreate.transform.SetParent( pParent, false );

						m_lVanguardIndexViews.Add( pCreate );
					}
				}

				for( int i = iAmount; i < m_lVanguardIndexViews.Count; ++i ) {
					m_lVanguardIndexViews[i].gameObject.SetActive( false );
				}
			}
		}

		/// <summary>
		/// Each segment gets a vanguard view with its text type and a title from the card's
		/// VanguardShieldModify value for that position: "+2" or "-1" from the format, blank at
		/// zero. The first ability is then selected. If the pool could not cover every segment,
		/// such as without a sample, nothing is set up. A missing description queues a retry
		/// through Scheduler.
		/// </summary>
		protected void SetVanguardLayout( bool bEnabled )
		{
			if( m_pContentVanguardAbility != null )
			{
				m_pContentVanguardAbility.SetActive( false );
			}

			if( bEnabled )
			{
				string sDescription = m_sTextDescription;
				CardData cardData = GetCardData();
				if( sDescription != null ) {
					Model.DescriptionGenerator.TextData[] vDescriptions = Model.DescriptionGenerator.GetDescriptionLocalizedAdvanced( sDescription );
					m_vDescriptionTextData = vDescriptions;
					SetVanguardIndices( vDescriptions.Length );

					if( vDescriptions.Length <= m_lVanguardIndexViews.Count ) {
						for( int i = 0; i < vDescriptions.Length; ++i ) {
							Model.DescriptionGenerator.TextData textData = vDescriptions[i];
							VanguardIndexView vanguard = m_lVanguardIndexViews[i];
							vanguard.SetVanguardType( textData.GetTextType() );

							int iPassiveValue = 0;
							if( cardData != null )
							{
								iPassiveValue = cardData.GetPreProcessedDataInt( "VanguardShieldModify" + i, 0 );
							}
							if( iPassiveValue == 0 )
							{
								vanguard.SetTitle( string.Empty );
							}
							else
							{
								vanguard.SetTitle( iPassiveValue.ToString("+#;-#") );
							}

							vanguard.gameObject.SetActive( true );

							vanguard.SetClickListener(CreateCallToActionCallbackVanguard(i));
						}

						SetSelectedVanguardAbility( 0 );
					}
				} else {
					Scheduler.Execute( () =>
					{
						SetVanguardLayout( true );
					} );
				}
			}
		}

	    /// <summary>
	    /// Besides selecting the ability, the tutorial is told about it; its coroutine is wrapped
	    /// in a CoreTask and started only when Prime returns true.
	    /// </summary>
	    private UnityAction CreateCallToActionCallbackVanguard(int iIndex)
	    {
	        return () =>
	        {
	            SetSelectedVanguardAbility(iIndex);

				if( TutorialController.Instance != null )
				{
					CoreTask task = CoreTask.Wrap( TutorialController.Instance.OnSelectCardAbility( GetCard() ) );

					if( task.Prime() )
					{
						StartCoroutine(task);
					}
				}
	        };
	    }

		public int GetSelectedVanguardAbility()
		{
			return m_iSelectedVanguardAbility;
		}

		/// <summary>
		/// Highlights the chosen view and shows its segment text; the description label and segment
		/// data must exist and the index must be in range. Only for a card on the battlefield is
		/// the index stored and the shield shown as base plus modifier, green when raised, red when
		/// lowered, white when unchanged: base 2 with modifier -3 shows -1 in red.
		/// </summary>
		public void SetSelectedVanguardAbility( int iAbilityIndex )
		{
			bool bButtonActive = false;
			bool bCheckSelectable = true;
			m_iSelectedVanguardAbility = iAbilityIndex;

			for( int i = 0; i < m_lVanguardIndexViews.Count; ++i )
			{
				VanguardIndexView pIndex = m_lVanguardIndexViews[i];
				pIndex.SetSelected( i == iAbilityIndex );
			}

			m_textVanguardDescription.text = m_vDescriptionTextData[iAbilityIndex].GetText();

			if( m_pContentPassive != null )
			{
				m_pContentPassive.SetActive( false );
			}

			if( GetCard() != null && GetCard().Location == LocationType.Battlefield )
			{
				GetCard().SetSelectedAbilityIndex( iAbilityIndex );
				int iShieldMod = GetCard().Data.GetPreProcessedDataInt( "VanguardShieldModify" + iAbilityIndex, 0 );
				int iBase = GetCard().GetComponent<Stats>().SupportShield;
				int iResult = iBase + iShieldMod;

				if( m_textVanguardShield != null )
				{
					m_textVanguardShield.text = iResult.ToString();
					if (iShieldMod > 0)
					{
						m_textVanguardShield.color = ManaUtilities.Green;
					}
					else if (iShieldMod < 0)
					{
						m_textVanguardShield.color = ManaUtilities.Red;
					}
					else
					{
						m_textVanguardShield.color = Color.white;

					}
				}

				// The ability panel appears only for a non-zero modifier and only for the current
				// player's card; confirm stays interactable unless the card is disabled or has no
				// valid target for OnCardAbilityActivated. Cards off the battlefield or with zero
				// modifier keep confirm interactable.
				if( iShieldMod != 0 ) {
					bButtonActive = true;

					if( bCheckSelectable )
					{
						if( GetCard().IsDisabled )
						{
							bCheckSelectable = false;
						}
					}

					if( bCheckSelectable )
					{
						bCheckSelectable = GetCard().Controller.CardController.HasValidTarget( GetCard(), TriggerType.OnCardAbilityActivated, iAbilityIndex );
					}
				}

				if( GetCard().Controller != GameController.Instance.GetCurrentPlayerController() ) {
					bButtonActive = false;
				}
			}

			if( m_pContentVanguardAbility != null )
			{
				m_pContentVanguardAbility.SetActive( bButtonActive );
			}

			if( m_buttonVanguardConfirm != null )
			{
				m_buttonVanguardConfirm.interactable = bCheckSelectable;
			}
		}

		public void OnClickVanguardActionCancel()
		{
			DoCloseAction();
		}

		/// <summary>
		/// The shield result is recomputed from the stored index: a result of zero or more
		/// activates the ability and closes, while a negative one, e.g. base 2 with -3, keeps the
		/// view open and shows a red toast in the middle for 3.5 seconds.
		/// </summary>
		public void OnClickVanguardActionConfirm()
		{
			Card pCard = GetCard();
			if( pCard != null )
			{
				bool bResult = false;
				int iIndex = GetSelectedVanguardAbility();
				int iShieldMod = pCard.Data.GetPreProcessedDataInt( "VanguardShieldModify" + iIndex, 0 );
				int iBase = pCard.GetComponent<Stats>().SupportShield;
				int iResult = iBase + iShieldMod;

				if( iResult >= 0 ) {
					bResult = true;
				} else {
					bResult = false;
				}
				if( bResult )
				{
					pCard.Controller.CardController.DoActivateCardAbility( pCard, iIndex );
					DoCloseAction();
				}
				else
				{
					// The warning is tinted with the hex form of the red mana colour through a
					// rich-text colour tag.
					string sColor = new OktColor( ManaUtilities.Red ).ToHex();
					string sText = string.Format("<color=#{0}>{1}", sColor, Localization.Localization.GetString( "General_Shield_Warning" ) );
					ApplicationContextProxy.Toast.ShowToast( sText, 3.5f, UIToast.ToastPosition.Middle );
				}
			}
		}


	}
}
