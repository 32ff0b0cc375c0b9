/*
 * Switches one panel between three exclusive modes: progress slider, mastered text and no-info.
 * Each method turns on the whole view and its own part, and turns off the other two;
 * SetActive(false) hides the panel whatever the mode.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A card's mastery: the progress toward mastering it, or the mastered text once it is.
/// </summary>
public class CardMasteryInfoView : MonoBehaviour
{
    [SerializeField]
    private Slider _slider;
    [SerializeField]
    private GameObject _progress;
    [SerializeField]
    private GameObject _masteredText;
    [SerializeField]
    private GameObject _noMasteryInfo;

    public void SetActive(bool active)
    {
        gameObject.SetActive(active);
    }

    public void SetSliderValue(float value)
    {
        SetActive(true);
        _noMasteryInfo.SetActive(false);
        _masteredText.SetActive(false);
        _progress.SetActive(true);
        // Unity's Slider clamps this value to its configured min and max.
        _slider.value = value;
    }

    public void DisplayMasteredCardText()
    {
        SetActive(true);
        _noMasteryInfo.SetActive(false);
        _progress.SetActive(false);
        _masteredText.SetActive(true);
    }

    public void SetNoCardMasteryInfoMode()
    {
        SetActive(true);
        _progress.SetActive(false);
        _masteredText.SetActive(false);
        _noMasteryInfo.SetActive(true);
    }
}
