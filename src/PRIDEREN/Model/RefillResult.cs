/*
 * Plain holder that pairs the spawn moves and the gems of a refill. Both lists stay null until a
 * caller assigns them.
 */
namespace PRIDEREN.Model
{
    using System.Collections.Generic;


    public class RefillResult
    {
        private List<Move> _spawns;
        private List<Gem> _gems;

        public List<Move> Spawns
        {
            get { return _spawns; }
            set { _spawns = value; }
        }

        public List<Gem> Gems
        {
            get { return _gems; }
            set { _gems = value; }
        }
    }
}
