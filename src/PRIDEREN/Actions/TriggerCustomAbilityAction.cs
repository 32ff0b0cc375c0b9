/*
 * For each targeted card, fires OnCustomAbility triggered abilities with that card and its owner
 * as the trigger and the action's CustomAbilityName attached. A new event data is built from the
 * incoming event for every card, and each card's abilities finish before the next card starts. A
 * null Cards list resolves immediately with no triggers.
 */
using System.Collections;
using System.Collections.Generic;
using Lorrorio.Core;
using PRIDEREN.Controller;
using PRIDEREN.Model;
using PRIDEREN.Data;
using PRIDEREN.Abilities;

namespace PRIDEREN.Actions
{
	[ActionResolver(ActionType.TriggerCustomAbility)]
	public class TriggerCustomAbilityAction : ActionBase
	{
		public TriggerCustomAbilityAction() : base()
		{
		}

		public override IEnumerator DoResolve(AbilityEventData pAbilityEventData, ActionData pActionData, TargetGroup pTargetGroup, ActionContext pActionContext)
		{
			AbilityEventData pTriggerAbility = null;
            if (pTargetGroup.Cards != null)
            {
                for (int i = 0; i < pTargetGroup.Cards.Count; ++i)
                {
                    Card pTriggerCard = pTargetGroup.Cards[i];
                    pTriggerAbility = CreateTriggerAbilityData(pAbilityEventData);
                    pTriggerAbility.TriggerCard = pTriggerCard;
                    pTriggerAbility.TriggerController = pTriggerCard.Owner;
					pTriggerAbility.CustomAbilityName = pActionData.CustomAbilityName;

                    CoreTask pCustomAbilityTask = CoreTask.Wrap(GameController.DoTriggeredAbilities(pTriggerAbility, TriggerType.OnCustomAbility, true));
                    // Only a valid task that primes is run; otherwise that card triggers nothing
                    // and the loop moves on.
                    if (pCustomAbilityTask.IsValid() && pCustomAbilityTask.Prime())
                        yield return CoroutineHelper.Instance.StartCoroutine(pCustomAbilityTask);
                }
            }
        }
    }
}
