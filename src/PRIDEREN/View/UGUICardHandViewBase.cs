/*
 * Drives a card panel with a hand tab and several other card-location tabs, and plays the card
 * animations that start from the hand. SetCards keeps a pool of hand card views that grows by list
 * index and is never shrunk; views past the current hand size are only hidden. Cast animations
 * share one _clone field: DoAnimatePreCast or CreateCardViewClone leave a copy of a card view
 * under _animationParent, and a later DoCast* coroutine moves it to the board, then destroys it or
 * hands it on, and clears the field. Tabs other than the hand store their cards first through
 * SetCardsInLocation and fill their list only when the tab is shown or a type filter is clicked.
 * The fields m_eLatestLocationType and m_ePreviousLocationView carry tab state between calls.
 */
namespace PRIDEREN.View
{
    /// <summary>
    /// Subclasses only supply CreateCardView(); the base class parents the view, wires dispatchers
    /// and fills it with card data.
    /// </summary>
    public abstract class UGUICardHandViewBase : UnityEngine.MonoBehaviour
    {
        [UnityEngine.HeaderAttribute("UGUICardHandViewBase")]
        [UnityEngine.SerializeField] protected UnityEngine.Transform _cardsRoot;
        /// <summary>
        /// Scroll view of the hand list, nudged after each rebuild and scrolled by
        /// ScrollCardToBottom.
        /// </summary>
        [UnityEngine.SerializeField] private UnityEngine.UI.ScrollRect _scrollView;
        /// <summary>
        /// Tween played on the clone by DoCastSpell; its targets are redirected to the current
        /// clone before use.
        /// </summary>
        [UnityEngine.SerializeField, ShowName] protected Lorrorio.Tween.TweenGroup _castSpellTween;
        /// <summary>
        /// Screen point the clone moves to for the large preview during cast animations.
        /// </summary>
        [UnityEngine.SerializeField] protected UnityEngine.RectTransform _centerNode;
        [UnityEngine.SerializeField] protected UnityEngine.RectTransform _graveyardNode;

        /// <summary>
        /// Parent for clones and temporary views, so moving them leaves the hand layout untouched.
        /// </summary>
        [UnityEngine.SerializeField] protected UnityEngine.RectTransform _animationParent;

        /// <summary>
        /// Passed to each hand view in SetCards and CreateCardView(card); set it before those
        /// calls.
        /// </summary>
        protected string _playerId;
        /// <summary>
        /// Gates drag, castable highlighting and slot swap events; it is read when views are
        /// filled, so a change takes effect on the next SetCards.
        /// </summary>
        protected bool _interactable;
        /// <summary>
        /// The one in-flight cast clone shared across calls; the DoCast* coroutines do nothing
        /// while it is null.
        /// </summary>
        protected UGUICardView _clone;

        [UnityEngine.HeaderAttribute("Generic Cards")]
        [UnityEngine.SerializeField] private UnityEngine.GameObject m_pNonHandContent;
        /// <summary>
        /// One entry per non-hand location type; GetLocationViewSetting returns the first entry
        /// whose type matches.
        /// </summary>
        [UnityEngine.SerializeField] private System.Collections.Generic.List<LocationViewSetting> m_lLocationViewSettings;
        /// <summary>
        /// Card-type toggles shared by all non-hand tabs; a card is listed when any of its types is
        /// selected.
        /// </summary>
        [UnityEngine.SerializeField] private System.Collections.Generic.List<UGUICardTypeFilterView> m_lLocationFilterView;

        [System.Serializable]
        private sealed class LocationViewSetting
        {
            /// <summary>
            /// Key used to look up this entry.
            /// </summary>
            public PRIDEREN.Data.LocationType m_eLocationType;
            /// <summary>
            /// Target list of list items rebuilt by SetupGenericCards.
            /// </summary>
            public Lorrorio.UI.UISelectionList m_pDisplayList;
            /// <summary>
            /// Latest full card list for the location as given by SetCardsInLocation; the display
            /// list is built from it, after filtering and trimming.
            /// </summary>
            [UnityEngine.HideInInspector] public System.Collections.Generic.List<PRIDEREN.Model.Card> m_lCards;
        }

        /// <summary>
        /// Location last filled by SetupGenericCards; filter clicks and separator clicks rebuild
        /// this one.
        /// </summary>
        private PRIDEREN.Data.LocationType m_eLatestLocationType;
        private PRIDEREN.Model.Card m_pDummySeparatorCard;

        [UnityEngine.HeaderAttribute("UGUICardHandViewBase_Tabs")]
        [UnityEngine.SerializeField] protected System.Collections.Generic.List<UGUILocationView> m_lTabItems;

        protected System.Collections.Generic.List<UGUICardView> _clones = new System.Collections.Generic.List<UGUICardView>();
        protected System.Collections.Generic.List<UGUICardView> _cardViews = new System.Collections.Generic.List<UGUICardView>();

        /// <summary>
        /// Location of the previously shown tab, used to swap contents between tabs on each switch.
        /// </summary>
        private PRIDEREN.Data.LocationType m_ePreviousLocationView;

        /// <summary>
        /// Must return a new view that has no parent yet; callers set the parent themselves.
        /// </summary>
        protected abstract UGUICardView CreateCardView();

        #region MonoBehaviour
        protected void Start()
        {
            // Clears all location lists and selects every filter once, before any tab is set up.
            GenericCards_Start();
        }
        #endregion

        #region Properties

        /// <summary>
        /// Given to each new pooled view and used by DispatchSwapCardSlotsEvent; views created
        /// before it is set keep the old value.
        /// </summary>
        public PRIDEREN.Events.ICardEventDispatcher Dispatcher { get; set; }

        public PRIDEREN.Events.IFullscreenEventDispatcher FullscreenEventDispatcher { get; set; }

        /// <summary>
        /// When false, GoToHandBottom does not scroll.
        /// </summary>
        public bool ShowDrawnCard { get; set; }

        public bool ShowFullscreenOnCast { get; set; }

        /// <summary>
        /// Returns the live pool itself, including hidden views past the current hand size.
        /// </summary>
        public System.Collections.Generic.List<UGUICardView> CardViews
        {
            get { return _cardViews; }
        }

        #endregion

        public void SetInteractable(bool activate)
        {
            _interactable = activate;
        }

        public void SetPlayerId(string playerId)
        {
            _playerId = playerId;
        }

        /// <summary>
        /// Views are matched to cards by list index, so the view at slot i is reused for whatever
        /// card is at i. With 5 views and 3 cards, slots 0 to 2 are refilled and slots 3 and 4 are
        /// hidden by the second loop. A null entry is skipped but still takes up its index.
        /// </summary>
        public virtual void SetCards(System.Collections.Generic.List<PRIDEREN.Model.Card> cards)
        {
            // Declared outside the loop so the hiding loop below continues from the first unused
            // slot.
            int i = 0;
            for (; i < cards.Count; i++)
            {
                PRIDEREN.Model.Card card = cards[i];
                if (card == null)
                    continue;

                // Visible data (art, title, cost, stats, icons) comes from the ability card, while
                // cost modification and the special-rule id check use the hand card itself.
                PRIDEREN.Model.Card abilityCard = card.GetAbilityCard();
                CardArt cardArt = abilityCard.GetComponent<CardArt>();

                UGUICardView cardView;
                // The pool grows only when the hand is longer than any earlier one.
                if (_cardViews.Count <= i)
                {
                    cardView = CreateCardView();
                    cardView.transform.SetParent(_cardsRoot, false);

                    cardView.cardEventDispatcher = Dispatcher;
                    cardView.fullscreenDispatcher = FullscreenEventDispatcher;

                    _cardViews.Add(cardView);
                }
                else
                {
                    cardView = _cardViews[i];
                }

                // Sibling order under _cardsRoot is kept equal to hand order, so the layout shows
                // cards in list order.
                if (cardView.transform.GetSiblingIndex() != i)
                    cardView.transform.SetSiblingIndex(i);

                cardView.SetCard(card);
                cardView.SetCardArt(cardArt);

                cardView.SetPlayerId(_playerId);

                cardView.SetBackground(cardArt.Data, abilityCard.Data.Series);
                cardView.SetToHandSize();
                cardView.SetVisible(true);
                cardView.SetTitle(PRIDEREN.Model.DescriptionGenerator.GetTitleLocalized(abilityCard));
                cardView.SetTypes(abilityCard.Data.Types);

                cardView.SetFullscreenTitle(PRIDEREN.Model.DescriptionGenerator.GetFullscreenTitleLocalized(abilityCard));

                string sCardDescription = PRIDEREN.Model.DescriptionGenerator.GetDescriptionLocalized(abilityCard);
                cardView.SetDescription(sCardDescription, false);
                cardView.SetRarity(abilityCard.Data.Series, abilityCard.Data.Rarity);
                cardView.SetColor(abilityCard.GetComponent<PRIDEREN.Model.Mana>().Cost);

                PRIDEREN.Model.Mana pMana = abilityCard.GetComponent<PRIDEREN.Model.Mana>();
                if (null != pMana)
                {
                    // The counter animates only when the hand card has a ModifyCost effect flagged
                    // Animated.
                    bool bManaCounterAnimated = false;
                    PRIDEREN.Effects.ModifyCost pModifyCost = card.GetComponent<PRIDEREN.Effects.ModifyCost>();
                    if (pModifyCost != null)
                    {
                        bManaCounterAnimated = pModifyCost.Animated;
                    }
                    cardView.SetMana(pMana.Accumulated, pMana.Cost, bManaCounterAnimated, pMana.CostModifiedPositive);
                }

                PRIDEREN.Model.Stats pStats = abilityCard.GetComponent<PRIDEREN.Model.Stats>();
                if (null != pStats)
                {
                    cardView.SetPowerToughness(pStats);
                    cardView.SetShieldCount(pStats.Data.Shield, abilityCard.HasCantBeDestroyed);
                }

                // A copy of the ability card's evergreen effects, trimmed against the hand card
                // before the icons are shown.
                var evegreen = new System.Collections.Generic.List<PRIDEREN.Effects.IEvergreenBase>(abilityCard.GetComponents<PRIDEREN.Effects.IEvergreenBase>());
                PRIDEREN.Utilities.GameUtility.RemoveNonDisplayEvergreens(card, evegreen);
                cardView.SetEffectIcons(evegreen);

                cardView.SetReadyToCast(abilityCard.Castable.IsReadyToCast);
                // A card is shown castable only when the panel is interactable and the card itself
                // can be cast.
                cardView.SetCastable(_interactable && abilityCard.Castable.IsCastable);
                // The state setters called with no arguments here are also called from the
                // Update*VFX methods below, which refresh them without a full rebuild.
                cardView.SetHasNoTarget();
                cardView.SetManaFull();
                cardView.SetHasRaidReady();
                cardView.SetHasSpectacleMana();
                cardView.SetHasAddendum();

                PRIDEREN.Data.EncounterSpecialRuleData pSpecialRule = ApplicationContextProxy.Encounter.GetSpecialRuleByType(PRIDEREN.Data.EncounterSpecialRulesType.CannotDisableCard);
                // The rule applies here only when its Player flag is set; it locks the view's
                // center button.
                if (pSpecialRule != null && pSpecialRule.Player == true)
                {
                    cardView.SetCenterButtonInteractable(false);
                }

                PRIDEREN.Data.EncounterSpecialRuleData pCardDisabledRule = ApplicationContextProxy.Encounter.GetSpecialRuleByType(PRIDEREN.Data.EncounterSpecialRulesType.CardStartDisabled);
                // Starts the card disabled for auto cast only when its StaticID is listed in the
                // rule's CardIds.
                if (pCardDisabledRule != null && pCardDisabledRule.Player == true)
                {
                    bool bDisable = false;
                    if (pCardDisabledRule.CardIds.Contains(card.StaticID))
                        bDisable = true;
                    if (bDisable)
                        cardView.SetAutoCastDisabled();
                }
            }

            // Hides the pool slots past the current hand instead of destroying them, so they can
            // be reused.
            for (; i < _cardViews.Count; i++)
            {
                _cardViews[i].SetVisible(false);
            }

            // Runs over the whole pool, hidden views included, so drag matches the current
            // _interactable value.
            foreach (UGUICardView cardView in _cardViews)
            {
                cardView.GetComponent<Lorrorio.UI.UIHoldAndDrag>().enabled = _interactable;
            }

            // Assigning the current value back makes the ScrollRect place its content again
            // against the resized hand.
            _scrollView.verticalNormalizedPosition = _scrollView.verticalNormalizedPosition;
        }

        /// <summary>
        /// Pairs cards with pooled views by index and stops at the shorter of the two; only the
        /// count of cards is used.
        /// </summary>
        public void UpdateHasTargetVFX(System.Collections.Generic.List<PRIDEREN.Model.Card> cards)
        {
            for(int i = 0; i < cards.Count; ++i)
            {
                if(_cardViews.Count <= i)
                {
                    break;
                }

                UGUICardView cardView = _cardViews[i];
                cardView.SetHasNoTarget();
            }
        }

        /// <summary>
        /// Same index pairing as UpdateHasTargetVFX, marking each paired view uncastable.
        /// </summary>
        public void UpdateHasUncastableVFX(System.Collections.Generic.List<PRIDEREN.Model.Card> cards)
        {
            for (int i = 0; i < cards.Count; ++i)
            {
                if (_cardViews.Count <= i)
                {
                    break;
                }

                UGUICardView cardView = _cardViews[i];
                cardView.SetUncastable();
            }
        }

        /// <summary>
        /// Refreshes three status markers on each paired view; views past the end of the list are
        /// not touched.
        /// </summary>
        public void UpdateHasRaidReadyVFX(System.Collections.Generic.List<PRIDEREN.Model.Card> cards)
        {
            for (int i = 0; i < cards.Count; ++i)
            {
                if (_cardViews.Count <= i)
                {
                    break;
                }

                UGUICardView cardView = _cardViews[i];
                cardView.SetHasRaidReady();
                cardView.SetHasSpectacleMana();
                cardView.SetHasAddendum();
            }
        }

        /// <summary>
        /// Plays the enrage sound and effect, then shows the card in the center and finally sends
        /// it to its creature on the battlefield. A card with no hand view gets a temporary view
        /// that is destroyed at the end. The loop-prevention countdown is paused while the game
        /// waits for the player.
        /// </summary>
        public virtual System.Collections.IEnumerator DoAnimateEnrage(PRIDEREN.Model.Card pCard, PRIDEREN.Service.CardVisualAidSettings pCardVisualAidSettings)
        {
            Lorrorio.Core.SingletonBehaviour<GameSFXFactory>.Instance.PlayEnragedRoar();
            yield return StartCoroutine(VFXFactory.Instance.CreateEnrageAnimation(pCard, 0f));

            UGUICardView pCardView = _cardViews.Find(cv => cv.Card == pCard);
            bool bSpawnNewCardView = (pCardView == null);
            if (bSpawnNewCardView == true)
            {
                pCardView = CreateCardViewFromCard(pCard);
            }

            // The clone is what moves; the source view stays in place with zero mask opacity, so
            // it appears empty until the end.
            _clone = pCardView.CloneView(false);
            _clone.transform.SetParent(_animationParent, false);
            _clone.transform.position = pCardView.transform.position;

            _clone.SetToHandSize();
            _clone.ShowAbility();
            pCardView.SetMaskOpacity(0f);
            yield return StartCoroutine(_clone.GoToPreviewSizeAndWait(_centerNode));

            // The cast effect kept here is stopped after the clone reaches the creature.
            UnityEngine.Transform pVfx = VFXFactory.Instance.CreateOnCastCardEffect();

            bool bIsTutorial = ApplicationContextProxy.Encounter.IsTutorial;

            // Outside tutorials the loop-prevention countdown is stopped for the wait and started
            // again after it.
            if (bIsTutorial == false && PRIDEREN.Controller.GameController.Instance.LoopPreventionSystem.IsCountdownRunning() == true)
            {
                PRIDEREN.Controller.GameController.Instance.LoopPreventionSystem.StopCountdown("LoopPreventionLock");
            }

            if (bIsTutorial == false && pCardVisualAidSettings.HasCardVisualAidChanged() == true)
            {
                Lorrorio.Core.CoreTask pShowTutorialTask = Lorrorio.Core.CoreTask.Wrap(PRIDEREN.Controller.GameController.Instance.TutorialController.ShowCardVisualAidTutorial());
                // The tutorial is awaited only when the wrapped task is valid and Prime succeeds.
                if (pShowTutorialTask.IsValid() == true && pShowTutorialTask.Prime() == true)
                {
                    yield return StartCoroutine(pShowTutorialTask);
                }
            }

            PRIDEREN.Service.CardVisualAidType eCardVisualAidType = pCardVisualAidSettings.GetCardVisualAidType();
            // StepByStep waits for a tap with a prompt; every other setting waits with the
            // enemy-cast value from Constants.
            if (eCardVisualAidType == PRIDEREN.Service.CardVisualAidType.StepByStep)
            {
                _clone.ShowTapToContinue();
                yield return StartCoroutine(CoroutineUtility.WaitForUserInput());
            }
            else
            {
                yield return StartCoroutine(CoroutineUtility.WaitForUserInput(0f, PRIDEREN.Constants.kUserWaitForInputEnemyCast));
            }

            if (ApplicationContextProxy.Encounter.IsTutorial == false)
            {
                PRIDEREN.Controller.GameController.Instance.LoopPreventionSystem.StartCountdown("LoopPreventionLock", false);
            }

            _clone.HideTapToContinue();

            // Needs a creature view for the card on its controller's battlefield; the clone flies
            // to its transform.
            PRIDEREN.View.UGUICreatureView pCreatureView = pCard.Controller.BattlefieldController.BattlefieldView.GetCreatureView(pCard);
            yield return StartCoroutine(_clone.GoToCreatureSizeAndWait(pCreatureView.transform));

            VFXFactory.Instance.StopOnCastCardEffect(pVfx);

            pCardView.SetMaskOpacity(1f);

            // The clone is destroyed and the shared field cleared, so the later DoCast* methods do
            // nothing for this card.
            Destroy(_clone.gameObject);
            _clone = null;

            if (bSpawnNewCardView == true)
            {
                Destroy(pCardView.gameObject);
            }
        }

        /// <summary>
        /// Builds a view with the factory's CreateVisibleCardView, separate from the pool, for a
        /// card that has no hand view. Mana, stats and art are applied only when the card has those
        /// components. The exile, transform and mana banner elements are hidden, and the caller
        /// destroys the view when done.
        /// </summary>
        private UGUICardView CreateCardViewFromCard(PRIDEREN.Model.Card pCard)
        {
            UGUICardView pCardView = Lorrorio.Core.SingletonBehaviour<PRIDEREN.View.UGUIViewFactory>.Instance.CreateVisibleCardView();
            pCardView.transform.SetParent(_cardsRoot, false);
            pCardView.SetVisible(true);
            pCardView.SetToHandSize();
            pCardView.SetExileButtonVisibility(false);
            pCardView.SetTransformButtonVisibility(false);
            pCardView.SetManaBannerVisibility(false);
            pCardView.SetCard(pCard);
            pCardView.SetTitle(PRIDEREN.Model.DescriptionGenerator.GetTitleLocalized(pCard));
            pCardView.SetRarity(pCard.Data.Series, pCard.Data.Rarity);
            pCardView.SetDescription(PRIDEREN.Model.DescriptionGenerator.GetDescriptionLocalized(pCard), false);
            pCardView.SetTypes(pCard.Data.Types);

            PRIDEREN.Model.Mana pMana = null;
            if (Lorrorio.Core.Extensions.ComponentExtensions.TryGetComponent<PRIDEREN.Model.Mana>(pCard, ref pMana) == true)
            {
                pCardView.SetColor(pMana.Cost);
                // The view is given -1 as the last argument, where SetCards passes the card's
                // CostModifiedPositive value.
                pCardView.SetMana(pMana.Accumulated, pMana.Cost, false, -1);
            }

            pCardView.SetFullscreenTitle(PRIDEREN.Model.DescriptionGenerator.GetFullscreenTitleLocalized(pCard));

            PRIDEREN.Model.Stats pStats = null;
            if (Lorrorio.Core.Extensions.ComponentExtensions.TryGetComponent<PRIDEREN.Model.Stats>(pCard, ref pStats) == true)
            {
                pCardView.SetPowerToughness(pStats);
                pCardView.SetShieldCount(pStats.Data.Shield, pCard.HasCantBeDestroyed);
            }

            CardArt pCardArt = null;
            if (Lorrorio.Core.Extensions.ComponentExtensions.TryGetComponent<CardArt>(pCard, ref pCardArt) == true)
            {
                pCardView.SetCardArt(pCardArt);
            }

            return pCardView;
        }

        /// <summary>
        /// Shows the card being cast at the center according to the visual aid setting and then
        /// stops. _clone is left alive under _animationParent for the DoCast* coroutine that
        /// follows; with the aid Off, the clone stays at hand size at the card's position.
        /// </summary>
        public virtual System.Collections.IEnumerator DoAnimatePreCast(PRIDEREN.Model.Card card, PRIDEREN.Service.CardVisualAidSettings pCardVisualAidSettings)
        {
            UGUICardView cardView = _cardViews.Find(cv => cv.Card == card);
            bool destroyCardView = false;
            if (cardView == null)
            {
                cardView = CreateCardViewFromCard(card);
                destroyCardView = true;
            }

            // Unlike DoAnimateEnrage, the clone is activated explicitly and full-screen art is
            // blocked for the whole preview.
            _clone = cardView.CloneView(false);
            cardView.SetMaskOpacity(0f);
            _clone.transform.SetParent(_animationParent, false);
            _clone.gameObject.SetActive(true);
            _clone.transform.position = cardView.transform.position;
            _clone.SetToHandSize();
            _clone.ShowAbility();
            _clone.SetFullscreenArtViewDisabled(true);
            _clone.SetShieldCountVisibility(true);

            bool bIsTutorial = ApplicationContextProxy.Encounter.IsTutorial;

            if (bIsTutorial == false && PRIDEREN.Controller.GameController.Instance.LoopPreventionSystem.IsCountdownRunning() == true)
            {
                PRIDEREN.Controller.GameController.Instance.LoopPreventionSystem.StopCountdown("LoopPreventionLock");
            }

            PRIDEREN.Service.CardVisualAidType eCardVisualAidType = pCardVisualAidSettings.GetCardVisualAidType();
            // With the aid Off the preview, the tutorial and the wait are all skipped, though the
            // countdown is still stopped and restarted.
            if (eCardVisualAidType != PRIDEREN.Service.CardVisualAidType.Off)
            {
                yield return StartCoroutine(_clone.GoToPreviewSizeAndWait(_centerNode));

                // This shows the tutorial when the setting has not changed; DoAnimateEnrage shows
                // it when HasCardVisualAidChanged() is true.
                if (bIsTutorial == false && pCardVisualAidSettings.HasCardVisualAidChanged() == false)
                {
                    Lorrorio.Core.CoreTask pShowTutorialTask = Lorrorio.Core.CoreTask.Wrap(PRIDEREN.Controller.GameController.Instance.TutorialController.ShowCardVisualAidTutorial());
                    if (pShowTutorialTask.IsValid() == true && pShowTutorialTask.Prime() == true)
                    {
                        yield return StartCoroutine(pShowTutorialTask);
                    }
                }

                if (eCardVisualAidType == PRIDEREN.Service.CardVisualAidType.StepByStep)
                {
                    _clone.ShowTapToContinue();
                    yield return StartCoroutine(CoroutineUtility.WaitForUserInput());
                }
                else if (eCardVisualAidType == PRIDEREN.Service.CardVisualAidType.Auto)
                {
                    yield return StartCoroutine(CoroutineUtility.WaitForUserInput(0f, PRIDEREN.Constants.kUserWaitForInputPlayerCast));
                }
            }

            if (ApplicationContextProxy.Encounter.IsTutorial == false)
            {
                PRIDEREN.Controller.GameController.Instance.LoopPreventionSystem.StartCountdown("LoopPreventionLock", false);
            }

            _clone.HideTapToContinue();
            // Makes the hand card visible again; from here the clone alone stands for the cast.
            cardView.SetMaskOpacity(1f);

            if (destroyCardView == true)
            {
                Destroy(cardView.gameObject);
            }

            // Full-screen art is allowed again on the clone that stays alive for the cast step.
            if (_clone != null)
            {
                _clone.SetFullscreenArtViewDisabled(false);
            }
        }

        /// <summary>
        /// Shows a card as a standalone preview at the center and destroys it at the end; it never
        /// touches _clone or the hand pool. The view is built from the card itself, not from a hand
        /// view.
        /// </summary>
        public virtual System.Collections.IEnumerator DoAnimateReadChaper(PRIDEREN.Model.Card card, PRIDEREN.Service.CardVisualAidSettings pCardVisualAidSettings)
        {
            UGUICardView pClone = null;
            pClone = CreateCardViewFromCard(card);
            pClone.SetMaskOpacity(0f);
            pClone.transform.SetParent(_animationParent, false);
            pClone.transform.position = pClone.transform.position;
            pClone.SetToHandSize();
            pClone.ShowAbility();

            {
                // The background is set only when the card has art; CreateCardViewFromCard does
                // not set one.
                CardArt pCardArt = null;
                if (Lorrorio.Core.Extensions.ComponentExtensions.TryGetComponent<CardArt>(card, ref pCardArt) == true)
                {
                    pClone.SetBackground(pCardArt.Data, card.Data.Series);
                }
            }

            bool bIsTutorial = ApplicationContextProxy.Encounter.IsTutorial;

            if (bIsTutorial == false && PRIDEREN.Controller.GameController.Instance.LoopPreventionSystem.IsCountdownRunning() == true)
            {
                PRIDEREN.Controller.GameController.Instance.LoopPreventionSystem.StopCountdown("LoopPreventionLock");
            }

            pClone.SetFullscreenArtViewDisabled(true);
            yield return StartCoroutine(pClone.GoToPreviewSizeAndWait(_centerNode));

            PRIDEREN.Service.CardVisualAidType eCardVisualAidType = pCardVisualAidSettings.GetCardVisualAidType();
            // The tutorial needs the aid to be on, a non-tutorial encounter and an unchanged
            // setting.
            if (eCardVisualAidType != PRIDEREN.Service.CardVisualAidType.Off &&
                bIsTutorial == false && pCardVisualAidSettings.HasCardVisualAidChanged() == false)
            {
                Lorrorio.Core.CoreTask pShowTutorialTask = Lorrorio.Core.CoreTask.Wrap(PRIDEREN.Controller.GameController.Instance.TutorialController.ShowCardVisualAidTutorial());
                if (pShowTutorialTask.IsValid() == true && pShowTutorialTask.Prime() == true)
                {
                    yield return StartCoroutine(pShowTutorialTask);
                }
            }
            
            if (eCardVisualAidType == PRIDEREN.Service.CardVisualAidType.StepByStep)
            {
                yield return StartCoroutine(CoroutineUtility.WaitForUserInput());
                pClone.ShowTapToContinue();
            }
            else
            {
                yield return StartCoroutine(CoroutineUtility.WaitForUserInput(0f, PRIDEREN.Constants.kUserWaitForInputEnemyCast));
            }

            if (ApplicationContextProxy.Encounter.IsTutorial == false)
            {
                PRIDEREN.Controller.GameController.Instance.LoopPreventionSystem.StartCountdown("LoopPreventionLock", false);
            }

            pClone.HideTapToContinue();
            pClone.SetFullscreenArtViewDisabled(false);

            Destroy(pClone.gameObject);
        }

        /// <summary>
        /// Leaves a zero-sized clone in _clone for the DoCast* coroutines, without the preview
        /// steps of DoAnimatePreCast. A hand view is used when one exists; otherwise a view is
        /// built with CreateCardView(card) and destroyed once it has been copied.
        /// </summary>
        public void CreateCardViewClone(PRIDEREN.Model.Card card)
        {
            UGUICardView cardView = _cardViews.Find(cv => cv.Card == card);

            bool bCreatedView = false;
            if (cardView == null)
            {
                cardView = CreateCardView(card);
                bCreatedView = true;
            }

            if(cardView != null)
            {
                // Mana full and no back cover are set on the source, so the clone copies that
                // state.
                cardView.SetBackCoverVisibilty(false);
                cardView.SetManaFull();

                _clone = cardView.CloneView(false);
                // Opacity is dropped and then restored around the copy, so the hand card ends up
                // visible.
                cardView.SetMaskOpacity(0f);
                _clone.transform.SetParent(_animationParent, false);
                _clone.transform.position = cardView.transform.position;
                _clone.SetToZeroSize(null);
                cardView.SetMaskOpacity(1f);

                if (bCreatedView == true)
                {
                    Destroy(cardView.gameObject);
                }
            }
        }

        public System.Collections.IEnumerator DoAnimateCast()
        {
            yield break;
        }

        /// <summary>
        /// Scrolls only when ShowDrawnCard is set and the scroll task primes.
        /// </summary>
        public System.Collections.IEnumerator GoToHandBottom()
        {
            if (ShowDrawnCard)
            {
                Lorrorio.Core.CoreTask task = Lorrorio.Core.CoreTask.Wrap(ScrollCardToBottom());
                if (task.Prime())
                {
                    yield return StartCoroutine(task);
                }
            }
        }

        public virtual System.Collections.IEnumerator DoShowCardHelp(PRIDEREN.Model.Card card)
        {
            yield break;
        }

        public virtual void CloseFullscreen(System.Action onDone = null)
        {
        }

        public System.Collections.IEnumerator DoDistributeManaEnd()
        {
            yield break;
        }

        public virtual System.Collections.IEnumerator DoDrawCard(PRIDEREN.Model.Card card)
        {
            yield break;
        }

        /// <summary>
        /// Plays the reinforce sound and drops the pending clone without any movement.
        /// </summary>
        public virtual System.Collections.IEnumerator DoCastCreatureReinforcement(PRIDEREN.Model.Card card)
        {
            if (_clone)
            {
                Lorrorio.Core.SingletonBehaviour<GameSFXFactory>.Instance.PlayCastReinforce();

                UnityEngine.Object.Destroy(_clone.gameObject);
                _clone = null;
            }
            yield break;
        }

        /// <summary>
        /// Refreshes the controller's view so a creature view exists, hides that view, flies the
        /// clone onto it, then reveals it. Needs a pending _clone and a creature view for this
        /// creature.
        /// </summary>
        public virtual System.Collections.IEnumerator DoCastCreature(PRIDEREN.Model.Card card, PRIDEREN.Model.Creature creature, PRIDEREN.Controller.PlayerController controller)
        {
            if (_clone)
            {
                // The sound variant is chosen by rarity: Mythic or Masterpiece is true, anything
                // else false.
                Lorrorio.Core.SingletonBehaviour<GameSFXFactory>.Instance.PlayCastCreature(card.Data.Rarity == PRIDEREN.Data.Rarity.Mythic || card.Data.Rarity == PRIDEREN.Data.Rarity.Masterpiece);

                controller.UpdateView(true);
                UGUICreatureView creatureView = controller.BattlefieldController.BattlefieldView.CreatureViews.Find(cv => cv.Creature == creature);
                creatureView.SetMaskOpacity(0f);
                _clone.gameObject.SetActive(true);
                // The creature view stays hidden until the clone lands and is then reset to
                // creature size.
                yield return StartCoroutine(_clone.GoToCreatureSizeAndWait(creatureView.transform));
                creatureView.SetToCreatureSize();

                UnityEngine.Object.Destroy(_clone.gameObject);
                _clone = null;
                creatureView.SetMaskOpacity(1f);
                creature.CanShowOverlayVFX = true;
                creatureView.SetOverlayVFX(false);
                if (creature.IsHexproofActive)
                {
                    if (VFXFactory.Instance != null)
                    {
                        // Started on the factory's own coroutine runner and not awaited, so this
                        // coroutine finishes without waiting for it.
                        VFXFactory.Instance.StartCoroutine(VFXFactory.Instance.CreateHexproofActivated(card));
                    }
                }
            }
            yield break;
        }

        /// <summary>
        /// A positive direction plays the transform forward; zero or negative plays it in reverse
        /// and then re-enables the overlay and the hexproof effect, as DoCastCreature does.
        /// </summary>
        public virtual System.Collections.IEnumerator DoTransformCreature(PRIDEREN.Model.Card card, PRIDEREN.Model.Creature creature, PRIDEREN.Controller.PlayerController controller, int direction)
        {
            controller.UpdateView(true);
            UGUICreatureView creatureView = controller.BattlefieldController.BattlefieldView.CreatureViews.Find(cv => cv.Creature == creature);
            if (direction > 0)
            {
                yield return StartCoroutine(creatureView.PlayTransform(true));
            }
            else
            {
                yield return StartCoroutine(creatureView.PlayTransform(false));
                creature.CanShowOverlayVFX = true;
                creatureView.SetOverlayVFX(false);
                if (creature.IsHexproofActive)
                {
                    if (VFXFactory.Instance != null)
                    {
                        VFXFactory.Instance.StartCoroutine(VFXFactory.Instance.CreateHexproofActivated(card));
                    }
                }
            }
            yield break;
        }

        /// <summary>
        /// Points the cast-spell tween at the current clone, shrinks the clone to zero in place,
        /// then destroys it.
        /// </summary>
        public virtual System.Collections.IEnumerator DoCastSpell(PRIDEREN.Model.Card card)
        {
            if (_clone)
            {
                Lorrorio.Core.SingletonBehaviour<GameSFXFactory>.Instance.PlayCastSpell(card.Data.Rarity == PRIDEREN.Data.Rarity.Mythic || card.Data.Rarity == PRIDEREN.Data.Rarity.Masterpiece);

                _castSpellTween.OverrideAllTargets(_clone.transform);

                Lorrorio.Core.CoreTask task = Lorrorio.Core.CoreTask.Wrap(_clone.GoToZeroSizeAndWait(_clone.transform));
                if (task.Prime())
                {
                    yield return StartCoroutine(task);
                }

                UnityEngine.Object.Destroy(_clone.gameObject);
                _clone = null;
            }
            yield break;
        }

        /// <summary>
        /// Shrinks the clone into the card's support gem view. With no gem view the coroutine
        /// returns early and _clone is kept.
        /// </summary>
        public virtual System.Collections.IEnumerator DoCastSupportReinforcement(PRIDEREN.Model.Card card)
        {
            if (_clone)
            {
                Lorrorio.Core.SingletonBehaviour<GameSFXFactory>.Instance.PlayCastReinforce();

                GemView gemView = PRIDEREN.Controller.GameController.Instance.BoardController.GetSupportGemView(card);
                if (null == gemView)
                {
                    yield break;
                }

                yield return StartCoroutine(_clone.GoToZeroSizeAndWait(gemView.transform));

                UnityEngine.Object.Destroy(_clone.gameObject);
                _clone = null;
            }
            yield break;
        }

        /// <summary>
        /// Shrinks the clone into the gem at the card's support point and hands the clone to that
        /// gem instead of destroying it.
        /// </summary>
        public virtual System.Collections.IEnumerator DoCastSupport(PRIDEREN.Model.Card card)
        {
            if (_clone)
            {
                Lorrorio.Core.SingletonBehaviour<GameSFXFactory>.Instance.PlayCastSpell(card.Data.Rarity == PRIDEREN.Data.Rarity.Mythic || card.Data.Rarity == PRIDEREN.Data.Rarity.Masterpiece);

                PRIDEREN.Model.Point supportPoint = PRIDEREN.Controller.GameController.Instance.BoardController.GetSupportPoint(card);
                // Board.Gems is flat and row-major: index = Y * Width + X. With Width 6 and point
                // (2, 3), the index is 3 * 6 + 2 = 20, while GemViews below is indexed [X, Y].
                PRIDEREN.Controller.GameController.Instance.BoardController.Board.Gems[supportPoint.Y * PRIDEREN.Controller.GameController.Instance.BoardController.Board.Width + supportPoint.X].CardHelpView = _clone;
                PRIDEREN.Controller.GameController.Instance.BoardController.BoardView.GemViews[supportPoint.X, supportPoint.Y].SupportCardView = _clone;
                yield return StartCoroutine(_clone.GoToZeroSizeAndWait(PRIDEREN.Controller.GameController.Instance.BoardController.BoardView.GemViews[supportPoint.X, supportPoint.Y].transform));
                // After landing the clone is hidden and set to show its mana cost; only the field
                // is cleared, and the gem and gem view keep referring to the clone.
                _clone.SetVisible(false);
                _clone.ShowManaCost();
                _clone = null;
            }
            yield break;
        }        

        /// <summary>
        /// Eases the scroll toward the bottom with SmoothDamp, using a 0.1 second smooth time, one
        /// step per frame, and stops once the position is 0.1 or less instead of at exactly 0.
        /// </summary>
        private System.Collections.IEnumerator ScrollCardToBottom()
        {
            float velocity = 0f;
            float smoothTime = .1f;
            while (_scrollView.verticalNormalizedPosition > 0.1f)
            {
                _scrollView.verticalNormalizedPosition = UnityEngine.Mathf.SmoothDamp(_scrollView.verticalNormalizedPosition, 0f, ref velocity, smoothTime);
                yield return null;
            }
        }

        /// <summary>
        /// First view in the pool whose Card equals the given card, hidden slots included; null
        /// when none matches.
        /// </summary>
        public UGUICardView GetCardView(PRIDEREN.Model.Card card)
        {
            return CardViews.Find(cv => cv.Card == card);
        }

        /// <summary>
        /// Returns a zero-sized, back-cover-hidden copy placed at the world origin under
        /// _animationParent, or a fresh CreateCardView(card) view when the card has no hand view.
        /// The caller owns the result; _clone is not set.
        /// </summary>
        public UGUICardView GetCardViewClone(PRIDEREN.Model.Card card)
        {
            UGUICardView pCloneView
                = (GetCardView(card) != null) ? GetCardView(card).CloneView(false) : null;

            if (pCloneView == null)
            {
                pCloneView = CreateCardView(card);
            }

            pCloneView.SetToZeroSize(null);
            pCloneView.transform.SetParent(_animationParent, false);
            pCloneView.transform.position = UnityEngine.Vector3.zero;
            pCloneView.SetBackCoverVisibilty(false);

            return pCloneView;
        }

        /// <summary>
        /// The swap is sent only while the panel is interactable.
        /// </summary>
        public void DispatchSwapCardSlotsEvent(string playerId, string id, int index)
        {
            if (!_interactable)
            {
                return;
            }

            if (Dispatcher != null)
            {
                Dispatcher.OnSwapCardSlots.Invoke(playerId, id, index);
            }
        }

        /// <summary>
        /// Linear search of the pool by cardId with ordinal string equality; returns null when
        /// nothing matches.
        /// </summary>
        protected UGUICardView GetCardSlotView(string id)
        {
            for(int i = 0; i < _cardViews.Count; ++i)
            {
                if(string.Equals(_cardViews[i].cardId, id))
                {
                    return _cardViews[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Fills a new view from the given card itself, not from its ability card, and does not add
        /// it to the pool or parent it. Unlike SetCards, evergreens are not trimmed, shields come
        /// from SupportShield, and no special rules are applied.
        /// </summary>
        protected UGUICardView CreateCardView(PRIDEREN.Model.Card card)
        {
            UGUICardView pCardView = CreateCardView();
            CardArt pCardArt = card.GetComponent<CardArt>();
            pCardView.SetCard(card);
            pCardView.SetCardArt(pCardArt);
            pCardView.SetPlayerId(_playerId);
            pCardView.SetBackground(pCardArt.Data, card.Data.Series);
            pCardView.SetToHandSize();
            pCardView.SetVisible(true);
            pCardView.SetTitle(PRIDEREN.Model.DescriptionGenerator.GetTitleLocalized(card));
            pCardView.SetTypes(card.Data.Types);
            pCardView.SetFullscreenTitle(PRIDEREN.Model.DescriptionGenerator.GetFullscreenTitleLocalized(card));

            string sCardDescription = PRIDEREN.Model.DescriptionGenerator.GetDescriptionLocalized(card);
            pCardView.SetDescription(sCardDescription, false);
            pCardView.SetRarity(card.Data.Series, card.Data.Rarity);
            pCardView.SetColor(card.GetComponent<PRIDEREN.Model.Mana>().Cost);

            PRIDEREN.Model.Mana pMana = card.GetComponent<PRIDEREN.Model.Mana>();
            if (null != pMana)
            {
                bool bManaCounterAnimated = false;
                PRIDEREN.Effects.ModifyCost pModifyCost = card.GetComponent<PRIDEREN.Effects.ModifyCost>();
                if (pModifyCost != null)
                {
                    bManaCounterAnimated = pModifyCost.Animated;
                }
                pCardView.SetMana(pMana.Accumulated, pMana.Cost, bManaCounterAnimated, pMana.CostModifiedPositive);
            }
            PRIDEREN.Model.Stats pStats = card.GetComponent<PRIDEREN.Model.Stats>();
            if (null != pStats)
            {
                pCardView.SetPowerToughness(pStats);
                pCardView.SetShieldCount(pStats.SupportShield, card.HasCantBeDestroyed);
            }

            System.Collections.Generic.List<PRIDEREN.Effects.IEvergreenBase> evegreen = new System.Collections.Generic.List<PRIDEREN.Effects.IEvergreenBase>(card.GetComponents<PRIDEREN.Effects.IEvergreenBase>());
            pCardView.SetEffectIcons(evegreen);
            pCardView.SetReadyToCast(card.Castable.IsReadyToCast);
            pCardView.SetCastable(_interactable && card.Castable.IsCastable);
            pCardView.SetHasNoTarget();
            pCardView.SetManaFull();

            return pCardView;
        }

        #region Generic Cards

        /// <summary>
        /// Both lists are serialized, so this runs against the Inspector setup before any tab is
        /// filled.
        /// </summary>
        private void GenericCards_Start()
        {
            // Clear existing cards.
            if (this.m_lLocationViewSettings != null) 
            {
                foreach(LocationViewSetting pLocationSetting in m_lLocationViewSettings)
                {
                    if (pLocationSetting.m_pDisplayList != null) 
                    {
                        pLocationSetting.m_pDisplayList.Clear();
                    }
                }
            }

            // Setup default filters.
            foreach(UGUICardTypeFilterView filterView in m_lLocationFilterView)
            {
                if (filterView != null) 
                {
                    // Every filter starts selected, so a location first shows all its cards.
                    filterView.SetSelected(true);
                    filterView.SetOnClick(OnClickFilter);
                }
            }
        }

        /// <summary>
        /// First entry with a matching type, or null when the location has no settings entry.
        /// </summary>
        private LocationViewSetting GetLocationViewSetting(PRIDEREN.Data.LocationType eLocationType)
        {
            foreach(LocationViewSetting pLocationSetting in m_lLocationViewSettings)
            {
                if (pLocationSetting.m_eLocationType == eLocationType) 
                {
                    return pLocationSetting;
                }
            }
            return null;
        }

        /// <summary>
        /// Only stores the list; nothing is shown until SetupGenericCards runs for this location.
        /// </summary>
        private void SetGenericCards(PRIDEREN.Data.LocationType eLocationType, System.Collections.Generic.List<PRIDEREN.Model.Card> lCards)
        {
            LocationViewSetting pLocationSetting = GetLocationViewSetting(eLocationType);
            if (pLocationSetting != null) 
            {
                pLocationSetting.m_lCards = lCards;
            }
        }

        /// <summary>
        /// Rebuilds a location's list from its stored cards. Counters use the full list; the shown
        /// list keeps only cards that match a selected type, is trimmed when bDoCheckLimit is set,
        /// and then replaces the list items. Each item is then set up again.
        /// </summary>
        private void SetupGenericCards(PRIDEREN.Data.LocationType eLocationType, bool bDoCheckLimit)
        {
            LocationViewSetting pLocationSetting = GetLocationViewSetting(eLocationType);
            if (pLocationSetting != null) 
            {
                Lorrorio.UI.UISelectionList pDisplayList = pLocationSetting.m_pDisplayList;
                if (pDisplayList != null) 
                {
                    System.Collections.Generic.List<PRIDEREN.Model.Card> lOriginalCards = pLocationSetting.m_lCards;

                    // Counters reflect every stored card, not just the filtered ones.
                    UpdateFilterCounters(lOriginalCards);

                    System.Collections.Generic.List<PRIDEREN.Model.Card> lCards = new System.Collections.Generic.List<PRIDEREN.Model.Card>();
                    System.Collections.Generic.List<PRIDEREN.Data.CardType> lFilters = GetSelectedFilters();
                    foreach(PRIDEREN.Model.Card card in lOriginalCards)
                    {
                        if (card.ContainsAnyType(lFilters, false)) {
                            lCards.Add(card);
                        }
                    }

                    if (bDoCheckLimit) 
                    {
                        CheckLimit(lCards);
                    }

                    // Replace creates the list items, so item setup must follow it.
                    pDisplayList.Replace(lCards);

                    foreach(Lorrorio.UI.UISelectionListItem item in pDisplayList.GetItems())
                    {
                        UGUIBaseDeckCardView gcCardView = item.gameObject.GetComponent<UGUIBaseDeckCardView>();
                        SetupGenericCardView(gcCardView, eLocationType);
                    }
                }
            }
            // Recorded even when the location has no setting, so later filter clicks rebuild this
            // location.
            m_eLatestLocationType = eLocationType;

            if (m_pNonHandContent != null) {
                m_pNonHandContent.SetActive(true);
            }
        }

        /// <summary>
        /// Sets up one list item: refresh, click handler, 0.75 scale and a left-edge pivot.
        /// </summary>
        private void SetupGenericCardView(UGUIBaseDeckCardView cardView, PRIDEREN.Data.LocationType eLocationType)
        {
            if (cardView != null) 
            {
                cardView.RefreshData();

                // Always false here, so the pivot x is always 0.
                bool bIsOpponent = false;

                // Listeners are cleared first because items are set up again on every rebuild,
                // which would otherwise stack handlers.
                cardView.FullscreenButton.onClick.RemoveAllListeners();
                cardView.FullscreenButton.onClick.AddListener(() => 
                {
                    OnClickGenericCard(cardView, eLocationType);
                });

                UnityEngine.Vector3 pScale = UnityEngine.Vector3.one * 0.75f;
                UnityEngine.RectTransform pRectTran = cardView.transform as UnityEngine.RectTransform;
                pRectTran.localScale = pScale;

                UnityEngine.Vector2 vPivot = pRectTran.pivot;
                if (bIsOpponent) {
                    vPivot.x = 1.0f;
                } else {
                    vPivot.x = 0.0f;
                }
                pRectTran.pivot = vPivot;
            }
        }

        /// <summary>
        /// A click on the separator rebuilds the last location without the limit, showing every
        /// filtered card. Any other click opens the full-screen viewer on the currently listed
        /// cards, focused on the clicked one.
        /// </summary>
        private void OnClickGenericCard(UGUIBaseDeckCardView pCardView, PRIDEREN.Data.LocationType eLocationType)
        {
            LocationViewSetting pLocationViewSetting = GetLocationViewSetting(eLocationType);
            if (pLocationViewSetting != null) 
            {
                Lorrorio.UI.UISelectionListItem pItem = pCardView.GetComponent<Lorrorio.UI.UISelectionListItem>();
                PRIDEREN.Model.Card pCard = pItem.data as PRIDEREN.Model.Card;
                if (pCard != null && pCard.IsDummySeparator()) {
                    SetupGenericCards(m_eLatestLocationType, false);
                } else {
                    System.Collections.Generic.List<Lorrorio.UI.UISelectionListItem> lItems = pLocationViewSetting.m_pDisplayList.GetItems();
                    System.Collections.Generic.List<PRIDEREN.Model.Card> lCards = new System.Collections.Generic.List<PRIDEREN.Model.Card>(lItems.Count);
                    foreach(Lorrorio.UI.UISelectionListItem subItem in lItems)
                    {
                        PRIDEREN.Model.Card pSubCard = subItem.data as PRIDEREN.Model.Card;
                        // The separator is left out, so FocusedIndex counts real cards only.
                        if (pSubCard != null && pSubCard.IsDummySeparator() == false) {
                            lCards.Add(pSubCard);
                        }
                    }
                    // The parameter object is set before the event is triggered, so the viewer
                    // reads it when the event fires.
                    ApplicationContextProxy.ApplicationEventDispatcher.ParameterObject = new CardFullscreenParameters
                    {
                        CardIDs = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(lCards, x => x.StaticID)),
                        FocusedIndex = lCards.IndexOf(pCard),
                        TransitionOriginPoint = pCardView.transform.position,
                        DeckEditMode = false,
                        DuplicatesAllowed = true,
                        ShowCardXp = false,
                        ShowCardFinder = false
                    };

                    ApplicationContextProxy.ApplicationEventDispatcher.TriggerEvent(PRIDEREN.Events.ApplicationEvents.ShowCardFullscreen);
                }
            }
        }

        /// <summary>
        /// Cuts a list longer than the configured maximum (default 13) down to its head and tail
        /// with the separator between them. With 13 and 20 cards: room is 13 - 2 = 11, half is 5,
        /// the tail is 11 - 5 = 6 and restIndex is 20 - 6 = 14. Indices 13 down to 5 are removed,
        /// leaving 11 cards, and the separator at index 5 makes 12 entries.
        /// </summary>
        private void CheckLimit(System.Collections.Generic.List<PRIDEREN.Model.Card> lCards)
        {
            int iInitialMaxAmount = PRIDEREN.Utilities.GameUtility.GetConfigurationValueInt("ui_generic_cards_initial_max", 13);
            int iSeparatorAndTitleCount = 2;
            if (lCards.Count > iInitialMaxAmount) 
            {
                int iSubInitialMaxAmount = iInitialMaxAmount - iSeparatorAndTitleCount;
                int iHalf = (iSubInitialMaxAmount / 2);
                int iRestIndex = lCards.Count - (iSubInitialMaxAmount - iHalf);
                // Removing from high to low keeps the lower indices valid while deleting.
                for (int i = iRestIndex - 1; i >= iHalf; --i) {
                    lCards.RemoveAt(i);
                }

                if (m_pDummySeparatorCard == null) {
                    m_pDummySeparatorCard = new UnityEngine.GameObject(":Separator").AddComponent<PRIDEREN.Model.Card>();
                }

                lCards.Insert(iHalf, m_pDummySeparatorCard);
            }
        }

        private System.Collections.Generic.List<PRIDEREN.Data.CardType> GetSelectedFilters()
        {
            // The 3 only sets the starting capacity; the list grows with the number of selected
            // filters.
            System.Collections.Generic.List<PRIDEREN.Data.CardType> lFilters = new System.Collections.Generic.List<PRIDEREN.Data.CardType>(3);
            foreach(UGUICardTypeFilterView filterView in m_lLocationFilterView)
            {
                if (filterView != null && filterView.IsSelected()) 
                {
                    lFilters.Add(filterView.GetCardType());
                }
            }
            return lFilters;
        }

        /// <summary>
        /// Counts cards by their first type only, so a card with several types adds to one counter.
        /// </summary>
        private void UpdateFilterCounters(System.Collections.Generic.List<PRIDEREN.Model.Card> lCards)
        {
            System.Collections.Generic.Dictionary<PRIDEREN.Data.CardType, int> dicFilterCounter 
                = new System.Collections.Generic.Dictionary<PRIDEREN.Data.CardType, int>();

            foreach(PRIDEREN.Model.Card pCard in lCards)
            {
                PRIDEREN.Data.CardType cardType = pCard.Data.Types[0];
                int iCount;
                if (dicFilterCounter.TryGetValue(cardType, out iCount) == false) {
                    iCount = 0;
                }
                dicFilterCounter[cardType] = iCount + 1;
            }

            foreach(UGUICardTypeFilterView filterView in m_lLocationFilterView)
            {
                if (filterView != null) {
                    PRIDEREN.Data.CardType cardType = filterView.GetCardType();
                    int iCount;
                    // A type with no cards leaves iCount at its default 0, which clears that
                    // counter.
                    dicFilterCounter.TryGetValue(cardType, out iCount);
                    filterView.SetCount(iCount);
                }
            }
        }

        /// <summary>
        /// Toggles one filter and then rebuilds the last location with the limit applied.
        /// </summary>
        private void OnClickFilter(UGUICardTypeFilterView pFilterSetting)
        {
            pFilterSetting.SetSelected(!pFilterSetting.IsSelected());

            int iSelectedAmount = 0;
            foreach(UGUICardTypeFilterView filterView in m_lLocationFilterView)
            {
                if (filterView != null && filterView.IsSelected()) {
                    ++iSelectedAmount;
                }
            }

            // When the toggle leaves no filter selected, all are selected again, so the filter set
            // is never empty after a click.
            if (iSelectedAmount == 0) {
                foreach(UGUICardTypeFilterView filterView in m_lLocationFilterView)
                {
                    if (filterView != null) {
                        filterView.SetSelected(true);
                    }
                }
            }

            SetupGenericCards(m_eLatestLocationType, true);
        }

        #endregion

        #region Tabs

        /// <summary>
        /// Ignores the click while the encounter's current tutorial step blocks switching card
        /// lists.
        /// </summary>
        public void OnClickTab(UGUILocationView pLocationView)
        {
            PRIDEREN.Model.Encounter pEncounter = ApplicationContextProxy.Encounter;
            if (pEncounter != null && 
                pEncounter.IsCurerntTutorialBlockInput(PRIDEREN.Data.EncounterTutorialBlockInputData.SwitchCardList) == true)
            {
                return;
            }
            SetVisibleTab(pLocationView, false);
        }

        /// <summary>
        /// Does nothing when no tab has this location type.
        /// </summary>
        public void SetVisibleTab(PRIDEREN.Data.LocationType eLocationType, bool bForce = false)
        {
            UGUILocationView pLocationView = GetLocationViewTab(eLocationType);
            if (pLocationView != null) 
            {
                SetVisibleTab(pLocationView, bForce);
            }
        }

        /// <summary>
        /// Shows one tab and hides the rest. A non-hand tab fills its list, the scroll is reset to
        /// the top, and the tutorial runs when the Graveyard tab is shown. Without bForce, a tab
        /// that is already visible is left as it is.
        /// </summary>
        public void SetVisibleTab(UGUILocationView pLocationView, bool bForce = false)
        {
            if (!bForce && pLocationView.IsContentVisible()) {
                return;
            }

            foreach(UGUILocationView locationView in m_lTabItems)
            {
                if (locationView != null && locationView != pLocationView) {
                    locationView.SetContentVisible(false);
                }
            }

            if (pLocationView != null) {
                pLocationView.SetContentVisible(true);

                // A non-hand tab has its list rebuilt with the limit; the hand tab hides the
                // shared non-hand content.
                if (!pLocationView.IsLocationType(PRIDEREN.Data.LocationType.Hand)) {
                    SetupGenericCards(pLocationView.GetLocationType(), true);
                } else {
                    if (m_pNonHandContent != null) {
                        m_pNonHandContent.SetActive(false);
                    }
                }

                // This ScrollRect comes from this object, not _scrollView; its content is set to
                // the tab's rect and scrolled to the top.
                UnityEngine.UI.ScrollRect pScroll = GetComponent<UnityEngine.UI.ScrollRect>();
                if (pScroll != null) {
                    pScroll.content = pLocationView.GetScrollRect();
                    pScroll.verticalNormalizedPosition = 1.0f;
                }

                if (pLocationView.GetLocationType() == PRIDEREN.Data.LocationType.Graveyard)
                {
                    StartCoroutine(ShowGraveyardCardListTutorial());
                }

                // The field is updated before the swap; the first switch, while the field still
                // holds None, only records the location.
                if (m_ePreviousLocationView != PRIDEREN.Data.LocationType.None) {
                    UGUILocationView pPreviousLocationView = GetLocationViewTab(m_ePreviousLocationView);
                    m_ePreviousLocationView = pLocationView.GetLocationType();
                    pPreviousLocationView.SwapContents(pLocationView);
                } else {
                    m_ePreviousLocationView = pLocationView.GetLocationType();
                }
            }
        }

        /// <summary>
        /// Outside tutorials the loop-prevention countdown is paused around the graveyard tutorial,
        /// and only when its task is valid and primes.
        /// </summary>
        private System.Collections.IEnumerator ShowGraveyardCardListTutorial()
        {
            Lorrorio.Core.CoreTask task = Lorrorio.Core.CoreTask.Wrap(PRIDEREN.Controller.GameController.Instance.TutorialController.OnShowGraveyardCardList());
            if (task.IsValid() && task.Prime())
            {
                if (ApplicationContextProxy.Encounter.IsTutorial == false 
                    && PRIDEREN.Controller.GameController.Instance.LoopPreventionSystem.IsCountdownRunning() == true)
                {
                    PRIDEREN.Controller.GameController.Instance.LoopPreventionSystem.StopCountdown("LoopPreventionLock");
                }

                yield return StartCoroutine(task);

                if (ApplicationContextProxy.Encounter.IsTutorial == false)
                {
                    PRIDEREN.Controller.GameController.Instance.LoopPreventionSystem.StartCountdown("LoopPreventionLock", false);
                }
            }
        }

        /// <summary>
        /// The hand is rebuilt at once; other locations are only stored until their tab is shown or
        /// a filter changes. The tab count uses the full list size before any filtering or
        /// trimming.
        /// </summary>
        public virtual void SetCardsInLocation(PRIDEREN.Data.LocationType eLocationType, System.Collections.Generic.List<PRIDEREN.Model.Card> lCards)
        {
            if (eLocationType == PRIDEREN.Data.LocationType.Hand) {
                SetCards(lCards);
            } else {
                SetGenericCards(eLocationType, lCards);
            }

            UGUILocationView pLocationView = GetLocationViewTab(eLocationType);
            if (pLocationView != null) {
                pLocationView.SetCardCount(lCards.Count);
            }
        }

        /// <summary>
        /// Returns the first non-null tab for the location, or null when there is none.
        /// </summary>
        public UGUILocationView GetLocationViewTab(PRIDEREN.Data.LocationType eLocation)
        {
            UGUILocationView pFoundLocationView = null;
            foreach(UGUILocationView locationView in m_lTabItems)
            {
                if (locationView != null && locationView.IsLocationType(eLocation)) {
                    pFoundLocationView = locationView;
                    break;
                }
            }
            return pFoundLocationView;
        }

        #endregion
    }
}
