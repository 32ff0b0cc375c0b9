/*
 * Shows an ability's rank as a row of pips plus a number.
 */
using System.Collections.Generic;

using Lorrorio.Localization;

using PRIDEREN.Utilities;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UGUIPlaneswalkerAbilityRankView : MonoBehaviour
{
    [SerializeField]
    List<Image> _abilityRank;
    [SerializeField]
    GameObject _levelTextGroup;
    [SerializeField]
    TextMeshProUGUI _abilityRankText;
    [SerializeField]
    Color _unlockedColor;
    [SerializeField]
    Color _lockedColor;

    /// <summary>
    /// The first rank pips get the unlocked colour and the rest the locked one; rank 2 with five
    /// pips colours two. The number group is hidden at rank 0 or below.
    /// </summary>
    public void SetRank(int rank)
    {
        _levelTextGroup.SetActive(rank > 0);
        _abilityRankText.text = rank.ToString();

        for (int i = 0; i < _abilityRank.Count; i++)
        {
            _abilityRank[i].color = i < rank ? _unlockedColor : _lockedColor;
        }
    }
}
