/*
 * Keeps the player's card visual aid choice in PlayerPrefs as the enum name, plus a separate
 * integer flag that records that the choice was changed. Reading a missing key first stores the
 * configured default, and unparseable stored text falls back to that default. Defaults come from
 * game configuration integers, which are used only when they match a defined enum value; otherwise
 * they stay Auto.
 */
namespace PRIDEREN.Service
{
	using PRIDEREN.Utilities;
	using UnityEngine;
	using System;
	using Lorrorio.Core.Extensions;

	public class CardVisualAidSettings : MonoBehaviour, IService
	{
		private const string CARD_VISUAL_AID_KEY = "Card_Visual_Aid";
		private const string CARD_VISUAL_AID_KEY_CHANGED = "Card_Visual_Aid_Changed";

		public CardVisualAidType GetCardVisualAidType()
		{
			if(!PlayerPrefs.HasKey(CARD_VISUAL_AID_KEY))
			{
				CardVisualAidType eDefaultCardVisualAid = GetDefaultCardVisualAidType();
				// The default is stored so later reads find a key. PlayerPrefs.Save is not called
				// here, so it is not written to disk yet.
				PlayerPrefs.SetString(CARD_VISUAL_AID_KEY, eDefaultCardVisualAid.ToString());
			}

		    string sCardVisualAid = PlayerPrefs.GetString(CARD_VISUAL_AID_KEY);

		    CardVisualAidType eType;
			// If the stored text is not a recognised name, the default is returned, but the stored
			// string is left as it was.
			if(sCardVisualAid.TryParse(out eType) == false)
		    {
		        eType = GetDefaultCardVisualAidType();
		    }
			
			return eType;
		}
		
		/// <summary>
		/// Passing false stores a value without raising the changed flag. Nothing in this class
		/// ever sets the flag back to 0.
		/// </summary>
		public void SaveCardVisualAidType(CardVisualAidType eCardVisualAidType, bool bChangedVisualAid = true)
		{
			PlayerPrefs.SetString(CARD_VISUAL_AID_KEY, eCardVisualAidType.ToString());
			if(bChangedVisualAid)
			{
				PlayerPrefs.SetInt(CARD_VISUAL_AID_KEY_CHANGED, 1);
			}
		}

		public bool HasCardVisualAidChanged()
		{
			if(!PlayerPrefs.HasKey(CARD_VISUAL_AID_KEY_CHANGED))
			{
				return false;
			}

			// Default value = 0 => false
			int iHasCardVisualAidChanged = PlayerPrefs.GetInt(CARD_VISUAL_AID_KEY_CHANGED);
			return iHasCardVisualAidChanged == 1;

		}

		public CardVisualAidType GetDefaultCardVisualAidType()
		{
			CardVisualAidType eType = CardVisualAidType.Auto;

            int iGameConfigVisualAidType = GameUtility.GetConfigurationValueInt("default_card_visual_aid_type", 0);
            // A configured integer that is not a defined enum value leaves Auto in place.
            if (Enum.IsDefined(typeof(CardVisualAidType), iGameConfigVisualAidType))
            {
                eType = (CardVisualAidType)iGameConfigVisualAidType;
            }

			return eType;
		}

		/// <summary>
		/// Same rule as GetDefaultCardVisualAidType, but it reads a separate configuration key.
		/// </summary>
		public CardVisualAidType GetNewPlayersCardVisualAidType()
		{
			CardVisualAidType eType = CardVisualAidType.Auto;

			int iGameConfigVisualAidType = GameUtility.GetConfigurationValueInt("default_card_visual_aid_type_new_players", 0);
			if(Enum.IsDefined(typeof(CardVisualAidType), iGameConfigVisualAidType))
			{
				eType = (CardVisualAidType)iGameConfigVisualAidType;
			}

			return eType;
		}
	}
}
