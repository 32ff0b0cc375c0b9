/*
 * Evergreen marker that tries to send its card back to the hand when removed. After the base
 * removal finishes, and only while the card is on the battlefield, the card goes to its owner's
 * hand if that hand holds 5 or fewer cards. If the hand is fuller, a live creature instead takes
 * damage equal to its current toughness, and a Support card goes to the bottom of its controller's
 * graveyard. Each step runs only when its task primes.
 */
using Lorrorio.Core;
using PRIDEREN.Data;
using PRIDEREN.Model;
using System.Collections;
using UnityEngine;

namespace PRIDEREN.Effects
{
    public class MarkedToReturn : EvergreenBase
    {
        public override IEnumerator OnRemove()
        {
            yield return StartCoroutine(base.OnRemove());

            Card rCard = GetComponent<Card>();
            if (rCard != null && rCard.Location == LocationType.Battlefield)
            {
                Creature pCreature = GetComponent<Creature>();
                Support pSupport = GetComponent<Support>();

                CoreTask pTask;
                if (pCreature != null && !pCreature.IsDestroyed)
                {
                    // The hand count is read before the move, e.g. 5 cards returns the card
                    // (making 6), while 6 or more cards sends it down the damage path.
                    if (rCard.Owner.CardController.Player.Hand.Count <= 5)
                    {
                        // The move goes through the owner's card controller, while the damage and
                        // graveyard paths below use the controller.
                        pTask = CoreTask.Wrap(rCard.Owner.CardController.DoMoveCardToHand(rCard, false, false));
                        if (pTask.Prime())
                        {
                            yield return CoroutineHelper.Instance.StartCoroutine(pTask);
                        }
                    }
                    else
                    {
                        // Same fallback as MarkedToDie: lethal damage equal to current toughness,
                        // sourced from the card itself.
                        DamageInstance pDamage = DamageInstance.CreateFromPool(pCreature.CurrentToughness);
                        pTask = CoreTask.Wrap(pCreature.DoTakeDamage(pDamage, rCard.Controller, rCard, true, true, false));
                        if (pTask.Prime())
                        {
                            yield return CoroutineHelper.Instance.StartCoroutine(pTask);
                        }
                    }
                }
                else if (pSupport != null)
                {
                    // Same hand limit as the creature branch. It is reached for any Support card
                    // whose creature check failed, including a destroyed creature that also has
                    // Support.
                    if (rCard.Owner.CardController.Player.Hand.Count <= 5)
                    {
                        pTask = CoreTask.Wrap(rCard.Owner.CardController.DoMoveCardToHand(rCard, false, false));
                        if (pTask.Prime())
                        {
                            yield return CoroutineHelper.Instance.StartCoroutine(pTask);
                        }
                    }
                    else
                    {
                        // Fallback when the owner's hand holds more than 5 cards: the Support card
                        // goes to the bottom of its controller's graveyard.
                        pTask = CoreTask.Wrap(rCard.Controller.CardController.DoMoveCardToGraveyard(rCard, StackPosition.Last, true, true));
                        if (pTask.Prime())
                        {
                            yield return CoroutineHelper.Instance.StartCoroutine(pTask);
                        }
                    }
                }
            }
        }

        private void Awake()
        {
            SetEvergreenType(EvergreenType.MarkedToReturn);
        }
    }
}
