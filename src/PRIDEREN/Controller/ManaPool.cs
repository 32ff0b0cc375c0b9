using System.Collections.Generic;
using UnityEngine;
using PRIDEREN.Data;
using PRIDEREN.Model;

namespace PRIDEREN.Controller
{
    /// <summary>
    /// The player's pool of mana not yet given to cards (used when Constants.kUseManaPool is on).
    /// Its Mana sits on a child object so that it is not taken for the player's own Mana.
    /// </summary>
    public class ManaPool : MonoBehaviour
    {
        private Mana _mana;

        public Mana Mana
        {
            get
            {
                if (_mana == null)
                {
                    GameObject pool = new GameObject("ManaPool");
                    pool.transform.SetParent(transform, false);
                    _mana = pool.AddComponent<Mana>();
                }
                return _mana;
            }
        }

        /// <summary>
        /// Each match of one of the given colours adds one mana of its colour a gem.
        /// </summary>
        public void GainManaFromMatchResult(MatchResult matchResult, List<ManaColor> colors)
        {
            for (int i = 0; i < matchResult.Matches.Count; i++)
            {
                Match match = matchResult.Matches[i];
                if (match.Color != ManaColor.None && (colors == null || colors.Contains(match.Color)))
                {
                    Add(match.Color, match.Gems.Count);
                }
            }
        }

        public void GainManaFromAbility(List<ManaColor> colors, int gain)
        {
            for (int i = 0; i < colors.Count; i++)
            {
                Add(colors[i], gain);
            }
        }

        public void Clear()
        {
            Mana.Clear();
        }

        private void Add(ManaColor color, int gain)
        {
            ManaData pool = Mana.Accumulated;
            switch (color)
            {
                case ManaColor.White: pool.White += gain; break;
                case ManaColor.Blue: pool.Blue += gain; break;
                case ManaColor.Black: pool.Black += gain; break;
                case ManaColor.Red: pool.Red += gain; break;
                case ManaColor.Green: pool.Green += gain; break;
                case ManaColor.Colorless: pool.Colorless += gain; break;
            }
        }
    }
}
