/*
 * Tracks match bonuses for the five colours and for planeswalker loyalty, each kept as a main list
 * plus a buffer list of newly granted bonuses. The constructor seeds each main list with one
 * override entry. AddBonus writes into main lists, while AddBonusToBuffer and the card and
 * planeswalker variants write into buffers; those two variants enforce per-source limits and
 * record their sources in two maps. AddBuffersToMainList later merges buffers into main lists, and
 * the two RemoveAll overloads expire bonuses by duration or by source card. Mutating methods only
 * set a dirty flag, and GetManaIntensity recomputes the normalised colour intensities lazily.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIDEREN.Data;
using PRIDEREN.Controller;

namespace PRIDEREN.Model
{
    //===================================================
    /// <summary>
    /// A Data Container for MatchBonus(es). It also contains the logic for retrieving Match Bonus.
    /// </summary>
    //===================================================
    public class MatchBonusPool 
    {
        #region --- CONST N ENUMS -------------------------
        #endregion  
        #region --- FIELDS --------------------------------
        /// <summary>
        /// This boolean is set to true whenever the MatchBonusPool is changed.
        /// </summary>
        private bool m_bRequireUpdate = true;

        /// <summary>
        /// Blue MatchBonus list.
        /// </summary>
        private List<MatchBonus> m_lBlueMatchBonuses;

        /// <summary>
        /// Green MatchBonus list.
        /// </summary>
        private List<MatchBonus> m_lGreenMatchBonuses;

        /// <summary>
        /// Red MatchBonus list.
        /// </summary>
        private List<MatchBonus> m_lRedMatchBonuses;

        /// <summary>
        /// White MatchBonus list.
        /// </summary>
        private List<MatchBonus> m_lWhiteMatchBonuses;

        /// <summary>
        /// Black MatchBonus list.
        /// </summary>
        private List<MatchBonus> m_lBlackMatchBonuses;

        /// <summary>
        /// Loyalty MatchBonus list.
        /// </summary>
        private List<MatchBonus> m_lLoyaltyMatchBonuses;

        /// <summary>
        /// Blue MatchBonus buffer list.
        /// </summary>
        private List<MatchBonus> m_lBlueMatchBufferBonuses;

        /// <summary>
        /// Green MatchBonus buffer list.
        /// </summary>
        private List<MatchBonus> m_lGreenMatchBufferBonuses;

        /// <summary>
        /// Red MatchBonus buffer list.
        /// </summary>
        private List<MatchBonus> m_lRedMatchBufferBonuses;

        /// <summary>
        /// White MatchBonus buffer list.
        /// </summary>
        private List<MatchBonus> m_lWhiteMatchBufferBonuses;

        /// <summary>
        /// Black MatchBonus buffer list.
        /// </summary>
        private List<MatchBonus> m_lBlackMatchBufferBonuses;

        /// <summary>
        /// Loyalty MatchBonus buffer list.
        /// </summary>
        private List<MatchBonus> m_lLoyaltyMatchBufferBonuses;

        /// <summary>
        /// Card To MatchBonuses map.
        /// </summary>
        private Dictionary<Card, List<MatchBonus>> m_dCardToMatchBonuses;

        /// <summary>
        /// Gem to planeswalker match bonus.
        /// </summary>
        private Dictionary<GemType, List<Planeswalker>> m_dGemsToPlaneswalkerBonuses;

        /// <summary>
        /// Gem intentsity list.
        /// </summary>
        private Dictionary<GemType, float> m_dGemIntensity;

        /// <summary>
        /// The gem types.
        /// </summary>
        private static GemType[] m_vGemTypeIntensity = 
        {
            GemType.Black,
            GemType.Blue,
            GemType.White,
            GemType.Green,
            GemType.Red
        };
        #endregion
        #region --- GETTERS AND SETTERS -------------------
        /// <summary>
        /// Gets or sets the black match bonus. 
        /// If the earlier match bonus exists, we will clear it.
        /// </summary>
        public int Black
        {
            // Reads the combined total through GetMatchBonus, so buffered bonuses count
            // immediately, and an override at the head of the black buffer hides the main list.
            get { return GetMatchBonus(GemType.Black); }
            set
            {
                // ClearBonuses runs first, so assigning any one colour also trims every other
                // colour's main list to its first entry and empties all buffers and both source
                // maps. For example, after Black = 3 a pending Red buffer bonus is gone.
                ClearBonuses();
                // Built as an override, like the constructor's seed entries, so each list's head
                // stays an override after a reset.
                MatchBonus result = new MatchBonus(value, true, null);
                // Replaces rather than inserts, so index 0 must exist; the constructor's seed
                // entry and ClearBonuses's trim provide it, and on an empty list the indexer
                // throws ArgumentOutOfRangeException. No separate dirty call is needed, because
                // ClearBonuses already set the flag and intensity is only recomputed on the next
                // GetManaIntensity.
                m_lBlackMatchBonuses[0] = result;
            }
        }

        /// <summary>
        /// Gets or sets the red match bonus. 
        /// If the earlier match bonus exists, we will clear it.
        /// </summary>
        public int Red
        {
            get { return GetMatchBonus(GemType.Red); }
            set
            {
                ClearBonuses();
                MatchBonus result = new MatchBonus(value, true, null);
                m_lRedMatchBonuses[0] = result;
            }
        }

        /// <summary>
        /// Gets or sets the blue match bonus.
        /// If the earlier match bonus exists, we will clear it.
        /// </summary>
        public int Blue
        {
            get { return GetMatchBonus(GemType.Blue); }
            set
            {
                ClearBonuses();
                MatchBonus result = new MatchBonus(value, true, null);
                m_lBlueMatchBonuses[0] = result;
            }
        }

        /// <summary>
        /// Gets or sets the green match bonus.
        /// If the earlier match bonus exists, we will clear it.
        /// </summary>
        public int Green
        {
            get { return GetMatchBonus(GemType.Green); }
            set
            {
                ClearBonuses();
                MatchBonus result = new MatchBonus(value, true, null);
                m_lGreenMatchBonuses[0] = result;
            }
        }

        /// <summary>
        /// Gets or sets the white match bonus.
        /// If the earlier match bonus exists, we will clear it.
        /// </summary>
        public int White
        {
            get { return GetMatchBonus(GemType.White); }
            set
            {
                ClearBonuses();
                MatchBonus result = new MatchBonus(value, true, null);
                m_lWhiteMatchBonuses[0] = result;
            }
        }

        /// <summary>
        /// Gets or sets the loyalty match bonus.
        /// If the earlier match bonus exists, we will clear it.
        /// </summary>
        public int Loyalty
        {
            // Loyalty maps to GemType.Planeswalker, which UpdateManaIntensity leaves out, so
            // loyalty values never shift the colour intensities.
            get { return GetMatchBonus(GemType.Planeswalker); }
            set
            {
                ClearBonuses();
                MatchBonus result = new MatchBonus(value, true, null);
                m_lLoyaltyMatchBonuses[0] = result;
            }
        }
        #endregion
        #region --- CTOR AND INITS ------------------------
        /// <summary>
        /// Initializes a new instance of the <see cref="MatchBonusPool"/> class.
        /// </summary>
        public MatchBonusPool(ManaData pManaModifier)
        {
            // Both source maps start empty. They gain entries only through CanAddPlaneswalkerBonus
            // and the two limited buffer methods.
            m_dCardToMatchBonuses = new Dictionary<Card, List<MatchBonus>>();
            m_dGemsToPlaneswalkerBonuses = new Dictionary<GemType, List<Planeswalker>>();

            // Each gem's main and buffer lists are created before AddBonus runs, because AddBonus
            // appends straight to the main list. The seed is an override entry whose value comes
            // from the matching ManaData colour.
            m_lBlueMatchBonuses = new List<MatchBonus>();
            m_lBlueMatchBufferBonuses = new List<MatchBonus>();
            AddBonus(GemType.Blue, pManaModifier.Blue, true);

            m_lGreenMatchBonuses = new List<MatchBonus>();
            m_lGreenMatchBufferBonuses = new List<MatchBonus>();
            AddBonus(GemType.Green, pManaModifier.Green, true);

            m_lRedMatchBonuses = new List<MatchBonus>();
            m_lRedMatchBufferBonuses = new List<MatchBonus>();
            AddBonus(GemType.Red, pManaModifier.Red, true);

            m_lWhiteMatchBonuses = new List<MatchBonus>();
            m_lWhiteMatchBufferBonuses = new List<MatchBonus>();
            AddBonus(GemType.White, pManaModifier.White, true);

            m_lBlackMatchBonuses = new List<MatchBonus>();
            m_lBlackMatchBufferBonuses = new List<MatchBonus>();
            AddBonus(GemType.Black, pManaModifier.Black, true);

            m_lLoyaltyMatchBonuses = new List<MatchBonus>();
            m_lLoyaltyMatchBufferBonuses = new List<MatchBonus>();
            // Loyalty is seeded with a zero override entry rather than a ManaData value.
            AddBonus(GemType.Planeswalker, 0, true);
        }
        #endregion
        #region --- METHODS -------------------------------
        /// <summary>
        /// Clear the match bonuses, except for the first (base) bonus of each list.
        /// </summary>
        public void ClearBonuses()
        {
            // Each main list keeps only index 0: a list of 4 entries gets RemoveRange(1, 3) and
            // ends with one. Which entry sits at index 0 follows the MatchBonusDefaultComparer
            // sort in AddBonusToList, not necessarily the order in which entries were added.
            if (m_lBlueMatchBonuses.Count > 1)
            {
                m_lBlueMatchBonuses.RemoveRange(1, m_lBlueMatchBonuses.Count - 1);
            }

            if (m_lGreenMatchBonuses.Count > 1)
            {
                m_lGreenMatchBonuses.RemoveRange(1, m_lGreenMatchBonuses.Count - 1);
            }

            if (m_lRedMatchBonuses.Count > 1)
            {
                m_lRedMatchBonuses.RemoveRange(1, m_lRedMatchBonuses.Count - 1);
            }

            if (m_lWhiteMatchBonuses.Count > 1)
            {
                m_lWhiteMatchBonuses.RemoveRange(1, m_lWhiteMatchBonuses.Count - 1);
            }

            if (m_lBlackMatchBonuses.Count > 1)
            {
                m_lBlackMatchBonuses.RemoveRange(1, m_lBlackMatchBonuses.Count - 1);
            }

            if (m_lLoyaltyMatchBonuses.Count > 1)
            {
                m_lLoyaltyMatchBonuses.RemoveRange(1, m_lLoyaltyMatchBonuses.Count - 1);
            }

            // Buffers are emptied entirely, which drops pending bonuses that AddBuffersToMainList
            // has not yet merged.
            m_lBlueMatchBufferBonuses.Clear();
            m_lGreenMatchBufferBonuses.Clear();
            m_lRedMatchBufferBonuses.Clear();
            m_lWhiteMatchBufferBonuses.Clear();
            m_lBlackMatchBufferBonuses.Clear();
            m_lLoyaltyMatchBufferBonuses.Clear();

            // Clearing the card map ends RemoveAll(Card) tracking for every card. Clearing the
            // planeswalker map restarts every per-gem count that CanAddPlaneswalkerBonus uses.
            m_dCardToMatchBonuses.Clear();
            m_dGemsToPlaneswalkerBonuses.Clear();

            OnChangedManaIntensity();
        }

        /// <summary>
        /// Add a match bonus to the MatchBonusPool.
        /// </summary>
        public void AddBonus(GemType eMatchBonusGem, int iMatchBonusValue, bool bIsOverride, MatchBonusType eMatchBonusDurationType, int iNumberOfTurns)
        {
            // Goes straight into the gem's main list rather than the buffer, so it counts at once
            // unless the buffer's first entry is an override. Its duration type and turn count let
            // RemoveAll(MatchBonusType) expire it. It has no source card, so RemoveAll(Card) never
            // removes it.
            MatchBonus newPermanentMatchBonus = new MatchBonus(iMatchBonusValue, bIsOverride, eMatchBonusDurationType, iNumberOfTurns);
            switch (eMatchBonusGem)
            {
                case GemType.Blue:
                    AddBonusToList(newPermanentMatchBonus, m_lBlueMatchBonuses);
                    break; 
                case GemType.Green:
                    AddBonusToList(newPermanentMatchBonus, m_lGreenMatchBonuses);
                    break; 
                case GemType.Red:
                    AddBonusToList(newPermanentMatchBonus, m_lRedMatchBonuses);
                    break; 
                case GemType.White:
                    AddBonusToList(newPermanentMatchBonus, m_lWhiteMatchBonuses);
                    break; 
                case GemType.Black:
                    AddBonusToList(newPermanentMatchBonus, m_lBlackMatchBonuses);
                    break; 
                case GemType.Planeswalker:
                    AddBonusToList(newPermanentMatchBonus, m_lLoyaltyMatchBonuses);
                    break; 
                default:
                    // An unknown gem only logs a warning: nothing is added to any list and the
                    // dirty flag is left as it was.
                    UnityEngine.Debug.LogWarning(string.Format("[{0}]: Invalid GemType {1} added to MatchBonusPool.", typeof(MatchBonusPool).ToString(), eMatchBonusGem.ToString()));
                    break;
            }
        }

        /// <summary>
        /// Add a match bonus to the MatchBonusPool.
        /// </summary>
        public void AddBonus(GemType eMatchBonusGem, int iMatchBonusValue, bool bIsOverride)
        {
            // Routes exactly like the overload above but builds the bonus without a duration type
            // or turn count. The constructor uses this overload to seed each main list.
            MatchBonus newPermanentMatchBonus = new MatchBonus(iMatchBonusValue, bIsOverride);
            switch (eMatchBonusGem)
            {
                case GemType.Blue:
                    AddBonusToList(newPermanentMatchBonus, m_lBlueMatchBonuses);
                    break;
                case GemType.Green:
                    AddBonusToList(newPermanentMatchBonus, m_lGreenMatchBonuses);
                    break;
                case GemType.Red:
                    AddBonusToList(newPermanentMatchBonus, m_lRedMatchBonuses);
                    break;
                case GemType.White:
                    AddBonusToList(newPermanentMatchBonus, m_lWhiteMatchBonuses);
                    break;
                case GemType.Black:
                    AddBonusToList(newPermanentMatchBonus, m_lBlackMatchBonuses);
                    break;
                case GemType.Planeswalker:
                    AddBonusToList(newPermanentMatchBonus, m_lLoyaltyMatchBonuses);
                    break;
                default:
                    UnityEngine.Debug.LogWarning(string.Format("[{0}]: Invalid GemType {1} added to MatchBonusPool.", typeof(MatchBonusPool).ToString(), eMatchBonusGem.ToString()));
                    break;
            }
        }

        /// <summary>
        /// Add to buffer bonuses.
        /// </summary>
        public MatchBonus AddBonusToBuffer(GemType eMatchBonusGem, int iMatchBonusValue, bool bIsOverride, MatchBonusType eMatchBonusDurationType, int iNumberOfTurns, Card pSourceCard = null, bool bMaintain = false)
        {
            // Bonuses placed here count in GetMatchBonus immediately but join the main lists only
            // when AddBuffersToMainList runs. The stored instance is returned so callers can
            // record it against its source; an unknown gem logs a warning and returns null, and
            // the callers skip their bookkeeping on null.
            MatchBonus newMatchBonus = new MatchBonus(iMatchBonusValue, bIsOverride, eMatchBonusDurationType, iNumberOfTurns, pSourceCard, bMaintain);
            switch (eMatchBonusGem)
            {
                case GemType.Blue:
                    return AddBonusToList(newMatchBonus, m_lBlueMatchBufferBonuses);
                case GemType.Green:
                    return AddBonusToList(newMatchBonus, m_lGreenMatchBufferBonuses);
                case GemType.Red:
                    return AddBonusToList(newMatchBonus, m_lRedMatchBufferBonuses);
                case GemType.White:
                    return AddBonusToList(newMatchBonus, m_lWhiteMatchBufferBonuses);
                case GemType.Black:
                    return AddBonusToList(newMatchBonus, m_lBlackMatchBufferBonuses);
                case GemType.Planeswalker:
                    return AddBonusToList(newMatchBonus, m_lLoyaltyMatchBufferBonuses);
                default:
                    UnityEngine.Debug.LogWarning(string.Format("[{0}]: Invalid GemType {1} added to MatchBonusPool.", typeof(MatchBonusPool).ToString(), eMatchBonusGem.ToString()));
                    break;
            }
            return null;
        }

        /// <summary>
        /// Determines whether this instance can add planeswalker bonus the specified eGemType pSourcePlaneswalker iMatchBonusLimit.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance can add planeswalker bonus the specified eGemType pSourcePlaneswalker iMatchBonusLimit; otherwise, <c>false</c>.
        /// </returns>
        private bool CanAddPlaneswalkerBonus(GemType eGemType, Planeswalker pSourcePlaneswalker, int iMatchBonusLimit)
        {
            // A limit of zero or below means unlimited, and the count is skipped entirely.
            if (iMatchBonusLimit <= 0)
            {
                return true;
            }

            List<Planeswalker> lvPlaneswalkerBonuses;
            // Counts earlier grants of this gem by the same planeswalker, spending one unit of the
            // limit per match and stopping once it reaches zero. With a limit of 2, one recorded
            // grant leaves 1 and allows another; two grants leave 0 and refuse.
            if (m_dGemsToPlaneswalkerBonuses.TryGetValue(eGemType, out lvPlaneswalkerBonuses))
            {
                for (int iPlaneswalkerIndex = 0; iPlaneswalkerIndex < lvPlaneswalkerBonuses.Count && iMatchBonusLimit > 0; iPlaneswalkerIndex++)
                {
                    var vPlaneswalker = lvPlaneswalkerBonuses[iPlaneswalkerIndex];
                    // Matches by StaticId, so separate Planeswalker instances that share an id
                    // also share one limit.
                    if (vPlaneswalker.StaticId.Equals(pSourcePlaneswalker.StaticId))
                    {
                        --iMatchBonusLimit;
                    }
                }

                return iMatchBonusLimit > 0;
            }
            else
            {
                // With no record yet for this gem, an empty list is registered here as a side
                // effect. The caller's TryGetValue then finds it and appends the new grant to it.
                lvPlaneswalkerBonuses = new List<Planeswalker>();
                m_dGemsToPlaneswalkerBonuses.Add(eGemType, lvPlaneswalkerBonuses);
            }

            return true;
        }

        /// <summary>
        /// Determines whether this instance can add card bonus the specified pSourceCard iMatchBonusLimit eGemType iMatchBonusValue.
        /// </summary>
        /// <param name='pSourceCard'>
        /// P source card.
        /// </param>
        /// <param name='iMatchBonusLimit'>
        /// I match bonus limit.
        /// </param>
        /// <param name='eGemType'>
        /// E gem type.
        /// </param>
        /// <param name='iMatchBonusValue'>
        /// I match bonus value.
        /// </param>
        private bool CanAddCardBonus(Card pSourceCard, int iMatchBonusLimit, GemType eGemType, int iMatchBonusValue)
        {
            // Counts against the set that GetMatchBonuses returns: the main entries unless the
            // buffer's first entry is an override, plus all buffer entries. Main entries hidden by
            // such an override are not counted.
            List<MatchBonus> lMatchBonuses = GetMatchBonuses(eGemType);
            int iTotalMatchBonus = iMatchBonusValue;
            foreach (MatchBonus match in lMatchBonuses)
            {
                // Sums the values of bonuses from cards with the same StaticID, so the limit caps
                // total value rather than the number of grants, unlike the planeswalker check.
                // Bonuses without a source card are skipped.
                if (match.SourceCard != null && match.SourceCard.StaticID == pSourceCard.StaticID)
                {
                    iTotalMatchBonus += match.Value;
                }
            }

            // A limit of zero means unlimited. For example, with a limit of 3 and a card that
            // already gives 2 on this gem, adding 1 makes 3 and passes, while adding 2 makes 4 and
            // fails.
            return iTotalMatchBonus <= iMatchBonusLimit ||
                iMatchBonusLimit == 0;
        }

        /// <summary>
        /// Add planeswalker bonuses to buffer.
        /// </summary>
        public void AddPlaneswalkerBonusesToBuffer(
            Planeswalker pSourcePlaneswalker,
            List<GemType> lMatchBonusGems,
            int iMatchBonusValue,
            int iMatchBonusLimit,
            bool bIsOverride,
            MatchBonusType eMatchBonusDurationType, 
            int iNumberOfTurns)
        {
            // Each gem in the list is checked and granted on its own, and the record is updated
            // between iterations, so a gem listed twice counts against itself. For example, gems
            // [Red, Red] with a limit of 1 grant the first Red and refuse the second.
            for (int iGemType = 0; iGemType < lMatchBonusGems.Count; iGemType++)
            {
                GemType eGemType = lMatchBonusGems[iGemType];
                MatchBonus vMatchBonus = null;
                if (this.CanAddPlaneswalkerBonus(eGemType, pSourcePlaneswalker, iMatchBonusLimit))
                {
                    // No source card is passed, so these bonuses aren't tied to any card and
                    // RemoveAll(Card) leaves them alone.
                    vMatchBonus = this.AddBonusToBuffer(eGemType, iMatchBonusValue, bIsOverride, eMatchBonusDurationType, iNumberOfTurns);
                }

                // Grants are recorded only when a limit applies, so unlimited grants never count
                // toward a later limited check by the same planeswalker. The record stays until
                // ClearBonuses, even after the bonus itself expires or merges into the main list.
                if (iMatchBonusLimit > 0 && vMatchBonus != null)
                {
                    List<Planeswalker> lvPlaneswalkerBonuses;
                    if (m_dGemsToPlaneswalkerBonuses.TryGetValue(eGemType, out lvPlaneswalkerBonuses))
                    {
                        lvPlaneswalkerBonuses.Add(pSourcePlaneswalker);
                        m_dGemsToPlaneswalkerBonuses[eGemType] = lvPlaneswalkerBonuses;
                    }
                    else
                    {
                        lvPlaneswalkerBonuses = new List<Planeswalker>();
                        lvPlaneswalkerBonuses.Add(pSourcePlaneswalker);
                        m_dGemsToPlaneswalkerBonuses.Add(eGemType, lvPlaneswalkerBonuses);
                    }

                    this.OnChangedManaIntensity();
                }
            }
        }
        
        /// <summary>
        /// Add to buffer bonuses.
        /// </summary>
        public void AddCardBonusesToBuffer(
            Card pSourceCard,
            List<GemType> lMatchBonusGems,
            int iMatchBonusValue,
            int iMatchBonusLimit,
            bool bIsOverride, 
            MatchBonusType eMatchBonusDurationType, 
            int iNumberOfTurns, 
            bool bMaintain)
        {
            // A null card adds nothing, since both the limit check and the card map need a card.
            if (pSourceCard != null)
            {
                for (int iGemType = 0; iGemType < lMatchBonusGems.Count; iGemType++)
                {
                    GemType eGemType = lMatchBonusGems[iGemType];
                    // The check sees bonuses added for earlier gems in this same loop, so a
                    // repeated gem counts its own earlier grant. For example, gems [Blue, Blue]
                    // with value 2 and limit 3 grant the first Blue (total 2) and refuse the
                    // second (total 4).
                    if (this.CanAddCardBonus(pSourceCard, iMatchBonusLimit, eGemType, iMatchBonusValue))
                    {
                        // The source card and its Maintain flag travel with the bonus.
                        // RemoveAll(Card) later removes only those end-of-turn bonuses whose
                        // Maintain is false.
                        MatchBonus vMatchBonus = this.AddBonusToBuffer(eGemType, iMatchBonusValue, bIsOverride, eMatchBonusDurationType, iNumberOfTurns, pSourceCard, bMaintain);

                        if (vMatchBonus != null)
                        {
                            // Each granted bonus is also listed under its card, so RemoveAll(Card)
                            // can find it in whichever of the twelve lists it sits, in the buffer
                            // or in the main list after a merge.
                            if (!m_dCardToMatchBonuses.ContainsKey(pSourceCard))
                            {
                                List<MatchBonus> lMatchBonuses = new List<MatchBonus>();
                                lMatchBonuses.Add(vMatchBonus);
                                m_dCardToMatchBonuses.Add(pSourceCard, lMatchBonuses);
                            }
                            else
                            {
                                List<MatchBonus> lMatchBonuses = m_dCardToMatchBonuses[pSourceCard];
                                lMatchBonuses.Add(vMatchBonus);
                                m_dCardToMatchBonuses[pSourceCard] = lMatchBonuses;
                            }

                            this.OnChangedManaIntensity();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds the bonus to list.
        /// </summary>
        /// <returns>The bonus to list.</returns>
        /// <param name="pMatchBonus">P match bonus.</param>
        /// <param name="lMatchBonuses">L match bonuses.</param>
        private MatchBonus AddBonusToList(MatchBonus pMatchBonus, List<MatchBonus> lMatchBonuses)
        {
            // Every insert re-sorts the list with MatchBonusDefaultComparer. List order, and so
            // the index 0 entry read by HasOverride, ClearBonuses and the property setters,
            // therefore follows that comparer rather than insertion order.
            lMatchBonuses.Add(pMatchBonus);
            lMatchBonuses.Sort(new MatchBonusDefaultComparer());
            OnChangedManaIntensity();
            // Returns the same instance that was stored, so callers can keep it in their source
            // maps.
            return pMatchBonus;
        }
        
        /// <summary>
        /// Remove all match bonus with the specified eMatchBonusType.
        /// </summary>
        public void RemoveAll(MatchBonusType eMatchBonusType)
        {
            // Runs one expiry pass over all twelve lists, main and buffer alike, and then marks
            // the intensities stale.
            RemoveAllPermanentsFromList(eMatchBonusType, m_lBlueMatchBonuses);
            RemoveAllPermanentsFromList(eMatchBonusType, m_lGreenMatchBonuses);
            RemoveAllPermanentsFromList(eMatchBonusType, m_lRedMatchBonuses);
            RemoveAllPermanentsFromList(eMatchBonusType, m_lWhiteMatchBonuses);
            RemoveAllPermanentsFromList(eMatchBonusType, m_lBlackMatchBonuses);
            RemoveAllPermanentsFromList(eMatchBonusType, m_lLoyaltyMatchBonuses);

            RemoveAllPermanentsFromList(eMatchBonusType, m_lBlueMatchBufferBonuses);
            RemoveAllPermanentsFromList(eMatchBonusType, m_lGreenMatchBufferBonuses);
            RemoveAllPermanentsFromList(eMatchBonusType, m_lRedMatchBufferBonuses);
            RemoveAllPermanentsFromList(eMatchBonusType, m_lWhiteMatchBufferBonuses);
            RemoveAllPermanentsFromList(eMatchBonusType, m_lBlackMatchBufferBonuses);
            RemoveAllPermanentsFromList(eMatchBonusType, m_lLoyaltyMatchBufferBonuses);

            OnChangedManaIntensity();
        }

        /// <summary>
        /// Remove all permanents from the match bonus list.
        /// </summary>
        private void RemoveAllPermanentsFromList(MatchBonusType eMatchBonusType, List<MatchBonus> lMatchBonuses)
        {
            // Walks backwards so that RemoveAt does not shift entries still waiting to be visited.
            for (int i = lMatchBonuses.Count - 1; i >= 0; i--)
            {
                MatchBonus match = lMatchBonuses[i];
                // End_Of_Turn bonuses are removed outright, whatever their turn count.
                if (eMatchBonusType == MatchBonusType.End_Of_Turn)
                {
                    if (match.DurationType == eMatchBonusType)
                    {
                        lMatchBonuses.RemoveAt(i);

                        if (match.SourceCard != null && m_dCardToMatchBonuses.ContainsKey(match.SourceCard))
                        {
                            // Drops the card's whole map entry, including any of its other bonuses
                            // still in the lists. A later RemoveAll(Card) for that card then finds
                            // nothing and leaves those bonuses in place.
                            m_dCardToMatchBonuses.Remove(match.SourceCard);
                        }
                    }
                }
                else
                {
                    if (match.DurationType == eMatchBonusType)
                    {
                        // Other duration types count down one step per pass. A bonus with
                        // NumberOfTurns 3 becomes 2, then 1, and is removed on the third pass; a
                        // value of 1 or less removes it at once.
                        if (match.NumberOfTurns <= 1)
                        {
                            lMatchBonuses.RemoveAt(i);

                            if (match.SourceCard != null && m_dCardToMatchBonuses.ContainsKey(match.SourceCard))
                            {
                                m_dCardToMatchBonuses.Remove(match.SourceCard);
                            }
                        }
                        else
                        {
                            // Decrements in place; MatchBonus is a reference type, as the null
                            // returns elsewhere show, so the change reaches the stored entry.
                            match.NumberOfTurns--;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Remove all match bonus from the specified card.
        /// </summary>
        public void RemoveAll(Card pSourceCard)
        {
            // The lists are untouched unless the card has a map entry, meaning it got bonuses
            // through AddCardBonusesToBuffer and the entry hasn't since been dropped. The dirty
            // flag is set either way.
            if (m_dCardToMatchBonuses.ContainsKey(pSourceCard))
            {
                RemoveAllFromList(pSourceCard, m_lBlueMatchBonuses);
                RemoveAllFromList(pSourceCard, m_lGreenMatchBonuses);
                RemoveAllFromList(pSourceCard, m_lRedMatchBonuses);
                RemoveAllFromList(pSourceCard, m_lWhiteMatchBonuses);
                RemoveAllFromList(pSourceCard, m_lBlackMatchBonuses);
                RemoveAllFromList(pSourceCard, m_lLoyaltyMatchBonuses);

                RemoveAllFromList(pSourceCard, m_lBlueMatchBufferBonuses);
                RemoveAllFromList(pSourceCard, m_lGreenMatchBufferBonuses);
                RemoveAllFromList(pSourceCard, m_lRedMatchBufferBonuses);
                RemoveAllFromList(pSourceCard, m_lWhiteMatchBufferBonuses);
                RemoveAllFromList(pSourceCard, m_lBlackMatchBufferBonuses);
                RemoveAllFromList(pSourceCard, m_lLoyaltyMatchBufferBonuses);

                // The map entry is removed even though maintained or non-end-of-turn bonuses from
                // this card stay in the lists. After this, only RemoveAll(MatchBonusType) or
                // ClearBonuses can take them out.
                m_dCardToMatchBonuses.Remove(pSourceCard);
            }

            OnChangedManaIntensity();
        }

        /// <summary>
        /// Removes all match bonus from the specified card and specified list.
        /// </summary>
        private void RemoveAllFromList(Card pSourceCard, List<MatchBonus> lMatchBonuses)
        {
            // Finds the card with Equals over the map keys and removes its matching bonuses from
            // this one list. List.Remove does nothing for a bonus stored in a different list,
            // which is why the caller runs this over all twelve lists.
            if (pSourceCard != null)
            {
                foreach (Card vSourceCard in m_dCardToMatchBonuses.Keys)
                {
                    if (vSourceCard.Equals(pSourceCard))
                    {
                        List<MatchBonus> vMatchBonuses = m_dCardToMatchBonuses[vSourceCard];
                        
                        foreach (var vMatchBonus in vMatchBonuses)
                        {
                            // Only non-maintained end-of-turn bonuses are removed; Maintain keeps
                            // a bonus in place when its card's bonuses are removed.
                            if (vMatchBonus.DurationType == MatchBonusType.End_Of_Turn &&
                                vMatchBonus.Maintain == false)
                            {
                                lMatchBonuses.Remove(vMatchBonus);
                            }
                        }
                    }
                }
            }
        }
        
        
        /// <summary>
        /// Gets match bonus, based on a GemType that is passed in, from a list of MatchBonus.
        /// </summary>
        /// <param name="eGemType">The gem type to get the match bonus for.</param>
        /// <returns>The sum of the applicable match bonus values.</returns>
        public int GetMatchBonus(GemType eGemType)
        {
            // An override at the head of the buffer hides the whole main list; otherwise the
            // buffer and main totals add. For example, a main list summing to 3 plus a buffer [2]
            // without an override gives 5, while a buffer headed by an override of 4 gives 4. An
            // unknown gem gives 0.
            switch (eGemType)
            {
                case GemType.Black:
                    if (!this.HasOverride(m_lBlackMatchBufferBonuses))
                    {
                        return GetMatchBonusFromList(m_lBlackMatchBufferBonuses) +
                               GetMatchBonusFromList(m_lBlackMatchBonuses);
                    }

                    return GetMatchBonusFromList(m_lBlackMatchBufferBonuses);

                case GemType.Blue:
                    if (!this.HasOverride(m_lBlueMatchBufferBonuses))
                    {
                        return GetMatchBonusFromList(m_lBlueMatchBufferBonuses) +
                               GetMatchBonusFromList(m_lBlueMatchBonuses);
                    }

                    return GetMatchBonusFromList(m_lBlueMatchBufferBonuses);

                case GemType.Red:
                    if (!this.HasOverride(m_lRedMatchBufferBonuses))
                    {
                        return GetMatchBonusFromList(m_lRedMatchBufferBonuses) +
                               GetMatchBonusFromList(m_lRedMatchBonuses);
                    }

                    return GetMatchBonusFromList(m_lRedMatchBufferBonuses);

                case GemType.White:
                    if (!this.HasOverride(m_lWhiteMatchBufferBonuses))
                    {
                        return GetMatchBonusFromList(m_lWhiteMatchBufferBonuses) +
                               GetMatchBonusFromList(m_lWhiteMatchBonuses);
                    }

                    return GetMatchBonusFromList(m_lWhiteMatchBufferBonuses);

                case GemType.Green:
                    if (!this.HasOverride(m_lGreenMatchBufferBonuses))
                    {
                        return GetMatchBonusFromList(m_lGreenMatchBufferBonuses) +
                               GetMatchBonusFromList(m_lGreenMatchBonuses);
                    }

                    return GetMatchBonusFromList(m_lGreenMatchBufferBonuses);

                case GemType.Planeswalker:
                    if (!this.HasOverride(m_lLoyaltyMatchBufferBonuses))
                    {
                        return GetMatchBonusFromList(m_lLoyaltyMatchBufferBonuses) +
                               GetMatchBonusFromList(m_lLoyaltyMatchBonuses);
                    }

                    return GetMatchBonusFromList(m_lLoyaltyMatchBufferBonuses);

                default:
                    break;
            }

            return 0;
        }

        /// <summary>
        /// Gets the permanent match bonus.
        /// </summary>
        public List<MatchBonus> GetMatchBonuses(GemType eGemType)
        {
            // Returns a new list with the main entries first, unless the buffer's first entry is
            // an override, followed by the buffer entries. The MatchBonus objects are shared with
            // the pool, so changing one changes the stored entry. Unlike GetMatchBonusFromList, no
            // override cut applies here.
            List<MatchBonus> lMatchBonuses = new List<MatchBonus>();

            switch (eGemType)
            {
                case GemType.Black:
                    if (!this.HasOverride(m_lBlackMatchBufferBonuses))
                    {
                        lMatchBonuses.AddRange(m_lBlackMatchBonuses);
                    }

                    lMatchBonuses.AddRange(m_lBlackMatchBufferBonuses);
                    break;

                case GemType.Blue:
                    if (!this.HasOverride(m_lBlueMatchBufferBonuses))
                    {
                        lMatchBonuses.AddRange(m_lBlueMatchBonuses);
                    }

                    lMatchBonuses.AddRange(m_lBlueMatchBufferBonuses);
                    // Returns early where the other cases break, but the result is the same list
                    // either way.
                    return lMatchBonuses;

                case GemType.Red:
                    if (!this.HasOverride(m_lRedMatchBufferBonuses))
                    {
                        lMatchBonuses.AddRange(m_lRedMatchBonuses);
                    }

                    lMatchBonuses.AddRange(m_lRedMatchBufferBonuses);
                    break;

                case GemType.White:
                    if (!this.HasOverride(m_lWhiteMatchBufferBonuses))
                    {
                        lMatchBonuses.AddRange(m_lWhiteMatchBonuses);
                    }

                    lMatchBonuses.AddRange(m_lWhiteMatchBufferBonuses);
                    break;

                case GemType.Green:
                    if (!this.HasOverride(m_lGreenMatchBufferBonuses))
                    {
                        lMatchBonuses.AddRange(m_lGreenMatchBonuses);
                    }

                    lMatchBonuses.AddRange(m_lGreenMatchBufferBonuses);
                    break;

                case GemType.Planeswalker:
                    if (!this.HasOverride(m_lLoyaltyMatchBufferBonuses))
                    {
                        lMatchBonuses.AddRange(m_lLoyaltyMatchBonuses);
                    }

                    lMatchBonuses.AddRange(m_lLoyaltyMatchBufferBonuses);
                    break;

                default:
                    break;
            }

            return lMatchBonuses;
        }

        /// <summary>
        /// Determines whether this list has override.
        /// </summary>
        private bool HasOverride(List<MatchBonus> lMatchBonuses)
        {
            // Only index 0 is checked, so an override deeper in a buffer does not hide the main
            // list, though it still cuts off earlier buffer entries in GetMatchBonusFromList. A
            // null or empty list counts as having no override.
            if (lMatchBonuses != null && lMatchBonuses.Count > 0)
            {
                var vMatchBonus = lMatchBonuses[0];
                return vMatchBonus.Override;
            }

            return false;
        }

        /// <summary>
        /// Gets the match bonus from list.
        /// </summary>
        /// <param name="lMatchBonuses">The list of match bonuses to look through.</param>
        private int GetMatchBonusFromList(List<MatchBonus> lMatchBonuses)
        {
            // Sums from the last entry backwards and stops after the first override it meets, so
            // an override discards every entry before it. For example, [2, 4 override, 1] gives 1
            // + 4 = 5. An empty list gives 0.
            int iMatchBonus = 0;

            for (int i = lMatchBonuses.Count - 1; i >= 0; i--)
            {
                MatchBonus match = lMatchBonuses[i];
                iMatchBonus += match.Value;
                if (match.Override)
                {
                    break;
                }
            }

            return iMatchBonus;
        }

        /// <summary>
        /// Add the buffers to main list.
        /// </summary>
        public void AddBuffersToMainList()
        {
            // Appends each buffer after the existing main entries without re-sorting, unlike
            // AddBonusToList, then empties the buffer. Once merged, a former buffer override no
            // longer hides the main list through HasOverride but still cuts off earlier entries
            // when summed. Card map entries still point at the same bonuses, so RemoveAll(Card)
            // reaches them in the main lists.
            m_lBlueMatchBonuses.AddRange(m_lBlueMatchBufferBonuses);
            m_lBlueMatchBufferBonuses.Clear();

            m_lGreenMatchBonuses.AddRange(m_lGreenMatchBufferBonuses);
            m_lGreenMatchBufferBonuses.Clear();

            m_lRedMatchBonuses.AddRange(m_lRedMatchBufferBonuses);
            m_lRedMatchBufferBonuses.Clear();

            m_lWhiteMatchBonuses.AddRange(m_lWhiteMatchBufferBonuses);
            m_lWhiteMatchBufferBonuses.Clear();

            m_lBlackMatchBonuses.AddRange(m_lBlackMatchBufferBonuses);
            m_lBlackMatchBufferBonuses.Clear();

            m_lLoyaltyMatchBonuses.AddRange(m_lLoyaltyMatchBufferBonuses);
            m_lLoyaltyMatchBufferBonuses.Clear();

            OnChangedManaIntensity();
        }

        /// <summary>
        /// This will gets called whenever we change the mana intensity.
        /// </summary>
        private void OnChangedManaIntensity()
        {
            // Only marks the cache stale, so recomputing happens once on the next GetManaIntensity
            // call, however many changes came in between.
            m_bRequireUpdate = true;
        }

        /// <summary>
        /// Update the mana intensity so that our values are consistent with everything.
        /// </summary>
        private void UpdateManaIntensity()
        {
            // The dictionary is created on first use. GetManaIntensity reaches here before any
            // lookup because the flag starts true.
            if (m_dGemIntensity == null)
            {
                m_dGemIntensity = new Dictionary<GemType, float>();
            }

            // The flag is cleared before recomputing; the GetMatchBonus calls below don't touch
            // it.
            m_bRequireUpdate = false;
            m_dGemIntensity.Clear();

            float fMax = float.MinValue;
            float fMin = float.MaxValue;
            // Only the five colours take part, so loyalty is left out of both the range and the
            // results.
            foreach (GemType vGemType in m_vGemTypeIntensity)
            {
                float vIntensity = this.GetMatchBonus(vGemType);
                fMax = Math.Max(fMax, vIntensity);

                fMin = Math.Min(fMin, vIntensity);
            }

            float fRange = fMax - fMin;
            foreach (GemType vGemType in m_vGemTypeIntensity)
            {
                float fIntesity;
                // When all five totals are equal the range is zero, and each colour gets 0.5
                // instead of a division by zero.
                if (fRange == 0f)
                {
                    fIntesity = 0.5f;
                }
                else
                {
                    float fLocalIntensity = this.GetMatchBonus(vGemType);
                    // Scales each total linearly into 0..1. For example, totals of Black 2, Blue
                    // 4, White 6, Green 6 and Red 4 give a minimum of 2 and a range of 4, so Black
                    // is 0, Blue and Red are 0.5, and White and Green are 1.
                    fIntesity = (fLocalIntensity - fMin) / fRange;
                }

                m_dGemIntensity[vGemType] = fIntesity;
            }
        }

        /// <summary>
        /// Gets the mana intensity.
        /// </summary>
        public float GetManaIntensity(GemType eGemType)
        {
            // Recomputes only when something changed since the last computation. The flag starts
            // true, so the first call builds the dictionary before it is read.
            if (m_bRequireUpdate)
            {
                this.UpdateManaIntensity();
            }

            float fIntensity;
            if (m_dGemIntensity.TryGetValue(eGemType, out fIntensity))
            {
            }
            else
            {
                // Gems outside the five colours, such as Planeswalker, have no entry and get the
                // neutral value 0.5.
                fIntensity = 0.5f;
            }
            
            return fIntensity;
        }
        #endregion
    }
}
