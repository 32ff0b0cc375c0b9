/*
 * Serializable color set that picks a health display color by comparing current health with its
 * maximum.
 */
using UnityEngine;

namespace PRIDEREN.UI
{
    [System.Serializable]
    public class HealthColor
    {
        [SerializeField]
        private Color _neutral;

        [SerializeField]
        private Color _positiveModifier;

        [SerializeField]
        private Color _negativeModifier;
		
		[SerializeField]
		private Color _criticalModifier;

		public HealthColor()
		{
		}

		public Color CriticalModifier
		{
			get { return _criticalModifier; }
		}

        /// <summary>
        /// Zero wins over the comparison, so 0 of 5 is critical; otherwise below max is negative,
        /// above max positive, e.g. 7 of 5, and equal is neutral.
        /// </summary>
        public Color GetHealthColor(int health, int maxHealth)
        {
			if (health == 0)
				return _criticalModifier;
			else if (health < maxHealth)
                return _negativeModifier;
            else if (health > maxHealth)
                return _positiveModifier;

            return _neutral;
        }
    }
}
