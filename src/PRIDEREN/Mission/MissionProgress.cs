using System.Collections.Generic;

namespace PRIDEREN.Mission
{
    /// <summary>
    /// The progress one objective condition has made in the current fight, one figure a turn.
    /// A mission works a turn's figure out again from the whole turn log each time, so adding for
    /// a turn already held replaces that turn's figure.
    /// </summary>
    public class MissionProgress
    {
        private readonly Dictionary<int, int> _progressByTurn = new Dictionary<int, int>();

        /// <summary>
        /// The best single turn so far, 0 before any turn is recorded.
        /// </summary>
        public int MaxProgress
        {
            get
            {
                int max = 0;
                foreach (int value in _progressByTurn.Values)
                {
                    if (value > max)
                    {
                        max = value;
                    }
                }
                return max;
            }
        }

        public void AddProgress(int turn, int value)
        {
            _progressByTurn[turn] = value;
        }

        /// <summary>
        /// The sum over every recorded turn of the fight.
        /// </summary>
        public int GetTotalProgress()
        {
            int total = 0;
            foreach (int value in _progressByTurn.Values)
            {
                total += value;
            }
            return total;
        }
    }
}
