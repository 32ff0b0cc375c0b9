/*
 * A mana counter held between 0 and a fixed maximum. Awake sets the maximum from a constant and
 * empties the pool. AddMana and RemoveMana clamp the result at the bounds, and a negative amount
 * is logged and ignored. For example, with a maximum of 5 and 4 stored, adding 3 leaves 5.
 * Removing 7 from 5 leaves 0.
 */
using Lorrorio.Core;
using UnityEngine;

namespace PRIDEREN.Model
{
    public class PlaneswalkerAbilityPool : CoreMonoBehaviour
    {
        private int _accumulated;
        private int _max;

        public int Accumulated
        {
            get { return _accumulated; }
        }

        public int Max
        {
            get { return _max; }
        }

        public bool IsEmpty
        {
            get { return _accumulated <= 0; }
        }

        public bool IsFull
        {
            get { return _accumulated >= _max; }
        }

        public PlaneswalkerAbilityPool()
        {
        }

        void Awake()
        {
            // Until Awake runs, both fields are 0, so IsEmpty and IsFull are both true.
            _max = Constants.kPlaneswalkerAbilityPoolMax;
            _accumulated = 0;
        }

        public void AddMana(int amount)
        {
            if (amount < 0)
            {
                Debug.LogError("[PlaneswalkerAbilityPool] Attempting to add a negative value to the pool");
                return;
            }

            _accumulated += amount;

            // Any excess above the maximum is discarded, not kept for later.
            if (_accumulated >= _max)
            {
                _accumulated = _max;
            }

        }

        public void RemoveMana(int amount)
        {
            if (amount < 0)
            {
                Debug.LogError("[PlaneswalkerAbilityPool] Attempting to remove a negative value from the pool");
                return;
            }

            _accumulated -= amount;

            // Removing more than is stored empties the pool without raising an error.
            if (_accumulated <= 0)
            {
                _accumulated = 0;
            }
        }
    }
}
