using System.Collections.Generic;

namespace PRIDEREN.Model
{
    /// <summary>
    /// What one pass of destroying gems did: the matches made and the activated abilities,
    /// supports and energized gems that were hit.
    /// </summary>
    public class MatchResult
    {
        public List<Match> Matches { get; set; }

        public List<ActivatedAbilityResult> ActivatedAbilityResults { get; set; }

        public List<SupportResult> SupportResults { get; set; }

        public List<Point> EnergizedResults { get; set; }

        public MatchResult() : this(new List<Match>())
        {
        }

        public MatchResult(List<Match> matches)
        {
            Matches = matches;
            ActivatedAbilityResults = new List<ActivatedAbilityResult>();
            SupportResults = new List<SupportResult>();
            EnergizedResults = new List<Point>();
        }
    }
}
