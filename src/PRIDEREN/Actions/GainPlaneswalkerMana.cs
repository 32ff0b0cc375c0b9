/*
 * Changes each target player's planeswalker ability pool by an amount found the same three ways as
 * other actions: VariableCountData, then VariableCount, then Count. A positive amount is added
 * only when the pool has room, and each addition is logged, refreshed and, when the controller is
 * animated, shown as a trail. An amount of zero or less goes through RemoveMana. Players are
 * handled in list order, and each animation is awaited before the next player.
 */
using System.Collections;
using UnityEngine;
using Lorrorio.Core;
using PRIDEREN.Model;
using PRIDEREN.Data;
using PRIDEREN.Controller;
using PRIDEREN.Abilities;
using PRIDEREN.Conditions;
using PRIDEREN.Effects;
using PRIDEREN.Utilities;

namespace PRIDEREN.Actions
{
	[ActionResolver(ActionType.GainPlaneswalkerMana)]
	public class GainPlaneswalkerMana : ActionBase
	{
		public override IEnumerator DoResolve (AbilityEventData pAbilityEventData, ActionData pActionData, TargetGroup pTargetGroup, ActionContext pActionContext)
		{
			int manaCount = 0;
			if (pActionData.VariableCountData != null && pActionData.VariableCountData.VariableCountType != VariableCountType.NA)
			{
				manaCount = VariableCountUtilities.Count(pActionData.VariableCountData, 
				                                         pAbilityEventData);
			}
			else if (pActionData.VariableCount != VariableCountType.NA)
			{
				manaCount = VariableCountUtilities.Count(pActionData.VariableCount, 
				                                         pAbilityEventData.SourceController, 
				                                         pAbilityEventData.SourceCard, 
				                                         pActionData.VariableCountMultiplier, 
				                                         pActionData.MultiplierType, 
				                                         pActionData.ClampVariableData, 
				                                         pAbilityEventData.MatchResult,
				                                         pAbilityEventData.ValidMatches);
			}
			else
				manaCount = pActionData.Count;

			// With no target group or no player list nothing changes, but the coroutine still
			// yields once at the end.
			if (pTargetGroup != null && pTargetGroup.Players != null)
			{
				for (int i = 0; i < pTargetGroup.Players.Count; ++i)
				{
					PlayerController pPlayerController = pTargetGroup.Players[i];
					PlaneswalkerAbilityController pPlaneswalkerAbilityController = pPlayerController.PlaneswalkerAbilityController;
					int iAccumulatedLoyalty = pPlaneswalkerAbilityController.PlaneswalkerAbilityPool.Accumulated;
					int iMaxLoyalty = pPlaneswalkerAbilityController.PlaneswalkerAbilityPool.Max;
					
					if (manaCount > 0)
					{
						// This is the room left in the pool, limited to the amount. With Max 10,
						// Accumulated 8 and manaCount 5 it gives 2. A full pool gives 0, so
						// nothing is added, logged or animated.
						int iLoyaltyToAdd = Mathf.Min(iMaxLoyalty - iAccumulatedLoyalty, manaCount);
						if (iLoyaltyToAdd > 0)
						{
							// The full manaCount is passed here. iLoyaltyToAdd only decides
							// whether to go ahead and how much the animation shows.
							pPlaneswalkerAbilityController.PlaneswalkerAbilityPool.AddMana(manaCount);
							pPlaneswalkerAbilityController.UpdateView(true);
							
							// The log records manaCount, not the capped value.
							CombatLog.Instance.LogManaPlaneswalkerManaGain(pPlayerController.Player, manaCount);
							
							if (manaCount > 0 && pPlaneswalkerAbilityController.Animated && pPlaneswalkerAbilityController.PlaneswalkerAbilityView != null)
							{
								// The trail direction is -1 for the player at index 0 and 1 for
								// the other.
								int iDirection = pPlayerController.GameController.GetIndexForPlayer(pPlayerController.Player) == 0 ? -1 : 1;
								CoreTask pTask = null;
								// The trail starts from the source card if there is one, else from
								// the source controller. With neither, no animation runs.
								if (pAbilityEventData.SourceCard != null)
								{
									pTask = CoreTask.Wrap(pPlaneswalkerAbilityController.PlaneswalkerAbilityView.DoDistributeMana(iLoyaltyToAdd, pAbilityEventData.SourceCard, iDirection));
								}
								else if (pAbilityEventData.SourceController != null)
								{
									pTask = CoreTask.Wrap(pPlaneswalkerAbilityController.PlaneswalkerAbilityView.DoDistributeMana(iLoyaltyToAdd, pAbilityEventData.SourceController, iDirection));
								}
								
								if (pTask != null && pTask.IsValid())
								{
									if (pTask.Prime())
									{
										yield return CoroutineHelper.Instance.StartCoroutine(pTask);
									}
								}
							}
						}
					}
					else
					{
						// Zero reaches this branch as RemoveMana(0). A negative amount is flipped,
						// so -3 removes 3.
						pPlaneswalkerAbilityController.PlaneswalkerAbilityPool.RemoveMana(-manaCount);
						pPlaneswalkerAbilityController.UpdateView(true);
					}
				}
			}
			// The coroutine always yields one final frame.
			yield return null;
		}
	}
}
