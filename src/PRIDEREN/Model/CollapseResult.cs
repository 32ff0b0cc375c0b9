/*
 * Carries a list of moves through a plain settable property, without copying or validating it.
 */
using System.Collections.Generic;
using UnityEngine;
using PRIDEREN.Data;

namespace PRIDEREN.Model
{
    public class CollapseResult
    {
        private List<Move> _moves;

        public List<Move> Moves
        {
            get { return _moves; }
            set { _moves = value; }
        }
    }
}
