/*
 * Turns a list of objective conditions into one English sentence. Generate walks the conditions in
 * order and appends a phrase for each, choosing a helper by ObjectiveType; each helper maps the
 * condition's comparison type onto a fixed template. Phrases are joined with commas, a final " and
 * " and a closing period, then the first character is capitalized. Tier conditions map 1, 2 and 3
 * to Silver, Gold and Platinum and any other number to Bronze.
 */
using System.Collections.Generic;
using UnityEngine;
using PRIDEREN.Data;

namespace PRIDEREN.Model
{
    public static class ObjectiveDescriptionGenerator
    {
        public static string Generate(ObjectivePeriod eObjectivePeriod, List<ObjectiveCondition> lObjectiveConditions)
        {
            // Starts empty, so an empty list returns an empty string with no separators.
            string finalStr = string.Empty;

            for (int i = 0; i < lObjectiveConditions.Count; i++)
            {
                ObjectiveCondition condition = lObjectiveConditions[i];
                // A condition whose type has no branch below adds no phrase but still receives a
                // separator.
                if (condition.ObjectiveType == ObjectiveType.LeaderboardRank)
                {
                    // This helper returns object, and += concatenates it through its string form.
                    finalStr += GetLeaderboardRankDescription(condition.Value);
                }
                else if (condition.ObjectiveType == ObjectiveType.GuildEventLeaderboardRank)
                {
                    // Guild event leaderboard conditions are phrased as coalition ranks.
                    finalStr += GetCoalitionRankDescription(condition.Value);
                }
                else if (condition.ObjectiveType == ObjectiveType.EventScore)
                {
                    finalStr += GetEventScoreDescription(condition.Value);
                }
                else if (condition.ObjectiveType == ObjectiveType.Tier)
                {
                    finalStr += GetTierDescription(condition.Value);
                }
                else if (condition.ObjectiveType == ObjectiveType.EventResult)
                {
                    // Event results read the condition's EventTeamResult instead of its Value.
                    finalStr += GetEventResultDescription(condition.EventTeamResult);
                }

                // Separator example with three conditions A, B and C: i=0 gets ", ", i=1 equals
                // Count-2 and gets " and ", and i=2 is last and gets ".", giving "A, B and C.";
                // with a single condition only the period is added.
                if (i >= lObjectiveConditions.Count - 1)
                {
                    finalStr += ".";
                }
                else if (i >= lObjectiveConditions.Count - 2)
                {
                    finalStr += " and ";
                }
                else
                {
                    finalStr += ", ";
                }
            }

            if (!string.IsNullOrEmpty(finalStr))
            {
                // Only the first character is raised, so "score 10 points." becomes "Score 10
                // points." and the rest stays as the helpers produced it.
                finalStr = char.ToUpper(finalStr[0]) + finalStr.Substring(1);
            }

            return finalStr;
        }

        /// <summary>
        /// Returns an empty string for a null value or for a comparison type with no case.
        /// </summary>
        private static object GetLeaderboardRankDescription(ComparisonValue pComparisonValue)
        {
            string finalStr = string.Empty;

            if (pComparisonValue != null)
            {
                int value = pComparisonValue.Value;
                // Max is read for every comparison but used only by Range.
                int max = pComparisonValue.Max;

                switch (pComparisonValue.ComparisonType)
                {
                    case ComparisonType.GreaterEqual:
                        // Example: GreaterEqual with Value 3 gives "get a 3° or higher leaderboard
                        // rank".
                        finalStr = string.Format("get a {0}° or higher leaderboard rank", value);
                        break;
                    case ComparisonType.LessEqual:
                        finalStr = string.Format("get a {0}° or lesser leaderboard rank", value);
                        break;
                    case ComparisonType.Less:
                        finalStr = string.Format("get a leaderboard rank lesser than {0}°", value);
                        break;
                    case ComparisonType.Greater:
                        finalStr = string.Format("get a leaderboard rank higher than {0}°", value);
                        break;
                    case ComparisonType.Equal:
                        finalStr = string.Format("get a {0}° leaderboard rank", value);
                        break;
                    case ComparisonType.Range:
                        // Range example: Value 1 and Max 10 give "get a leaderboard rank between
                        // 1° and 10°".
                        finalStr = string.Format("get a leaderboard rank between {0}° and {1}°", value, max);
                        break;
                }
            }

            return finalStr;
        }

        /// <summary>
        /// Same templates as the leaderboard helper, with coalition in place of leaderboard; empty
        /// for null or an unmatched type.
        /// </summary>
        private static string GetCoalitionRankDescription(ComparisonValue pComparisonValue)
        {
            string finalStr = string.Empty;

            if (pComparisonValue != null)
            {
                int value = pComparisonValue.Value;
                int max = pComparisonValue.Max;

                switch (pComparisonValue.ComparisonType)
                {
                    case ComparisonType.GreaterEqual:
                        finalStr = string.Format("get a {0}° or higher coalition rank", value);
                        break;
                    case ComparisonType.LessEqual:
                        finalStr = string.Format("get a {0}° or lesser coalition rank", value);
                        break;
                    case ComparisonType.Less:
                        finalStr = string.Format("get a coalition rank lesser than {0}°", value);
                        break;
                    case ComparisonType.Greater:
                        finalStr = string.Format("get a coalition rank higher than {0}°", value);
                        break;
                    case ComparisonType.Equal:
                        finalStr = string.Format("get a {0}° coalition rank", value);
                        break;
                    case ComparisonType.Range:
                        finalStr = string.Format("get a coalition rank between {0}° and {1}°", value, max);
                        break;
                }
            }

            return finalStr;
        }

        /// <summary>
        /// Scores are plain numbers without the degree sign, e.g. Range with Value 100 and Max 500
        /// gives "score between 100 and 500 points".
        /// </summary>
        private static string GetEventScoreDescription(ComparisonValue pComparisonValue)
        {
            string finalStr = string.Empty;

            if (pComparisonValue != null)
            {
                int value = pComparisonValue.Value;
                int max = pComparisonValue.Max;

                switch (pComparisonValue.ComparisonType)
                {
                    case ComparisonType.GreaterEqual:
                        finalStr = string.Format("score {0} or more points", value);
                        break;
                    case ComparisonType.LessEqual:
                        finalStr = string.Format("score {0} or less points", value);
                        break;
                    case ComparisonType.Less:
                        finalStr = string.Format("score less than {0} points", value);
                        break;
                    case ComparisonType.Greater:
                        finalStr = string.Format("score more than {0} points", value);
                        break;
                    case ComparisonType.Equal:
                        finalStr = string.Format("score {0} points", value);
                        break;
                    case ComparisonType.Range:
                        finalStr = string.Format("score between {0} and {1} points", value, max);
                        break;
                }
            }

            return finalStr;

        }

        private static string GetTierDescription(ComparisonValue pComparisonValue)
        {
            string finalStr = string.Empty;

            if (pComparisonValue != null)
            {
                string strTier = string.Empty;
                // The inline mapping matches GetTierName: 1 is Silver, 2 is Gold, 3 is Platinum,
                // and anything else, including 0 or negatives, is Bronze.
                switch (pComparisonValue.Value)
                {
                    case 1:
                        strTier = "Silver";
                        break;
                    case 2:
                        strTier = "Gold";
                        break;
                    case 3:
                        strTier = "Platinum";
                        break;
                    default:
                        strTier = "Bronze";
                        break;
                }

                switch (pComparisonValue.ComparisonType)
                {
                    case ComparisonType.GreaterEqual:
                        finalStr = string.Format("while on {0} or higher Tier", strTier);
                        break;
                    case ComparisonType.LessEqual:
                        finalStr = string.Format("while on {0} or lesser Tier", strTier);
                        break;
                    case ComparisonType.Less:
                        finalStr = string.Format("while on a lesser Tier than {0}", strTier);
                        break;
                    case ComparisonType.Greater:
                        finalStr = string.Format("while on a higher Tier than {0}", strTier);
                        break;
                    case ComparisonType.Equal:
                        // Equal names only the tier, e.g. Value 2 gives "while on Gold".
                        finalStr = string.Format("while on {0}", strTier);
                        break;
                    case ComparisonType.Range:
                        // Only Range converts Max, e.g. Value 0 and Max 3 give "while between
                        // Tiers Bronze and Platinum".
                        finalStr = string.Format("while between Tiers {0} and {1}", strTier, GetTierName(pComparisonValue.Max));
                        break;
                }
            }


            return finalStr;

        }

        /// <summary>
        /// Any number outside 1 to 3 falls to Bronze, so an unexpected Max prints Bronze instead of
        /// failing.
        /// </summary>
        private static string GetTierName(int iTier)
        {
            switch (iTier)
            {
                case 1:
                    return "Silver";
                case 2:
                    return "Gold";
                case 3:
                    return "Platinum";
                default:
                    return "Bronze";
            }
        }

        /// <summary>
        /// Reads EventResultType directly, so the condition must carry result data; a result type
        /// with no case yields an empty string.
        /// </summary>
        private static string GetEventResultDescription(EventTeamResultData pEventResultData)
        {
            string finalStr = string.Empty;
            switch (pEventResultData.EventResultType)
            {
                case EventResultType.Victory:
                    // Each phrase ends with the team's string form, appended by concatenation.
                    finalStr = "Event ends with player's team being victorious and player's team is " + pEventResultData.Team;
                    break;
                case EventResultType.Draw:
                    finalStr = "Event ends on Draw and player's team is " + pEventResultData.Team;
                    break;
                case EventResultType.Defeat:
                    finalStr = "Event ends with player's team being defeated and player's team is " + pEventResultData.Team;
                    break;
            }

            return finalStr;
        }
    }
}
