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

    public void SetPlaneswalker(Planeswalker planeswalker)
    {
        int current = planeswalker.PredictedCurrentHp;
        int max = planeswalker.MaxHp;
        _healthText.text = current + "/" + max;
        _healthBar.value = max > 0 ? (float)current / max : 0f;
    }
}
