using System.Collections.Generic;

namespace PRIDEREN.Model
{
    /// <summary>
    /// Sorts overriding bonuses ahead of the rest.
    /// </summary>
    public class MatchBonusDefaultComparer : IComparer<MatchBonus>
    {
        public int Compare(MatchBonus p1, MatchBonus p2)
        {
            // Two overrides compare as equal, so their relative order after sorting is not
            // defined.
            if (p1.Override && p2.Override)
            {
                return 0;
            }
            else if (p1.Override)
            {
                return -1;
            }
            else if (p2.Override)
            {
                return 1;
            }
            else
            {
                // Two non-override bonuses compare as equal, so their relative order after
                // sorting is not defined.
                return 0;
            }
        }
    }
}
