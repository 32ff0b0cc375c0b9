/*
 * Implements the GemCount condition, which counts gems on the board through BoardController and
 * tests the count against the filter's Count. When a GemFilter with ability types is present,
 * counts are restricted by that filter. Otherwise only mana colors are used. The ManaColorFilter
 * Operator chooses between one combined count for all colors (And) and a separate count per color
 * where any single match passes (Or). IncludePlaneswalker adds the board's gem loyalty count to
 * the And total, or tests it as an extra candidate under Or.
 */
using Lorrorio.Core;
using PRIDEREN.Abilities;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Model;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace PRIDEREN.Conditions
{
    [ConditionResolver(ConditionType.GemCount)]
    public class GemCountCondition : ConditionBase
    {
        #region CONSTRUCTOR

        public GemCountCondition():base()
        {
        }

        #endregion

        #region OVERRIDES

        public override bool Check(AbilityEventData pAbilityEventData, ConditionData conditionData)
        {
            FilterData filter = conditionData.Filter;

            // A filter lacking Count or mana colors places no requirement, so the condition
            // passes.
            if (filter == null || filter.Count == null || filter.ManaColorFilter == null || filter.ManaColorFilter.ManaColors == null)
                return true;

            // With no BoardController instance there is no board to count, and the condition also
            // passes.
            if (BoardController.Instance != null)
            {
                int gemCount = 0;
                if (filter.GemFilter != null && filter.GemFilter.GemAbilityTypes != null && filter.GemFilter.GemAbilityTypes.Count > 0)
                {
                    // An empty color list with no planeswalker inclusion counts by gem filter
                    // alone. This path is scoped by the filter's ControlType relative to the
                    // source controller.
                    if (filter.ManaColorFilter.ManaColors.Count == 0 && filter.ManaColorFilter.IncludePlaneswalker == false)
                    {
                        gemCount = BoardController.Instance.Board.GetGemCount(filter.GemFilter, filter.ControlType, pAbilityEventData.SourceController);

                        return filter.Count.Check(gemCount);
                    }

                    switch (filter.ManaColorFilter.Operator)
                    {
                        case BooleanOperator.And:
                            // And makes one call for the whole color list. The loyalty count is
                            // then added before the single comparison.
                            gemCount = BoardController.Instance.Board.GetGemCount(filter.ManaColorFilter.ManaColors, filter.GemFilter);

                            if (filter.ManaColorFilter.IncludePlaneswalker)
                            {
                                gemCount += BoardController.Instance.Board.GetGemLoyaltyCount();
                            }
                            return filter.Count.Check(gemCount);
                        case BooleanOperator.Or:
                            // Or passes on the first color whose own count satisfies Count. For
                            // example, with Count at least 3, 2 red gems and 4 blue gems, blue
                            // passes.
                            for (int i = 0; i < filter.ManaColorFilter.ManaColors.Count; i++)
                            {
                                gemCount = BoardController.Instance.Board.GetGemCount(filter.ManaColorFilter.ManaColors[i], filter.GemFilter);

                                if (filter.Count.Check(gemCount))
                                {
                                    return true;
                                }
                            }
                            if (filter.ManaColorFilter.IncludePlaneswalker)
                            {
                                gemCount = BoardController.Instance.Board.GetGemLoyaltyCount();
                                if (filter.Count.Check(gemCount))
                                    return true;
                            }
                            return false;
                    }

                    // Operators other than And and Or fail this gem-filter path.
                    return false;

                }


                switch (filter.ManaColorFilter.Operator)
                {
                    case BooleanOperator.And:
                        gemCount = BoardController.Instance.Board.GetGemCount(filter.ManaColorFilter.ManaColors);

                        if (filter.ManaColorFilter.IncludePlaneswalker)
                        {
                            gemCount += BoardController.Instance.Board.GetGemLoyaltyCount();
                        }
                        return filter.Count.Check(gemCount);
                    case BooleanOperator.Or:

                        // A Planeswalker card type filter adds colors to a copy of the filter
                        // list. It adds the controller's mana colors, or every mana color
                        // for a colorless planeswalker, for this check only.
                        List<ManaColor> manaColors = new List<ManaColor>(filter.ManaColorFilter.ManaColors);
                        // Planeswalker colors are added only on this Or path without a gem filter.
                        // The And path and the gem-filter paths use the listed colors alone.
                        if (filter != null && filter.CardTypeFilter != null && filter.CardTypeFilter.CardTypes != null && filter.CardTypeFilter.CardTypes.Contains(CardType.Planeswalker))
                        {
                            ManaData plainswalkerColor = pAbilityEventData.SourceController.Player.Planeswalker.Data.Mana;

                            // A colored planeswalker contributes its controller's Mana component
                            // colors. A colorless one contributes every color in
                            // Constants.kManaColors, so any color's count can satisfy the check.
                            if (!ManaUtilities.IsColorless(plainswalkerColor))
                            {
                                foreach (ManaColor color in pAbilityEventData.SourceController.Player.GetComponent<Model.Mana>().Colors)
                                {
                                    if (!manaColors.Contains(color))
                                        manaColors.Add(color);
                                }
                            }
                            else
                            {
                                foreach(ManaColor color in Constants.kManaColors)
                                {
                                    if (!manaColors.Contains(color))
                                        manaColors.Add(color);
                                }
                            }


                        }

                        for (int i = 0; i < manaColors.Count; i++)
                        {
                            gemCount = BoardController.Instance.Board.GetGemCount(manaColors[i]);

                            if (filter.Count.Check(gemCount))
                            {
                                return true;
                            }
                        }
                        // The loyalty count is tried only after every color has failed.
                        if (filter.ManaColorFilter.IncludePlaneswalker)
                        {
                            gemCount = BoardController.Instance.Board.GetGemLoyaltyCount();
                            if (filter.Count.Check(gemCount))
                                return true;
                        }
                        return false;
                }
                // An unrecognized Operator fails the condition, even though a missing board passes
                // it.
                return false;
            }
            return true;
        }

        public override string GetDescription(CardData cardData, ConditionData conditionData)
        {
            FilterData filter = conditionData.Filter;
            if (filter.Count == null)
                return string.Empty;

            StringBuilder sb = new StringBuilder();

            // The verb form depends only on Count.Value. For example, a Value of 2 gives "there
            // are", and a Value of 0 gives "there is".
            if (filter.Count != null && filter.Count.Value > 0)
            {
                sb.Append("there are");
            }
            else
            {
                sb.Append("there is");
            }
            // An exact comparison with zero reads as "there is no <gems>".
            if (filter.Count != null && filter.Count.Value == 0 && filter.Count.ComparisonType == ComparisonType.Equal)
            {
                sb.Append(" no");
            }

            sb.AppendFormat(" {0}", DescriptionGenerator.GetSubject(filter, "gem", false));
            return string.Format("{0}", sb.ToString());
        }

        #endregion
    }
}
