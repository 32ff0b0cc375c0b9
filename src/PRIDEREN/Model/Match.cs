using System.Collections.Generic;
using PRIDEREN.Data;

namespace PRIDEREN.Model
{
    /// <summary>
    /// One run of gems of a type found on the board, with the rows and columns a long run clears
    /// and the shape it makes.
    /// </summary>
    public class Match
    {
        public GemType Type { get; set; }

        public List<Point> Gems { get; set; }

        public List<int> DestroyedRows { get; private set; }

        public List<int> DestroyedColumns { get; private set; }

        public MatchShape Shape { get; set; }

        /// <summary>
        /// The mana colour the match gives, from its gem type.
        /// </summary>
        public ManaColor Color
        {
            get { return Gem.GemTypeToManaColor(Type); }
        }

        public Match()
        {
            Gems = new List<Point>();
            DestroyedRows = new List<int>();
            DestroyedColumns = new List<int>();
        }
    }
}
