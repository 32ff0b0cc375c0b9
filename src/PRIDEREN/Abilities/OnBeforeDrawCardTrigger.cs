/*
 * Resolves the trigger raised before a player draws. Only the Any case can match, and it is
 * filtered solely by which player is drawing relative to the ability's controller. The This case
 * logs an error and fails, and its description is the shared error string. The description picks
 * the player phrase from the filter's ControlType and ends with a fixed noun.
 */
using System.Text;
using UnityEngine;
using PRIDEREN.Data;
using PRIDEREN.Model;

namespace PRIDEREN.Abilities
{
    [TriggerResolver(TriggerType.OnBeforeDrawCard)]
    public class OnBeforeDrawCardTrigger : TriggerBase
    {
        #region Constructors
        public OnBeforeDrawCardTrigger()
            : base()
        {
        }
        #endregion

        #region Methods
        protected override bool CheckThis(AbilityEventData abilityEventData, AbilityData abilityData)
        {
            Debug.LogError("[OnBeforeDrawCardTrigger] 'SourceType.This' (i.e. The card) can not draw cards!");
            return false;
        }

        protected override bool CheckAny(AbilityEventData abilityEventData, AbilityData abilityData)
        {
            // Check who control filters.
            if (abilityData.Filter.ControlType != ControlType.All)
            {
                // The filter is read without a null check, so it must be set. Control passes only
                // when the drawing player controls this ability, DontControl passes only when the
                // two differ, and All skips both tests.
                if (abilityData.Filter.ControlType == ControlType.Control && abilityEventData.SourceController != abilityEventData.TriggerController)
                {
                    return false;
                }
                else if (abilityData.Filter.ControlType == ControlType.DontControl && abilityEventData.SourceController == abilityEventData.TriggerController)
                {
                    return false;
                }
            }
            // No card filter or condition is checked here, so any draw by the matching player
            // passes.
            return true;
        }

        protected override string GetDescriptionThis(CardData card, AbilityData abilityData)
        {
            return kLogicErrorString;
        }

        protected override string GetDescriptionAny(CardData card, AbilityData abilityData)
        {
            StringBuilder stringBuilder = new StringBuilder();
            FilterData lFilterData = abilityData.Filter;
            stringBuilder.Append("Whenever");
            if (lFilterData.ControlType == ControlType.Control)
            {
                stringBuilder.Append(" you will draw");
            }
            else if (lFilterData.ControlType == ControlType.DontControl)
            {
                stringBuilder.Append(" your opponent will draws");
            }
            else
            {
                stringBuilder.Append(" any player will draws");
            }
            // The noun is fixed to "Card" rather than taken from the filter; for example, Control
            // gives "Whenever you will draw Card,".
            stringBuilder.AppendFormat(" {0},", "Card");
            return stringBuilder.ToString();
        }

        public override string GetTriggerSubject(CardData card, AbilityData abilityData)
        {
            // Effect text that asks for the trigger subject gets this fixed string, and no card is
            // named.
            return "NaN";
        }
        #endregion
    }
}
