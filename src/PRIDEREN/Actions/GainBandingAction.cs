/*
 * Gives target creatures banding with the listed subtypes, then immediately pulls in the matching
 * cards. Creatures come from the target group's creatures plus the Creature component of any
 * targeted card that is a creature. When the action lists no subtypes, nothing happens. For each
 * creature a BandingEffect is fetched or added and every subtype is registered on it, a stat trail
 * plays, and then the cards found by GetSlaveBandingCard are exiled from the owner's side and used
 * to reinforce the creature, in that order, before its view refreshes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PRIDEREN.Controller;
using PRIDEREN.Model;
using PRIDEREN.Effects;
using PRIDEREN.View;
using PRIDEREN.Data;
using PRIDEREN.Abilities;
using PRIDEREN.Utilities;
using Lorrorio.Core;

namespace PRIDEREN.Actions
{
    [ActionResolver(ActionType.GainBanding)]
    public class GainBandingAction : ActionBase
    {
        public GainBandingAction()
        {
        }
        
        public override IEnumerator DoResolve(AbilityEventData pAbilityEventData, ActionData pActionData, TargetGroup pTargetGroup, ActionContext pActionContext)
        {
            List < CardSubType > lSubtypes = pActionData.SubTypeTargets;
            // Copied so that adding creatures taken from cards never alters the target group's own
            // list.
            List<Creature> lCreatures = new List<Creature>(pTargetGroup.Creatures);
            foreach (Card pCard in pTargetGroup.Cards)
            {
                if (pCard.IsCreature)
                {
                    lCreatures.Add(pCard.GetComponent<Creature>());
                }
            }
            if (lSubtypes != null && lSubtypes.Count > 0)
            {
                foreach (Creature pCreature in lCreatures)
                {
                    // Skips null entries, including cards whose GetComponent<Creature> returned
                    // null.
                    if (pCreature == null) continue;
                    
                    var effectController = pCreature.Card.GetComponent<EffectController>();
                    var effect = effectController.GetOrAddEffect<BandingEffect>(pAbilityEventData.SourceController, pAbilityEventData.SourceCard, pActionData,
                                                                                 pActionData.DurationType, pActionData.NumTurnsDuration, pAbilityEventData.StaticTriggger);

                    foreach (CardSubType eSubtype in lSubtypes)
                    {                                                                     
                        effect.AddBanding(eSubtype);
                    }
                    yield return VFXFactory.StartCoroutine(VFXFactory.CreateModifyStatTrail(GetTrailOrigin(pAbilityEventData),
                                                                                 VFXFactory.GetCardPosition(pCreature.Card),
                                                                                 true, 
                                                                                 false,
                                                                                 -1));

                    // Starts as null and is filled by reference inside GetSlaveBandingCard.
                    List<CardController.BandingTarget> lBandingTargets = null;

                    CardController.GetSlaveBandingCard(pCreature.Card, ref lBandingTargets);

                    // Each step is awaited before the next, so exile completes before
                    // reinforcement starts, and one creature finishes before the next one begins.
                    yield return SingletonBehaviour<CoroutineHelper>.Instance.StartCoroutine(CardController.ExileBandingCards(pCreature.Card.Owner.CardController, lBandingTargets));

                    yield return SingletonBehaviour<CoroutineHelper>.Instance.StartCoroutine(CardController.ReinforceBandingCards(pCreature.Card, lBandingTargets));
                    pCreature.UpdateView(false);
                }
            }
            yield break;
        }
    }
}
