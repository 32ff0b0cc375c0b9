/*
 * Plays the enrage animation on each targeted creature's card through its owner's hand view, one
 * creature at a time. It changes no game state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Lorrorio.Core;
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.Abilities;
using PRIDEREN.Utilities;
using PRIDEREN.View;
using PRIDEREN.Service;

namespace PRIDEREN.Actions
{
    [ActionResolver(ActionType.Enrage)]
    public class EnrageAction : ActionBase
    {
        #region implemented abstract members of AbilityActionGroup
        public override IEnumerator DoResolve(AbilityEventData pAbilityEventData, ActionData pActionData, TargetGroup pTargetGroup, ActionContext pActionContext)
        {
            CardVisualAidSettings pCardVisualAidSettings = ApplicationContextProxy.ServiceLocator.Get<CardVisualAidSettings>();
            // If no CardVisualAidSettings is registered in the service locator, the action ends at
            // once and every animation is skipped.
            if (pCardVisualAidSettings == null)
            {
                yield break;
            }

            if (pTargetGroup != null && pTargetGroup.Creatures != null)
            {
                for (int i = 0; i < pTargetGroup.Creatures.Count; i++)
                {
                    // The hand view comes from the creature card's owner, so creatures of
                    // different players animate in their own hand views.
                    UGUICardHandViewBase pCardHandView = pTargetGroup.Creatures[i].Card.Owner.CardController.CardHandView as UGUICardHandViewBase;
                    CoreTask pAnimateEnrage = CoreTask.Wrap(pCardHandView.DoAnimateEnrage(pTargetGroup.Creatures[i].Card, pCardVisualAidSettings));
                    if (pAnimateEnrage.Prime())
                    {
                        yield return SingletonBehaviour<CoroutineHelper>.Instance.StartCoroutine(pAnimateEnrage);
                    }
                }
            }
            yield break;
        }
        #endregion
    }
}
