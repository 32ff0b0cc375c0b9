/*
 * Holds one match bonus: its value, whether it overrides, its duration kind, its turn count, an
 * optional source card and a Maintain flag. Value, Override and DurationType are fixed at
 * construction, while NumberOfTurns, SourceCard and Maintain stay settable afterwards.
 */
using PRIDEREN.Data;

namespace PRIDEREN.Model
{
    public class MatchBonus
    {
        /// <summary>
        /// Short form defaults to a Permanent duration with NumberOfTurns 1, and Maintain stays
        /// false.
        /// </summary>
        public MatchBonus(int iMatchBonusValue, bool bIsOverride, Card pSourceCard = null)
        {
            this.Value = iMatchBonusValue;
            this.Override = bIsOverride;
            this.DurationType = MatchBonusType.Permanent;
            this.NumberOfTurns = 1;
            this.SourceCard = pSourceCard;
        }

        /// <summary>
        /// Full form sets every field from its arguments, with SourceCard null and Maintain false
        /// unless given.
        /// </summary>
        public MatchBonus(int iMatchBonusValue, bool bIsOverride, MatchBonusType eMatchBonusDurationType, int iNumberOfTurns, Card pSourceCard = null, bool bMaintain = false)
        {
            this.Value = iMatchBonusValue;
            this.Override = bIsOverride;
            this.DurationType = eMatchBonusDurationType;
            this.NumberOfTurns = iNumberOfTurns;
            this.SourceCard = pSourceCard;
            this.Maintain = bMaintain;
        }

        public int Value { get; private set; }

        public bool Override { get; private set; }

        public MatchBonusType DurationType { get; private set; }

        public int NumberOfTurns { get; set; }

        public Card SourceCard { get; set; }

        public bool Maintain { get; set; }
    }
}
