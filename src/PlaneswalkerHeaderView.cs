using Lorrorio.Localization;
using PRIDEREN.Model;
using TMPro;
using UnityEngine;

/// <summary>
/// The head of a planeswalker's panels: name and level.
/// </summary>
public class PlaneswalkerHeaderView : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI _name;
    [SerializeField]
    private TextMeshProUGUI _level;

    public void Setup(Planeswalker planeswalker)
    {
        _name.text = planeswalker.LocalizedName;
        _level.text = string.Format(Localization.GetString("General_Level"), planeswalker.Level);
    }
}
