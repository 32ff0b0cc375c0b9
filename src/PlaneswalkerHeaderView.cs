using Lorrorio.Localization;
using PRIDEREN.Model;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The head of a planeswalker's panels: name and level, and the buy button of one not owned (OnBuy).
/// </summary>
public class PlaneswalkerHeaderView : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI _name;
    [SerializeField]
    private TextMeshProUGUI _level;
    [SerializeField]
    private Button _buyButton;

    public readonly UnityEvent OnBuy = new UnityEvent();

    private void Awake()
    {
        _buyButton.onClick.AddListener(OnBuy.Invoke);
    }

    public void Setup(Planeswalker planeswalker)
    {
        _name.text = planeswalker.LocalizedName;
        _level.text = string.Format(Localization.GetString("General_Level"), planeswalker.Level);
        _buyButton.gameObject.SetActive(!planeswalker.Owned);
    }

    /// <summary>
    /// Shows the level the planeswalker has after gaining experience.
    /// </summary>
    public void OnGainExp(Planeswalker planeswalker)
    {
        Setup(planeswalker);
    }
}
