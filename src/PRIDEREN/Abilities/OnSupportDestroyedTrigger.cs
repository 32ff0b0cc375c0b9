/*
 * Decides whether a support card's destruction fires an ability, and writes its text. The self
 * form fires at most once per card by setting the card's AlreadyDestroyed flag. The filtered form
 * fires on every event when no filter is set. A subtype filter that requires Treasure under And
 * takes a separate path based on the board's match result and the current player. Any other filter
 * goes through ExcludeSelf, the type, subtype, evergreen and tag filters, and a
 * reinforcement-count comparison.
 */
namespace PRIDEREN.Abilities
{
	using System.Text;
	using UnityEngine;
	using PRIDEREN.Data;
	using PRIDEREN.Model;
	using PRIDEREN.Utilities;
	using PRIDEREN.Controller;

	[TriggerResolver(TriggerType.OnSupportDestroyed)]
    public class OnSupportDestroyedTrigger : TriggerBase
	{
        public OnSupportDestroyedTrigger()
			: base()
		{
		}

        protected override bool CheckThis(AbilityEventData abilityEventData, AbilityData abilityData)
        {
            // The flag is set the first time this check passes, so a later check for the same card
            // returns false. This makes the self trigger one-shot per card.
            if (abilityEventData.TriggerCard.AlreadyDestroyed)
            {
                return false;
            }
            abilityEventData.TriggerCard.AlreadyDestroyed = true;

            return true;
        }

		protected override bool CheckAny(AbilityEventData pAbilityEventData, AbilityData pAbilityData)
		{
            if (pAbilityData.Filter == null)
                return true;

            // This path is taken only when the subtype list is non-empty, contains Treasure and
            // uses And. Every other filter field is then ignored, and only the source card's own
            // destruction can fire.
            if (pAbilityData.Filter.CardSubTypeFilter.CardSubTypes.Count > 0 && 
                pAbilityData.Filter.CardSubTypeFilter.CardSubTypes.Contains(CardSubType.Treasure) 
                && pAbilityData.Filter.CardSubTypeFilter.Operator == BooleanOperator.And
                )
            {
                if (pAbilityEventData.SourceCard == pAbilityEventData.TriggerCard)
                {
                    var check = false;

                    // With no match result, check stays false and the ability does not fire.
                    var match = BoardController.Instance.MatchResult;
                    if (match != null)
                    {
                        var current_player = gameController.GetCurrentPlayerController();
                        // Support results are matched to the source card by name. Check is never
                        // reset to false, so one matching result that passes is enough.
                        foreach (var result in match.SupportResults)
                        {
                            if (result.Support.Card.name == pAbilityEventData.SourceCard.name)
                            {
                                // Here Counters.Value acts as a switch. Above zero, the ability
                                // fires only when the current player is not the source's
                                // controller. At exactly zero, it fires only when the current
                                // player is. For example, a value of 1 on the opponent's turn sets
                                // check to true, and a negative value never fires.
                                if (pAbilityData.Filter.Counters.Value > 0)
                                {
                                    if (current_player != pAbilityEventData.SourceController)
                                    {
                                        check = true;
                                    }
                                }

                                if (pAbilityData.Filter.Counters.Value == 0)
                                {
                                    if (current_player == pAbilityEventData.SourceController)
                                    {
                                        check = true;
                                    }
                                }
                            }
                        }
                    }

                    return check;
                }
                else
                {
                    return false;
                }
            }

            if (pAbilityData.Filter.ExcludeSelf && (pAbilityEventData.TriggerCard == pAbilityEventData.SourceCard))
                return false;

            if (!pAbilityEventData.TriggerCard.SatisfiesFilter(pAbilityData.Filter.CardTypeFilter))
				return false;

            if (!pAbilityEventData.TriggerCard.SatisfiesFilter(pAbilityData.Filter.CardSubTypeFilter))
                return false;

            if (!pAbilityEventData.TriggerCard.SatisfiesFilter(pAbilityData.Filter.EvergreenTypeFilter))
                return false;

            if (!pAbilityEventData.TriggerCard.SatisfiesFilter(pAbilityData.Filter.CardTagFilter))
				return false;

			// The trigger card's reinforcement count, computed by GameUtility, must satisfy the
			// filter's comparison.
			if(!pAbilityData.Filter.NumberOfReinforcements.Check(GameUtility.GetNumberOfReinforcements(pAbilityEventData.TriggerCard)))
				return false;

			return true;
		}

		protected override string GetDescriptionThis(CardData card, AbilityData abilityData)
		{
			var builder = new StringBuilder();

            // The self text reads "When <title> is destroyed,", followed by the conditions clause
            // when there is one.
            builder.AppendFormat("When {0} is destroyed,", card.Title);

			if(abilityData.Conditions != null && abilityData.Conditions.Count > 0)
				builder.AppendFormat(" {0},", DescriptionGenerator.GetConditions(card, abilityData.Conditions));
			
			return builder.ToString();
		}

		protected override string GetDescriptionAny(CardData card, AbilityData abilityData)
		{
			var builder = new StringBuilder();
			var filter = abilityData.Filter;

            builder.AppendFormat("Whenever {0}", DescriptionGenerator.GetSubject(filter, "card", false));
            
            builder.AppendFormat(" is destroyed,");

			if(abilityData.Conditions != null && abilityData.Conditions.Count > 0)
				builder.AppendFormat(" {0},", DescriptionGenerator.GetConditions(card, abilityData.Conditions));
			
			return builder.ToString();
		}
	}
}
