/*
 * Drives a tier progress gauge: it sets the slider value and shows only the tier image at a given
 * index.
 */
using UnityEngine;
using UnityEngine.UI;

public class TierUpJaugeView : MonoBehaviour
{
  [SerializeField] private Slider _slider;
  [SerializeField] private Image[] _tierImages;

  public void SetSliderValue(float value)
  {
    _slider.value = value;
  }

  /// <summary>
  /// Each image is set explicitly, so an out-of-range index such as -1 hides every image.
  /// </summary>
  public void SetTierImage(int tierIndex)
  {
    for(int index = 0; index < _tierImages.Length; index++)
    {
      if(index == tierIndex)
      {
        _tierImages[index].gameObject.SetActive(true);
      }
      else
      {
        _tierImages[index].gameObject.SetActive(false);
      }
    }
  }

  void Start()
  {
  }

  void Update()
  {
  }
}
