/*
 * Implements the Evergreen condition, which tests whether a card carries evergreen effect
 * components. Each evergreen type in the filter is mapped to a component Type through
 * EffectUtility. The trigger card is used when present, otherwise the source card. The filter's
 * Operator decides whether any, all, or none of the types must be present. HasFilterEvergreen
 * performs the per-type test, and for counted effects it also applies the filter's Count.
 */
using Lorrorio.Core;
using PRIDEREN.Abilities;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

using System;
using PRIDEREN.Effects;
using PRIDEREN.Model;

namespace PRIDEREN.Conditions
{
    [ConditionResolver(ConditionType.Evergreen)]
    public class EvergreenCondition : ConditionBase
    {

        #region CONSTRUCTOR

        public EvergreenCondition() : base()
        {
        }

        #endregion

        public override bool Check(AbilityEventData pAbilityEventData, ConditionData conditionData)
        {
            // The nullable value tracks three states: unset, passed, and failed. Any path that
            // leaves it unset, such as an empty type list or an unknown Operator, ends as false.
            bool? isFilterChecked = null;

            if (conditionData.Filter.EvergreenTypeFilter != null && conditionData.Filter.EvergreenTypeFilter.EvergreenTypes.Count > 0)
            {
                EvergreenTypeFilterData evergreenFilter = conditionData.Filter.EvergreenTypeFilter;


                if (evergreenFilter.Operator == BooleanOperator.Or)
                {
                    for (int i = 0; i < evergreenFilter.EvergreenTypes.Count; i++)
                    {
                        Type evergreenType = EffectUtility.GetTypeFromEvergreen(conditionData.Filter.EvergreenTypeFilter.EvergreenTypes[i]);

                        Card card = pAbilityEventData.TriggerCard;

                        if (card == null)
                            card = pAbilityEventData.SourceCard;

                        // With neither a trigger card nor a source card, the Or loop stops with
                        // the result still unset, so the condition fails.
                        if (card == null)
                            break;

                        // The first matching type is enough. For example, a filter listing two
                        // types passes if the card has the second one, even when it lacks the
                        // first.
                        if (HasFilterEvergreen(evergreenType, card, conditionData))
                        {
                            isFilterChecked = true;
                            break;
                        }
                    }
                }
                else if (evergreenFilter.Operator == BooleanOperator.And)
                {
                    for (int i = 0; i < evergreenFilter.EvergreenTypes.Count; i++)
                    {
                        Type evergreenType = EffectUtility.GetTypeFromEvergreen(conditionData.Filter.EvergreenTypeFilter.EvergreenTypes[i]);

                        Card card = pAbilityEventData.TriggerCard;

                        // If both the trigger and source cards are missing, the And check fails at
                        // once.
                        if (card == null)
                        {
                            if (pAbilityEventData.SourceCard == null)
                            {
                                isFilterChecked = false;
                                break;
                            }
                            else
                            {
                                card = pAbilityEventData.SourceCard;
                            }
                        }


                        // Each listed type must be present. One missing type decides the result as
                        // false.
                        if (!HasFilterEvergreen(evergreenType, card, conditionData))
                        {
                            isFilterChecked = false;
                            break;
                        }
                    }

                    // Every type was found, so the And check passes.
                    if (isFilterChecked == null)
                        isFilterChecked = true;
                }


                else if (evergreenFilter.Operator == BooleanOperator.Non)
                {
                    for (int i = 0; i < evergreenFilter.EvergreenTypes.Count; i++)
                    {
                        Type evergreenType = EffectUtility.GetTypeFromEvergreen(conditionData.Filter.EvergreenTypeFilter.EvergreenTypes[i]);

                        Card card = pAbilityEventData.TriggerCard;

                        if (card == null)
                        {
                            if (pAbilityEventData.SourceCard == null)
                            {
                                isFilterChecked = false;
                                break;
                            }
                            else
                            {
                                card = pAbilityEventData.SourceCard;
                            }
                        }

                        // Under Non, finding any listed type fails the condition.
                        if (HasFilterEvergreen(evergreenType, card, conditionData))
                        {
                            isFilterChecked = false;
                            break;
                        }
                    }

                    // No listed type was found on the card, so the Non check passes.
                    if (isFilterChecked == null)
                        isFilterChecked = true;

                }
            }

            return isFilterChecked.GetValueOrDefault(false);

        }

        public override string GetDescription(CardData cardData, ConditionData conditionData)
        {
            FilterData filter = conditionData.Filter;
            StringBuilder sb = new StringBuilder();


            switch (conditionData.SourceType)
            {
                case SourceType.This:
                    sb.AppendFormat("{0}", cardData.Title);
                    break;
                case SourceType.Any:
                    sb.AppendFormat("{0}", "the target of the ability");
                    break;
            }

            if (filter.EvergreenTypeFilter != null)
            {
                // The placeholders are reversed, so the comparison text is written before the list
                // of types, giving "has <comparison> <types>".
                sb.AppendFormat(" has {1} {0}", DescriptionGenerator.GetCollection(filter.EvergreenTypeFilter.EvergreenTypes, true, filter.EvergreenTypeFilter.Operator), DescriptionGenerator.GetComparisonValue(filter.Count));
            }

            return string.Format("{0}", sb.ToString());

        }
        /// <summary>
        /// Returns whether the card has a component of the given type. If that component implements
        /// ICountedEffect, its count must also satisfy the filter's Count. For example, a counted
        /// effect with count 2 under a "greater or equal 3" Count does not qualify.
        /// </summary>
        protected bool HasFilterEvergreen(Type pType, Card pCard, ConditionData pConditionData)
        {
            bool hasEvergreen = false;

            Component component = pCard.GetComponent(pType);

            if (component != null)
            {
                hasEvergreen = true;

                ICountedEffect countedEffect = component as ICountedEffect;
                if (countedEffect != null)
                {
                    hasEvergreen = pConditionData.Filter.Count.Check(countedEffect.GetCount());
                }
            }

            return hasEvergreen;
        }
    }
}
