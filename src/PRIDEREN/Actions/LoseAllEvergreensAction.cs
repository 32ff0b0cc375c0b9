/*
 * Removes evergreen abilities from each target creature. If the duration is anything but Active,
 * each evergreen with a matching lose effect type gets that lose effect added through the
 * creature's EffectController for the action's duration. With Active, effects of each such
 * evergreen type are removed directly, and each removal is awaited. Evergreens with no lose type
 * are skipped in both modes, and the sound plays once per creature.
 */
using System.Collections;
using Lorrorio.Core;
using PRIDEREN.Model;
using PRIDEREN.Data;
using PRIDEREN.Controller;
using PRIDEREN.Abilities;
using PRIDEREN.Effects;
using PRIDEREN.Utilities;

namespace PRIDEREN.Actions
{
	[ActionResolver(ActionType.LoseAllEvergreens)]
	public class LoseAllEvergreensAction : ActionBase
	{
		public override IEnumerator DoResolve (AbilityEventData pAbilityEventData, ActionData pActionData, TargetGroup pTargetGroup, ActionContext pContext)
		{
			for (int i = 0; i < pTargetGroup.Creatures.Count; ++i)
			{
				// The sound plays for every target creature, even one with no evergreens.
				SingletonBehaviour<GameSFXFactory>.Instance.PlayAddLoseEvergreen();
				
				Creature pCreature = pTargetGroup.Creatures[i];
				EffectController pEffectController = pCreature.GetComponent <EffectController>();
				// The evergreen components are read once, before any effect is added or removed
				// for this creature.
				IEvergreenBase[] lEvergreens = pCreature.GetComponents <IEvergreenBase>();
				if (pActionData.DurationType != DurationType.Active)
				{
					foreach (IEvergreenBase pEvergreen in lEvergreens)
					{
						System.Type pLoseEffect = EffectUtility.GetLoseTypeFromEvergreen(pEvergreen.EvergreenType);
						if (pLoseEffect == null)
							continue;
						
						pEffectController.GetOrAddEffect(pLoseEffect, 
						                                 pAbilityEventData.SourceController, 
						                                 pAbilityEventData.SourceCard, 
						                                 pActionData, 
						                                 pActionData.DurationType,
						                                 pActionData.NumTurnsDuration,
						                                 pAbilityEventData.StaticTriggger
						                                 );
					}
				}
				else
				{
					foreach (IEvergreenBase pEvergreen in lEvergreens)
					{
						// Here the lose type only filters which evergreen types get removed; it is
						// never added as an effect.
						System.Type pLoseEffect = EffectUtility.GetLoseTypeFromEvergreen(pEvergreen.EvergreenType);
						if (pLoseEffect == null)
							continue;
						
						var task = CoreTask.Wrap(pEffectController.RemoveEffectFromEvergreenType(pEvergreen.EvergreenType));
						if (task.Prime())
						{
							yield return CoroutineHelper.Instance.StartCoroutine(task);
						}
					}
				}
			}
			
			yield break;
		}
	}
}
