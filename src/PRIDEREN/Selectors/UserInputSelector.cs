/*
 * Lets the human player choose targets through on-screen views, as a SelectorBase implementation.
 * DoSelectOne gathers eligible creatures, planeswalkers, supports or zone cards and makes them
 * selectable on View. It shows the view and polls each frame until the request holds targets or is
 * canceled. DoPickOne does the same on PickOneView for off-battlefield zones, with several cards
 * pre-selected within a minimum and maximum. Clicks mostly only pre-select: pending picks stay in
 * fields until the select button runs OnConfirmPreSelection. Outside the tutorial, the
 * loop-prevention countdown is paused while input is awaited and restarted on confirm or cancel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.View;
using PRIDEREN.Utilities;
using PRIDEREN.Controller;

namespace PRIDEREN.Selectors
{
    public class UserInputSelector : SelectorBase
    {
        /// <summary>
        /// Pending pick awaiting confirmation. A creature and a player are never pending together,
        /// because pre-selecting one clears the other.
        /// </summary>
        private Creature _preSelectedCreature;
        private PRIDEREN.Model.Player _preSelectedPlayer;
        /// <summary>
        /// Pending cards of DoPickOne. The list is created on the first pick and set back to null
        /// on confirm or cancel.
        /// </summary>
        private List<UGUICardView> m_lPreSelectedCardViews;

        /// <summary>
        /// Read by Show to enable PickOneView instead of View, then reset. It must therefore be set
        /// right before each Show call.
        /// </summary>
        private bool _showPickOneView;

        /// <summary>
        /// Request of the running confirmation popup, marked by the popup button callbacks.
        /// </summary>
        private SelectionRequest _confirmationPopupRequest;

        public UGUITargetSelectionView View { set; get; }
        public UGUITargetSelectionView PickOneView { set; get; }

        public Events.IFullscreenEventDispatcher FullscreenEventDispatcher
        {
            get;
            set;
        }

        public PlayerController PlayerController
        {
            set; get;
        }
        protected void Awake()
        {
        }
        protected override void Start()
        {
            base.Start();
            // Both views start disabled, and Show enables one of them when a selection begins.
            this.Hide();
        }
    
        private void Update()
        {
            // Escape runs the same path as the cancel button, whether or not a selection is on
            // screen.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                this.OnCancelSelect();
            }
        }

        public override void Show()
        {
            base.Show();

            if (this._showPickOneView)
            {
                this.PickOneView.enabled = true;
            }
            else
            {
                this.View.enabled = true;
            }
            this._showPickOneView = false;
        }
        public override void Hide()
        {
            base.Hide();
            
            // Both views are disabled, whichever one Show enabled.
            this.View.enabled = false;
            this.PickOneView.enabled = false;
        }
        #region SelectOne
        protected override IEnumerator DoSelectOne(SelectionRequest pRequest, FilterData pFilterData,  PlayerController pPlayerController, Card pCard, ActionData pActionData, bool bExcludeSelf, int iMinPickValue, int iMaxPickValue, int iNumCardsToPick, bool bCancelable, string sTitle, string sDescription, string sPlaneswalkerAbilityTitle, bool bCharmedCreatureSelectable)
        {
            // The countdown stays paused while the player chooses. OnConfirmPreSelection or
            // OnCancelSelect restarts it, and the tutorial never touches it.
            if (!ApplicationContextProxy.Encounter.IsTutorial && Controller.GameController.Instance.LoopPreventionSystem.IsCountdownRunning())
            {
                Controller.GameController.Instance.LoopPreventionSystem.StopCountdown("LoopPreventionLock");
            }
            
            int iCount = 0;
            List<Creature> lCreatures = new List<Creature>();
            List<PlayerController> lPlayers = new List<PlayerController>();
            List<Support> lSupports = new List<Support>();
            List<Card> lCards = new List<Card>();

            if (pFilterData.LocationType == LocationType.Battlefield)
            {
                if (pFilterData.CardTypeFilter.CardTypes.Contains(PRIDEREN.Data.CardType.Creature))
                {
                    // When bExcludeSelf is set, the source card's own creature is dropped from the
                    // candidates.
                    lCreatures = GetCreaturesWithFilter(pPlayerController, pFilterData);
                    if (bExcludeSelf && pCard != null)
                    {
                        var creature = pCard.GetComponent<Creature>();

                        if (creature)
                        {
                            lCreatures.Remove(creature);
                        }
                    }

                    // Decrementing i after a removal keeps the loop on the element that slid into
                    // slot i, so consecutive charmed creatures are all removed.
                    for (int i = 0; i < lCreatures.Count; i++)
                    {
                        if(!bCharmedCreatureSelectable)
                        {
                            if(lCreatures[i].HasCharmed)
                            {
                                lCreatures.Remove(lCreatures[i]);
                                i--;
                            }
                        }
                    }

                    if (lCreatures.Count > 0)
                    {
                        // With EvaluateTarget set, no UI is touched: the method only counts
                        // targets to report Success or Error.
                        if (!pRequest.EvaluateTarget)
                        {
                            // Creature clicks only pre-select. The select button, disabled just
                            // below, is re-enabled by OnPreSelectCreature.
                            AddBlocking(View.DoMakeCreaturesSelectable(lCreatures, this.OnPreSelectCreature));
                        }

                        iCount += lCreatures.Count;
                        this.View.SetSelectableInteractable(false);
                    }
                }

                if (pFilterData.CardTypeFilter.CardTypes.Contains(PRIDEREN.Data.CardType.Planeswalker))
                {
                    lPlayers = GetPlayersWithFilter(pPlayerController, pFilterData);

                    if (lPlayers.Count > 0)
                    {
                        if (!pRequest.EvaluateTarget)
                        {
                            List<string> aPlaneswalkerIds = new List<string>();
                            for (int i = 0; i < lPlayers.Count; i++)
                            {
                                aPlaneswalkerIds.Add(lPlayers[i].PlaneswalkerView.PlaneswalkerId);
                            }
                            AddBlocking(View.DoMakePlaneswalkersSelectable(aPlaneswalkerIds, this.OnPreSelectPlayer));
                        }

                        // All eligible planeswalkers add only one to iCount, since the count only
                        // decides whether any target exists.
                        iCount += 1;
                    }
                }

                if (pFilterData.CardTypeFilter.CardTypes.Contains(PRIDEREN.Data.CardType.Artifact) || pFilterData.CardTypeFilter.CardTypes.Contains(PRIDEREN.Data.CardType.Enchantment))
                {
                    lSupports = GetSupportsWithFilter(pPlayerController, pFilterData, pActionData);
                    lSupports = this.SortTreasures(lSupports);

                    if (lSupports.Count > 0)
                    {
                        if (!pRequest.EvaluateTarget)
                        {
                            // Supports go straight to OnSelectSupport rather than through a
                            // pre-select handler.
                            AddBlocking(View.DoMakeSupportsSelectable(lSupports, this.OnSelectSupport));
                        }

                        iCount += lSupports.Count;
                    }
                }

                // When no candidate of any requested type exists, the request fails with
                // NoValidTarget. The warning is logged only for non-evaluating requests.
                if (iCount <= 0)
                {
                    if (!pRequest.EvaluateTarget)
                    {
                        Debug.LogWarning("[UserInputSelector] No valid targets.");
                    }

                    pRequest.Status = SelectionStatus.Error;
                    pRequest.NoValidTarget = true;

                    yield break;
                }
            }

            else if (pFilterData.LocationType == LocationType.Graveyard || pFilterData.LocationType == LocationType.Library || pFilterData.LocationType == LocationType.Hand)
            {
                // Players are chosen by ControlType: this controller, the player after this one,
                // or every player. This list only feeds the rest selection, while the cards come
                // from GetCardsWithFilter.
                lPlayers = new List<PlayerController>();
                if (pFilterData.ControlType == ControlType.Control)
                {
                    lPlayers.Add(this.PlayerController);
                }

                else if (pFilterData.ControlType == ControlType.DontControl)
                {
                    lPlayers.Add(GameController.Instance.GetNextPlayerController(this.PlayerController.Player.Id));
                }

                else
                {
                    lPlayers.AddRange(GameController.Instance.GetPlayerControllers());
                }

                lCards = new List<Card>();
                lCards.AddRange(GetCardsWithFilter(pPlayerController, pFilterData));
                AddBlocking(View.DoMakeCardsSelectable(lCards, this.OnSelectCard));
            }

            else
            {
                Debug.LogWarning("[UserInputSelector] No LocationType specified, unable to select a target.");
                pRequest.Status = SelectionStatus.Error;
                // Exile and every other location fall here. NoValidTarget is left unset.
                yield break;
            }

            // The view is shown only for a request that is not evaluate-only and holds no players
            // yet, or exactly one player while creatures are eligible; otherwise the method goes
            // straight to setting the status.
            if (!pRequest.EvaluateTarget && (pRequest.Players.Count == 0 || (pRequest.Players.Count == 1 && lCreatures.Count > 0)))
            {
                Show();
                // This is not awaited, so sending controls to the back runs alongside the title
                // and card setup.
                StartCoroutine(View.DoSendUnselectableControlsToBack());

                View.SetTitle(sTitle);
                View.SetDescription(sDescription);
                // The lambda captures pRequest, so confirming writes into this same request.
                View.SetSelectButton(() => this.OnConfirmPreSelection(ref pRequest));

                if (pCard != null)
                {
                    View.SetCard(pCard);
                }
                else
                {
                    // Without a source card, the planeswalker ability is shown as the source.
                    View.SetPlaneswalkerAbilityView(pPlayerController.Player.Planeswalker, sPlaneswalkerAbilityTitle);
                }

                yield return StartCoroutine(View.DoShow());

                // The cancel button is wired only after the show animation ends.
                if (bCancelable)
                {
                    View.SetCancelButtonEnabled(true, delegate () {
                        this.OnCancelSelect();
                        pRequest.Canceled = true;
                    });
                }

                // This polls once per frame. Cancel ends the wait with no targets.
                while (pRequest.TotalTargets <= 0 && !pRequest.Canceled)
                {
                    yield return null;
                }

                if (pRequest.TotalTargets > 0)
                {
                    // Splits the candidates into the chosen one and the rest; only the first entry
                    // of each category in the request moves over. For example, creatures A, B and
                    // C with B chosen give target {B} and rest {A, C}.
                    SelectionRequest oTargetSelection = new SelectionRequest();
                    SelectionRequest oRestSelection = new SelectionRequest();
                    oRestSelection.Cards.AddRange(lCards);
                    oRestSelection.Creatures.AddRange(lCreatures);
                    oRestSelection.Supports.AddRange(lSupports);
                    oRestSelection.Players.AddRange(lPlayers);

                    if (pRequest.Cards.Count > 0)
                    {
                        oRestSelection.Cards.Remove(pRequest.Cards[0]);
                        oTargetSelection.Cards.Add(pRequest.Cards[0]);
                    }

                    if (pRequest.Creatures.Count > 0)
                    {
                        oRestSelection.Creatures.Remove(pRequest.Creatures[0]);
                        oTargetSelection.Creatures.Add(pRequest.Creatures[0]);
                    }

                    if (pRequest.Supports.Count > 0)
                    {
                        oRestSelection.Supports.Remove(pRequest.Supports[0]);
                        oTargetSelection.Supports.Add(pRequest.Supports[0]);
                    }

                    if (pRequest.Players.Count > 0)
                    {
                        oRestSelection.Players.Remove(pRequest.Players[0]);
                        oTargetSelection.Players.Add(pRequest.Players[0]);
                    }

                    // SelectionCache is written only when something was picked, so a cancel leaves
                    // the previous values in place.
                    SelectionCache.Instance.LastSelectOneTargetSelection = oTargetSelection;
                    SelectionCache.Instance.LastSelectOneRestSelection = oRestSelection;
                }

                yield return StartCoroutine(View.DoMakeControlsUnselectable());
                yield return StartCoroutine(View.DoHide());
                yield return StartCoroutine(Wait());
            }

            // Evaluate-only requests, and requests that already hold players, arrive here directly
            // and end as Success unless they were canceled.
            pRequest.Status = pRequest.Canceled ? SelectionStatus.Canceled : SelectionStatus.Success;
            this.Hide();
        }
        #endregion

        #region PickOne
        protected override IEnumerator DoPickOne(SelectionRequest pRequest, FilterData pFilterData, PlayerController pPlayerController, Card pCard, ActionData pActionData, int iMinPickValue, int iMaxPickValue, int iNumCardsToPick, bool bCancelable, string sTitle, string sDescription, string sPlaneswalkerAbilityTitle)
        {
            if (!ApplicationContextProxy.Encounter.IsTutorial && Controller.GameController.Instance.LoopPreventionSystem.IsCountdownRunning())
            {
                Controller.GameController.Instance.LoopPreventionSystem.StopCountdown("LoopPreventionLock");
            }
            
            if (pFilterData.LocationType == LocationType.Battlefield)
            {
                // Battlefield picks reuse DoSelectOne with the source excluded and charmed
                // creatures allowed.
                yield return StartCoroutine(this.DoSelectOne(pRequest, pFilterData, pPlayerController, pCard, pActionData, true, iMinPickValue, iMaxPickValue, iNumCardsToPick, bCancelable, sTitle, sDescription, sPlaneswalkerAbilityTitle, true));
            }

            else if (pFilterData.LocationType == LocationType.Graveyard || pFilterData.LocationType == LocationType.Library || pFilterData.LocationType == LocationType.Hand || pFilterData.LocationType == LocationType.Exile)
            {
                List<Card> lCards = new List<Card>();
                lCards.AddRange(GetCardsWithFilter(pPlayerController, pFilterData));

                if (pActionData != null && pActionData.TargetFilterAdditive != null)
                {
                    // Results of the action's TargetFilterAdditive are appended before the source
                    // card is removed from the list.
                    AddCardFilterResult(pPlayerController, lCards, pActionData.TargetFilterAdditive);
                }

                lCards.Remove(pCard);

                // RemoveAt(i--) keeps i on the same slot, so every card from index iNumCardsToPick
                // onward is dropped. For example, 5 cards with iNumCardsToPick 3 lose indices 3
                // and 4 and keep three. A value of 0 empties the list and leads to the error
                // below.
                for (int i = iNumCardsToPick; i < lCards.Count; i++)
                {
                    lCards.RemoveAt(i--);
                }

                if (lCards.Count <= 0)
                {
                    Debug.LogWarning("[UserInputSelector] No valid targets.");

                    pRequest.Status = SelectionStatus.Error;
                    pRequest.NoValidTarget = true;

                    yield break;
                }

                int iMax = lCards.Count;
                for (int i = 0; i < iMax; i++)
                {
                    // Each card receives its position and the total, and the last argument flags a
                    // Library pick.
                    this.PickOneView.AddCardToPickOneView(lCards[i], i, iMax, (pFilterData.LocationType == LocationType.Library));
                }

                // make selectables before doing animation
                AddBlocking(PickOneView.DoMakeCardsSelectablePickOne(lCards, obj => this.OnPreSelectCardPick(obj, iMinPickValue, iMaxPickValue), this.OnHoldCardPick));
                // The flag is set right before Show, so Show enables PickOneView rather than View.
                _showPickOneView = true;
                Show();


                // now do the animations
                AddBlocking(PickOneView.DoSendUnselectableControlsToBack());
                // Wait is awaited only after both AddBlocking calls have queued their coroutines.
                yield return StartCoroutine(Wait());

                PickOneView.SetTitle(sTitle);
                PickOneView.SetDescription(sDescription);
                PickOneView.SetSelectButton(() => this.OnConfirmPreSelection(ref pRequest));
                yield return StartCoroutine(PickOneView.DoShow(0, iMaxPickValue));

                // Library picks can never be canceled; their cancel button is explicitly disabled.
                if (bCancelable & (pFilterData.LocationType != LocationType.Library))
                {
                    PickOneView.SetCancelButtonEnabled(true, delegate () {
                        this.OnCancelSelect();
                        pRequest.Canceled = true;
                    });
                }
                else
                {
                    PickOneView.SetCancelButtonEnabled(false);
                }

                while (pRequest.TotalTargets <= 0 && !pRequest.Canceled)
                {
                    yield return null;
                }

                 // Unlike DoSelectOne, every picked card becomes a target, and the rest is the
                 // shown cards minus all picked ones.
                 if (pRequest.Cards.Count > 0)
                {
                    SelectionRequest oRestSelection = new SelectionRequest();
                    oRestSelection.Cards.AddRange(lCards);
                    oRestSelection.Cards.RemoveAll((c) => pRequest.Cards.Contains(c));
                    SelectionCache.Instance.LastPickOneRestSelection = oRestSelection;

                    SelectionRequest oTargetSelection = new SelectionRequest();
                    oTargetSelection.Cards.AddRange(pRequest.Cards);
                    SelectionCache.Instance.LastPickOneTargetSelection = oTargetSelection;
                }

                // Cleanup brings controls to the front and makes them unselectable through View,
                // but hides PickOneView.
                StartCoroutine(View.DoBringUnselectableControlsToFront());
                yield return StartCoroutine(View.DoMakeControlsUnselectable());
                yield return StartCoroutine(PickOneView.DoHide());
                yield return StartCoroutine(Wait());

                pRequest.Status = pRequest.Canceled ? SelectionStatus.Canceled : SelectionStatus.Success;
                this.Hide();
            }

            else
            {
                Debug.LogWarning("[UserInputSelector] No LocationType specified, unable to select a target.");

                pRequest.Status = SelectionStatus.Error;

                yield break;
            }
        }
        #endregion

        #region Pre-Select

        private void OnPreSelectPlayer(object pPlayerObject)
        {
            Model.Player oPlayer = (PRIDEREN.Model.Player)pPlayerObject;
            // Clicking the player that is already pending does nothing.
            if (_preSelectedPlayer == oPlayer)
            {
                return;
            }

            // A pending creature is dropped, since only one pending pick is kept.
            if (_preSelectedCreature != null)
            {
                StartCoroutine(View.DoUnPreSelectCreature(_preSelectedCreature));
                _preSelectedCreature = null;
            }

            if (_preSelectedPlayer != null)
            {
                StartCoroutine(View.DoUnPreSelectPlayer(_preSelectedPlayer));
            }

            _preSelectedPlayer = oPlayer;
            // A pending pick enables the select button that DoSelectOne disabled.
            this.View.SetSelectableInteractable(true);

            StartCoroutine(View.DoPreSelectPlayer(_preSelectedPlayer));
        }

        private void OnPreSelectCreature(object pCreatureObject)
        {
            Creature oCreature = (Creature)pCreatureObject;
            if (_preSelectedCreature == oCreature)
            {
                return;
            }

            if (_preSelectedCreature != null)
            {
                StartCoroutine(View.DoUnPreSelectCreature(_preSelectedCreature));
            }

            // A pending player is cleared, mirroring OnPreSelectPlayer.
            if (_preSelectedPlayer != null)
            {
                StartCoroutine(View.DoUnPreSelectPlayer(_preSelectedPlayer));
                _preSelectedPlayer = null;
            }


            _preSelectedCreature = oCreature;
            this.View.SetSelectableInteractable(true);

            StartCoroutine(View.DoPreSelectCreature(_preSelectedCreature));
        }

        /// <summary>
        /// Toggles a card in the pending list within the pick limits. For example, with min 2 and
        /// max 3: A leaves the button disabled (1 &lt; 2), B enables it, and C fills the list. D is
        /// then ignored, and removing A keeps the button enabled at 2.
        /// </summary>
        private void OnPreSelectCardPick(object pCardViewObject, int iMinPickValue, int iMaxPickValue)
        {
            UGUICardView oCardView = (UGUICardView)pCardViewObject;
            if (this.m_lPreSelectedCardViews == null)
            {
                this.m_lPreSelectedCardViews = new List<UGUICardView>();
            }

            if (!this.m_lPreSelectedCardViews.Contains(oCardView))
            {
                if (this.m_lPreSelectedCardViews.Count < iMaxPickValue)
                {
                    this.m_lPreSelectedCardViews.Add(oCardView);
                    this.PickOneView.SetSelectableInteractable(this.m_lPreSelectedCardViews.Count >= iMinPickValue, false, m_lPreSelectedCardViews.Count, iMaxPickValue);
                    StartCoroutine(PickOneView.DoPreSelectCardPickOne(oCardView));
                }
                else if (iMaxPickValue == 1)
                {
                    UGUICardView oPreviousCardView = this.m_lPreSelectedCardViews[0];
                    this.m_lPreSelectedCardViews.Remove(oPreviousCardView);
                    StartCoroutine(PickOneView.DoUnPreSelectCardPickOne(oPreviousCardView));

                    this.m_lPreSelectedCardViews.Add(oCardView);
                    this.PickOneView.SetSelectableInteractable(true, false, m_lPreSelectedCardViews.Count, iMaxPickValue);
                    StartCoroutine(PickOneView.DoPreSelectCardPickOne(oCardView));
                }
            }
            else
            {
                this.m_lPreSelectedCardViews.Remove(oCardView);
                bool bHasValidTargets = true;
                // After a removal, the button stays enabled only while the count still meets
                // iMinPickValue.
                if (this.m_lPreSelectedCardViews.Count < iMinPickValue)
                {
                    bHasValidTargets = false;
                }
                this.PickOneView.SetSelectableInteractable(bHasValidTargets, false, m_lPreSelectedCardViews.Count, iMaxPickValue);
                StartCoroutine(PickOneView.DoUnPreSelectCardPickOne(oCardView));
            }
        }

        private void OnHoldCardPick(object pCardViewObject)
        {
            UGUICardView oCardView = (UGUICardView)pCardViewObject;

            CardFullscreenParameters oFullscreenCardParams = new CardFullscreenParameters
            {
                CardIDs = new List<string>()
            };

            oFullscreenCardParams.CardIDs.Add(oCardView.Card.StaticID);
            oFullscreenCardParams.ShowCardXp = false;
            oFullscreenCardParams.ShowCount = false;

            // The parameter object is set before the event is triggered, so it is in place when
            // ShowCardFullscreen fires.
            ApplicationContextProxy.ApplicationEventDispatcher.ParameterObject = oFullscreenCardParams;
            ApplicationContextProxy.ApplicationEventDispatcher.TriggerEvent("ShowCardFullscreen");
        }

        /// <summary>
        /// Commits the pending pick in the order creature, then player, then cards; only the first
        /// one present is used.
        /// </summary>
        private void OnConfirmPreSelection(ref SelectionRequest pRequest)
        {
            if (_preSelectedCreature != null)
            {
                this.OnSelectCreature(_preSelectedCreature);

                // The creature is added to pRequest only when pRequest has its own Creatures list,
                // not the same instance as _selectionRequest's.
                if (pRequest != null && pRequest.Creatures != _selectionRequest.Creatures)
                {
                    pRequest.Creatures.Add(_preSelectedCreature);
                }
            }

            else if (_preSelectedPlayer != null)
            {
                this.OnSelectPlayer(_preSelectedPlayer);
            }

            else if (this.m_lPreSelectedCardViews != null)
            {
                // Cards are committed only while _selectionRequest exists. They go into
                // _selectionRequest and, when its list is a separate instance, into pRequest too.
                if (_selectionRequest != null)
                {
                    List<Card> lCards = new List<Card>();
                    foreach (UGUICardView oCardView in this.m_lPreSelectedCardViews)
                    {
                        lCards.Add(oCardView.Card);
                    }
                    this._selectionRequest.Cards.AddRange(lCards);

                    if (pRequest != null && pRequest.Cards != _selectionRequest.Cards)
                    {
                        pRequest.Cards.AddRange(lCards);
                    }
                }
            }
            // Pending state is cleared even when nothing was committed.
            _preSelectedCreature = null;
            _preSelectedPlayer = null;
            m_lPreSelectedCardViews = null;
            if (!ApplicationContextProxy.Encounter.IsTutorial)
            {
                Controller.GameController.Instance.LoopPreventionSystem.StartCountdown("LoopPreventionLock");
            }
        }

        public override void OnCancelSelect()
        {
            base.OnCancelSelect();

            _preSelectedCreature = null;
            _preSelectedPlayer = null;
            m_lPreSelectedCardViews = null;

            // Any fullscreen card preview is dismissed as well.
            FullscreenController.Instance.OnDismissFullscreen();
            if (!ApplicationContextProxy.Encounter.IsTutorial)
            {
                Controller.GameController.Instance.LoopPreventionSystem.StartCountdown("LoopPreventionLock");
            }
        }

        #endregion

        #region Confirmation Popup
        private void OnConfirmationPopupCancel()
        {
            // The request is marked canceled only when one is active. This ends the wait loop in
            // DoShowConfirmationPopup.
            if (_confirmationPopupRequest != null)
            {
                _confirmationPopupRequest.Canceled = true;
                this.OnCancelSelect();
            }
            if (!ApplicationContextProxy.Encounter.IsTutorial)
            {
                Controller.GameController.Instance.LoopPreventionSystem.StartCountdown("LoopPreventionLock");
            }
        }

        private void OnConfirmationPopupApproval()
        {
            if (_confirmationPopupRequest != null)
            {
                // Setting ConfirmedCasting ends the wait loop in DoShowConfirmationPopup.
                _confirmationPopupRequest.ConfirmedCasting = true;
            }
            if (!ApplicationContextProxy.Encounter.IsTutorial)
            {
                Controller.GameController.Instance.LoopPreventionSystem.StartCountdown("LoopPreventionLock");
            }
        }
        #endregion

        #region Blocking
        //bloc pendant l animation
        private IEnumerator DoSendToBack(List<UGUIControlView> controls)
        {
            for (int index = 0; index < controls.Count; index++)
            {
                AddBlocking(controls[index].DoSendToBack());
            }

            yield return StartCoroutine(Wait());
        }

        private IEnumerator DoBringToFront(List<UGUIControlView> controls)
        {
            for (int index = 0; index < controls.Count; index++)
            {
                AddBlocking(controls[index].DoBringToFront());
            }

            yield return StartCoroutine(Wait());
        }
        #endregion

        public override IEnumerator DoShowConfirmationPopup(SelectionRequest request, string title, string description, string planeswalkerAbilityTitle, Card sourceCard, PlayerController controller, ActionData actionData)
        {
            if (!ApplicationContextProxy.Encounter.IsTutorial && Controller.GameController.Instance.LoopPreventionSystem.IsCountdownRunning())
            {
                Controller.GameController.Instance.LoopPreventionSystem.StopCountdown("LoopPreventionLock");
            }
            
            // The request is stored so the popup button callbacks can mark it.
            this._confirmationPopupRequest = request;
            this.Show();

            if (actionData != null)
            {
                // For SelectOption, ContextData[0] holds the description key, and ContextData[1]
                // and [2] define the two custom buttons, so three entries are read.
                if (actionData.ActionType == ActionType.SelectOption)
                {
                    description = Lorrorio.Localization.Localization.GetString(actionData.ContextData[0].ContextString);
                    ActionDataContextData firstButton = actionData.ContextData[1];
                    ActionDataContextData secondButton = actionData.ContextData[2];

                    View.SetCustomButtonsVisible(true);

                    // Colors are applied only when both buttons define one.
                    if (firstButton.Color != null && secondButton.Color != null)
                    {
                        View.SetButtonsColors(firstButton.Color.ToColor(), secondButton.Color.ToColor());
                    }

                    this.View.SetButtonsTexts(Lorrorio.Localization.Localization.GetString(firstButton.ContextString), Lorrorio.Localization.Localization.GetString(secondButton.ContextString));

                }
            }

            this.View.SetContentCenter(true);
            this.View.SetTitle(title);
            this.View.SetDescription(description);

            if (sourceCard != null)
            {
                this.View.SetCard(sourceCard);
            }
            else
            {
                View.SetPlaneswalkerAbilityView(controller.Player.Planeswalker, planeswalkerAbilityTitle);
            }

            yield return StartCoroutine(View.DoShow());

            // The buttons are wired only after the show animation completes.
            this.View.SetCancelButtonEnabled(true, this.OnConfirmationPopupCancel);
            this.View.SetSelectButton(this.OnConfirmationPopupApproval);
            this.View.SetSelectableInteractable(true, true);

            // The flag is reset before waiting, so a true value left on the request cannot skip
            // the prompt.
            request.ConfirmedCasting = false;

            while (!request.ConfirmedCasting && !request.Canceled)
            {
                yield return null;
            }

            yield return StartCoroutine(View.DoHide());
            yield return StartCoroutine(Wait());

            // Only a cancel sets the status here. An approval leaves Status unchanged and is
            // reported through ConfirmedCasting.
            if (request.Canceled)
            {
                request.Status = SelectionStatus.Canceled;
            }

            // The custom buttons are hidden again after each popup.
            this.View.SetCustomButtonsVisible(false);
            if (!ApplicationContextProxy.Encounter.IsTutorial)
            {
                Controller.GameController.Instance.LoopPreventionSystem.StartCountdown("LoopPreventionLock");
            }
        }
    }
}
