/*
 * Transforms targeted players' planeswalkers, then each targeted card, after folding targeted
 * creatures and supports into the card list. Cards with a Meld effect first play precast, cast and
 * reinforce animations, mark both faces as melded and point the event's trigger and context cards
 * to the meld source. After DoTransformCard, an EvergreenTransform result replaces the card in the
 * target list and the event, keeping a tapped state during combat. All steps run one after
 * another.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Lorrorio.Core;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Effects;
using PRIDEREN.Model;
using PRIDEREN.Abilities;
using PRIDEREN.Service;
using UnityEngine;

namespace PRIDEREN.Actions
{
	[ActionResolver( ActionType.Transform )]
	public class TransformAction: ActionBase
	{
		public TransformAction(): base()
		{
		}
        public override IEnumerator DoResolve(AbilityEventData abilityEventData, ActionData actionData, TargetGroup targetGroup, ActionContext context)
        {
			// Without CardVisualAidSettings registered, nothing resolves at all, including the
			// planeswalker transforms.
			var pCardVisualAid = ApplicationContextProxy.ServiceLocator.Get<CardVisualAidSettings>();
			if ( pCardVisualAid == null )
				yield break;

			for (int i = 0; i < targetGroup.Players.Count; i++)
            {
                if (targetGroup.Players[i] != null)
                {
					var task = CoreTask.Wrap(targetGroup.Players[i].DoTransformPlaneswalker());
					if (task.Prime())
						yield return CoroutineHelper.Instance.StartCoroutine(task);
                }
            }
			
            // Creatures and supports are merged into Cards without duplicates, so a card targeted
            // more than one way is transformed once.
            for (int i = 0; i < targetGroup.Creatures.Count; ++i)
            {
                if (targetGroup.Creatures[i] != null && !targetGroup.Cards.Contains(targetGroup.Creatures[i].Card))
                    targetGroup.Cards.Add(targetGroup.Creatures[i].Card);
            }

            for (int i = 0; i < targetGroup.Supports.Count; ++i)
            {
                if (targetGroup.Supports[i] != null && !targetGroup.Cards.Contains(targetGroup.Supports[i].Card))
                    targetGroup.Cards.Add(targetGroup.Supports[i].Card);
            }

            for (int i = 0; i < targetGroup.Cards.Count; i++)
            {
				Card pCard = targetGroup.Cards[i];
                // Sideboard cards and destroyed creatures are skipped; non-creature cards pass the
                // second check without a Creature lookup.
                if (targetGroup.Cards[i] != null && targetGroup.Cards[i].Location != LocationType.Sideboard )
				{
					if( !targetGroup.Cards[i].IsCreature || !targetGroup.Cards[i].GetComponent<Creature>().IsDestroyed )
					{
						var meldEffect = pCard.GetComponent<Effects.Meld>();
						if( meldEffect != null )
						{
							var taskPrecast = CoreTask.Wrap(targetGroup.Cards[i].Controller.CardController.CardHandView.DoAnimatePreCast(abilityEventData.TriggerCard, pCardVisualAid));
							if (taskPrecast.Prime())
								yield return CoroutineHelper.Instance.StartCoroutine(taskPrecast);
	                        
							taskPrecast = CoreTask.Wrap(targetGroup.Cards[i].Controller.CardController.CardHandView.DoCastSpell(abilityEventData.TriggerCard));
							if (taskPrecast.Prime())
								yield return CoroutineHelper.Instance.StartCoroutine(taskPrecast);

							yield return CoroutineHelper.Instance.StartCoroutine(VFXFactory.Instance.DoReinforceVFX( pCard ));
							
							var transformedCard =  meldEffect.SourceCard;

							// From here on the event refers to the meld source instead of the card
							// being melded.
							if(pCard == abilityEventData.TriggerCard)
							{
								abilityEventData.TriggerCard = transformedCard;
							}
							if(pCard == abilityEventData.ContextCard)
							{
								abilityEventData.ContextCard = transformedCard;
							}
									
							transformedCard.GetComponent<Effects.Meld>().IsMelded = true;
							//save for other faces
							meldEffect.IsMelded = true;                       
							
							// If the meld tutorial runs, the loop-prevention countdown is stopped
							// outside tutorials so tutorial time does not count against it, and
							// started again afterwards.
							var tutoTask = CoreTask.Wrap(GameController.Instance.TutorialController.OnMeldContextualTutorial());
							if (tutoTask.IsValid() && tutoTask.Prime())
							{
								if (!ApplicationContextProxy.Encounter.IsTutorial && GameController.Instance.LoopPreventionSystem.IsCountdownRunning())
								{
									GameController.LoopPreventionSystem.StopCountdown("LoopPreventionLock");
								}

								yield return CoroutineHelper.Instance.StartCoroutine(tutoTask);

								if (!ApplicationContextProxy.Encounter.IsTutorial)
								{
									GameController.LoopPreventionSystem.StartCountdown("LoopPreventionLock");
								}
							}
						}

						var task = CoreTask.Wrap(targetGroup.Cards[i].Controller.CardController.DoTransformCard(pCard, true));
						if (task.Prime())
							yield return CoroutineHelper.Instance.StartCoroutine(task);

						// After DoTransformCard, the EvergreenTransform's SourceCard is the card
						// that replaces pCard.
						var transformEffect = pCard.GetComponent<EvergreenTransform>();
						if( transformEffect != null )
						{
							var card = transformEffect.SourceCard;
							// During combat, a tapped original makes the new card tapped too.
							if(pCard.Owner.Player.Phase == Model.Phase.Combat)
							{
								var cardBaseCreature = pCard.GetComponent<Creature>();
								if (cardBaseCreature != null && cardBaseCreature.Tapped)
								{
									var cardCreature = card.GetComponent<Creature>();
									if (cardCreature != null)
									{
										cardCreature.Tap();
									}
								}
							}
							
							// Swapping the card into the event and target list lets later steps
							// keep working with the transformed card.
							if (targetGroup.Cards[i] == abilityEventData.TriggerCard)
							{
								abilityEventData.TriggerCard = card;
							}
							if (targetGroup.Cards[i] == abilityEventData.ContextCard)
							{
								abilityEventData.ContextCard = card;
							}
							//keep creature link
							targetGroup.Cards[i] = card;                       
						}
					}
				}
            }
        }
    }
}
