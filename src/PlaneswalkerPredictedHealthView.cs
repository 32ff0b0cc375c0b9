using PRIDEREN.Model;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A planeswalker's health as it will stand: predicted current out of max, as text and bar.
/// </summary>
public class PlaneswalkerPredictedHealthView : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI _healthText;
    [SerializeField]
    private Slider _healthBar;

    // An event's player view hands an unknown (null) planeswalker, shown as its level is: "--".
    public void SetPlaneswalker(Planeswalker planeswalker)
    {
        if (planeswalker == null) { _healthText.text = "--"; _healthBar.value = 0f; return; }
        int current = planeswalker.PredictedCurrentHp;
        int max = planeswalker.MaxHp;
        _healthText.text = current + "/" + max;
        _healthBar.value = max > 0 ? (float)current / max : 0f;
    }
}
