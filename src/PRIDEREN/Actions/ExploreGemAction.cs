/*
 * Runs an explore: converts a number of gems toward one of the offered colors, then checks whether
 * that conversion left any match on the board. The conversion goes through the board controller
 * and the board is processed right away. Only when no match existed does each targeted creature
 * gain power and toughness equal to the action count, with a stat trail drawn from each newly
 * converted gem. The OnExplore trigger and the tutorial notification run after either outcome, and
 * the tutorial is told whether the explore succeeded.
 */
using UnityEngine;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using PRIDEREN.Model;
using PRIDEREN.Effects;
using PRIDEREN.View;
using PRIDEREN.Data;
using PRIDEREN.Utilities;
using PRIDEREN.Abilities;
using PRIDEREN.Controller;
using Lorrorio.Core;

namespace PRIDEREN.Actions
{
    [ActionResolver(ActionType.ExploreGem)]
    public class ExploreGemAction : ConvertGemAction
    {

        public ExploreGemAction()
        {
        }

        /// <summary>
        /// Overrides the base conversion so that color choice, gem count and the no-match reward
        /// follow explore rules. The single count drives both numbers: count 2 converts 4 gems and,
        /// on failure, grants +2/+2.
        /// </summary>
        protected override IEnumerator DoConversion(List<GemType> targetColors, List<GemType> convertToColors, int count, ActionData actionData, TargetGroup pTargetGroup, AbilityEventData abilityEventData, bool completeWithOtherColor, List<Gem> lCandidateGems)
        {
            PlayerController pSourceController = abilityEventData.SourceController;
            // Narrows the offered colors before converting, so with two colors only one remains.
            List<GemType> lConvertColors = GetSingleGemType(convertToColors);			
            int iConvertCount = GetConvertValue(count);
            yield return CoreTask.Wrap(GameController.BoardController.DoConvertGemsToTypes(targetColors,
                                                                                lConvertColors,
                                                                                iConvertCount,
                                                           actionData.TargetFilter.ManaColorFilter.Operator,
                                                                                completeWithOtherColor,
                                                                                lCandidateGems));
            // Success is read before the board is processed, so it reflects the board right after
            // conversion rather than after processing.
            bool bExploreSuccess;
            if (GameController.BoardController.Board.HasMatches())
            {
                bExploreSuccess = true;
            }
            else
            {
                bExploreSuccess = false;
            }
            yield return CoreTask.Wrap(GameController.DoProcessBoardImmediate(abilityEventData.SourceController, false));
            if (!bExploreSuccess)
            {               
                // Power and toughness share the same value: count 3 gives +3/+3.
                int iPower = GetReinforceValue(count);
                int iToughness = GetReinforceValue(count);
                                
                List<Creature> lCreatures = pTargetGroup.Creatures;
                foreach (Creature pCreature in lCreatures)
                {
                    if (pCreature != null)
                    {                        
                        // Fetched after board processing, once per creature; every converted gem
                        // draws its own trail toward this creature.
                        List<GemView> lGems = GameController.BoardController.GetLatestConvertedGems();
                        bool isDebuff = false;
                        bool targetInBattlefield = true;
                        Coroutine pLast = null;
                        foreach(GemView pGem in lGems)
                        {                           
                            pLast =  VFXFactory.StartCoroutine(VFXFactory.CreateModifyStatTrail(pGem.transform.position,
                                                                                                VFXFactory.GetCardPosition(pCreature.Card),
                                                                                                targetInBattlefield,
                                                                                                isDebuff,
                                                                                                -1));
                        }
                        // Only the last trail is awaited, and earlier trails run alongside it.
                        // When no gems were returned pLast stays null, and yielding null in a
                        // Unity coroutine just waits one frame.
                        yield return pLast;
                        yield return CoreTask.Wrap(ModifyStatsAction.DoModifyStats(pCreature,
                                                                                    iPower,
                                                                                    iToughness,      
                                                                                    abilityEventData,
                                                                                    actionData,
                                                                                    true, false));
                    }
                }            
            }
            // Fires whether or not the explore succeeded, after any stat changes have landed.
            yield return CreateTriggerTask(abilityEventData, TriggerType.OnExplore, false);
            yield return CoreTask.Wrap(GameController.Instance.TutorialController.OnExploreAction(pSourceController, bExploreSuccess));
            yield break;
        }

        protected List<GemType> GetSingleGemType(List<GemType> lColors)
        {
            // Works on a copy so the caller's list is never changed.
            List<GemType> lCopy = new List<GemType>(lColors);
            // With two or more colors, one randomly chosen entry is removed. Random.Range with int
            // bounds excludes the upper bound, so the index falls in 0..Count-1. From [Red, Blue]
            // one color stays; from three colors two remain; a single-entry or empty list comes
            // back unchanged.
            if (lColors.Count >= 2)
            {                
                int iRemoveIndex = UnityEngine.Random.Range(0, lColors.Count);
                lCopy.RemoveAt(iRemoveIndex);
            }
            return lCopy;
        }
        
        public static int GetConvertValue(int iCount)
        {
            // Twice the count: count 3 converts 6 gems.
            return iCount * 2;
        }

        public static int GetReinforceValue(int iCount)
        {
            return iCount;
        }
    
    }
}
