/*
 * Reinforced is the effect placed on a master card that another card has reinforced.
 * OnAddReinforce folds the reinforcing card into the master: colors, mana, creature state, effects
 * and permanent extra subtypes. OnRemove later moves the source card off the backboard to exile or
 * graveyard, following where the master card now lies. It then snapshots this effect into a
 * ReinforcedTracker on the same object so the reinforcement can be rebuilt.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.View;
using Lorrorio.Core;

namespace PRIDEREN.Effects
{
    public class Reinforced : EffectBase
    {
        /// <summary>
        /// Defaults to 1; the tracker copies it into each snapshot and GetReinforcements sums it.
        /// </summary>
        private int _reinforceCount = 1;

        public int ReinforceCount
        {
            get { return _reinforceCount; }
            set { _reinforceCount = value; }
        }

        /// <summary>
        /// Finishes on its first MoveNext, since the only yield is the final yield break.
        /// </summary>
        public IEnumerator OnAddReinforce(Card master, Card card)
        {
            // export colors
            if (master.GetComponent<Converge>() != null)
                master.GetComponent<Converge>().CopyColors(card.GetComponent<Converge>());

            // merge mana
            if (!card.IsToken)
                master.Mana.CloneManaData(card.Mana.Accumulated, true);

            // merge box info
            if (card.IsCreature)
            {
                Creature masterCreature = master.GetComponent<Creature>();
                Creature cardCreature = card.GetComponent<Creature>();

                // State flows from master to card here: the incoming creature takes on the
                // master's age, tapped state and this-turn flags.
                cardCreature.Age = masterCreature.Age;
                cardCreature.IsReclaimed = masterCreature.IsReclaimed;
                cardCreature.SummonedThisTurn = masterCreature.SummonedThisTurn;
                cardCreature.DestroyedThisTurn = masterCreature.DestroyedThisTurn;
                cardCreature.Tapped = masterCreature.Tapped;
            }

            if (master.Mana.HasStoredMana)
            {
                ManaData accumulated = master.Mana.Accumulated;
                ManaData cost = master.Mana.Cost;

                // The card's accumulated stored mana seeds the ref argument, and the result is
                // written only to the master's accumulated data.
                int emptyValue = card.Mana.Accumulated.StoredMana;
                accumulated.StoredMana = Mana.AddManaValue(accumulated.StoredMana, cost.StoredMana, ref emptyValue);
            }

            if (master.GetComponent<EffectController>() != null)
                master.GetComponent<EffectController>().CopyEffects(card.GetComponent<EffectController>(), false);

            //merge info with static reinforcements
            master.CopyPermanentExtraSubtypes(card);
            // Other reinforcements on the master whose source card shares this card's title, but
            // is not this card itself, receive the same extra subtypes.
            Reinforced[] reinforceds= master.GetComponents<Reinforced>();
            for (int i = 0; i < reinforceds.Length; i++)
            {
                Card pReinforcer = reinforceds[i].SourceCard;
                if (pReinforcer != null
                    && pReinforcer != card
                    && pReinforcer.Data.Title == card.Data.Title)
                {
                    pReinforcer.CopyPermanentExtraSubtypes(card);
                }
            }

            yield break;
        }

        public override IEnumerator OnRemove()
        {
            // Acts only while the source card is still on its controller's backboard; otherwise no
            // card is moved.
            if (SourceCard != null
                && SourceCard.Controller.Player.Backboard.Contains(SourceCard))
            {
                if (GetComponent<Card>().Location == LocationType.Exile)
                {
                    CoreTask task = CoreTask.Wrap(SourceController.CardController.DoMoveCardToExile(SourceCard, null, false, false));
                    if (task.Prime())
                        yield return SingletonBehaviour<CoroutineHelper>.Instance.StartCoroutine(task);
                }
                else
                {
                    CoreTask task = CoreTask.Wrap(SourceController.CardController.DoMoveCardToGraveyard(SourceCard, StackPosition.Last, true, false));
                    if (task.Prime())
                        yield return SingletonBehaviour<CoroutineHelper>.Instance.StartCoroutine(task);
                }
            }

            // Unity's overloaded null check: the component may have been destroyed during the move
            // above, and then nothing is recorded.
            if (this != null)
            {
                ReinforcedTracker pRein = GetComponent<ReinforcedTracker>();
                if (pRein == null)
                    pRein= gameObject.AddComponent<ReinforcedTracker>();
                // This snapshot is what ReenableReinforcements reapplies later; a repeat from the
                // same source action replaces only the stored count.
                pRein.AddReinforcement(this);


                if (GetComponent<Creature>() != null)
                {
                    GetComponent<Creature>().LostReinforcement = true;
                }
            }

            yield break;
        }
    }
}
