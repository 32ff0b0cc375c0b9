/*
 * Represents one encounter objective by combining static ObjectiveData (texts, image, reward
 * references and conditions) with a mutable ObjectiveInfo that carries the player's progress. The
 * owning Encounter sets the back-reference and swaps the info through SetProgression when fresh
 * progress arrives. Completed, Id and IsUnlocked read through to whatever info is current. The
 * condition list drives the type checks, the tier filters against the current tier table and the
 * placeholder substitution in localized descriptions.
 */
using PRIDEREN.Data;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

namespace PRIDEREN.Model
{
	public class EncounterObjective
    {
        #region Properties
        /// <summary>
        /// Null is tolerated: Id then reads empty, Completed and IsUnlocked read false, and
        /// Complete does nothing.
        /// </summary>
        private ObjectiveInfo m_pInfo;

		public EncounterObjective (ObjectiveData pData, ObjectiveInfo pInfo)
        {
            if (pData != null && pData.Conditions != null && pData.Conditions.Count > 0 || pInfo != null)
            {
                m_pInfo = pInfo;
                Description = pData.Description;
                Title       = pData.Title;
                Image       = pData.Image;
                RewardRef   = pData.RewardRef;
                RepeatableRewardRef = pData.RepeatableRewardRef;

                Conditions  = pData.Conditions;

                if (pData.Conditions != null && pData.Conditions.Count > 0)
                {
                    // The objective's type is taken from the first condition only; with no
                    // conditions it keeps the enum's default value.
                    ObjectiveType = pData.Conditions[0].ObjectiveType;
                }
            }
            else
            {
                throw new System.ArgumentException("No Data on Encounter Objective");
            }
        }

        public string Id 
        {
            get
            {
                if (m_pInfo != null)
                    return m_pInfo.Id;
                
                return string.Empty;
            }
        }

        public Encounter Encounter { get; set; }

		public bool Completed
		{
			get {
                if(m_pInfo != null)
                    return m_pInfo.Completed;

                return false;
            }
		}

		public bool Repeated { get; set; }

		public List<ObjectiveCondition> Conditions { get; private set; }

		public ObjectiveType ObjectiveType { get; private set; }

		public string Image { get; private set; }

        public string RewardRef { get; private set; }
        
        public string RepeatableRewardRef { get; private set; }

		public string Title { get; private set; }

		public string Description { get; private set; }
        #endregion

        #region Methods   

        #region Public
		/// <summary>
		/// Plain factory over the constructor, which throws ArgumentException when pInfo is null
		/// and pData is null or has no conditions.
		/// </summary>
		public static EncounterObjective Create(ObjectiveData pData, ObjectiveInfo pInfo)
		{
			return new EncounterObjective(pData, pInfo);
		}

        #endregion

        #region Utilities
		
        /// <summary>
        /// Swaps in a new info object instead of copying fields, so later reads of Completed, Id
        /// and IsUnlocked follow the new one.
        /// </summary>
        public void SetProgression(ObjectiveInfo pObjectiveInfo)
        {
            m_pInfo = pObjectiveInfo;
        }

        /// <summary>
        /// This check and the three below each scan all conditions and return true if any one has
        /// the given type; null or empty conditions give false.
        /// </summary>
        public bool IsProgression()
        {
            if (Conditions != null)
            {               
                for (int k = 0; k < Conditions.Count; k++)
                {
                    if (Conditions[k].ObjectiveType == ObjectiveType.EventScore)
                        return true;
                }
            }

            return false;
        }

        public bool IsCompetition()
        {
            if (Conditions != null)
            {
                for (int k = 0; k < Conditions.Count; k++)
                {
                    if (Conditions[k].ObjectiveType == ObjectiveType.LeaderboardRank)
                        return true;
                }
            }

            return false;
        }

        public bool IsGuildProgression()
        {
            if (Conditions != null)
            {
                for (int k = 0; k < Conditions.Count; k++)
                {
                    if (Conditions[k].ObjectiveType == ObjectiveType.GuildEventScore)
                        return true;
                }
            }

            return false;
        }

        public bool IsGuildCompetition()
        {
            if (Conditions != null)
            {
                for (int k = 0; k < Conditions.Count; k++)
                {
                    if (Conditions[k].ObjectiveType == ObjectiveType.GuildEventLeaderboardRank)
                        return true;
                }
            }

            return false;
        }
        
        /// <summary>
        /// Loads the localized text for the key and fills its placeholders from each condition in
        /// turn. Each Replace substitutes every occurrence and so removes the placeholder, which
        /// means the first condition with a value wins: 'Win {0} games' with conditions valued 3
        /// and 5 becomes 'Win 3 games'.
        /// </summary>
        public static string GetObjectiveDescLocalized(string sDescriptionKey, List<ObjectiveCondition> lConditions)
        {            
            string desc = Lorrorio.Localization.Localization.GetString(sDescriptionKey);

            if (lConditions != null)
            {
                for (int k = 0; k < lConditions.Count; k++)
                {
                    var c = lConditions[k];

                    if (c != null)
                    {
                        var replaceKey = "{0}";
                        if (desc.Contains(replaceKey) && c.Value != null)
                        {
                            desc = desc.Replace(replaceKey, c.Value.Value.ToString());
                        }

                        replaceKey = "{Count}";
                        if (desc.Contains(replaceKey) && c.Value != null)
                        {
                            desc = desc.Replace(replaceKey, c.Value.Value.ToString());
                        }

                        replaceKey = "{BasePower}";
                        if (c.BasePower != null)
                        {
                            var value = c.BasePower.Value;
                            desc = desc.Replace(replaceKey, value.ToString());
                        }


                        replaceKey = "{BaseToughness}";
                        if (c.BaseToughness != null)
                        {
                            var value = c.BaseToughness.Value;
                            desc = desc.Replace(replaceKey, value.ToString());
                        }

                        replaceKey = "{BaseShield}";
                        if (c.BaseShield != null)
                        {
                            var value = c.BaseShield.Value;
                            desc = desc.Replace(replaceKey, value.ToString());
                        }

                        replaceKey = "{ConvertedCost}";
                        if (c.ConvertedCost != null)
                        {
                            var value = c.ConvertedCost.Value;
                            desc = desc.Replace(replaceKey, value.ToString());
                        }

                        replaceKey = "{ObjectiveType}";
                        // Enum names containing 'Cast' get the Cast hint link and title; every
                        // other type gets the Summon one.
                        var castOrSummon = c.ObjectiveType.ToString().Contains("Cast");
                        string sTitleKey;
                        string sLink = "<b><u>";

                        if(castOrSummon)
                        {
                            sTitleKey = "Cast_title";
                            sLink += "<link=AbilityHint_Cast>";
                        }
                        else
                        {
                            sTitleKey = "Summon_title";
                            sLink += "<link=AbilityHint_Summon>";
                        }

                        // Wraps the localized title in bold, underline and link tags that name the
                        // hint to open.
                        desc = desc.Replace(replaceKey, sLink + Lorrorio.Localization.Localization.GetString( sTitleKey ) + "</link></u></b>");

                        // Complex types and subtypes (new-fangled)
                        try
                        {
                            if (c.Types != null)
                            {
                                string sPlaceholde = string.Empty, sLoca = string.Empty;
                                Regex regex = null;
                                // Placeholders are numbered from 1 by position: Types[0] fills
                                // {CardType1} and Types[1] fills {CardType2}, and only the first
                                // occurrence of each is replaced. Types other than the three
                                // listed are replaced with an empty string.
                                for (int i = 0; i < c.Types.Count; ++i)
                                {
                                    switch ( c.Types[ i ] )
                                    {
                                        case CardType.Creature:
                                            sLoca = Lorrorio.Localization.Localization.GetString( "General_Creature_Type_Attacker" );
                                            break;
                                        case CardType.Support:
                                            sLoca = Lorrorio.Localization.Localization.GetString( "Settings_Autocast_Supports" );
                                            break;
                                        case CardType.Spell:
                                            sLoca = Lorrorio.Localization.Localization.GetString( "Settings_Autocast_Spells" );
                                            break;

                                        default:
                                            sLoca = string.Empty;
                                            break;
                                    }
                                    sPlaceholde = "{CardType" + ( i + 1 ) + "}";
                                    regex = new Regex( sPlaceholde );
                                    desc = regex.Replace( desc, sLoca, 1 );
                                }
                            }

                            if( c.SubTypes != null )
                            {
                                string sPlaceholde = string.Empty;
                                string sLoca = string.Empty;
                                Regex regex = null;

                                for( int i = 0; i < c.SubTypes.Count; ++i )
                                {
                                    // Subtype text comes from a key built from the enum name with
                                    // a 'Subtypes_' prefix, using the same numbering as card
                                    // types.
                                    sLoca = Lorrorio.Localization.Localization.GetString( "Subtypes_" + c.SubTypes[ i ].ToString() );
                                    sPlaceholde = "{CardSubtype" + ( i + 1 ) + "}";

                                    regex = new Regex( sPlaceholde );
                                    desc = regex.Replace(desc, sLoca, 1);
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            // A failure here is logged, the description built so far is kept, and
                            // the remaining conditions are still processed.
                            Debug.LogException(e);
                        }

                    }
                }
            }

            return desc;
        }

        /// <summary>
        /// Marks the current info completed; with no info the call has no effect.
        /// </summary>
        public void Complete()
        {
            if (m_pInfo != null)
            {
                m_pInfo.Completed = true;
            }
        }
        
        /// <summary>
        /// Compares the tier's position in the current tier table with each Tier condition's value
        /// and returns true only on an exact match. A tier missing from the table has index -1.
        /// </summary>
        public bool IsInExactTier(TierData tier)
        {
            var tiersData = ApplicationContextProxy.StaticDatabaseLocator.Get<ITiersDatabase>().GetCurrentTiers().GetComponent<TiersData>();

            if (Conditions != null)
            {               
                for (int k = 0; k < Conditions.Count; k++)
                {
                    if (Conditions[k].ObjectiveType == ObjectiveType.Tier &&
                        Conditions[k].Value.Value == tiersData.Tiers.IndexOf(tier))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

		/// <summary>
		/// Acts as a filter: it returns true if any Tier condition accepts the tier's index, and
		/// also true when there is no Tier condition at all. It returns false when Tier conditions
		/// exist but none accepts the index. None and DifferenceGreaterEqual never accept, yet they
		/// still count as tier conditions.
		/// </summary>
		public bool IsInTier(TierData tier)
		{
			bool hasTierCondition = false;

            var tiersData = ApplicationContextProxy.StaticDatabaseLocator.Get<ITiersDatabase>().GetCurrentTiers().GetComponent<TiersData>();

            if (Conditions != null)
			{               
                for (int k = 0; k < Conditions.Count; k++)
				{
					if (Conditions[k].ObjectiveType != ObjectiveType.Tier)
						continue;

					hasTierCondition = true;
                    var tierIndex = tiersData.Tiers.IndexOf(tier);

                    switch (Conditions[k].Value.ComparisonType)
                    {
                    case ComparisonType.None:
                        // ignore it
                        break;
                    case ComparisonType.GreaterEqual:
                        if (tierIndex >= Conditions[k].Value.Value) return true;
                        break;
                    case ComparisonType.LessEqual:
                        if (tierIndex <= Conditions[k].Value.Value) return true;
                        break;
                    case ComparisonType.Greater:
                        if (tierIndex > Conditions[k].Value.Value) return true;
                        break;
                    case ComparisonType.Less:
                        if (tierIndex < Conditions[k].Value.Value) return true;
                        break;
                    case ComparisonType.Equal:
                        if (tierIndex == Conditions[k].Value.Value) return true;
                        break;
                    case ComparisonType.DifferenceGreaterEqual:
                        break;
					// Range excludes the lower value and includes Max: with Value 1 and Max 3,
					// indices 2 and 3 pass and index 1 does not.
					case ComparisonType.Range:
                        if (tierIndex > Conditions[k].Value.Value && tierIndex <= Conditions[k].Value.Max) return true;
                        break;
                    }
				}
			}

			return !hasTierCondition;
		}

        /// <summary>
        /// Reads the current info's Unlocked flag.
        /// </summary>
        public bool IsUnlocked()
        {
            if (m_pInfo != null)
            {
                return m_pInfo.Unlocked;
            }

            return false;
        }
        #endregion

        #endregion
    }
}
