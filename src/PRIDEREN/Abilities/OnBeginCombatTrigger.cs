/*
 * Resolves the start-of-combat trigger for abilities on cards in play. CheckAny first applies the
 * controller rule between the trigger's controller and the ability's controller. Then, when
 * ExcludeSelf is set and the source is a creature, it requires that creature to be able to attack.
 * The This case logs an error and returns true. The descriptions name whose combat it is and
 * append conditions.
 */
using System.Text;
using UnityEngine;
using PRIDEREN.Data;
using PRIDEREN.Model;

namespace PRIDEREN.Abilities
{
    [TriggerResolver(TriggerType.OnBeginCombat)]
    public class OnBeginCombatTrigger : TriggerBase
    {
        #region Constructors
        public OnBeginCombatTrigger()
            : base()
        {
        }
        #endregion

        #region Methods
        protected override bool CheckThis(AbilityEventData abilityEventData, AbilityData abilityData)
        {
            Debug.LogError("[OnBeginCombat] 'SourceType.This' (i.e. The card) does not have a combat phase!");
            return true;
        }

        protected override bool CheckAny(AbilityEventData abilityEventData, AbilityData abilityData)
        {
            // Check controller filters
            if (abilityData.Filter != null && abilityData.Filter.ControlType == ControlType.Control)
            {
                // Control rejects when the trigger's controller differs from the source's
                // controller; for example, trigger controller A and source controller B return
                // false.
                if (abilityEventData.TriggerController != abilityEventData.SourceController)
                {
                    return false;
                }
            }
            else if (abilityData.Filter != null && abilityData.Filter.ControlType == ControlType.DontControl)
            {
                // DontControl rejects the opposite case, when both controllers are the same
                // player.
                if (abilityEventData.TriggerController == abilityEventData.SourceController)
                {
                    return false;
                }
            }

            // Check "Exclude self" filter
            if (abilityData.Filter != null && abilityData.Filter.ExcludeSelf)
            {
                // Under ExcludeSelf the source creature must be able to attack. A non-creature
                // source skips this test and passes.
                if (abilityEventData.SourceCard.IsCreature)
                {
                    // A creature source card is expected to carry a Creature component, whose
                    // CanAttack decides the result.
                    Creature lSourceCreature = abilityEventData.SourceCard.GetComponent<Creature>();
                    if (!lSourceCreature.CanAttack())
                    {
                        return false;
                    }
                }
            }
            // A null filter skips every test, so any combat start passes.
            return true;
        }

        protected override string GetDescriptionThis(CardData card, AbilityData abilityData)
        {
            return kLogicErrorString;
        }

        protected override string GetDescriptionAny(CardData card, AbilityData abilityData)
        {
            StringBuilder stringBuilder = new StringBuilder();
            // Check controller filters
            if (abilityData.Filter != null && abilityData.Filter.ControlType == ControlType.Control)
            {
                // The text follows the same ControlType split as CheckAny: Control means your
                // combat, DontControl your opponent's, and anything else, including a null filter,
                // any combat.
                stringBuilder.Append("At the beginning of your combat turn,");
            }
            else if (abilityData.Filter != null && abilityData.Filter.ControlType == ControlType.DontControl)
            {
                stringBuilder.Append("At the beginning of your opponent's combat turn,");
            }
            else
            {
                stringBuilder.Append("At the beginning of combat,");
            }
            if (abilityData.Conditions != null && abilityData.Conditions.Count > 0)
            {
                stringBuilder.AppendFormat(" {0},", DescriptionGenerator.GetConditions(card, abilityData.Conditions));
            }

            return stringBuilder.ToString();
        }
        #endregion
    }
}
