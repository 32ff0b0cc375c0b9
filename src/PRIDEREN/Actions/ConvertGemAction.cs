/*
 * Resolves a gem-conversion ability on the board. A replacement trigger on the source card or
 * controller can swap the whole action for a list of other actions. Otherwise the code works out
 * how many gems to convert, which colours may be converted and which colours they may become, then
 * hands those lists to DoConversion. DoConversion runs the board conversion and then processes the
 * board for one chosen player. With a zero count, each targeted support instead converts the
 * single gem under it.
 */
using System.Collections;
using System.Collections.Generic;
using Lorrorio.Core;
using PRIDEREN.Abilities;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Effects;
using PRIDEREN.Model;
using PRIDEREN.Service;
using UnityEngine;
using System.Linq;


namespace PRIDEREN.Actions
{
    [ActionResolver(ActionType.ConvertGem)]
    public class ConvertGemAction : ActionBase
    {
        public ConvertGemAction()
            : base()
        {

        }

        public override IEnumerator DoResolve(AbilityEventData pAbilityEventData, ActionData pActionData, TargetGroup pTargetGroup, ActionContext pContext)
        {
            //Check replacement
            WouldConvertGemReplacementTrigger replacementTrigger = null;
            // The source card's active replacement trigger is used first; the controller's
            // component is checked only when there is no source card.
            if (pAbilityEventData.SourceCard != null)
            {
                Card pSourceCard = pAbilityEventData.SourceCard;
                replacementTrigger = pSourceCard.GetActiveReplacementTrigger<WouldConvertGemReplacementTrigger>(); ;
            }
            else if (pAbilityEventData.SourceController != null)
            {
                PlayerController pSourceController = pAbilityEventData.SourceController;
                replacementTrigger = pSourceController.GetComponent<WouldConvertGemReplacementTrigger>();
            }

            // Replacement is skipped when this ActionData is itself one of the Instead actions, so
            // a replacement that converts gems resolves normally instead of being replaced again.
            if (replacementTrigger != null && replacementTrigger.Instead != null && !replacementTrigger.Instead.Contains(pActionData))
            {
                PlayerController pPlayerController = pAbilityEventData.SourceController;
                // The replacement actions run under fresh event data whose source and trigger are
                // both the source controller, so the original source card and targets are not
                // carried over.
                AbilityEventData pReplacementEventData = new AbilityEventData();
                pReplacementEventData.SourceController = pPlayerController;
                pReplacementEventData.TriggerController = pPlayerController;

                var lInstead = replacementTrigger.Instead;

                // A ChainResult action targets the results gathered so far, and once it has run,
                // the next action that is not Chain clears them. For example, with Instead = [X
                // ChainResult, Y Chain, Z other], Y still has X's results and they are cleared
                // before Z.
                bool bResetNextGroup = false;
                foreach (ActionData pInstead in lInstead)
                {
                    if (bResetNextGroup && pInstead.TargetType != TargetType.Chain)
                    {
                        pReplacementEventData.TargetGroupResult.Clear();
                        bResetNextGroup = false;
                    }

                    if (pInstead.TargetType == TargetType.ChainResult)
                        pReplacementEventData.TargetGroup = pReplacementEventData.TargetGroupResult;

                    CoreTask pTask = CoreTask.Wrap(new ActionRunner(pReplacementEventData, pInstead, pReplacementEventData.TargetGroup).DoExecute(pPlayerController.Selector));

                    if (pTask.Prime())
                        yield return CoroutineHelper.Instance.StartCoroutine(pTask);

                    if (pInstead.TargetType == TargetType.ChainResult)
                        bResetNextGroup = true;
                }

                // The replaced conversion itself never happens.
                yield break;
            }

            // VariableCountData takes precedence over the older VariableCount field; Count is used
            // only when both are absent or Never.
            int iGemCount = 0;

            if(pActionData.VariableCountData != null && pActionData.VariableCountData.VariableCountType != VariableCountType.Never)
                iGemCount = VariableCountUtilities.Count(pActionData.VariableCountData, pAbilityEventData);
            else if (pActionData.VariableCount != VariableCountType.Never)
                iGemCount = VariableCountUtilities.Count(pActionData.VariableCount, pAbilityEventData.SourceController, pAbilityEventData.SourceCard, pActionData.VariableCountMultiplier, pActionData.MultiplierType, pActionData.ClampVariableData, pAbilityEventData.MatchResult, pAbilityEventData.ValidMatches);
            else
                iGemCount = pActionData.Count;

			// Targets Colors
            List<GemType> lTargetColors = new List<GemType>();
			// ColorConvertTo Colors
            List<GemType> lConvertToColors = new List<GemType>();

			// When players are targeted as gems, the colours to convert are the union of those
			// players' mana colours, with no duplicates.
			if(pTargetGroup.Players != null && pTargetGroup.Players.Count > 0 && pActionData.TargetType == TargetType.Gems)
			{
				for(int i = 0; i < pTargetGroup.Players.Count; i++)
				{
					List<GemType> pPlayerColors = Gem.ManaColorToGemTypesList(pTargetGroup.Players[i].GetComponent<Mana>().Colors);

					for(int j = 0; j < pPlayerColors.Count; j++)
					{
						if(!lTargetColors.Contains(pPlayerColors[j]))
							lTargetColors.Add(pPlayerColors[j]);
					}
				}
			}
            else
			{
				// With no target colour filter, every gem type except Planeswalker may be
				// converted; the filter's IncludePlaneswalker then adds or removes Planeswalker.
				if(pActionData.TargetFilter.ManaColorFilter == null || pActionData.TargetFilter.ManaColorFilter.ManaColors == null || pActionData.TargetFilter.ManaColorFilter.ManaColors.Count == 0)
				{
					lTargetColors = new List<GemType>(Constants.kGemTypes);
					lTargetColors.Remove(GemType.Planeswalker);
				}
				else
				{
					lTargetColors = Gem.ManaColorToGemTypesList(pActionData.TargetFilter.ManaColorFilter.ManaColors);
				}

                if(pActionData.TargetFilter.ManaColorFilter != null)
                {
                    if(pActionData.TargetFilter.ManaColorFilter.IncludePlaneswalker)
                        lTargetColors.Add(GemType.Planeswalker);
                    else if(lTargetColors.Contains(GemType.Planeswalker))
                        lTargetColors.Remove(GemType.Planeswalker);
                }
			}

			// A lone Colorless target means any colour: it widens to every gem type except
			// Planeswalker.
			if(lTargetColors.Count == 1 && lTargetColors[0] == GemType.Colorless)
			{
				lTargetColors.Clear();
				lTargetColors.AddRange(Constants.kGemTypes);
				lTargetColors.Remove(GemType.Planeswalker);
			}

			//Check in Card pActionData Colors for ConvertTo
			if(pActionData.ActionFilter.CardTypeFilter == null || pActionData.ActionFilter.CardTypeFilter.CardTypes == null || (!pActionData.ActionFilter.CardTypeFilter.CardTypes.Contains(CardType.Planeswalker) && !pActionData.ActionFilter.CardTypeFilter.CardTypes.Contains(CardType.Creature)))
			{
				// This branch runs when the card type filter is absent or lists neither
				// Planeswalker nor Creature; the destination colours come straight from the action
				// filter's colours.
				lConvertToColors = Gem.ManaColorToGemTypesList(pActionData.ActionFilter.ManaColorFilter.ManaColors);
			}
			else if(pActionData.ActionFilter.CardTypeFilter.CardTypes.Contains(CardType.Planeswalker))
			{
				// When Planeswalker is in the card type filter, the destination colours come from
				// players chosen by control type: the source controller, the next player after it,
				// or all players.
				List<PlayerController> lPlayerControllers = new List<PlayerController>();
				
				if(pActionData.ActionFilter.ControlType == ControlType.Control)
				{
					lPlayerControllers.Add(pAbilityEventData.SourceController);
				}
				else if(pActionData.ActionFilter.ControlType == ControlType.DontControl)
				{
					lPlayerControllers.Add(GameController.GetNextPlayerController(pAbilityEventData.SourceController.Player.Id));
				}
				else
				{
					lPlayerControllers.AddRange(GameController.GetPlayerControllers());
				}
				
				for(int i = 0; i < lPlayerControllers.Count; i++)
				{
					List<GemType> pColors = Gem.ManaColorToGemTypesList(lPlayerControllers[i].GetComponent<Mana>().Colors);
                    // With ExtraBoolValue, each chosen player adds one random colour of its own,
                    // not checked against colours already added; otherwise all of their colours
                    // are merged without duplicates.
                    if(pActionData.ActionFilter.ExtraBoolValue)
                    {
                        int index = UnityEngine.Random.Range(0, pColors.Count);
                        lConvertToColors.Add(pColors[index]);
                    }
                    else
                    {
                        for(int j = 0; j < pColors.Count; j++)
                        {
                            if(!lConvertToColors.Contains(pColors[j]))
                                lConvertToColors.Add(pColors[j]);
                        }
                    }
				}
			}
			else
			{
				// No crash here please.
				List<GemType> pManaColors = new List<GemType>();
				// Each pass appends to the list, so every target card, creature and support adds
				// its colours.
				if(pActionData.TargetType != TargetType.TriggerCard)
				{
					for(int i = 0; i < pTargetGroup.Cards.Count; i++)
					{
						pManaColors.AddRange(Gem.ManaColorToGemTypesList(pTargetGroup.Cards[i].GetComponent<Mana>().Colors));
					}
					for(int i = 0; i < pTargetGroup.Creatures.Count; i++)
					{
						pManaColors.AddRange(Gem.ManaColorToGemTypesList(pTargetGroup.Creatures[i].GetComponent<Mana>().Colors));
					}
					for(int i = 0; i < pTargetGroup.Supports.Count; i++)
					{
						pManaColors.AddRange(Gem.ManaColorToGemTypesList(pTargetGroup.Supports[i].GetComponent<Mana>().Colors));
					}
				}
				else
				{
					// A TriggerCard target uses only the trigger card's colours and ignores the
					// target group.
					pManaColors = Gem.ManaColorToGemTypesList(pAbilityEventData.TriggerCard.GetComponent<Mana>().Colors);
				}
				
				for(int i = 0; i < pManaColors.Count; i++)
				{
					if(!lConvertToColors.Contains(pManaColors[i]))
						lConvertToColors.Add(pManaColors[i]);
				}
			}			
			
			// IncludePlaneswalker on the action filter also adds or removes Planeswalker from the
			// destination colours.
			if(pActionData.ActionFilter.ManaColorFilter != null)
			{
				if(pActionData.ActionFilter.ManaColorFilter.IncludePlaneswalker)
                    lConvertToColors.Add(GemType.Planeswalker);
                else if(lConvertToColors.Contains(GemType.Planeswalker))
                    lConvertToColors.Remove(GemType.Planeswalker);
			}

			//Ne pas convertir en couleur de départ
			if(pActionData.TargetFilter.ManaColorFilter == null)
			{
				// DoConversion reads this filter's Operator, so a missing filter is created with
				// Or; it is stored on the ActionData and stays there for later resolutions.
				pActionData.TargetFilter.ManaColorFilter = new ManaColorFilterData();
				pActionData.TargetFilter.ManaColorFilter.Operator = BooleanOperator.Or;
			}

			// This removal applies only when exactly one colour is targeted. Targets [Red] with
			// destinations [Red, Green] leave [Green], while targets [Red, Blue] leave [Red,
			// Green] unchanged.
			if(lTargetColors.Count == 1 && lConvertToColors.Contains(lTargetColors[0]))
				lConvertToColors.Remove(lTargetColors[0]);

			//Convertir en couleur différente
			if(lConvertToColors.Contains(GemType.Colorless))
			{
				// Colorless is never kept as a destination. If it was the only one, a random
				// target colour replaces it: destinations [Colorless] with targets [Red, Blue]
				// become [Red] or [Blue].
				lConvertToColors.Remove(GemType.Colorless);
				
				if(lConvertToColors.Count == 0)
				{
					lConvertToColors.Add(RandomEngine.FromList(lTargetColors));
				}
			}

            // CompleteWithOtherColor is passed through to the board conversion and stays false
            // when there is no gem filter.
            bool bCompleteWithOtherColor = false;

            if (pActionData.ActionFilter != null && pActionData.ActionFilter.GemFilter != null)
                bCompleteWithOtherColor = pActionData.ActionFilter.GemFilter.CompleteWithOtherColor;

            // A zero count switches to conversion per support: each targeted support converts the
            // one gem at its board point. Nothing happens when no support is targeted.
            if (iGemCount == 0)
            {
                List<Gem> lCandidateGems = null;
                //Fix Tarlet
                if (pTargetGroup.Supports.Count > 0)
                {
                    // bDifferentColor never changes, so the gem's own type is always dropped from
                    // its list of destinations.
                    bool bDifferentColor = true;

                    lCandidateGems = new List<Gem>();
                    
                    //Get Color Of Support and remove it from target color
                    foreach (Support pSupport in pTargetGroup.Supports)
                    {
                        // The candidate list is shared by every pass and is reset at the start of
                        // each, so it holds only the gem for the current support.
                        lCandidateGems.Clear();
                        Point pPoint = GameController.BoardController.GetSupportPoint(pSupport.Card);

                        if(pPoint != null)
                        {
                            // Destinations here come from the target colours, not
                            // lConvertToColors. For example, targets [Red, Blue, Green] with a Red
                            // gem under the support give destinations [Blue, Green].
                            List<GemType> lConvertColors = new List<GemType>(lTargetColors);
                            Gem pTargetGem = GameController.BoardController.Board.GetGem(pPoint.X, pPoint.Y);

                            if(bDifferentColor)
                                lConvertColors.Remove(pTargetGem.Type);

                            lCandidateGems.Add(pTargetGem);

                            CoreTask task = CoreTask.Wrap(DoConversion(lTargetColors, lConvertColors, 1, pActionData, pTargetGroup, pAbilityEventData, bCompleteWithOtherColor, lCandidateGems));
					  	    if(task.Prime())
                                yield return CoroutineHelper.Instance.StartCoroutine(task);
                        }
                    }
                }
            }
            else
            {
                // With a nonzero count, conversion runs only if some destination colour survived
                // the filtering, and candidate gems are left null.
                if(lConvertToColors.Count > 0)
                {
                    CoreTask task = CoreTask.Wrap(DoConversion(lTargetColors, lConvertToColors, iGemCount, pActionData, pTargetGroup, pAbilityEventData, bCompleteWithOtherColor, null));
                    if(task.Prime())
                        yield return CoroutineHelper.Instance.StartCoroutine(task);
                }
            }

			yield break;
		}

        /// <summary>
        /// Runs the board conversion using the target filter's Operator, then processes the board
        /// for one player. That player is the trigger controller for TriggerController targets when
        /// one exists, the next player after the source for Opponent, and otherwise the source
        /// controller. The method is virtual, so a subclass can change the conversion step.
        /// </summary>
        protected virtual IEnumerator DoConversion(List<GemType> targetColors, List<GemType> convertToColors, int count, ActionData actionData, TargetGroup pTargetGroup, AbilityEventData abilityEventData, bool completeWithOtherColor, List<Gem> lCandidateGems)
        {
            CoreTask task = CoreTask.Wrap(GameController.BoardController.DoConvertGemsToTypes(targetColors, convertToColors, count, actionData.TargetFilter.ManaColorFilter.Operator, completeWithOtherColor, lCandidateGems));
			if(task.Prime())
				yield return CoroutineHelper.Instance.StartCoroutine(task);

			PlayerController pPlayer;
			if(actionData.TargetType == TargetType.TriggerController && abilityEventData.TriggerController != null)
			{
				pPlayer = abilityEventData.TriggerController;
			}
			else if(actionData.TargetType == TargetType.Opponent)
			{
				pPlayer = GameController.GetNextPlayerController(abilityEventData.SourceController.Player.Id);
			}
			else
			{
				pPlayer = abilityEventData.SourceController;
			}
			
			// ForcedAction is what gets passed to board processing as the extra-swap flag.
			bool bCanGainExtraSwap = actionData.ForcedAction;

			task = CoreTask.Wrap(GameController.DoProcessBoardImmediate(pPlayer, bCanGainExtraSwap));
			if(task.Prime())
				yield return CoroutineHelper.Instance.StartCoroutine(task);
        }
    }
}
