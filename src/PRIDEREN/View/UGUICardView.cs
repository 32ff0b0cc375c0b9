/*
 * Drives the on-screen face of one card on a Unity UI canvas. It holds the Card model and its
 * CardArt, loads the background texture asynchronously, and switches the view between zero, hand,
 * creature and preview sizes, either instantly or through the base class's AnimateSizeChange
 * coroutine with tween groups. Model changes arrive through setters such as SetMana, SetManaFull,
 * SetTypes, SetPowerToughness and SetEffectIcons, which redraw fill bars, cost numbers and a
 * pooled set of evergreen icons, one per type. Pointer and hold callbacks connect the view to hand
 * reordering, exile, the fullscreen view and auto-cast toggling, and tutorial block-input rules
 * can veto several of these. SetCard and SetCardArt must run before the sizing and mana methods,
 * because those read _card and _cardArt.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Lorrorio.Core.Extensions;
using Lorrorio.Localization;
using Lorrorio.Tween;
using Lorrorio.UI;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Effects;
using PRIDEREN.Events;
using PRIDEREN.Model;
using PRIDEREN.Utilities;
using PathologicalGames;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace PRIDEREN.View
{
	/// <summary>
	/// A card view adds UGUI widgets, animated resizing, drag and hold handling, and preview
	/// cloning on top of BaseCardView. Size state is shared with the base class through
	/// _currentSize, _currentRect and _backgroundSizer.
	/// </summary>
	public class UGUICardView : BaseCardView
	{
		/// <summary>
		/// Invoked by OnStartHold only after the hold passes the enable and tutorial checks;
		/// CardHoldEnd is invoked at the start of OnDrop.
		/// </summary>
		public UnityEvent CardHoldStart = new UnityEvent();

		public UnityEvent CardHoldEnd = new UnityEvent();

		/// <summary>
		/// Set by SetPlayerId. It is sent as the first argument of the slot-swap and fullscreen
		/// events.
		/// </summary>
		private string _playerId;

		private Card _card;

		private CardArt _cardArt;

		/// <summary>
		/// When the card is not ready to cast, SetManaFull subtracts this from the colorless
		/// badge's local position to place the awaken badge. When it is ready, the awaken badge
		/// sits exactly on the colorless badge's position.
		/// </summary>
		[SerializeField]
		private Vector3 manaAwakenBGOffset = new Vector3(3f, -5f, 0f);

		/// <summary>
		/// Used the same way as manaAwakenBGOffset, but for the stored-mana badge.
		/// </summary>
		[SerializeField]
		private Vector3 manaStoredBGOffset = new Vector3(3f, -5f, 0f);

		[SerializeField]
		[Header("Card View")]
		private CanvasGroup canvasGroup;

		[SerializeField]
		private Button buttonMana;

		[SerializeField]
		private Image _manaColorless;

		[SerializeField]
		private Image _manaColorlessBlackBG;

		[SerializeField]
		private Image _manaColorlessNumberBG;

		[SerializeField]
		private GameObject _disableAutocast;

		[SerializeField]
		private GameObject _manaFull;

		[SerializeField]
		private GameObject backCover;

		/// <summary>
		/// SetRarity tints every entry with the rarity color and then sets its text, or hides it
		/// for Common.
		/// </summary>
		[SerializeField]
		private List<Text> _rarityTextColored;

		/// <summary>
		/// Activated when the view grows to preview size. The *AndWait methods for hand, creature
		/// and zero size deactivate them again once their animation ends.
		/// </summary>
		[SerializeField]
		private List<GameObject> _activateOnPreview;

		/// <summary>
		/// These texts get best-fit sizing at preview size, and it is switched off again after the
		/// *AndWait shrink animations.
		/// </summary>
		[SerializeField]
		private List<Text> _bestFitOnPreview;

		[SerializeField]
		[Header("Card Icon States")]
		private GameObject m_pRaidReady;

		[SerializeField]
		private GameObject m_pSpectacleReady;

		[SerializeField]
		private GameObject m_pCardSpectacleReady;

		[SerializeField]
		private GameObject m_pAddendumReady;

		[SerializeField]
		private GameObject m_pCardAddendumReady;

		[SerializeField]
		private GameObject m_pManaContent;

		[SerializeField]
		[Header("Card Stats")]
		private Text textName;

		[SerializeField]
		private Text textNameBig;

		[SerializeField]
		private TextMeshProUGUI textPower;

		[SerializeField]
		private TextMeshProUGUI textToughness;

		[SerializeField]
		private GameObject _powerToughnessDivider;

		[SerializeField]
		private Transform evergreenRoot;

		[SerializeField]
		private Button _exileButton;

		[SerializeField]
		private Button _transformButton;

		/// <summary>
		/// SetPlaneswalkerStateView deactivates each non-null entry.
		/// </summary>
		[SerializeField]
		private GameObject[] m_vGradientObject;

		[SerializeField]
		[Header("Awaken")]
		private Text _manaAwakenText;

		[SerializeField]
		private Image _manaAwaken;

		[SerializeField]
		private Image _manaAwakenNumberBG;

		[SerializeField]
		[Header("Stored Mana")]
		private Text _manaStoredText;

		[SerializeField]
		private Image _manaStored;

		[SerializeField]
		private Image _manaStoredNumberBG;

		[SerializeField]
		[Header("Tweens")]
		[ShowName]
		private TweenGroup goToHandSizeTween;

		[SerializeField]
		[ShowName]
		private TweenGroup goToPreviewSizeTween;

		[SerializeField]
		[ShowName]
		private TweenGroup goToCreatureSizeTween;

		[SerializeField]
		[ShowName]
		private TweenGroup goZeroSizeTween;

		/// <summary>
		/// Each delay and duration pair is passed to AnimateSizeChange for its matching target
		/// size: hand, zero, creature or preview.
		/// </summary>
		[Header("Selection")]
		[SerializeField]
		private float delayBeforeAnimHandSize = 1f;

		[SerializeField]
		private float durationAnimHandSize = 0.5f;

		[SerializeField]
		private float delayBeforeAnimZeroSize = 1f;

		[SerializeField]
		private float durationAnimZeroSize = 0.5f;

		[SerializeField]
		private float delayBeforeAnimCreatureSize = 1f;

		[SerializeField]
		private float durationAnimCreatureSize = 0.5f;

		[SerializeField]
		private float delayBeforeAnimPreviewSize = 1f;

		[SerializeField]
		private float durationAnimPreviewSize = 0.5f;

		[SerializeField]
		[Header("Tap to Continue")]
		private TextMeshProUGUI m_pTapToContinueText;

		/// <summary>
		/// Length, in unscaled seconds, of the tap-to-continue fade-in, sampled through
		/// m_pFadeCurve.
		/// </summary>
		[SerializeField]
		private float m_fFadeTime;

		[SerializeField]
		private AnimationCurve m_pFadeCurve;

		/// <summary>
		/// Half the vertical travel of the tap-to-continue bob. The text moves between minus and
		/// plus this distance from where it stood when the fade ended.
		/// </summary>
		[SerializeField]
		private float m_fLoopMaxDistance;

		[SerializeField]
		private AnimationCurve m_pLoopCurve;

		[Header("Selection")]
		[SerializeField]
		[ShowName]
		private TweenGroup m_pHighlightTween;

		[SerializeField]
		private GameObject m_pHighlightContent;

		[SerializeField]
		private GameObject m_pMoveIcon;

		[SerializeField]
		[Header("Reinforcement")]
		private GameObject m_pReinforceContent;

		[SerializeField]
		private TextMeshProUGUI m_textReinforceContent;

		/// <summary>
		/// Holds at most one icon per EvergreenType. SetEffectIcons adds entries, and it removes
		/// and despawns any type missing from the latest effect list.
		/// </summary>
		private Dictionary<EvergreenType, GameObject> _effectIcons = new Dictionary<EvergreenType, GameObject>();

		/// <summary>
		/// The most recent clone made by CloneView. GetObjectOrClonePosition reports its position
		/// in place of this view's position.
		/// </summary>
		private UGUICardView _previewClone;

		private Vector3 _holdStartPosition;

		/// <summary>
		/// Decides whether OnTextureLoaded applies preview size or hand size. CloneView sets it to
		/// true on the clone.
		/// </summary>
		private bool _previewIsShown;

		private float _noTargetTimer;

		private ForwardDragToSwitch _handForwardToSwitch;

		/// <summary>
		/// Cached auto-cast state. SetManaFillColor touches the _disableAutocast overlay only when
		/// the live setting differs from this value. It starts as false.
		/// </summary>
		private bool _previousAutoCastSetting;

		/// <summary>
		/// While true, SetTypes leaves the type icon sprite unchanged.
		/// </summary>
		private bool _modifyingIcon;

		private bool _runningNoTargetAnimation;

		private ExileController _exileController;

		/// <summary>
		/// Set to true in Awake and changed by EnableHold. OnStartHold refuses holds while it is
		/// false, and CloneView copies it to the clone.
		/// </summary>
		private bool _holdEnable;

		/// <summary>
		/// The texture request currently tied to this view. SetBackground replaces it, and
		/// OnDestroy cancels it.
		/// </summary>
		private ArtManager.Texture2DRequest _artRequest;

		/// <summary>
		/// Cleared by SetCardArt when the art changes, and set once a texture has loaded. While it
		/// is false, OnEnable requests the background again.
		/// </summary>
		private bool _artSizeIsSet;

		/// <summary>
		/// Only ever set to true in this class, by SetAutoCastDisabled. After that,
		/// OnAutoCastToggle refreshes the visuals but no longer flips the setting.
		/// </summary>
		private bool m_bToggleAutoCastLocked;

		/// <summary>
		/// Set by CloneView. When true, GoToPreviewSizeAndWait leaves the card-level addendum and
		/// spectacle objects as they are.
		/// </summary>
		private bool m_bHidesPreviewVFX;

		public Image ManaColorlessNumberBG
		{
			get
			{
				return _manaColorlessNumberBG;
			}
		}

		public Transform EvergreenRoot
		{
			get
			{
				return evergreenRoot;
			}
		}

		/// <summary>
		/// _currentRect and _currentSize are kept by the base class and read as the starting point
		/// of each animated size change.
		/// </summary>
		public Rect CurrentRect
		{
			get
			{
				return _currentRect;
			}
		}

		public Vector2 CurrentSize
		{
			get
			{
				return _currentSize;
			}
		}

		public Card Card
		{
			get
			{
				return _card;
			}
		}

		public override CardArt CardArt
		{
			get
			{
				return _cardArt;
			}
		}

		/// <summary>
		/// Requires SetCard to have run, because _card is dereferenced without a check.
		/// </summary>
		public override CardData GetCardData()
		{
			return _card.Data;
		}

		public override Card GetCard()
		{
			return _card;
		}

		/// <summary>
		/// Returns false when no card is set yet, so layout code can call it safely before SetCard.
		/// </summary>
		public override bool IsVanguard()
		{
			if (_card != null)
			{
				return _card.IsVanguard();
			}
			return false;
		}

		/// <summary>
		/// Requires SetCardArt to have run with a non-null art.
		/// </summary>
		public override CardArtData GetCardArtData()
		{
			return _cardArt.Data;
		}

		public RawImage ImageBackground
		{
			get
			{
				return imageBackground;
			}
		}

		public RectTransform BackgroundSizer
		{
			get
			{
				return _backgroundSizer;
			}
		}

		/// <summary>
		/// Like GetCardData, this dereferences _card directly.
		/// </summary>
		public string cardId
		{
			get
			{
				return _card.Id;
			}
		}

		public ICardEventDispatcher cardEventDispatcher { get; set; }

		public IFullscreenEventDispatcher fullscreenDispatcher { get; set; }

		public Button ExileButton
		{
			get
			{
				return _exileButton;
			}
		}

		public Button TransformButton
		{
			get
			{
				return _transformButton;
			}
		}

		public ExileController ExileController
		{
			get
			{
				return _exileController;
			}
			set
			{
				_exileController = value;
			}
		}

		public Text TextName
		{
			get
			{
				return textName;
			}
		}

		/// <summary>
		/// Holds are allowed by default until EnableHold(false) is called.
		/// </summary>
		private void Awake()
		{
			_holdEnable = true;
		}

		/// <summary>
		/// Registers the auto-cast toggle and finds the drag-forwarding component in the parents.
		/// It then syncs the auto-cast overlay once, using the card if one is already set.
		/// </summary>
		private void Start()
		{
			if (buttonMana != null)
			{
				buttonMana.onClick.AddListener(OnAutoCastToggle);
			}
			_handForwardToSwitch = GetComponentInParent<ForwardDragToSwitch>();
			SetManaFillColor();
		}

		/// <summary>
		/// If art was assigned but no texture has sized the view yet (for example, while it was
		/// inactive), the background is requested again. This reads Card.Data.Series, so a card
		/// must be set whenever art is. Any highlight is collapsed as well.
		/// </summary>
		private void OnEnable()
		{
			if (!_artSizeIsSet && _cardArt != null)
			{
				SetBackground(_cardArt.Data, Card.Data.Series);
			}
			SetHighlightVisible(false);
		}

		/// <summary>
		/// Cancels the outstanding art request and removes the listener that Start added.
		/// </summary>
		private void OnDestroy()
		{
			if (_artRequest != null)
			{
				_artRequest.Cancel();
			}
			if (buttonMana != null)
			{
				buttonMana.onClick.RemoveListener(OnAutoCastToggle);
			}
		}

		/// <summary>
		/// Also turns drag forwarding on the parent ForwardDragToSwitch on or off, when one was
		/// found, so hand-swipe forwarding follows the hold state.
		/// </summary>
		public void EnableHold(bool b)
		{
			if (_handForwardToSwitch != null)
			{
				_handForwardToSwitch.enabled = b;
			}
			_holdEnable = b;
		}

		/// <summary>
		/// Showing the back cover hides the name, description, power, toughness, divider and
		/// evergreen icons, and hiding it shows them again. backCover and textNameBig are optional,
		/// but the other fields must be assigned.
		/// </summary>
		public void SetBackCoverVisibilty(bool show)
		{
			if (backCover != null)
			{
				backCover.SetActive(show);
			}
			textName.gameObject.SetActive(!show);
			if (textNameBig != null)
			{
				textNameBig.gameObject.SetActive(!show);
			}
			textDescription.gameObject.SetActive(!show);
			textPower.gameObject.SetActive(!show);
			textToughness.gameObject.SetActive(!show);
			_powerToughnessDivider.SetActive(!show);
			evergreenRoot.gameObject.SetActive(!show);
		}

		/// <summary>
		/// Makes every CanvasGroup under the evergreen root fully opaque and interactable. Unity's
		/// GetComponentsInChildren also includes a group on the root object itself.
		/// </summary>
		public void ShowAbility()
		{
			CanvasGroup[] canvasGroups = evergreenRoot.GetComponentsInChildren<CanvasGroup>();
			foreach (CanvasGroup group in canvasGroups)
			{
				group.alpha = 1f;
				group.interactable = true;
			}
		}

		/// <summary>
		/// If a request object already exists, finished or not, it is cancelled and the placeholder
		/// art is shown before the new request starts. The art path is built from the series name
		/// and the art id, and OnTextureLoaded runs when the texture arrives.
		/// </summary>
		public void SetBackground(CardArtData data, SeriesType series)
		{
			if (_artRequest != null)
			{
				_artRequest.Cancel();
				imageBackground.texture = ApplicationContextProxy.PlaceholderArtProvider.PlaceholderCardArt;
			}
			_artRequest = ArtManager.RequestRawImageSprite(data.ArtId, imageBackground, ArtManager.GetCardArtPath(series.ToString(), data.ArtId), Color.white, Color.white);
			_artRequest.AddOnDone(OnTextureLoaded);
		}

		/// <summary>
		/// On the first load after an art change, _currentSize is zeroed so the size guards in
		/// SetToPreviewSize and SetToHandSize do not skip. Without this, a view already at hand
		/// size would keep the old art's mask rect.
		/// </summary>
		protected virtual void OnTextureLoaded(Texture2D tex)
		{
			if (!_artSizeIsSet)
			{
				_currentSize = Vector2.zero;
			}
			if (_previewIsShown)
			{
				SetToPreviewSize();
			}
			else
			{
				SetToHandSize();
			}
			_artSizeIsSet = true;
		}

		/// <summary>
		/// Each call starts a new fade-and-bob coroutine. HideTapToContinue stops it by
		/// deactivating the text.
		/// </summary>
		public void ShowTapToContinue()
		{
			StartCoroutine(ShowTapToContinueCoroutine());
		}

		/// <summary>
		/// Uses unscaled time, so it keeps running when Time.timeScale is 0. Both loops end as soon
		/// as the text is no longer active in the hierarchy.
		/// </summary>
		private IEnumerator ShowTapToContinueCoroutine()
		{
			m_pTapToContinueText.gameObject.SetActive(true);
			float fTime = 0f;
			while (fTime <= m_fFadeTime && m_pTapToContinueText.gameObject.activeInHierarchy)
			{
				Color cTextColor = m_pTapToContinueText.color;
				// Alpha follows the fade curve at the fraction of the fade time elapsed. For
				// example, at 0.3 s of a 0.6 s fade, the curve is sampled at 0.5.
				cTextColor.a = m_pFadeCurve.Evaluate(fTime / m_fFadeTime);
				m_pTapToContinueText.color = cTextColor;
				yield return null;
				fTime += Time.unscaledDeltaTime;
			}
			// The position is captured after the fade, so the bob centres on the text's laid-out
			// position.
			Vector2 vStartPosition = m_pTapToContinueText.rectTransform.anchoredPosition;
			while (m_pTapToContinueText.gameObject.activeInHierarchy)
			{
				// The loop curve is sampled at the absolute unscaled time, and the fractional part
				// of the result becomes the lerp factor. For example, an evaluation of 2.25 gives
				// 0.25, and Lerp(-d, d, 0.25) = -d/2. Negative remainders are clamped to 0 by
				// Mathf.Lerp, which gives -d.
				float fEvaluation = m_pLoopCurve.Evaluate(Time.unscaledTime);
				float fDist = Mathf.Lerp(-m_fLoopMaxDistance, m_fLoopMaxDistance, fEvaluation % 1f);
				m_pTapToContinueText.rectTransform.anchoredPosition = vStartPosition + Vector2.up * fDist;
				yield return null;
			}
		}

		public void HideTapToContinue()
		{
			m_pTapToContinueText.gameObject.SetActive(false);
		}

		/// <summary>
		/// The base class runs first. Then each colored rarity text gets the rarity color and a
		/// localized label, or is deactivated for Common.
		/// </summary>
		public override void SetRarity(SeriesType serie, Rarity rarity)
		{
			base.SetRarity(serie, rarity);
			foreach (Text rarityTextColored in _rarityTextColored)
			{
				rarityTextColored.color = IconFactory.Instance.GetRarityColor(rarity);
				switch (rarity)
				{
				case Rarity.Common:
					rarityTextColored.gameObject.SetActive(false);
					break;
				case Rarity.Uncommon:
					rarityTextColored.text = Localization.GetString("Card_Rarity_Uncommon");
					break;
				case Rarity.Rare:
					rarityTextColored.text = Localization.GetString("Card_Rarity_Rare");
					break;
				case Rarity.Mythic:
					rarityTextColored.text = Localization.GetString("Card_Rarity_Mythic");
					break;
				case Rarity.Masterpiece:
					rarityTextColored.text = Localization.GetString("Card_Rarity_Masterpiece");
					break;
				}
			}
		}

		/// <summary>
		/// Snaps to hand size without animation, forcing the hand tween to its end state. It does
		/// nothing if the view is already at the hand reference size or has no art data. The root
		/// gets bottomMaskOffset added while the background sizer gets the exact reference, and the
		/// mask uses the art's HandFullRect.
		/// </summary>
		public void SetToHandSize()
		{
			if (!(_currentSize == Constants.kCardHandReference) && !(_cardArt == null) && _cardArt.Data != null)
			{
				if (goToHandSizeTween != null)
				{
					goToHandSizeTween.tweenParameter[0].destinationTarget = base.transform;
					goToHandSizeTween.UpdateTime(1f);
				}
				RectTransform rectTransform = (RectTransform)base.transform;
				rectTransform.sizeDelta = Constants.kCardHandReference + bottomMaskOffset;
				_backgroundSizer.sizeDelta = Constants.kCardHandReference;
				_currentSize = Constants.kCardHandReference;
				SetMoveIconVisible(true);
				SetMaskingSize(DataUtilities.CreateRectFromData(_cardArt.Data.HandFullRect));
				ResetCardLayout();
			}
		}

		public void SetToZeroSize(Transform moveTarget = null)
		{
			// There is no size guard: a fresh or cloned view also holds a zero size before it is
			// sized, and setting zero size again is harmless. Nothing happens before art data
			// exists.
			if (!(_cardArt == null) && _cardArt.Data != null)
			{
				if (goZeroSizeTween != null)
				{
					if (moveTarget == null)
					{
						goZeroSizeTween.tweenParameter[0].destinationTarget = base.transform;
					}
					else
					{
						goZeroSizeTween.tweenParameter[0].destinationTarget = moveTarget;
					}
					goZeroSizeTween.UpdateTime(1f);
				}
				RectTransform rectTransform = (RectTransform)base.transform;
				rectTransform.sizeDelta = Vector2.zero;
				_backgroundSizer.sizeDelta = Vector2.zero;
				_currentSize = Vector2.zero;
				SetMaskingSize(DataUtilities.CreateRectFromData(_cardArt.Data.HandFullRect));
				ResetCardLayout();
			}
		}

		/// <summary>
		/// Works like SetToHandSize, but uses the preview reference size and the art's
		/// FullscreenRect. It also turns on the preview-only objects and best-fit text, and lays
		/// out the card with UpdateCardLayout rather than ResetCardLayout.
		/// </summary>
		public void SetToPreviewSize()
		{
			if (!(_currentSize == Constants.kPreviewReference) && !(_cardArt == null) && _cardArt.Data != null)
			{
				foreach (GameObject previewObject in _activateOnPreview)
				{
					previewObject.SetActive(true);
				}
				foreach (Text previewText in _bestFitOnPreview)
				{
					previewText.resizeTextForBestFit = true;
				}
				if (goToPreviewSizeTween != null)
				{
					goToPreviewSizeTween.tweenParameter[0].destinationTarget = base.transform;
					goToPreviewSizeTween.UpdateTime(1f);
				}
				RectTransform rectTransform = (RectTransform)base.transform;
				rectTransform.sizeDelta = Constants.kPreviewReference + bottomMaskOffset;
				_backgroundSizer.sizeDelta = Constants.kPreviewReference;
				_currentSize = Constants.kPreviewReference;
				SetMaskingSize(DataUtilities.CreateRectFromData(_cardArt.Data.FullscreenRect));
				UpdateCardLayout();
			}
		}

		/// <summary>
		/// Hides the mana group and the type icon, then starts the creature-size animation without
		/// waiting. Unlike the waiting variant, it leaves the preview-only objects as they are.
		/// _cardArt.Data must be set.
		/// </summary>
		public void GoToCreatureSize(Transform moveTarget)
		{
			_manaColorless.transform.parent.gameObject.SetActive(false);
			_typeIcon.gameObject.SetActive(false);
			ResetCardLayout();
			StartCoroutine(AnimateSizeChange(_currentRect, DataUtilities.CreateRectFromData(_cardArt.Data.HandFullRect), durationAnimCreatureSize, _currentSize, Constants.kCreatureReference, goToCreatureSizeTween, delayBeforeAnimCreatureSize, moveTarget));
		}

		/// <summary>
		/// Has the same start as GoToCreatureSize, but it yields until the resize finishes and then
		/// switches off the preview-only objects and best-fit text.
		/// </summary>
		public IEnumerator GoToCreatureSizeAndWait(Transform moveTarget)
		{
			_manaColorless.transform.parent.gameObject.SetActive(false);
			_typeIcon.gameObject.SetActive(false);
			ResetCardLayout();
			yield return StartCoroutine(AnimateSizeChange(_currentRect, DataUtilities.CreateRectFromData(_cardArt.Data.HandFullRect), durationAnimCreatureSize, _currentSize, Constants.kCreatureReference, goToCreatureSizeTween, delayBeforeAnimCreatureSize, moveTarget));
			foreach (GameObject previewObject in _activateOnPreview)
			{
				previewObject.SetActive(false);
			}
			foreach (Text previewText in _bestFitOnPreview)
			{
				previewText.resizeTextForBestFit = false;
			}
		}

		/// <summary>
		/// Preview objects and the card layout are set up before the animation starts, so they grow
		/// together with the card.
		/// </summary>
		public void GoToPreviewSize(Transform moveTarget)
		{
			foreach (GameObject previewObject in _activateOnPreview)
			{
				previewObject.SetActive(true);
			}
			foreach (Text previewText in _bestFitOnPreview)
			{
				previewText.resizeTextForBestFit = true;
			}
			UpdateCardLayout();
			StartCoroutine(AnimateSizeChange(_currentRect, DataUtilities.CreateRectFromData(_cardArt.Data.FullscreenRect), durationAnimPreviewSize, _currentSize, Constants.kPreviewReference, goToPreviewSizeTween, delayBeforeAnimPreviewSize, moveTarget));
		}

		/// <summary>
		/// After the resize, unless this view hides preview VFX, the card-level addendum and
		/// spectacle objects copy the state of their icon-level counterparts. The icon-level ones
		/// are set by SetHasAddendum and SetHasSpectacleMana.
		/// </summary>
		public IEnumerator GoToPreviewSizeAndWait(Transform moveTarget)
		{
			foreach (GameObject previewObject in _activateOnPreview)
			{
				previewObject.SetActive(true);
			}
			foreach (Text previewText in _bestFitOnPreview)
			{
				previewText.resizeTextForBestFit = true;
			}
			UpdateCardLayout();
			yield return StartCoroutine(AnimateSizeChange(_currentRect, DataUtilities.CreateRectFromData(_cardArt.Data.FullscreenRect), durationAnimPreviewSize, _currentSize, Constants.kPreviewReference, goToPreviewSizeTween, delayBeforeAnimPreviewSize, moveTarget));
			if (!m_bHidesPreviewVFX)
			{
				if (m_pCardAddendumReady != null)
				{
					m_pCardAddendumReady.SetActive(m_pAddendumReady.active);
				}
				if (m_pCardSpectacleReady != null)
				{
					m_pCardSpectacleReady.SetActive(m_pSpectacleReady.active);
				}
			}
		}

		public void GoToHandSize(Transform moveTarget)
		{
			ResetCardLayout();
			// The move target is passed on, so the card resizes while moving to it.
			StartCoroutine(AnimateSizeChange(_currentRect, DataUtilities.CreateRectFromData(_cardArt.Data.HandFullRect), durationAnimHandSize, _currentSize, Constants.kCardHandReference, goToHandSizeTween, delayBeforeAnimHandSize, moveTarget));
		}

		/// <summary>
		/// The target size defaults to the hand reference size. It shows the mana group and type
		/// icon again, since the creature transitions hide them, and clears the preview-only state
		/// once the animation ends.
		/// </summary>
		public IEnumerator GoToHandSizeAndWait(Transform moveTarget, Vector2? vHandSize = default(Vector2?))
		{
			if (!vHandSize.HasValue)
			{
				vHandSize = Constants.kCardHandReference;
			}
			_manaColorless.transform.parent.gameObject.SetActive(true);
			_typeIcon.gameObject.SetActive(true);
			ResetCardLayout();
			yield return StartCoroutine(AnimateSizeChange(_currentRect, DataUtilities.CreateRectFromData(_cardArt.Data.HandFullRect), durationAnimHandSize, _currentSize, vHandSize.Value, goToHandSizeTween, delayBeforeAnimHandSize, moveTarget));
			foreach (GameObject previewObject in _activateOnPreview)
			{
				previewObject.SetActive(false);
			}
			foreach (Text previewText in _bestFitOnPreview)
			{
				previewText.resizeTextForBestFit = false;
			}
		}

		/// <summary>
		/// The animation is skipped while the GameObject is inactive, because Unity cannot start a
		/// coroutine on an inactive object. The layout is still reset.
		/// </summary>
		public void GoToZeroSize(Transform moveTarget)
		{
			ResetCardLayout();
			if (base.gameObject.active)
			{
				StartCoroutine(AnimateSizeChange(_currentRect, DataUtilities.CreateRectFromData(_cardArt.Data.HandFullRect), durationAnimZeroSize, _currentSize, Vector2.zero, goZeroSizeTween, delayBeforeAnimZeroSize, moveTarget));
			}
		}

		/// <summary>
		/// Unlike GoToZeroSize, this does not check whether the object is active before starting
		/// the coroutine.
		/// </summary>
		public IEnumerator GoToZeroSizeAndWait(Transform moveTarget)
		{
			ResetCardLayout();
			yield return StartCoroutine(AnimateSizeChange(_currentRect, DataUtilities.CreateRectFromData(_cardArt.Data.HandFullRect), durationAnimZeroSize, _currentSize, Vector2.zero, goZeroSizeTween, delayBeforeAnimZeroSize, moveTarget));
			foreach (GameObject previewObject in _activateOnPreview)
			{
				previewObject.SetActive(false);
			}
			foreach (Text previewText in _bestFitOnPreview)
			{
				previewText.resizeTextForBestFit = false;
			}
		}

		/// <summary>
		/// Time advances by scaled delta time and is clamped to the duration, so the last frame
		/// lands exactly on the target scale. Z is always 1. For example, with a duration of 0.5 s,
		/// reaching t = 0.25 gives a normalized time of 0.5 before easing. If the duration is 0 or
		/// less, the loop never runs and the scale stays unchanged.
		/// </summary>
		public IEnumerator AnimateScaleChange(Vector3 from, Vector3 to, float duration)
		{
			float t = 0f;
			float normalizeTime = 0f;
			Lorrorio.Interpolate.Function easingFunction = Lorrorio.Interpolate.Ease(easeType);
			while (t < duration)
			{
				t = Mathf.Min(t + Time.deltaTime, duration);
				normalizeTime = t / duration;
				float eased = easingFunction(normalizeTime);
				Vector3 scale = new Vector3(from.x + (to.x - from.x) * eased, from.y + (to.y - from.y) * eased, 1f);
				base.transform.localScale = scale;
				yield return null;
			}
		}

		/// <summary>
		/// The view is interactable only while it is visible at all. Example: 0 gives
		/// non-interactable, and 0.01 gives interactable.
		/// </summary>
		public void SetMaskOpacity(float alpha)
		{
			canvasGroup.alpha = alpha;
			canvasGroup.interactable = alpha > 0f;
		}

		public void SetPlayerId(string playerId)
		{
			_playerId = playerId;
		}

		/// <summary>
		/// Awaken and stored-mana fills are shown only when the ability card has them. They are
		/// left alone if there is no ability card, or if an image or its number badge is
		/// unassigned.
		/// </summary>
		public void SetCard(Card card)
		{
			_card = card;
			Card abilityCard = card.GetAbilityCard();
			if (abilityCard != null)
			{
				if (_manaAwaken != null && _manaAwakenNumberBG != null)
				{
					_manaAwaken.gameObject.SetActive(abilityCard.Mana.HasAwaken);
				}
				if (_manaStored != null && _manaStoredNumberBG != null)
				{
					_manaStored.gameObject.SetActive(abilityCard.Mana.HasStoredMana);
				}
			}
		}

		/// <summary>
		/// Assigning different art clears _artSizeIsSet, so the next loaded texture applies sizing
		/// again. This does not request the texture; SetBackground or OnEnable does that.
		/// </summary>
		public void SetCardArt(CardArt cardArt)
		{
			if (_cardArt != cardArt)
			{
				_artSizeIsSet = false;
			}
			_cardArt = cardArt;
		}

		public bool HasCardArt()
		{
			return _cardArt != null;
		}

		/// <summary>
		/// Checks activeInHierarchy, so asking for visible=true under an inactive parent still
		/// calls SetActive(true), which has no visible effect until the parent activates.
		/// </summary>
		public void SetVisible(bool visible)
		{
			if (visible && !base.gameObject.activeInHierarchy)
			{
				base.gameObject.SetActive(true);
			}
			else if (!visible && base.gameObject.activeInHierarchy)
			{
				base.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Writes the title to both the small and the large name texts when they are assigned.
		/// </summary>
		public override void SetTitle(string name)
		{
			base.SetTitle(name);
			if (null != textName)
			{
				textName.text = name;
			}
			if (null != textNameBig)
			{
				textNameBig.text = name;
			}
		}

		public void SetPreviewShown(bool shown)
		{
			_previewIsShown = shown;
		}

		/// <summary>
		/// Nothing happens if either argument is null. The colorless section updates only when
		/// _manaColorless is assigned. The awaken and stored sections each depend on their own
		/// image being assigned.
		/// </summary>
		public void SetMana(ManaData accumulated, ManaData cost, bool bAnimateModifyCost = false, int modifyPositive = -1)
		{
			if (accumulated == null || cost == null)
			{
				return;
			}
			if (_manaColorless != null)
			{
				bool hasBackMana = false;
				// For split cards, the other half's cost is drawn by SetManaBack. On the back
				// side, or when there is no source card, the card's own cost is used with the
				// given accumulated mana. Otherwise the source card's cost and accumulated mana
				// are used. Non-split cards clear that display by passing nulls.
				if (Card.IsSplitCard())
				{
					SplitCard splitCard = Card.GetSplitCard();
					ManaData manaCost = cost;
					ManaData manaAccumulate = accumulated;
					if (splitCard.IsBackSide() || splitCard.SourceCard == null)
					{
						manaCost = Card.Mana.Cost;
					}
					else
					{
						manaCost = splitCard.SourceCard.Mana.Cost;
						manaAccumulate = splitCard.SourceCard.Mana.Accumulated;
					}
					SetManaBack(manaAccumulate, manaCost, bAnimateModifyCost);
					hasBackMana = true;
				}
				if (!hasBackMana)
				{
					SetManaBack(null, null, false);
				}
				float cmc = ManaUtilities.GetCMC(cost);
				// Only the six colored and colorless pools count toward the remaining cost. Awaken
				// and stored mana are not included. The result is clamped at 0 when overpaid.
				float remaining = cmc - (float)(accumulated.Colorless + accumulated.Green + accumulated.Blue + accumulated.Black + accumulated.Red + accumulated.White);
				if (remaining < 0f)
				{
					remaining = 0f;
				}
				_manaCost.text = remaining.ToString();
				// Fill is the paid fraction of the converted cost. Example: cmc 5 with 3
				// accumulated gives remaining 2, text "2" and fill 1 - 2/5 = 0.6. A zero cmc shows
				// a full fill.
				_manaColorless.fillAmount = (cmc > 0f) ? (1f - remaining / cmc) : 1f;
				// A positive direction shows green, a negative one red, and 0 white. The default
				// of -1 therefore shows red whenever the animate flag is set without a direction.
				if (bAnimateModifyCost)
				{
					if (modifyPositive > 0)
					{
						_manaCost.color = Color.green;
					}
					else if (modifyPositive < 0)
					{
						_manaCost.color = Color.red;
					}
					else
					{
						_manaCost.color = Color.white;
					}
				}
				else
				{
					_manaCost.color = Color.white;
				}
				if (m_pManaContent != null)
				{
					bool active = ManaUtilities.IsManaCostDisplayed(_card.Data, false);
					m_pManaContent.SetActive(active);
				}
			}
			// The awaken fill is the paid fraction. Example: cost 4 with 1 accumulated gives
			// remaining 3, the text "3" and a fill of 1 - 3/4 = 0.25.
			if (_manaAwaken != null)
			{
				float awakenCost = cost.Awaken;
				float awakenRemaining = awakenCost - (float)accumulated.Awaken;
				if (awakenRemaining < 0f)
				{
					awakenRemaining = 0f;
				}
				_manaAwaken.fillAmount = 1f - awakenRemaining / awakenCost;
				if (_manaAwakenText != null)
				{
					_manaAwakenText.text = awakenRemaining.ToString();
					if (bAnimateModifyCost)
					{
						if (modifyPositive > 0)
						{
							_manaAwakenText.color = Color.green;
						}
						else if (modifyPositive < 0)
						{
							_manaAwakenText.color = Color.red;
						}
						else
						{
							_manaAwakenText.color = Color.white;
						}
					}
					else
					{
						_manaAwakenText.color = Color.white;
					}
				}
			}
			// Stored mana uses the same fill and color rules as awaken. Example: cost 2 with 2
			// accumulated gives remaining 0 and a full fill.
			if (_manaStored != null)
			{
				float storedCost = cost.StoredMana;
				float storedRemaining = storedCost - (float)accumulated.StoredMana;
				if (storedRemaining < 0f)
				{
					storedRemaining = 0f;
				}
				_manaStored.fillAmount = 1f - storedRemaining / storedCost;
				if (_manaStoredText != null)
				{
					_manaStoredText.text = storedRemaining.ToString();
					if (bAnimateModifyCost)
					{
						if (modifyPositive > 0)
						{
							_manaStoredText.color = Color.green;
						}
						else if (modifyPositive < 0)
						{
							_manaStoredText.color = Color.red;
						}
						else
						{
							_manaStoredText.color = Color.white;
						}
					}
					else
					{
						_manaStoredText.color = Color.white;
					}
				}
			}
		}

		public void SetReadyToCast(bool flag)
		{
		}

		public void SetCastable(bool castable)
		{
		}

		/// <summary>
		/// The card counts as having no target only when it is ready to cast but has no valid
		/// target. The type icon is updated to match.
		/// </summary>
		public void SetHasNoTarget()
		{
			Card abilityCard = _card.GetAbilityCard();
			bool hasNoTarget = abilityCard.Castable.IsReadyToCast && !abilityCard.Castable.HasValidTarget;
			_runningNoTargetAnimation = hasNoTarget;
			SetHasTargetIcon(_typeIcon, hasNoTarget);
		}

		/// <summary>
		/// Shows the full converted cost rather than the remaining amount. The fill images and the
		/// full marker are hidden so only the number badge remains.
		/// </summary>
		public void ShowManaCost()
		{
			float cmc = ManaUtilities.GetCMC(_card.Mana.Cost);
			_manaCost.text = cmc.ToString();
			_manaFull.SetActive(false);
			_manaColorlessNumberBG.gameObject.SetActive(true);
			_manaColorless.gameObject.SetActive(false);
			_manaColorlessBlackBG.gameObject.SetActive(false);
		}

		/// <summary>
		/// A card carrying an Uncastable component gets the no-target color and icon. Otherwise the
		/// rarity-colored type icon is restored, with white used for Masterpiece.
		/// </summary>
		public void SetUncastable()
		{
			if (((Component)_card).GetComponent<Uncastable>() != null)
			{
				_typeIcon.color = Constants.kNoTargetColor;
				_typeIcon.sprite = IconFactory.Instance.GetNoTargetIcon(_card.Data.Types);
				return;
			}
			_typeIcon.color = ((_card.Data.Rarity == Rarity.Masterpiece) ? Color.white : IconFactory.Instance.GetRarityColor(_card.Data.Rarity));
			Sprite cardTypeIcon = IconFactory.Instance.GetCardTypeIcon(_card.Data.Types, _card.Data.Rarity);
			_typeIcon.sprite = cardTypeIcon;
		}

		public void SetHasRaidReady()
		{
			GameUtility.UpdateCardDisplayRaid(m_pRaidReady, _card);
		}

		/// <summary>
		/// The card-level spectacle object is reset to off here. GoToPreviewSizeAndWait turns it
		/// back on from the icon state.
		/// </summary>
		public void SetHasSpectacleMana()
		{
			GameUtility.UpdateCardDisplaySpectacle(m_pSpectacleReady, _card);
			if (m_pCardSpectacleReady != null)
			{
				m_pCardSpectacleReady.SetActive(false);
			}
		}

		public void SetHasAddendum()
		{
			GameUtility.UpdateCardDisplayAddendum(m_pAddendumReady, _card);
			if (m_pCardAddendumReady != null)
			{
				m_pCardAddendumReady.SetActive(false);
			}
		}

		/// <summary>
		/// The full marker is active only when the card is ready to cast, auto-cast is on and a
		/// valid target exists. The badge placement below is skipped entirely if
		/// _manaColorlessNumberBG is unassigned.
		/// </summary>
		public void SetManaFull()
		{
			if (!(_manaFull != null))
			{
				return;
			}
			bool active = false;
			Card abilityCard = _card.GetAbilityCard();
			if (abilityCard.Castable.IsReadyToCast)
			{
				active = abilityCard.Castable.AutoCastEnabled && abilityCard.Castable.HasValidTarget;
				if (_manaColorlessNumberBG != null)
				{
					_manaColorlessNumberBG.gameObject.SetActive(false);
					// When ready to cast, the colorless badge is hidden. Awaken and stored badges
					// appear at its exact position, but only while their progress is strictly
					// between 0 and 1.
					if (abilityCard.Mana.HasAwaken && abilityCard.Mana.AwakenProgress > 0f && abilityCard.Mana.AwakenProgress < 1f)
					{
						_manaAwakenNumberBG.gameObject.SetActive(true);
						_manaAwakenNumberBG.transform.localPosition = _manaColorlessNumberBG.transform.localPosition;
					}
					else
					{
						_manaAwakenNumberBG.gameObject.SetActive(false);
					}
					if (abilityCard.Mana.HasStoredMana && abilityCard.Mana.StoredManaProgress > 0f && abilityCard.Mana.StoredManaProgress < 1f)
					{
						_manaStoredNumberBG.gameObject.SetActive(true);
						_manaStoredNumberBG.transform.localPosition = _manaColorlessNumberBG.transform.localPosition;
					}
					else
					{
						_manaStoredNumberBG.gameObject.SetActive(false);
					}
				}
			}
			else if (_manaColorlessNumberBG != null)
			{
				_manaColorlessNumberBG.gameObject.SetActive(true);
				if (abilityCard.Mana.HasAwaken && abilityCard.Mana.AwakenProgress > 0f && abilityCard.Mana.AwakenProgress < 1f)
				{
					_manaAwakenNumberBG.gameObject.SetActive(true);
					// When not ready, the badges sit beside the visible colorless badge. Example:
					// a colorless badge at (10, 20, 0) with an offset of (3, -5, 0) puts the
					// awaken badge at (7, 25, 0).
					_manaAwakenNumberBG.transform.localPosition = _manaColorlessNumberBG.transform.localPosition - manaAwakenBGOffset;
				}
				else
				{
					_manaAwakenNumberBG.gameObject.SetActive(false);
				}
				if (abilityCard.Mana.HasStoredMana && abilityCard.Mana.StoredManaProgress > 0f && abilityCard.Mana.StoredManaProgress < 1f)
				{
					_manaStoredNumberBG.gameObject.SetActive(true);
					_manaStoredNumberBG.transform.localPosition = _manaColorlessNumberBG.transform.localPosition - manaStoredBGOffset;
				}
				else
				{
					_manaStoredNumberBG.gameObject.SetActive(false);
				}
			}
			// The marker is toggled only when its state changes. The auto-cast overlay is then
			// refreshed.
			if (_manaFull.activeSelf != active)
			{
				_manaFull.SetActive(active);
			}
			SetManaFillColor();
		}

		/// <summary>
		/// Only the first type counts. Creature shows the power and toughness group, Support shows
		/// the shield count, and an empty list hides both.
		/// </summary>
		public void SetTypes(List<CardType> types)
		{
			if (null != textPower)
			{
				if (types.Count <= 0 || types[0] != CardType.Creature)
				{
					textPower.transform.parent.gameObject.SetActive(false);
				}
				else
				{
					textPower.transform.parent.gameObject.SetActive(true);
				}
			}
			if (!_modifyingIcon)
			{
				_typeIcon.sprite = IconFactory.Instance.GetCardTypeIcon(types, Card.Data.Rarity);
			}
			if (types.Count <= 0 || types[0] != CardType.Support)
			{
				SetShieldCountVisibility(false);
			}
			else
			{
				SetShieldCountVisibility(true);
			}
		}

		/// <summary>
		/// Each stat is colored by comparing its current value with the card data's base value,
		/// through the application's HealthColor.
		/// </summary>
		public void SetPowerToughness(Stats pStats)
		{
			if (textPower != null)
			{
				textPower.text = $"{pStats.CurrentPower}";
				textPower.color = ApplicationContextProxy.ApplicationContext.HealthColor.GetHealthColor(pStats.CurrentPower, pStats.Data.Power);
			}
			if (textToughness != null)
			{
				textToughness.text = $"{pStats.CurrentToughness}";
				textToughness.color = ApplicationContextProxy.ApplicationContext.HealthColor.GetHealthColor(pStats.CurrentToughness, pStats.Data.Toughness);
			}
		}

		/// <summary>
		/// Works in three passes over the effect list: create or refresh one icon per type, hide
		/// icons whose ability has been removed from the art, then despawn icons for types no
		/// longer listed. Nothing happens if the evergreen root is unassigned. Several effects of
		/// the same type share one icon, and later ones overwrite its values.
		/// </summary>
		public void SetEffectIcons(List<IEvergreenBase> lEffects)
		{
			Card abilityCard = _card.GetAbilityCard();
			if (!(evergreenRoot != null))
			{
				return;
			}
			foreach (IEvergreenBase pEffect in lEffects)
			{
				UGUIEvergreenIconView iconView = null;
				if (!_effectIcons.Keys.Any((EvergreenType type) => type == pEffect.EvergreenType))
				{
					// New icons come from IconFactory. They are parented without keeping world
					// position and their scale is reset. A null result leaves no dictionary entry.
					Transform iconTransform = IconFactory.Instance.CreateEffectIcon((IEffect)pEffect);
					if (iconTransform != null)
					{
						iconTransform.SetParent(evergreenRoot, false);
						iconTransform.localScale = Vector3.one;
						_effectIcons[pEffect.EvergreenType] = iconTransform.gameObject;
						iconView = iconTransform.GetComponent<UGUIEvergreenIconView>();
						if (iconView != null)
						{
							if (pEffect.EvergreenType == EvergreenType.Awaken)
							{
								// The remaining awaken cost is clamped to the range 0 to cost.
								// Example: cost 3 with 5 accumulated gives clamp(-2, 0, 3) = 0.
								int awakenCost = abilityCard.Mana.Cost.Awaken;
								int awakenAccumulated = abilityCard.Mana.Accumulated.Awaken;
								int awakenRemaining = Mathf.Clamp(awakenCost - awakenAccumulated, 0, awakenCost);
								iconView.SetIconNumber(awakenRemaining);
							}
							if (pEffect.EvergreenType == EvergreenType.Convoke)
							{
								ConvokeEffect convoke = ((Component)Card).GetComponent<ConvokeEffect>();
								if ((bool)convoke)
								{
									int cost = convoke.Cost;
									iconView.SetIconNumber(cost);
								}
							}
							if (pEffect.EvergreenType == EvergreenType.HasStoredMana)
							{
								int storedCost = abilityCard.Mana.Cost.StoredMana;
								int storedAccumulated = abilityCard.Mana.Accumulated.StoredMana;
								int storedRemaining = Mathf.Clamp(storedCost - storedAccumulated, 0, storedCost);
								iconView.SetIconNumber(storedRemaining);
							}
							// Cycle icons are judged only in hand. They turn red when the owner's
							// total mana is below the cycle cost, and stay white when there is no
							// owner.
							if (pEffect.EvergreenType == EvergreenType.Cycle && Card.Location == LocationType.Hand)
							{
								if ((bool)Card.Owner && Card.Owner.ManaController.GetTotalMana() < ((Cycle)pEffect).Cost)
								{
									iconView.SetIconColor(Color.red);
								}
								else
								{
									iconView.SetIconColor(Color.white);
								}
							}
							if (pEffect.EvergreenType == EvergreenType.Converge)
							{
								iconView.SetIconNumber(((Converge)pEffect).ColorsCount);
							}
							if (GameUtility.IsFlippingEvergreen(pEffect.EvergreenType))
							{
								iconView.ActivateIconVariant(abilityCard.Data.TransformType == CardTransformType.DoubleSidedBack);
							}
							if (pEffect.EvergreenType == EvergreenType.Generic)
							{
								iconView.LocalizationPrefix = ((GenericEvergreen)pEffect).Prefix;
							}
						}
					}
				}
				else
				{
					// An existing icon for this type is refreshed with the same rules that apply
					// to new icons.
					iconView = _effectIcons[pEffect.EvergreenType].GetComponent<UGUIEvergreenIconView>();
					if (iconView != null)
					{
						if (pEffect.EvergreenType == EvergreenType.Awaken)
						{
							int awakenCost = abilityCard.Mana.Cost.Awaken;
							int awakenAccumulated = abilityCard.Mana.Accumulated.Awaken;
							int awakenRemaining = Mathf.Clamp(awakenCost - awakenAccumulated, 0, awakenCost);
							iconView.SetIconNumber(awakenRemaining);
						}
						if (pEffect.EvergreenType == EvergreenType.Convoke)
						{
							ConvokeEffect convoke = ((Component)Card).GetComponent<ConvokeEffect>();
							if ((bool)convoke)
							{
								int cost = convoke.Cost;
								iconView.SetIconNumber(cost);
							}
						}
						if (pEffect.EvergreenType == EvergreenType.HasStoredMana)
						{
							int storedCost = abilityCard.Mana.Cost.StoredMana;
							int storedAccumulated = abilityCard.Mana.Accumulated.StoredMana;
							int storedRemaining = Mathf.Clamp(storedCost - storedAccumulated, 0, storedCost);
							iconView.SetIconNumber(storedRemaining);
						}
						if (pEffect.EvergreenType == EvergreenType.Cycle && Card.Location == LocationType.Hand)
						{
							if ((bool)Card.Owner && Card.Owner.ManaController.GetTotalMana() < ((Cycle)pEffect).Cost)
							{
								iconView.SetIconColor(Color.red);
							}
							else
							{
								iconView.SetIconColor(Color.white);
							}
						}
						if (pEffect.EvergreenType == EvergreenType.Converge)
						{
							iconView.SetIconNumber(((Converge)pEffect).ColorsCount);
						}
						if (GameUtility.IsFlippingEvergreen(pEffect.EvergreenType))
						{
							iconView.ActivateIconVariant(abilityCard.Data.TransformType == CardTransformType.DoubleSidedBack);
						}
						if (pEffect.EvergreenType == EvergreenType.Generic)
						{
							iconView.LocalizationPrefix = ((GenericEvergreen)pEffect).Prefix;
						}
					}
				}
				// Blocker-type icons turn red when the ability card's creature cannot block, and
				// white otherwise, including when it is not a creature.
				if (iconView != null && GameUtility.IsBlockerEvergreen(pEffect.EvergreenType))
				{
					Creature creature = ((Component)abilityCard).GetComponent<Creature>();
					if (creature != null && creature.HasCantBlock)
					{
						iconView.SetMainIconColor(ManaUtilities.Red);
					}
					else
					{
						iconView.SetMainIconColor(Color.white);
					}
				}
			}
			foreach (IEvergreenBase effect in lEffects)
			{
				if (!_effectIcons.Keys.Any((EvergreenType type) => type == effect.EvergreenType))
				{
					continue;
				}
				UGUIEvergreenIconView iconView = _effectIcons[effect.EvergreenType].GetComponent<UGUIEvergreenIconView>();
				if (!(iconView != null))
				{
					continue;
				}
				Image iconImage = iconView.gameObject.GetComponent<Image>();
				Button iconButton = iconView.gameObject.GetComponent<Button>();
				// When an evergreen has a matching lose type and the card art object carries a
				// component of that type, the icon is moved to the end of its siblings and its
				// image and button are disabled. Otherwise both are enabled again.
				if (EffectUtility.GetLoseTypeFromEvergreen(effect.EvergreenType) != null)
				{
					if (_cardArt != null && _cardArt.gameObject.GetComponent(EffectUtility.GetLoseTypeFromEvergreen(effect.EvergreenType)) != null)
					{
						int lastIndex = iconView.transform.parent.childCount - 1;
						iconView.transform.SetSiblingIndex(lastIndex);
						iconImage.enabled = false;
						iconButton.enabled = false;
					}
					else
					{
						iconImage.enabled = true;
						iconButton.enabled = true;
					}
				}
			}
			// Removed types are collected first and deleted afterwards, because a Dictionary
			// cannot be changed while it is being enumerated.
			List<EvergreenType> removedTypes = new List<EvergreenType>();
			foreach (KeyValuePair<EvergreenType, GameObject> effectIcon in _effectIcons)
			{
				if (lEffects.Find((IEvergreenBase e) => e.EvergreenType == effectIcon.Key) == null)
				{
					if (effectIcon.Value != null)
					{
						PoolManager.Pools[Constants.kIconsPoolName].Despawn(effectIcon.Value.transform);
					}
					removedTypes.Add(effectIcon.Key);
				}
			}
			foreach (EvergreenType removedType in removedTypes)
			{
				_effectIcons.Remove(removedType);
			}
		}

		/// <summary>
		/// Sets the fills at once and ends on its first step. Gained mana goes to the first bar
		/// that is not full: colorless, then awaken, then stored. Example: a colorless fill of 0.4,
		/// amount 1 and a converted cost of 5 give 0.6.
		/// </summary>
		public IEnumerator DoAnimateGainMana(int amount)
		{
			if (_manaColorless.fillAmount != 1f)
			{
				float from = _manaColorless.fillAmount;
				float to = from + (float)amount / (float)_card.Mana.ConvertedCastingCost;
				_manaColorless.fillAmount = to;
			}
			else if (_card.Mana.HasAwaken)
			{
				float from = _manaAwaken.fillAmount;
				float to = from + (float)amount / (float)_card.Mana.Cost.Awaken;
				_manaAwaken.fillAmount = to;
			}
			else if (_card.Mana.HasStoredMana)
			{
				float from = _manaStored.fillAmount;
				float to = from + (float)amount / (float)_card.Mana.Cost.StoredMana;
				_manaStored.fillAmount = to;
			}
			yield break;
		}

		/// <summary>
		/// Shows the disable-autocast overlay while auto-cast is off. It acts only for human-owned
		/// cards, and only when the setting differs from the cached value.
		/// </summary>
		public void SetManaFillColor()
		{
			if (_card != null && _manaColorless != null && _disableAutocast != null && _previousAutoCastSetting != _card.Castable.AutoCastEnabled && _card.Owner != null && _card.Owner.IsHumanPlayer())
			{
				_disableAutocast.SetActive(!_card.Castable.AutoCastEnabled);
				_previousAutoCastSetting = _card.Castable.AutoCastEnabled;
			}
		}

		/// <summary>
		/// The count text updates even when the badge is hidden. The badge shows only for counts
		/// above 0.
		/// </summary>
		public void SetNumberOfReinforcements(int iNumberOfReinforcements)
		{
			if (m_textReinforceContent != null)
			{
				m_textReinforceContent.text = $"{iNumberOfReinforcements}";
			}
			if (m_pReinforceContent != null)
			{
				if (iNumberOfReinforcements > 0)
				{
					m_pReinforceContent.SetActive(true);
				}
				else
				{
					m_pReinforceContent.SetActive(false);
				}
			}
		}

		public void SetMoveIconVisible(bool bVisible)
		{
			if (m_pMoveIcon != null)
			{
				m_pMoveIcon.SetActive(bVisible);
			}
		}

		/// <summary>
		/// The highlight tween is preferred, played forward to show and reversed to hide. Without a
		/// tween, the content object is toggled directly.
		/// </summary>
		public void SetHighlightVisible(bool bVisible)
		{
			if (m_pHighlightTween != null)
			{
				if (bVisible)
				{
					m_pHighlightTween.SetReverseAll(false);
					m_pHighlightTween.PlayGroup();
				}
				else
				{
					m_pHighlightTween.SetReverseAll(true);
					m_pHighlightTween.PlayGroup();
				}
			}
			else if (m_pHighlightContent != null)
			{
				m_pHighlightContent.SetActive(bVisible);
			}
		}

		/// <summary>
		/// Forces auto-cast off and locks it, then runs the toggle path only to refresh the
		/// visuals. If a tutorial blocks AutoCast, the setting is still off and locked, but the
		/// visuals are not refreshed.
		/// </summary>
		public void SetAutoCastDisabled()
		{
			_card.Castable.AutoCastEnabled = false;
			m_bToggleAutoCastLocked = true;
			OnAutoCastToggle();
		}

		public Vector3 GetObjectOrClonePosition()
		{
			if (_previewClone != null)
			{
				return _previewClone.transform.position;
			}
			return base.transform.position;
		}

		public Transform GetCardTypeTransform()
		{
			return _typeIcon.gameObject.transform;
		}

		/// <summary>
		/// Returns true only if every colored pool and the colorless pool meet their cost. Awaken
		/// and stored mana are ignored, and a null argument gives false.
		/// </summary>
		protected bool IsConvertedCastingCostFull(ManaData mana, ManaData cost)
		{
			if (mana == null || cost == null)
			{
				return false;
			}
			if (mana.Green >= cost.Green && mana.Red >= cost.Red && mana.Blue >= cost.Blue && mana.Black >= cost.Black && mana.White >= cost.White)
			{
				return mana.Colorless >= cost.Colorless;
			}
			return false;
		}

		/// <summary>
		/// Duplicates this view and removes its layout element, hover-swap and hold-and-drag
		/// components, so the copy floats freely and cannot be dragged. Unity's Destroy takes
		/// effect at the end of the frame.
		/// </summary>
		public UGUICardView CloneView(bool bUpdateVFX = false)
		{
			Card abilityCard = Card.GetAbilityCard();
			GameObject cloneObject = UnityEngine.Object.Instantiate(base.gameObject);
			cloneObject.name = base.gameObject.name;
			UnityEngine.Object.Destroy(cloneObject.GetComponent<LayoutElement>());
			UGUICardView clone = cloneObject.GetComponent<UGUICardView>();
			UISwapPositionOnDragHover swapOnHover = clone.GetComponent<UISwapPositionOnDragHover>();
			UnityEngine.Object.Destroy(swapOnHover);
			UIHoldAndDrag holdAndDrag = clone.GetComponent<UIHoldAndDrag>();
			UnityEngine.Object.Destroy(holdAndDrag);
			clone.SetCardArt(CardArt);
			clone.SetBackground(CardArt.Data, abilityCard.Data.Series);
			clone.SetCard(abilityCard);
			// The duplicate copied the original's icon children but starts with its own empty
			// _effectIcons, so the children are cleared before icons are rebuilt from the ability
			// card's display evergreens.
			clone.evergreenRoot.DestroyAllChildren();
			List<IEvergreenBase> evergreens = new List<IEvergreenBase>(((Component)abilityCard).GetComponents<IEvergreenBase>());
			GameUtility.RemoveNonDisplayEvergreens(_card, evergreens);
			clone.SetEffectIcons(evergreens);
			_previewClone = clone;
			// Marking the clone as a preview makes its own texture load size it to preview size
			// rather than hand size.
			_previewClone._previewIsShown = true;
			clone.EnableHold(_holdEnable);
			clone.transform.position = base.transform.position;
			clone.SetDescription(m_sTextDescription, false);
			clone.UpdateCardLayout();
			// With bUpdateVFX, the clone resets its card-level VFX and allows
			// GoToPreviewSizeAndWait to show them again. Otherwise that step is suppressed.
			if (bUpdateVFX)
			{
				clone.SetHasAddendum();
				clone.SetHasSpectacleMana();
				clone.m_bHidesPreviewVFX = false;
			}
			else
			{
				clone.m_bHidesPreviewVFX = true;
			}
			return clone;
		}

		public void OnPointerDown()
		{
			SetHighlightVisible(true);
		}

		public void OnPointerUp()
		{
			SetHighlightVisible(false);
		}

		/// <summary>
		/// A hold is refused when holds are disabled or a tutorial blocks Reordering; in that case
		/// dragging is switched off on UIHoldAndDrag. An accepted hold fires CardHoldStart, stops
		/// swipe forwarding, snaps to hand size at full opacity, clears the exile flags, shows the
		/// trash can and closes the effect help popup.
		/// </summary>
		public void OnStartHold()
		{
			if (!_holdEnable || (ApplicationContextProxy.Encounter != null && ApplicationContextProxy.Encounter.IsTutorial && ApplicationContextProxy.Encounter.CurrentTutorial != null && ApplicationContextProxy.Encounter.CurrentTutorial.Data.BlockInputs != null && ApplicationContextProxy.Encounter.CurrentTutorial.Data.BlockInputs.Contains(EncounterTutorialBlockInputData.Reordering)))
			{
				UIHoldAndDrag holdAndDrag = GetComponent<UIHoldAndDrag>();
				holdAndDrag.CanDrag = false;
				return;
			}
			CardHoldStart.Invoke();
			_handForwardToSwitch.enabled = false;
			SetToHandSize();
			SetMaskOpacity(1f);
			if (_exileController != null)
			{
				_exileController.ApprovedExile = false;
				_exileController.DroppedInZone = false;
				_exileController.SetTrashCanVisibility(true);
			}
			EffectController.ShowEffectHelpPopup(false, null, null);
		}

		/// <summary>
		/// Swipe forwarding is re-enabled and CardHoldEnd fires first. A drop inside the exile zone
		/// ends there. Otherwise a swap event and the tutorial drop event are raised only when the
		/// card model's sibling index differs from newIndex.
		/// </summary>
		public void OnDrop(int newIndex)
		{
			_handForwardToSwitch.enabled = true;
			CardHoldEnd.Invoke();
			bool droppedInZone = false;
			if (_exileController != null)
			{
				_exileController.SetTrashCanVisibility(false);
				droppedInZone = _exileController.DroppedInZone;
			}
			if (!droppedInZone)
			{
				SetMaskOpacity(1f);
				if (((Component)_card).transform.GetSiblingIndex() != newIndex)
				{
					if (cardEventDispatcher != null)
					{
						cardEventDispatcher.OnSwapCardSlots.Invoke(_playerId, _card.Id, newIndex);
					}
					StartCoroutine(UnityEngine.Object.FindObjectOfType<GameController>().TutorialController.OnCardDroppedTutorialEvent(_card, newIndex));
				}
			}
		}

		/// <summary>
		/// Does nothing while a tutorial popup is showing and blocks CardFullView. The fullscreen
		/// event fires only in the human player's Main phase while that player is not locked.
		/// </summary>
		public void OnHelpClick()
		{
			if (ApplicationContextProxy.Encounter != null && ApplicationContextProxy.Encounter.CurrentTutorial != null && ApplicationContextProxy.Encounter.CurrentTutorial.ShowingPopup() && ApplicationContextProxy.Encounter.CurrentTutorial.Data.BlockInputs != null && ApplicationContextProxy.Encounter.CurrentTutorial.Data.BlockInputs.Contains(EncounterTutorialBlockInputData.CardFullView))
			{
				return;
			}
			GameController gameController = UnityEngine.Object.FindObjectOfType<GameController>();
			if (fullscreenDispatcher != null && gameController.GetHumanPlayer().Player.Phase == Phase.Main && !gameController.GetHumanPlayer().Locked)
			{
				fullscreenDispatcher.OnShowCardSlotFullscreenEvent.Invoke(_playerId, _card.Id);
				EffectController.ShowEffectHelpPopup(false, null, null);
			}
		}

		/// <summary>
		/// Returns early when a tutorial blocks AutoCast. Otherwise it flips the setting unless
		/// locked and copies it to a split card's source. The full marker is shown only when the
		/// colorless fill is exactly 1 and auto-cast is on. The overlay is then refreshed, the
		/// owner's card views are updated and the tutorial event is started.
		/// </summary>
		public void OnAutoCastToggle()
		{
			Encounter encounter = ApplicationContextProxy.Encounter;
			if (encounter != null && encounter.CurrentTutorial != null && encounter.CurrentTutorial.Data.BlockInputs != null && encounter.CurrentTutorial.Data.BlockInputs.Contains(EncounterTutorialBlockInputData.AutoCast))
			{
				return;
			}
			if (!m_bToggleAutoCastLocked)
			{
				_card.Castable.AutoCastEnabled = !_card.Castable.AutoCastEnabled;
			}
			if (_card.IsSplitCard())
			{
				_card.GetSplitCard().SourceCard.Castable.AutoCastEnabled = _card.Castable.AutoCastEnabled;
			}
			if (_manaColorless.fillAmount == 1f)
			{
				_manaFull.SetActive(_card.Castable.AutoCastEnabled);
			}
			else
			{
				_manaFull.SetActive(false);
			}
			SetManaFillColor();
			_card.Owner.CardController.UpdateView(false);
			StartCoroutine(GameController.Instance.TutorialController.OnCardEnableTutorialEvent(_card));
		}

		/// <summary>
		/// Hides the button's parent object, whereas SetCenterButtonVisible toggles only the button
		/// itself.
		/// </summary>
		public void OnHideCenterButton()
		{
			if (buttonMana != null)
			{
				Transform parent = buttonMana.transform.parent;
				if (parent != null)
				{
					parent.gameObject.SetActive(false);
				}
			}
		}

		protected void SetCenterButtonVisible(bool bVisible)
		{
			if (buttonMana != null)
			{
				buttonMana.transform.gameObject.SetActive(bVisible);
			}
		}

		public void SetCenterButtonInteractable(bool interactable)
		{
			if (buttonMana != null)
			{
				buttonMana.interactable = interactable;
			}
		}

		/// <summary>
		/// Sets only the root size. _currentSize and the background sizer are left unchanged, so
		/// SetToHandSize's guard still sees the previous size.
		/// </summary>
		public void SetCardViewToHandSize(Vector2 offset)
		{
			RectTransform rectTransform = (RectTransform)base.transform;
			rectTransform.sizeDelta = Constants.kCardHandReference + offset;
		}

		/// <summary>
		/// While selected, the selector is drawn at 1.6 times its scale and the center mana button
		/// is hidden. Deselecting shows the button again.
		/// </summary>
		public override void SetSelected(bool selected)
		{
			base.SetSelected(selected);
			if (selected)
			{
				if (_selector != null)
				{
					_selector.transform.localScale = Vector3.one * 1.6f;
				}
				SetCenterButtonVisible(false);
			}
			else
			{
				SetCenterButtonVisible(true);
			}
		}

		/// <summary>
		/// In a tutorial encounter without the ExileInTutorial special rule, the exile button is
		/// always hidden, whatever value is passed.
		/// </summary>
		public void SetExileButtonVisibility(bool value)
		{
			if (ApplicationContextProxy.Encounter != null && ApplicationContextProxy.Encounter.IsTutorial && ApplicationContextProxy.Encounter.GetSpecialRuleByType(EncounterSpecialRulesType.ExileInTutorial) == null)
			{
				value = false;
			}
			if (_exileButton != null)
			{
				_exileButton.gameObject.SetActive(value);
			}
		}

		public void SetTransformButtonVisibility(bool value)
		{
			if (_transformButton != null)
			{
				_transformButton.gameObject.SetActive(value);
			}
		}

		/// <summary>
		/// Toggles all three number badges together. Each one is skipped when it is unassigned.
		/// </summary>
		public void SetManaBannerVisibility(bool value)
		{
			if (_manaColorlessNumberBG != null)
			{
				_manaColorlessNumberBG.gameObject.SetActive(value);
			}
			if (_manaAwakenNumberBG != null)
			{
				_manaAwakenNumberBG.gameObject.SetActive(value);
			}
			if (_manaStoredNumberBG != null)
			{
				_manaStoredNumberBG.gameObject.SetActive(value);
			}
		}

		/// <summary>
		/// Every deck-color view under the color root gets the same fixed color. The gradient
		/// objects and the mana button are hidden as well.
		/// </summary>
		public void SetPlaneswalkerStateView()
		{
			UGUIDeckColorView[] colorViews = _colorRoot.GetComponentsInChildren<UGUIDeckColorView>();
			Color deckColor = (Color)new Solmevio.Utils.OktColor("26BCC9FF");
			foreach (UGUIDeckColorView colorView in colorViews)
			{
				colorView.SetDeckColor(deckColor);
			}
			foreach (GameObject gradientObject in m_vGradientObject)
			{
				if (gradientObject != null)
				{
					gradientObject.SetActive(false);
				}
			}
			if (buttonMana != null)
			{
				buttonMana.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// The layout follows the art's texture size type and the vanguard flag. For Saga art, the
		/// current chapter is read from the controller's support with the same static id, or
		/// failing that its creature. If neither exists, the saga index is left unchanged.
		/// </summary>
		protected void UpdateCardLayout()
		{
			if (_cardArt != null)
			{
				bool isVangard = IsVanguard();
				TextureSizeType textureSizeRefType = _cardArt.Data.TextureSizeRefType;
				SetLayout(textureSizeRefType, isVangard);
				if (textureSizeRefType == TextureSizeType.Saga && _card != null && _card.Controller != null)
				{
					int? chapter = default(int?);
					Support support = _card.Controller.BattlefieldController.GetSupportByStaticID(_card.StaticID);
					if (support != null)
					{
						chapter = support.Stats.GetCurrentChapter();
					}
					else
					{
						Creature creature = _card.Controller.BattlefieldController.GetCreatureByStaticID(_card.StaticID);
						if (creature != null)
						{
							chapter = creature.Stats.GetCurrentChapter();
						}
					}
					if (chapter.HasValue)
					{
						SetSagaIndex(chapter.Value);
					}
				}
			}
		}
	}
}
