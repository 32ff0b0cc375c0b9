/*
 * Repairs the user's custom decks when the flow enters this state. Resolve checks every custom
 * deck of each planeswalker that the collection returns. Any deck that fails validation is
 * cleared, auto-filled from the whole collection and saved, and one popup then reports that decks
 * were rebuilt. CheckTransition sends the flow straight back to the parent state with "..", and
 * Exit only runs its ready and break steps. Each method is a coroutine of FlowExecutionStatus
 * values: SetReady first, SetWait to block on a sub-operation, and SetBreak to finish.
 */
using UnityEngine;
using System.Collections.Generic;
using Lorrorio.Unity.Flow;
using Lorrorio.Unity.PresentationManager;
using PRIDEREN.Service;
using Lorrorio.Core;
using PRIDEREN.Model;
using PRIDEREN.Controller;

public class MigrationState : PresentationStateImplementation
{
    [SerializeField]
    private PresentationHostComponent _genericBackendServiceRequestPresentation;

    [SerializeField]
    private PresentationHostComponent _genericPopupPresentation;

    public override IEnumerator<FlowExecutionStatus> Resolve () {
        var _status = new FlowExecutionStatus();

        yield return _status.SetReady();

        Collection allCollection = ApplicationContextProxy.UserProfile.Collection;
        List<Planeswalker> planeswalkers = ApplicationContextProxy.UserProfile.Collection.GetPlaneswalkers(false, false, false, true);
        bool deckInvalid = false;
        List<CollectionCard> collectionCards = allCollection.AllCards;
        foreach (var currentPlaneswalker in planeswalkers)
        {
            for (int i = 0; i < currentPlaneswalker.CustomDecks.Count; ++i)
            {
                var deck = currentPlaneswalker.CustomDecks[i];
                // The cards are looked up by static id from the deck's card list. This local list
                // is cleared and refilled below, so it becomes the content that is saved for the
                // deck.
                var cards = allCollection.GetCardsByStaticId(deck.Cards);
                if (!DeckManager.IsDeckValid(cards, currentPlaneswalker))
                {
                    yield return _status.SetWait(DeckManager.Instance.DoClearDeck(deck));

                    // Clearing the local list keeps it in step with the deck that was just
                    // cleared, so auto-fill starts from an empty card list.
                    cards.Clear();

                    yield return _status.SetWait(DeckManager.Instance.DoAutoFill(cards, collectionCards, deck, false));

                    // The save runs on the shared coroutine helper and is not waited on, so the
                    // loop moves on to the next deck while the save continues.
                    SingletonBehaviour<CoroutineHelper>.Instance.StartCoroutine(DeckManager.Instance.DoSaveDeck(cards, currentPlaneswalker, deck));

                    // One rebuilt deck is enough to set the flag, so the popup appears once
                    // however many decks were rebuilt.
                    deckInvalid = true;
                }
            }
        }

        if (deckInvalid)
        {
            var exitFeedback = RunSubPresentation.Create(_genericPopupPresentation)
                .AddParameter ("Layout", "ErrorRetry")
                .AddParameter("Title", Lorrorio.Localization.Localization.GetString ("Deck_Recreated_Title"))
                .AddParameter("Desc", Lorrorio.Localization.Localization.GetString ("Deck_Recreated_Text"))
                .AddParameter ("Button0", Lorrorio.Localization.Localization.GetString ("Deck_Recreated_Confirm"))
                .Run (new string[] {"GenericPopupState"});

            yield return _status.SetWait(exitFeedback);
        }

        yield return _status.SetBreak ();
    }

    public override IEnumerator<FlowExecutionStatus> CheckTransition () {
        var _status = new FlowExecutionStatus();
        yield return _status.SetReady ();

        var newTarget = new RelativeTarget();
        newTarget.SetPath(false, Presentation.StatesGuid, "..");

        yield return _status.SetReturn(newTarget);

        yield return _status.SetBreak ();
    }

    public override IEnumerator<FlowExecutionStatus> Exit () {
        var _status = new FlowExecutionStatus();
        yield return _status.SetReady ();

        yield return _status.SetBreak ();
    }
}
