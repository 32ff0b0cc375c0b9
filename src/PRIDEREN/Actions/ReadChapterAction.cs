/*
 * Advances the chapter counter of each targeted Support and fires an OnChapterRead trigger for its
 * card each time it is read. The repeat count comes from the action data, and each repetition
 * visits every Support in the target group. A Support moves forward when the action is forced, or
 * otherwise only when its card is not reinforced. Either way, the trigger fires once per Support
 * per repetition. When the counter moves past a non-zero chapter, the hand view plays a read
 * animation before the trigger runs. A count of zero or less still fires the trigger once per
 * Support but leaves the chapters where they are.
 */
using System.Collections;
using Lorrorio.Core;
using PRIDEREN.Abilities;
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.Service;
using PRIDEREN.View;

namespace PRIDEREN.Actions
{
    [ActionResolver(ActionType.ReadChapter)]
    public class ReadChapterAction : ActionBase
    {
        public ReadChapterAction()
        {
        }

        public override IEnumerator DoResolve(AbilityEventData pAbilityEventData, ActionData pActionData, TargetGroup pTargetGroup, ActionContext pActionContext)
        {
            CardVisualAidSettings pCardVisualAidSettings = ApplicationContextProxy.ServiceLocator.Get<CardVisualAidSettings>();
 
            // Without visual aid settings the whole action ends here: no chapter moves and no
            // trigger fires.
            if (null == pCardVisualAidSettings)
            {
                yield break;
            }

            // Count precedence: VariableCountData wins when its type isn't None, then the older
            // VariableCount field, and otherwise the plain Count is kept.
            int iCount = pActionData.Count;
            if (pActionData.VariableCountData != null && (pActionData.VariableCountData.VariableCountType != VariableCountType.None))
            {
                iCount = VariableCountUtilities.Count(pActionData.VariableCountData, pAbilityEventData);
            }
            else if (pActionData.VariableCount != VariableCountType.None)
            {
                // This overload is given TriggerController as the controller, not
                // SourceController.
                iCount = VariableCountUtilities.Count(pActionData.VariableCount, pAbilityEventData.TriggerController, pAbilityEventData.SourceCard, pActionData.VariableCountMultiplier, pActionData.MultiplierType, pActionData.ClampVariableData, pAbilityEventData.MatchResult, pAbilityEventData.ValidMatches);
            }

            bool bForced = pActionData.ForcedAction;

            if(iCount > 0)
            {
                // Repetitions form the outer loop, so with a count of 2 and Supports A and B the
                // order is A, B, A, B.
                for(int iRepetition = 0; iRepetition < iCount; iRepetition++)
                {
                    foreach (Support pSupport in pTargetGroup.Supports)
                    {

                        bool bGoToNextChapter = false;
                        if (bForced)
                        {
                            //Just go to next chapter.
                            bGoToNextChapter = true;
                        }
                        else
                        {
                            // Example, not forced: a reinforced card stays on its chapter but
                            // still reaches the trigger below, while an unreinforced one advances.
                            if (pSupport.Card.IsReinforced())
                            {
                                //Can't go to next chapter.
                                bGoToNextChapter = false;
                            }
                            else
                            {
                                //Just go to next chapter.
                                bGoToNextChapter = true;
                            }
                        }

                        if (bGoToNextChapter)
                        {
                            // The chapter is read before it is incremented, so the animation check
                            // below sees the value from before this read.
                            int iPreviousChapter = pSupport.Stats.GetCurrentChapter();

                            // Cards with HasCantBeDestroyed are told to wrap around when they pass
                            // their last chapter.
                            bool bRestartOnMaxChapter = pSupport.Card.HasCantBeDestroyed;

                            pSupport.Stats.AddCurrentChapter(1, bRestartOnMaxChapter);
                            // For example, going from 0 to 1 plays no animation, while going from
                            // 1 to 2 does.
                            if(iPreviousChapter > 0) //Chapters start at 0, so the first read is not animated.
                            {
                                UGUICardHandViewBase pHandView = null;
                                // Any exception while walking the controller chain to the hand
                                // view is logged and only skips the animation; the chapter has
                                // already advanced.
                                try
                                {
                                    pHandView = pSupport.Card.Controller.CardController.CardHandView;
                                }
                                catch
                                {
                                    UnityEngine.Debug.LogError("Some field in pSupport.Card.Controller.CardController.CardHandView is null, can't animate Read chapter");
                                }

                                if (pHandView != null && pSupport.Card!=null)
                                {
                                    yield return CoroutineHelper.Instance.StartCoroutine(pHandView.DoAnimateReadChaper(pSupport.Card, pCardVisualAidSettings));
                                }
                            }
                        }
                        // This runs whether or not the chapter moved, so reinforced cards still
                        // fire OnChapterRead.
                        yield return CoroutineHelper.Instance.StartCoroutine(DoReadChapter(pAbilityEventData, pSupport.Card));
                    }
                }
            }
            else
            {
                // With a count of zero or less, every Support gets exactly one trigger and no
                // chapter change.
                foreach(Support pSupport in pTargetGroup.Supports)
                {
                    yield return CoroutineHelper.Instance.StartCoroutine(DoReadChapter(pAbilityEventData, pSupport.Card));
                }
                
            }
        }

        /// <summary>
        /// Builds trigger data from the current event, sets the Saga card as TriggerCard, and waits
        /// for the OnChapterRead trigger task when Prime() accepts it.
        /// </summary>
        protected IEnumerator DoReadChapter(AbilityEventData pAbilityEventData, Card pSagaCard)
        {
            AbilityEventData pTriggerAbility = CreateTriggerAbilityData(pAbilityEventData);
            pTriggerAbility.TriggerCard = pSagaCard;
            CoreTask task = CoreTask.Wrap(CreateTriggerTask(pTriggerAbility, TriggerType.OnChapterRead, true));
            if (task.Prime())
            {
                yield return CoroutineHelper.Instance.StartCoroutine(task);
            }
            yield break;
        }

    }
}
