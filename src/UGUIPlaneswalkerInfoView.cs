/*
 * Shows a planeswalker's colour and loyalty match bonuses as signed numbers and fills a fixed set
 * of ability panels. SetManaModifiers first blanks every label, so a zero bonus shows nothing.
 * SetAbilities fills panels with unlocked abilities, then with locked first-rank abilities, and
 * hides the rest.
 */
using System.Collections.Generic;

using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.Utilities;

using UnityEngine;
using UnityEngine.UI;

public class UGUIPlaneswalkerInfoView : MonoBehaviour
{	
	[SerializeField]
	private List<UGUIPlaneswalkerAbilityView> _abilities;
	[SerializeField]
	private Text _redModifier;
	[SerializeField]
	private Text _blackModifier;
	[SerializeField]
	private Text _greenModifier;
	[SerializeField]
	private Text _whiteModifier;
	[SerializeField]
	private Text _blueModifier;
	[SerializeField]
	private Text _loyaltyModifier;
	
	public void SetManaModifiers (MatchBonusPool pMatchBonusPool)
	{
		_redModifier.text = string.Empty;
		_blackModifier.text = string.Empty;
		_greenModifier.text = string.Empty;
		_whiteModifier.text = string.Empty;
		_blueModifier.text = string.Empty;

		// The loyalty label may be left unassigned, in which case it is skipped here and below.
		if (_loyaltyModifier != null)
		{
			_loyaltyModifier.text = string.Empty;
		}

        if (pMatchBonusPool.Red > 0)
        {
            // For example, Red 2 shows "+2" and Red -1 shows "-1" from its own minus sign, while
            // Red 0 leaves the label blank. The same pattern applies to every colour below.
            _redModifier.text = "+" + pMatchBonusPool.Red;
        }
        else if (pMatchBonusPool.Red < 0)
        {
            _redModifier.text = "" + pMatchBonusPool.Red;
        }

        if (pMatchBonusPool.Black > 0)
        {
            _blackModifier.text = "+" + pMatchBonusPool.Black;
        }
        else if (pMatchBonusPool.Black < 0)
        {
            _blackModifier.text = "" + pMatchBonusPool.Black;
        }

        if (pMatchBonusPool.Green > 0)
        {
            _greenModifier.text = "+" + pMatchBonusPool.Green;
        }
        else if (pMatchBonusPool.Green < 0)
        {
            _greenModifier.text = "" + pMatchBonusPool.Green;
        }

		if(pMatchBonusPool.White > 0)
        {
            _whiteModifier.text = "+" + pMatchBonusPool.White;
        }
        else if (pMatchBonusPool.White < 0)
        {
            _whiteModifier.text = "" + pMatchBonusPool.White;
        }

		if(pMatchBonusPool.Blue > 0)
        {
			_blueModifier.text = "+" + pMatchBonusPool.Blue;
        }
		else if(pMatchBonusPool.Blue < 0)
        {
            _blueModifier.text = "" + pMatchBonusPool.Blue;
        }

		if(_loyaltyModifier != null)
		{
            if(pMatchBonusPool.Loyalty > 0)
            {
                _loyaltyModifier.text = "+" + pMatchBonusPool.Loyalty;
            }
            else if(pMatchBonusPool.Loyalty < 0)
            {
                _loyaltyModifier.text = "" + pMatchBonusPool.Loyalty;
            }
		}
	}

	public void SetAbilities(Planeswalker planeswalker, bool lockAbilities = false)
	{
		// Each unlocked entry is a list, and only its first element is shown.
		List<List<PlaneswalkerAbilityData>> allUnlockedAbilities = planeswalker.GetCurrentAbilites();
		List<PlaneswalkerAbilityData> allLockedAbilites = GameUtility.GetFirstRankAbilityData(planeswalker);

		// Panel i uses unlocked entry i while i is below the unlocked count. After that it uses
		// locked entry i at the same index, not from the start of the locked list. For example,
		// with 2 unlocked, 4 locked and 5 panels: panels 0-1 are unlocked, 2-3 locked and 4
		// hidden.
		for(int i=0; i<_abilities.Count; i++)
		{
			if(i < allUnlockedAbilities.Count)
			{
				_abilities[i].gameObject.SetActive(true);
				_abilities[i].Setup(planeswalker, allUnlockedAbilities[i][0], false);
			}
			else if(i < allLockedAbilites.Count)
			{
				_abilities[i].gameObject.SetActive(true);
				_abilities[i].Setup(planeswalker, allLockedAbilites[i], true);
			}
			else
			{
				_abilities[i].gameObject.SetActive(false);
			}			
		}
	}
}
