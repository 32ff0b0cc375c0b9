/*
 * Maps a tier to a configured color by the tier's position in the current tier list.
 */
using UnityEngine;
using System.Collections.Generic;
using PRIDEREN.Data;

namespace PRIDEREN.UI
{
	[System.Serializable]
	public class TierColor
	{
		[SerializeField]
		private List<Color> _tiersColor;

		public TierColor() 
		{
		}

		/// <summary>
		/// Falls back to the first color when no id matches; _tiersColor needs at least as many
		/// entries as there are tiers.
		/// </summary>
		public Color GetTierColor(TierData tierData)
		{
			Color tierColor = _tiersColor[0];

			TiersData tiersData = ApplicationContextProxy.StaticDatabaseLocator.Get<ITiersDatabase>().GetCurrentTiers().GetComponent<TiersData>();

			for (int i = 0; i < tiersData.Tiers.Count; i++)
			{
				TierData data = tiersData.Tiers[i];

				if(data.Id==tierData.Id) {
					tierColor = _tiersColor[i];
				}
			}
            
			return tierColor;
		}
	}
}
