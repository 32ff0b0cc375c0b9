/*
 * Fills one ability panel with its localized title, description, cost and rank. For a locked
 * ability, it shows the level at which the ability becomes available.
 */
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.Utilities;

using Lorrorio.Localization;

using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UGUIPlaneswalkerAbilityView : MonoBehaviour
{
    [SerializeField]
    TextMeshProUGUI _abilityName;
    [SerializeField]
    TextMeshProUGUI _abilityDescription;
    [SerializeField]
    Text _abilityCost;
    [SerializeField]
    GameObject _abilityLock;
    [SerializeField]
    UGUIPlaneswalkerAbilityRankView _abilityRank;

    public void Setup(Planeswalker planeswalker, PlaneswalkerAbilityData abilityData, bool isLocked)
    {
        _abilityName.text = DescriptionGenerator.GetAbilityTitleLocalized(abilityData);
        _abilityDescription.text = DescriptionGenerator.GetAbilityDescLocalized(abilityData);
        _abilityCost.text = abilityData.Cost.ToString();
        // A locked ability passes rank 0, which hides the rank number.
        _abilityRank.SetRank(isLocked ? 0 : abilityData.AbilityRank);
        _abilityLock.SetActive(isLocked);

        if (isLocked)
        {
            // The level is the 1-based position of the first progression entry that levels or
            // unlocks this ability ID; a match at index 3 shows level 4. It stays 0 when nothing
            // matches.
            int abilityRankNumber = 0;

            for (int j = 0; j < planeswalker.Data.Progression.Count; j++)
            {
                if (planeswalker.Data.Progression[j].Type == PlaneswalkerLevelBonusType.LevelAbility || planeswalker.Data.Progression[j].Type == PlaneswalkerLevelBonusType.UnlockAbility)
                {
                    if (planeswalker.Data.Progression[j].Value == abilityData.AbilityID)
                    {
                        abilityRankNumber = j + 1;
                        break;
                    }
                }
            }

            _abilityLock.GetComponentInChildren<Text>().text = string.Format(Localization.GetString(PRIDEREN.Constants.kLocGeneralLevelKey), abilityRankNumber);
        }
        else
        {
            // The lock object was just deactivated, so the includeInactive argument is needed to
            // find its label.
            _abilityLock.GetComponentInChildren<Text>(true).text = string.Empty;
        }
    }
}
