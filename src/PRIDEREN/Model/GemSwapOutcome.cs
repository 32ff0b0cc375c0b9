/*
 * Couples a GemSwap with the MatchResults it produced, and precomputes gem counts per ManaColor,
 * the overall gem count and the bonus counts. The totals are cached once by CacheData in each
 * constructor. Matches added later through the MatchResults list are not reflected in them.
 */
using System.Collections.Generic;
using PRIDEREN.Data;

namespace PRIDEREN.Model
{
	public class GemSwapOutcome {
		
		private GemSwap _gemSwap;
		
		private List<MatchResult> _matchResults = new List<MatchResult>();
		
		private Dictionary<ManaColor, int> _colors = new Dictionary<ManaColor, int>();
		
		private int _total;

		private int _lineBonus;

		private int _shapeBonus;
		
		public GemSwapOutcome(GemSwap pieceSwap, MatchResult matchResult)
      	{
			_gemSwap = pieceSwap;
			_matchResults.Add(matchResult);
			CacheData();
		}
		
		public GemSwapOutcome(GemSwap pieceSwap, List<MatchResult> matchResults)
      	{
			_gemSwap = pieceSwap;
			_matchResults.AddRange(matchResults);
			CacheData();
		}
		
		public GemSwap GemSwap {
			get { return _gemSwap; }
		}
		
		public List<MatchResult> MatchResults {
			get { return _matchResults; }
		}
		
		/// <summary>
		/// TryGetValue leaves count at 0 for a color that never matched, so such colors return 0
		/// instead of throwing.
		/// </summary>
		public int GetGemsCountForColor(ManaColor color)
        {
			int count = 0;
			_colors.TryGetValue(color, out count);
			return count;
		}

        public int GetGemsCount()
        {
            return _total;
        }

        public int GetBonusCount()
        {
            return GetLineBonusCount() + GetShapeBonusCount();
        }

        public int GetLineBonusCount()
        {
            return _lineBonus;
        }

        public int GetShapeBonusCount()
        {
            return _shapeBonus;
        }

        /// <summary>
        /// Every match adds its gem count to its color and to the total; for example, a Red match
        /// of 3 gems and a Blue match of 4 give Red 3, Blue 4 and a total of 7. A match with at
        /// least Constants.kBonusMatchCount gems also adds one bonus. It goes to the line count if
        /// its Shape is Line, and to the shape count for any other shape.
        /// </summary>
        private void CacheData()
        {
            _colors.Clear();
            _total = 0;
            _lineBonus = 0;
            _shapeBonus = 0;
            if (null != _matchResults)
            {
                for (int iMatchRst = 0; iMatchRst < _matchResults.Count; iMatchRst++)
                {
                    for (int iMatch = 0; iMatch < _matchResults[iMatchRst].Matches.Count; iMatch++)
                    {
                        int count = _matchResults[iMatchRst].Matches[iMatch].Gems.Count;
                        ManaColor color = _matchResults[iMatchRst].Matches[iMatch].Color;
                        if (!_colors.ContainsKey(color)) _colors.Add(color, 0);
                        _colors[color] += count;
                        _total += count;

                        if (count >= Constants.kBonusMatchCount)
                        {
                            if (_matchResults[iMatchRst].Matches[iMatch].Shape == MatchShape.Line)
                                _lineBonus++;
                            else
                                _shapeBonus++;
                        }
                    }
                }
            }
        }
    }
}
