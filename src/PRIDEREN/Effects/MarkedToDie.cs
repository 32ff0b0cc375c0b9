/*
 * Evergreen marker that disposes of its card when removed. OnRemove first waits for the base
 * removal to finish, then acts only if the card is on the battlefield. A creature that is not
 * destroyed takes damage equal to its current toughness, with the card as source and its
 * controller as the dealer. Otherwise a Support card is moved to the bottom of its controller's
 * graveyard.
 */
using Lorrorio.Core;
using PRIDEREN.Data;
using PRIDEREN.Model;
using System.Collections;
using UnityEngine;

namespace PRIDEREN.Effects
{
    public class MarkedToDie : EvergreenBase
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
                    // Damage equals current toughness at this moment, e.g. a creature at toughness
                    // 3 receives a 3-damage instance from the pool.
                    DamageInstance pDamage = DamageInstance.CreateFromPool(pCreature.CurrentToughness);
                    pTask = CoreTask.Wrap(pCreature.DoTakeDamage(pDamage, rCard.Controller, rCard, true, true, false));
                    // The task is started on CoroutineHelper only when Prime returns true;
                    // otherwise nothing further runs.
                    if (pTask.Prime())
                    {
                        yield return CoroutineHelper.Instance.StartCoroutine(pTask);
                    }
                }
                else if (pSupport != null)
                {
                    pTask = CoreTask.Wrap(rCard.Controller.CardController.DoMoveCardToGraveyard(rCard, StackPosition.Last, true, true));
                    if (pTask.Prime())
                    {
                        yield return CoroutineHelper.Instance.StartCoroutine(pTask);
                    }
                }
            }
        }

        private void Awake()
        {
            SetEvergreenType(EvergreenType.MarkedToDie);
        }
    }
}
