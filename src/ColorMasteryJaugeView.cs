/*
 * Drives a mastery gauge: a slider value, a ratio label and one tier image out of several.
 */
using UnityEngine;
using UnityEngine.UI;

using TMPro;

public class ColorMasteryJaugeView : MonoBehaviour 
{
    [SerializeField]
    Slider _slider;
    [SerializeField]
    Image[] _tierImages;
    [SerializeField]
    private TextMeshProUGUI _ratioText;
    public void SetSliderValue(float value)
    {
        _slider.value = value;
    }

    /// <summary>
    /// Only the image at tierIndex stays active. For example, tierIndex 2 with four images
    /// activates index 2 and hides 0, 1 and 3. An index outside 0..Length-1 hides them all.
    /// </summary>
    public void SetTierImage(int tierIndex)
    {
        for(int i = 0; i < _tierImages.Length; i++)
        {
            if (i == tierIndex)
                _tierImages[i].gameObject.SetActive(true);
            else
                _tierImages[i].gameObject.SetActive(false);
        }
    }

	public void SetRatioText(string value)
	{
		_ratioText.text = value;
	}

	void Start () 
    {
	
	}
	
	void Update () 
    {
	
	}
}
