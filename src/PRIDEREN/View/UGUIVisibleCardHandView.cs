/*
 * Runs the animations of a player's visible hand: drawing a card, previewing a card before it is
 * cast, and a full-screen help view with exile and transform buttons. Each works on a clone of a
 * hand card view, while the real view is masked to zero opacity and restored at the end. The help
 * flow shares _clone, _cardView, _backdrop and _isExiled. DoShowCardHelp sets them up,
 * DismissFullscreenEvent signals dismissal, and CloseFullscreen tears them down, sending the clone
 * back to the hand or to the exile drop zone.
 */
using Lorrorio.Core;
using Lorrorio.Tween;
using Lorrorio.UI;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Effects;
using PRIDEREN.Model;
using PRIDEREN.Service;
using PRIDEREN.Utilities;
using Solmevio.UGUI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

namespace PRIDEREN.View
{
    public class UGUIVisibleCardHandView : UGUICardHandViewBase
    {
        [Header("UGUIVisibleCardHandView")]
        [SerializeField]
        private Transform _screenBoardCenterNode;
        [SerializeField]
        private Transform _screenCenterNode;
        [SerializeField, ShowName]
        private TweenGroup _drawCard;
        [SerializeField, ShowName]
        private TweenGroup _moveHandInScreen;
        [SerializeField]
        private GameObject _backdropPrefab;
        [SerializeField]
        private Transform _onDrawCardVFXPrefab;
		[SerializeField]
		private ExileController _exileController;
        /// <summary>
        /// Shown only while a hand card is held: hidden in Awake and toggled by the
        /// CardHoldStart/CardHoldEnd listeners that CreateCardView registers.
        /// </summary>
        [SerializeField]
        private List<GameObject> _activatedOnCardHold;

        /// <summary>
        /// Hand view whose help clone is open; on close the clone flies back to its transform and
        /// its mask is restored.
        /// </summary>
        private UGUICardView _cardView;
        private GameObject _backdrop;
        /// <summary>
        /// Set once an exile is approved; DoCloseFullscreen then skips the zoom-out sound and sends
        /// the clone to the exile drop zone instead of the hand. Cleared by DoShowCardHelp and
        /// CloseFullscreen.
        /// </summary>
        private bool _isExiled;

        /// <summary>
        /// Filled on first use by GetCardVisualAidSettings and reused afterwards.
        /// </summary>
        private CardVisualAidSettings m_pCardVisualAidSettings;

        private void Awake()
        {
            foreach(GameObject go in _activatedOnCardHold)
            {
                go.SetActive(false);
            }
        }

        private void OnCardHoldStart()
        {
            foreach(GameObject go in _activatedOnCardHold)
            {
                go.SetActive(true);
            }
        }

        private void OnCardHoldEnd()
        {
            foreach (GameObject go in _activatedOnCardHold)
            {
                go.SetActive(false);
            }
        }

        /// <summary>
        /// Hand views start face up with the exile and transform buttons hidden; only the help
        /// clone shows them.
        /// </summary>
        protected override UGUICardView CreateCardView()
        {
			UGUICardView pCardView = UGUIViewFactory.Instance.CreateVisibleCardView();
			pCardView.SetBackCoverVisibilty(false);
			pCardView.SetExileButtonVisibility(false);
			pCardView.SetTransformButtonVisibility(false);
			pCardView.ExileController = _exileController;
            pCardView.CardHoldStart.AddListener(OnCardHoldStart);
            pCardView.CardHoldEnd.AddListener(OnCardHoldEnd);
            return pCardView;
		}

		/// <summary>
		/// Builds a standalone view for a card that has no hand view, filling it while visible and
		/// hiding it before returning. Power, toughness and shields are set only when the card has
		/// a Stats component. DoAnimatePreCast shows this view and destroys it when done.
		/// </summary>
		private UGUICardView CreateFullCardView(Card card)
        {
            UGUICardView cardView = UGUIViewFactory.Instance.CreateVisibleCardView();
            cardView.SetVisible(true);
            cardView.SetCard(card);
            cardView.SetTitle(DescriptionGenerator.GetTitleLocalized(card));
            cardView.SetRarity(card.Data.Series, card.Data.Rarity);
            cardView.SetDescription(DescriptionGenerator.GetDescriptionLocalized(card), false);
            cardView.SetTypes(card.Data.Types);
            cardView.SetFullscreenTitle(DescriptionGenerator.GetFullscreenTitleLocalized(card));
            cardView.SetCardArt(card.GetComponent<CardArt>());
            Stats component = card.GetComponent<Stats>();
            if (null != component)
            {
                cardView.SetPowerToughness(component);
                cardView.SetShieldCount(component.Data.Shield, card.HasCantBeDestroyed);
            }
            List<IEvergreenBase> listEverygreens = new List<IEvergreenBase>(card.GetComponents<IEvergreenBase>());
            cardView.SetEffectIcons(listEverygreens);
            cardView.SetVisible(false);
            return cardView;
        }

        private CardVisualAidSettings GetCardVisualAidSettings()
        {
            if (m_pCardVisualAidSettings == null)
            {
                m_pCardVisualAidSettings = ApplicationContextProxy.ServiceLocator.Get<CardVisualAidSettings>();
            }

            return m_pCardVisualAidSettings;
        }

        /// <summary>
        /// Does anything only if ShowDrawnCard is set and the card already has a hand view. The
        /// steps are: a clone at board center, the draw tween, a paused loop-prevention countdown,
        /// tutorial hooks and a wait for input. The clone then flies into the hand slot, after
        /// which the real view is unmasked and its center button re-enabled unless an encounter
        /// rule forbids it.
        /// </summary>
        public override IEnumerator DoDrawCard(Card card)
        {
            if (ShowDrawnCard)
            {
                UGUICardView cardView = _cardViews.Find((UGUICardView cv) => cv.Card == card);
                if ( null != cardView )
                {
                    GameSFXFactory.Instance.PlayDrawCard();

                    // Blocked for the whole animation and decided again at the end.
                    cardView.SetCenterButtonInteractable(false);
                    UGUICardView clone = cardView.CloneView(false);
                    clone.transform.SetParent(_animationParent, false);
                    clone.transform.position = _screenBoardCenterNode.position;
                    clone.SetToPreviewSize();
                    // Hides the real view so only the clone is seen; set back to 1 once the clone
                    // lands.
                    cardView.SetMaskOpacity(0f);

                    // Retargets the shared draw tween at this clone, so it must come before
                    // UpdateTime and PlayAndWait.
                    _drawCard.OverrideAllTargets(clone.transform);

                    // The pooled effect rides on the clone and later gets a Despawn trigger if it
                    // has an Animator.
                    Transform vfx = PathologicalGames.PoolManager.Pools[Constants.kVFXPoolName].Spawn(_onDrawCardVFXPrefab);
					vfx.SetParent(clone.transform, false);

                    _drawCard.UpdateTime(0.0f);
                    clone.SetFullscreenArtViewDisabled(true);
                    yield return StartCoroutine(_drawCard.PlayAndWait());

					bool bIsTutorial = ApplicationContextProxy.Encounter.IsTutorial;
					// The countdown is paused while the player is looking and restarted below,
					// outside tutorials.
					if (!bIsTutorial && GameController.Instance.LoopPreventionSystem.IsCountdownRunning())
                    {
                        GameController.Instance.LoopPreventionSystem.StopCountdown("LoopPreventionLock");
                    }

					yield return StartCoroutine(GameController.Instance.TutorialController.OnCardDrawTutorialEvent(card.Owner));

					// The visual aid tutorial runs only outside tutorials while the player has not
					// changed the visual aid setting, and only if the wrapped task is valid and
					// Prime returns true.
					if (!bIsTutorial && !GetCardVisualAidSettings().HasCardVisualAidChanged())
					{
						CoreTask pShowTutorialTask = CoreTask.Wrap(GameController.Instance.TutorialController.ShowCardVisualAidTutorial());
						if(pShowTutorialTask.IsValid() && pShowTutorialTask.Prime())
						{
							yield return StartCoroutine(pShowTutorialTask);
						}
					}
                                        
					CardVisualAidType eCardVisualAidType = GetCardVisualAidSettings().GetCardVisualAidType();
					// Step-by-step mode shows a tap prompt and waits with no arguments; other
					// modes pass 0 and the player-cast constant instead.
					if (eCardVisualAidType == CardVisualAidType.StepByStep)
					{
						clone.ShowTapToContinue();
						yield return StartCoroutine(CoroutineUtility.WaitForUserInput());
					}
					else
					{
						yield return StartCoroutine(CoroutineUtility.WaitForUserInput(0.0f,PRIDEREN.Constants.kUserWaitForInputPlayerCast));
					}

					if (!ApplicationContextProxy.Encounter.IsTutorial)
                    {
                        GameController.Instance.LoopPreventionSystem.StartCountdown("LoopPreventionLock");
                    }

					clone.HideTapToContinue();
                    Animator vfxAnimator = vfx.GetComponentInChildren<Animator>();
                    if (vfxAnimator != null )
                    {
                        vfxAnimator.SetTrigger("Despawn");
                    }

                    // Brings the hand on screen while the clone flies back into its slot.
                    _moveHandInScreen.PlayGroup();
                    yield return StartCoroutine(clone.GoToHandSizeAndWait(cardView.transform, null));
                    cardView.SetMaskOpacity(1f);
                    clone.SetFullscreenArtViewDisabled(false);
                    Destroy(clone.gameObject);
                    // The play between the two ReverseAll calls runs the hand tween backwards,
                    // leaving it set forward for the next draw.
                    _moveHandInScreen.ReverseAll();
                    _moveHandInScreen.PlayGroup();
                    _moveHandInScreen.ReverseAll();

                    // The center button stays disabled when the CannotDisableCard rule applies to
                    // the player.
                    EncounterSpecialRuleData noDisable = ApplicationContextProxy.Encounter.GetSpecialRuleByType(EncounterSpecialRulesType.CannotDisableCard);
                    if (noDisable != null && noDisable.Player == true)
                    {
                        cardView.SetCenterButtonInteractable(false);
                    }
                    else
                    {
                        cardView.SetCenterButtonInteractable(true);
                    }
                }
            }
        }

        /// <summary>
        /// Locks input under the CardAnimation key for the whole preview and returns the camera to
        /// neutral. If the card has no hand view, a full view is built in _cardsRoot with its mana
        /// shown, cloned, and destroyed at the end. With visual aid Off, the clone is not moved to
        /// the center and no input is awaited.
        /// </summary>
        public override IEnumerator DoAnimatePreCast(Card card, CardVisualAidSettings pCardVisualAidSettings)
        {
            UGUICardView cardView = _cardViews.Find((UGUICardView cv) => cv.Card == card);

            bool destroyCardView = false;

            // Checked first so the key is not locked a second time; the single unlock below
            // releases it.
            if (!UGUIUtility.IsInputLocked("CardAnimation"))
            {
                UGUIUtility.InputLock("CardAnimation");
            }

            // A new clone is made from the hand view or the built view; when both _clone and a
            // hand view exist, the clone left by the help view is reused as is.
            if (_clone == null || cardView == null)
            {
                if (cardView == null)
                {
                    cardView = this.CreateFullCardView(card);
                    cardView.transform.SetParent(this._cardsRoot, false);
                    cardView.SetExileButtonVisibility(false);
                    cardView.SetTransformButtonVisibility(false);
                    cardView.SetManaBannerVisibility(false);

                    cardView.SetVisible(true);

                    Mana component = card.GetComponent<Mana>();
                    if (null != component)
                    {
                        cardView.SetColor(component.Cost);
                        cardView.SetMana(component.Accumulated, component.Cost, false, -1);
                    }
                    destroyCardView = true;
                }

                _clone = cardView.CloneView(true);
                _clone.transform.SetParent(_animationParent, false);
                _clone.transform.position = cardView.transform.position;
                _clone.SetToHandSize();
            }

            cardView.SetMaskOpacity(0f);

            CameraController cameraController = FindObjectOfType<CameraController>();
            cameraController.GoToNeutral();

            _clone.gameObject.SetActive(true);

            _clone.SetFullscreenArtViewDisabled(true);

            CardVisualAidType eCardVisualAidType = pCardVisualAidSettings.GetCardVisualAidType();

            bool bIsTutorial = ApplicationContextProxy.Encounter.IsTutorial;
            // Unlike DoDrawCard, this stops the countdown without checking that it is running.
            if (!bIsTutorial)
            {
                GameController.Instance.LoopPreventionSystem.StopCountdown("LoopPreventionLock");
            }

            if ( eCardVisualAidType != CardVisualAidType.Off )
            {
            yield return StartCoroutine(_clone.GoToPreviewSizeAndWait(_centerNode));

                if ( eCardVisualAidType == CardVisualAidType.StepByStep )
				{
					_clone.ShowTapToContinue();
					yield return StartCoroutine(CoroutineUtility.WaitForUserInput());
				}
				else
				{
					yield return StartCoroutine(CoroutineUtility.WaitForUserInput(0.0f,PRIDEREN.Constants.kUserWaitForInputPlayerCast));
			}
            }

            if (!ApplicationContextProxy.Encounter.IsTutorial)
            {
                GameController.Instance.LoopPreventionSystem.StartCountdown("LoopPreventionLock");
            }

            _clone.HideTapToContinue();

            UGUIUtility.InputUnlock("CardAnimation");
            cardView.SetMaskOpacity(1f);

            // Only a view built above is destroyed; an existing hand view stays.
            if (destroyCardView)
            {
                Destroy(cardView.gameObject);
            }

            _clone.SetFullscreenArtViewDisabled(false);

            yield break;
        }

        /// <summary>
        /// Returns at once if a clone is already open. Disables hold on every hand view and waits
        /// until the touched card's drag-hold ends. It then clones the card under a new backdrop,
        /// wires the exile and transform buttons, and zooms the clone to screen center. Taps on the
        /// clone or backdrop only call DismissFullscreenEvent; closing happens through
        /// CloseFullscreen.
        /// </summary>
        public override IEnumerator DoShowCardHelp(Card card)
        {
            if (_clone != null)
            {
                Debug.Log("cant open again");
                yield break;
            }

            GameSFXFactory.Instance.PlayZoomIn();

            // Created fresh for each opening and destroyed in DoCloseFullscreen.
            _backdrop = GameObject.Instantiate(_backdropPrefab);
            _backdrop.transform.SetParent(_animationParent, false);

            _cardView = _cardViews.Find((UGUICardView cv) => cv.Card == card);


            foreach (UGUICardView cardview in _cardViews)
            {
                cardview.EnableHold(false);
            }

            UIHoldAndDrag tUiDropAndDrag = _cardView.GetComponent<UIHoldAndDrag>();
            // Waits frame by frame so the clone is not made mid-drag.
            while (tUiDropAndDrag.IsHolding())
            {
                yield return null;
            }

            _clone = _cardView.CloneView(false);
            _clone.transform.SetParent(_backdrop.transform, false);
            _clone.transform.position = _cardView.transform.position;
            _clone.SetToHandSize();

			if(_clone.ExileButton != null )
			{
				_clone.ExileButton.onClick.AddListener(OnExileClicked);
			}

			if(_clone.TransformButton != null )
			{
				_clone.TransformButton.onClick.AddListener(ShowTransformedCard);
			}

			// Reset so an earlier exile does not change how this view closes.
			_isExiled = false;

			_clone.SetExileButtonVisibility(true);
			// The transform button appears only for cards that are not single-sided.
			_clone.SetTransformButtonVisibility(card.Data.TransformType != CardTransformType.SingleSided);

            _cardView.SetMaskOpacity(0f);

            yield return StartCoroutine(_clone.GoToPreviewSizeAndWait(_screenCenterNode.transform));

            UITapRecognizer tapRecognizer = _clone.GetComponent<UITapRecognizer>();
			// Clearing first keeps each tap from calling the dismiss handler more than once.
			tapRecognizer.OnGestureValid.RemoveAllListeners();
            tapRecognizer.OnGestureValid.AddListener(DismissFullscreenEvent);

            UITapRecognizer backdropTap = _backdrop.GetComponent<UITapRecognizer>();
			backdropTap.OnGestureValid.RemoveAllListeners();
            backdropTap.OnGestureValid.AddListener(DismissFullscreenEvent);
        }

        /// <summary>
        /// Strips all tap handlers from the clone so later taps do nothing, then dispatches a cast
        /// with the player id and the clone card's id.
        /// </summary>
        private void OnFullscreenCast()
        {
            UITapRecognizer tapRecognizer = _clone.GetComponent<UITapRecognizer>();
            tapRecognizer.OnGestureValid.RemoveAllListeners();

            string cardInstanceId = _clone.Card.Id;
            Dispatcher.OnCastCard.Invoke(_playerId, cardInstanceId);
        }

        /// <summary>
        /// Re-enables hold on all hand views, hides the effect help popup and raises the dismiss
        /// event; it does not close the view itself.
        /// </summary>
        private void DismissFullscreenEvent()
        {
            foreach (UGUICardView cardview in _cardViews)
            {
                cardview.EnableHold(true);
            }

            EffectController.ShowEffectHelpPopup(false, null, null);
            FullscreenEventDispatcher.OnDismissFullscreenEvent.Invoke();
        }

        /// <summary>
        /// With no clone open this does nothing and onDone is not called. _isExiled is cleared
        /// after StartCoroutine, but the coroutine has already read it, because it runs
        /// synchronously up to its first yield.
        /// </summary>
        public override void CloseFullscreen(System.Action onDone = null)
        {
			if(_clone != null)
			{
				StartCoroutine(DoCloseFullscreen(onDone));
				_isExiled = false;
			}
        }

        /// <summary>
        /// Plays the backdrop tween if there is one. It then flies the clone to its hand slot,
        /// refreshing the controller view first for split cards, or, when exiled and an exile
        /// controller is set, to the drop zone with the trash can shown. Afterwards it unwires the
        /// buttons, unmasks the hand view, destroys the clone and backdrop, and clears _clone so
        /// help can open again before calling onDone.
        /// </summary>
        private IEnumerator DoCloseFullscreen(System.Action onDone)
        {
            if (!_isExiled)
            {
                GameSFXFactory.Instance.PlayZoomOut();
            }

            UITapRecognizer tapRecognizer = _clone.GetComponent<UITapRecognizer>();
            tapRecognizer.OnGestureValid.RemoveListener(DismissFullscreenEvent);

            TweenGroup tween = _backdrop.GetComponent<TweenGroup>();
            if (tween != null)
            {
                tween.PlayGroup();
            }

            if (!_isExiled)
            {

                if (_clone.Card.IsSplitCard())
                {
                    _clone.Card.Controller.UpdateView();
                }

                yield return StartCoroutine(_clone.GoToHandSizeAndWait(_cardView.transform, null));
            }
            else if ( null != _exileController )
            {
				_exileController.SetTrashCanVisibility(true);
				yield return StartCoroutine(_clone.GoToHandSizeAndWait(_exileController.DropZoneTransform, null));
				_exileController.SetTrashCanVisibility(false);
            }
			
            if (_clone.ExileButton != null )
			{
				_clone.ExileButton.onClick.RemoveListener(OnExileClicked);
			}
			_clone.SetExileButtonVisibility(false);

			if(_clone.TransformButton != null )
			{
				_clone.TransformButton.onClick.RemoveListener(ShowTransformedCard);
			}
			_clone.SetTransformButtonVisibility(false);

			_cardView.SetMaskOpacity(1f);

            Destroy(_clone.gameObject);
			_clone = null;

			Destroy(_backdrop);

			if (onDone != null)
			{
				onDone ();
			}
        }

		/// <summary>
		/// Ignored when no clone is open or the card cannot be exiled.
		/// </summary>
		public void OnExileClicked()
		{
			if(_clone != null && !_clone.Card.HasCantBeExiled)
			{
				StartCoroutine(DoExileClicked());
			}
		}

		/// <summary>
		/// Waits for the exile confirmation. If it is approved, marks the view exiled, signals
		/// dismissal and locks the current player and board controllers while the card moves to
		/// exile from the clone's own transform, then unlocks them.
		/// </summary>
		private IEnumerator DoExileClicked()
		{
			// Confirmation
			yield return StartCoroutine(_exileController.DoExileApproval());

			if( _exileController != null && _exileController.ApprovedExile )
            {
                // Exile animation
                _isExiled = true;
                this.DismissFullscreenEvent();
				
                // Prevent the player from playing a new card
                PlayerController playerController = GameController.Instance.GetCurrentPlayerController();
                playerController.Lock();
                playerController.BoardController.Lock();

                // The clone can be cleared by a close while this coroutine runs, so it is checked
                // again before use.
                if (_clone != null) // HACK: button double tap?!?!
                {
                    yield return StartCoroutine(_clone.Card.Owner.CardController.DoMoveCardToExile(_clone.Card, _clone.transform, true, true));
                }
            
                playerController.Unlock();
                playerController.BoardController.Unlock();
			}
		}

		public void ShowTransformedCard()
		{
			if(_clone != null)
			{
				StartCoroutine(DoShowTransformedCard());
			}
		}

		/// <summary>
		/// Flips the help clone to the card's other side. Split cards toggle their back-side flag
		/// and show the ability card; other double-sided cards show the effect's source card. Cards
		/// without a DoubleSidedBase are left unchanged. It then requests the full-screen art into
		/// the clone's background and waits until the request is done.
		/// </summary>
		public IEnumerator DoShowTransformedCard()
		{
            Card pMainCard = _clone.Card.GetMainCard();

            DoubleSidedBase transformEffect = pMainCard.GetComponent<DoubleSidedBase>();

            if (transformEffect == null)
			{
				yield break;
			}
            
			Card transformedCard;

            if (pMainCard.IsSplitCard())
            {
                SplitCard split = pMainCard.GetSplitCard();
                // Toggling makes repeated presses alternate between the two sides.
                split.SetBackSide(!split.IsBackSide());

                transformedCard = pMainCard.GetAbilityCard();
            }
            else
            {
			    transformedCard = transformEffect.SourceCard;
			}

            CardArt transformedArt = transformedCard.GetComponent<CardArt>();
            SetupTransformedCard(_clone, transformedCard);

            if (pMainCard.IsSplitCard())
            {
                // A split side gets a full mana display and no target marker.
                _clone.SetManaFull();
                _clone.SetHasNoTarget();
            }

			// Load the picture of the transformed card with the ArtManager
			var request = ArtManager.RequestFramedRawImage(
				transformedArt.Data,
				ArtManager.GetCardArtPath(transformedCard.Data.Series.ToString(), transformedArt.Data.ArtId), 
				_clone.ImageBackground, 
				transformedArt.Data.FullscreenRect);

			while (!request.IsDone)
				yield return null;
		}

		/// <summary>
		/// Refills an existing view with another card's data, including background, preview size
		/// and mana. The evergreen icons are filtered by RemoveNonDisplayEvergreens before they are
		/// shown.
		/// </summary>
		public void SetupTransformedCard(UGUICardView pCard, Card transformedCard)
		{
			CardArt transformedArt = transformedCard.GetComponent<CardArt>();

			pCard.SetCardArt(transformedArt);
			pCard.SetBackground(transformedArt.Data, transformedCard.Data.Series);
			pCard.SetCard(transformedCard);
			pCard.SetToPreviewSize();
			pCard.SetTitle(DescriptionGenerator.GetTitleLocalized(transformedCard));
			pCard.SetRarity(transformedCard.Data.Series, transformedCard.Data.Rarity);
			pCard.SetDescription(DescriptionGenerator.GetDescriptionLocalized(transformedCard), false);
			pCard.SetTypes(transformedCard.Data.Types);
			pCard.SetFullscreenTitle(DescriptionGenerator.GetFullscreenTitleLocalized(transformedCard));
							
			Stats stats = transformedCard.GetComponent<Stats>();
			if (null != stats)
			{
				pCard.SetPowerToughness(stats);
				pCard.SetShieldCount(stats.Data.Shield, transformedCard.HasCantBeDestroyed);
			}
				
			Mana mana = transformedCard.GetComponent<Mana>();
			if (null != mana)
			{
				pCard.SetColor(mana.Cost);

				// Mana animates only when the card has a ModifyCost component whose Animated is
				// set.
				bool bAnimated = false;
				ModifyCost modifyCost = transformedCard.GetComponent<ModifyCost>();
				if(modifyCost != null)
				{
					bAnimated = modifyCost.Animated;
				}
				
				pCard.SetMana(mana.Accumulated, mana.Cost, bAnimated, mana.CostModifiedPositive);
			}

			List<IEvergreenBase> evergreens = new List<IEvergreenBase>(transformedCard.GetComponents<IEvergreenBase>());
			GameUtility.RemoveNonDisplayEvergreens(transformedCard, evergreens);
			pCard.SetEffectIcons(evergreens);
		}
    }
}
