/*
 * Evergreen effect that remembers which player controlled a creature before it was charmed. When
 * the effect is removed, it looks for a matching creature on that player's battlefield. On a
 * match, the charmed card is folded into that creature as extra reinforcement. With no match,
 * control of the charmed creature goes back to the previous controller.
 */
using System.Collections;
using System.Collections.Generic;
using PRIDEREN.Actions;
using PRIDEREN.Abilities;
using Lorrorio.Core;
using PRIDEREN.Data;
using PRIDEREN.Utilities;
using PRIDEREN.Model;
using PRIDEREN.View;
using PRIDEREN.Events;
using UnityEngine;
using PRIDEREN.Controller;

namespace PRIDEREN.Effects
{
	public class Charmed : EvergreenBase {
		/// <summary>
		/// OnRemove reads this without a null check, so it must be set before removal runs on a
		/// creature that is still in play.
		/// </summary>
		private PlayerController _previousController;
		
		public PlayerController PreviousController
		{
			get
			{
				return _previousController;
			}
			set
			{
				_previousController = value;
			}
		}

		/// <summary>
		/// The base removal runs first, so IsBeingRemoved is already true before this method
		/// searches for a match or hands control back.
		/// </summary>
		public override IEnumerator OnRemove()
		{
			yield return StartCoroutine(base.OnRemove());

			Creature pCreature = GetComponent<Creature>();

			// A creature in the Swap location, or one already destroyed, gets neither a merge nor
			// a return of control.
			if (pCreature.Card.Location != LocationType.Swap && !pCreature.IsDestroyed)
			{
				List<Creature> playerBattlefieldCreatures = _previousController.BattlefieldController.Battlefield.GetCreatures();

				for (int i = 0; i < playerBattlefieldCreatures.Count; i++)
				{
					Creature tCreature = playerBattlefieldCreatures[i];

					// A match has the same StaticID and is not itself charmed. Only the first
					// match is used, because this branch ends with yield break.
					if (tCreature.Card.StaticID.Equals(pCreature.Card.StaticID) && !tCreature.HasCharmed)
					{
						PlayerController currentPlayerController = pCreature.Card.Controller;
                        EffectController reinforceEffectController = tCreature.GetComponent<EffectController>();
                        Reinforced reinforced = tCreature.GetComponent<Reinforced>();
                        // An existing Reinforced effect is reused. Otherwise the effect controller
                        // adds a permanent one that starts with a count of 0.
                        if (reinforced == null)
                        {
                            reinforced = reinforceEffectController.GetOrAddEffect<Reinforced>(tCreature.Card.Owner, tCreature.Card, tCreature.Card, DurationType.Permanent, 0, false);
                        }
                        // The charmed creature adds itself plus its own reinforcements. For
                        // example, with 2 reinforcements the target's count grows by 2 + 1 = 3.
                        reinforced.ReinforceCount += GameUtility.GetNumberOfReinforcements(pCreature) + 1;
						// The charmed card is placed last on the Backboard of the matching
						// creature's owner.
						tCreature.Card.Owner.Player.Backboard.AddCard(pCreature.Card, StackPosition.Last);
						// Both controllers' views are refreshed, because the card has left the
						// current controller and the previous side has changed.
						_previousController.UpdateView(false);
						currentPlayerController.UpdateView(false);
                        
                        // static abilities
                        CoreTask staticTask = CoreTask.Wrap(GameController.Instance.DoStaticAbilities());
						// Static abilities are re-evaluated before reinforcement triggers fire.
						// Each wrapped task is only started and awaited when Prime returns true.
						if (staticTask.Prime())
							yield return CoroutineHelper.Instance.StartCoroutine(staticTask);
                        
                        AbilityEventData triggerEvent = new AbilityEventData();
                        triggerEvent.TriggerController = tCreature.Card.Owner;
                        triggerEvent.TriggerCard = tCreature.Card;
                        triggerEvent.SourceCard = tCreature.Card;
                        triggerEvent.SourceController = tCreature.Card.Owner;
                        
                        // Runs the AdditionalReinforcedActionTrigger effects of the matching
                        // creature's owner, with that creature as the card.
                        staticTask = CoreTask.Wrap(tCreature.Card.Owner.CardController.ProcessAdditionalTriggers<AdditionalReinforcedActionTrigger>(tCreature.Card, tCreature.Card.Owner));
						if (staticTask.Prime())
							yield return CoroutineHelper.Instance.StartCoroutine(staticTask);

						// The previous controller's creatures are reordered last, after the merge
						// and its triggers.
						staticTask = CoreTask.Wrap(_previousController.BattlefieldController.DoReorderCreatures());

						if (staticTask.Prime())
						{
							yield return StartCoroutine(staticTask);
						}
						yield break;
                    }
				}

                // not returned? give control back
                CoreTask task = CoreTask.Wrap(GainControlAction.DoGainControl(_previousController, pCreature, true, true));

                // Reached only when no creature matched: GainControlAction gives the charmed
                // creature back to the previous controller.
                if (task.Prime())
                {
                    yield return StartCoroutine(task);
                }

                // The returned creature's new battlefield is reordered once the change of control
                // has finished.
                task = CoreTask.Wrap(_previousController.BattlefieldController.DoReorderCreatures());

                if (task.Prime())
                {
                    yield return StartCoroutine(task);
                }
            }
		}

		private void Awake() {
			SetEvergreenType(EvergreenType.Charmed);
        }
	}
}
