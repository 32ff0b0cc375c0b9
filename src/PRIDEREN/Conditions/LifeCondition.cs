/*
 * Implements the Life condition. Check compares the ability's source against the filter's Count,
 * or against its targets when the comparison is DifferenceGreaterEqual. For players it reads
 * Health, for creatures CurrentToughness, and for supports the SupportShield from their stats.
 * GetDescription words the test as "<subject> has <comparison> health".
 */
using PRIDEREN.Abilities;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Model;
using System.Text;
using UnityEngine;

namespace PRIDEREN.Conditions
{
    [ConditionResolver(ConditionType.Life)]
    public class LifeCondition : ConditionBase
    {
        #region CONSTRUCTOR

        public LifeCondition()
        {
        }

        #endregion
        /// <summary>
        /// This can be used for checking shield or health.
        /// </summary>
        public override bool Check(AbilityEventData pAbilityEventData, ConditionData conditionData)
        {
            // A missing filter fails the condition.
            if (conditionData.Filter == null)
                return false;

            FilterData filter = conditionData.Filter;
            TargetGroup targetGroup = pAbilityEventData.TargetGroup;
            Creature creature = null;
            Support support = null;
            // Both components are looked up because the source card may be a creature, a support,
            // or neither.
            if (pAbilityEventData.SourceCard != null)
            {
                creature = pAbilityEventData.SourceCard.GetComponent<Creature>();
                support = pAbilityEventData.SourceCard.GetComponent<Support>();
            }

            // The target-relative test ignores Count's value. The source player needs at least the
            // health of each targeted player, and the source creature at least the toughness of
            // each targeted creature. Targeted supports are not compared.
            if (filter.Count.ComparisonType == ComparisonType.DifferenceGreaterEqual)
            {
                for (int i = 0; i < targetGroup.Players.Count; i++)
                {
                    if (pAbilityEventData.SourceController.Player.Health < targetGroup.Players[i].Player.Health)
                    {
                        return false;
                    }
                }
                for (int i = 0; i < targetGroup.Creatures.Count; i++)
                {
                    // Without a source creature, any targeted creature fails the test.
                    if (creature == null || creature.CurrentToughness < targetGroup.Creatures[i].CurrentToughness)
                    {
                        return false;
                    }
                }
                return true;
            }


            else if (conditionData.SourceType == SourceType.Any)
            {
                // This uses the overload of Check that also receives the event data, whereas the
                // card-based checks below pass only the value.
                return filter.Count.Check(pAbilityEventData.SourceController.Player.Health, pAbilityEventData);
            }
            else
            {
                // A creature is tested before a support, so a card holding both components is
                // judged by toughness.
                if (creature != null)
                {
                    return filter.Count.Check(creature.CurrentToughness);
                }
                else if(support != null && support.Stats != null)
                {
                    return filter.Count.Check(support.Stats.SupportShield);
                }
            }
            // This is reached when the source card is neither a creature nor a support with stats.
            return false;
        }
        public override string GetDescription(CardData cardData, ConditionData conditionData)
        {
            FilterData filter = conditionData.Filter;
            if (filter.Count == null)
                return string.Empty;



            StringBuilder sb = new StringBuilder();

            // SourceTypes other than This and Any leave the subject empty.
            switch (conditionData.SourceType)
            {
                case SourceType.This:
                    sb.AppendFormat("{0} has", cardData.Title);
                    break;
                case SourceType.Any:
                    sb.AppendFormat("{0} has", ("the owner of the card"));
                    break;
            }


            sb.AppendFormat(" {0} health", DescriptionGenerator.GetComparisonValue(filter.Count));

            if (filter.Count.ComparisonType == ComparisonType.DifferenceGreaterEqual)
            {
                sb.Append(" than the target of the ability");
            }


            return sb.ToString();
        }
    }
}
