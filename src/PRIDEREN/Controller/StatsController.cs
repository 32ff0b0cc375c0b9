using UnityEngine;
using PRIDEREN.Model;

namespace PRIDEREN.Controller
{
    /// <summary>
    /// Keeps the running figures of the match the game controller reports to it: turns, swaps,
    /// matches and gems matched, the longest cascade and board reshuffles.
    /// </summary>
    public class StatsController : MonoBehaviour
    {
        private int _turns;
        private int _swaps;
        private bool _inSwap;
        private int _matches;
        private int _gemsMatched;
        private int _longestCascade;
        private int _reshuffles;

        public void OnBeginTurn()
        {
            _turns++;
        }

        public void OnEndTurn()
        {
            _inSwap = false;
        }

        public void OnBeginSwap()
        {
            _inSwap = true;
        }

        /// <summary>
        /// A swap counts once it has been played out.
        /// </summary>
        public void OnEndSwap()
        {
            if (_inSwap)
            {
                _swaps++;
            }
            _inSwap = false;
        }

        public void OnMatchResult(MatchResult matchResult)
        {
            if (matchResult == null || matchResult.Matches == null)
            {
                return;
            }

            for (int i = 0; i < matchResult.Matches.Count; i++)
            {
                _matches++;
                _gemsMatched += matchResult.Matches[i].Gems.Count;
            }
        }

        public void OnCascade(int cascades)
        {
            if (cascades > _longestCascade)
            {
                _longestCascade = cascades;
            }
        }

        public void OnReshuffle()
        {
            _reshuffles++;
        }
    }
}
