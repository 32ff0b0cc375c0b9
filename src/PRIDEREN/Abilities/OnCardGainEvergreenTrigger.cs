/*
 * Resolves the trigger raised when a card gains an evergreen keyword. The This case always
 * matches. The Any case needs the event's evergreen type to be in the filter's list and the
 * triggering card to pass the shared card filter. The descriptions list the filter's card types or
 * evergreen types and append conditions, and effect text refers to both the context card and the
 * trigger card as "it".
 */
using System;
using System.Text;
using UnityEngine;
using PRIDEREN.Data;
using PRIDEREN.Model;
using Solmevio.Utils;

namespace PRIDEREN.Abilities
{
    [TriggerResolver(TriggerType.OnCardGainEvergreen)]
    public class OnCardGainEvergreenTrigger : TriggerBase
    {
        #region Constructors
        public OnCardGainEvergreenTrigger()
            : base()
        {
        }
        #endregion

        #region Methods
        protected override bool CheckThis(AbilityEventData abilityEventData, AbilityData abilityData)
        {
            return true;
        }

        protected override bool CheckAny(AbilityEventData abilityEventData, AbilityData abilityData)
        {
            // A missing EvergreenTypeFilter leaves this false, so an Any ability must list at
            // least one evergreen type to fire.
            bool lResult = false;
            // Filter itself is dereferenced without a check and must be set.
            if (abilityData.Filter.EvergreenTypeFilter != null && abilityData.Filter.EvergreenTypeFilter.EvergreenTypes.Contains(abilityEventData.EvergreenType))
            {
                // Card rules run only after the type matches. For example, an event type in the
                // list with a card that fails the filter yields false.
                if (!CardMatchesFilter(abilityEventData.TriggerCard, abilityData.Filter))
                {
                    lResult = false;
                }
                else
                {
                    lResult = true;
                }
            }
            return lResult;
        }

        protected override string GetDescriptionThis(CardData card, AbilityData abilityData)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.AppendFormat("When {0} gains evergreen", card.Title);
            // The card-type clause appears only when the filter lists at least one type.
            if (abilityData.Filter.CardTypeFilter != null && abilityData.Filter.CardTypeFilter.CardTypes.Count > 0)
            {
                stringBuilder.AppendFormat(" to a {0}", DescriptionGenerator.GetCollection(abilityData.Filter.CardTypeFilter.CardTypes));
            }
            stringBuilder.Append(",");
            if (abilityData.Conditions != null && abilityData.Conditions.Count > 0)
            {
                stringBuilder.AppendFormat(" {0},", DescriptionGenerator.GetConditions(card, abilityData.Conditions));
            }
            return stringBuilder.ToString();
        }

        protected override string GetDescriptionAny(CardData card, AbilityData abilityData)
        {
            StringBuilder stringBuilder = new StringBuilder();
            FilterData lFilterData = abilityData.Filter;
            stringBuilder.AppendFormat("Whenever {0}", DescriptionGenerator.GetSubject(lFilterData, "card"));
            
            // Without an EvergreenTypeFilter the sentence gets no verb and no comma before the
            // conditions.
            if (lFilterData.EvergreenTypeFilter != null)
            {
                // The listed types are joined with "," as separator, so two types give "gains the
                // A,B evergreen,".
                stringBuilder.AppendFormat(" gains the {0} evergreen,", OktArrayUtility.Join<EvergreenType>(",", lFilterData.EvergreenTypeFilter.EvergreenTypes.ToArray()));
            }
            if (abilityData.Conditions != null && abilityData.Conditions.Count > 0)
            {
                stringBuilder.AppendFormat(" {0},", DescriptionGenerator.GetConditions(card, abilityData.Conditions));
            }
            return stringBuilder.ToString();
        }

        public override string GetContextSubject(CardData card, AbilityData abilityData)
        {
            return "it";
        }

        public override string GetTriggerSubject(CardData card, AbilityData abilityData)
        {
            return "it";
        }
        #endregion
    }
}
