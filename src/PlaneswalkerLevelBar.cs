using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A planeswalker's progress through its level, from 0 to 1.
/// </summary>
public class PlaneswalkerLevelBar : MonoBehaviour
{
    [SerializeField]
    private Slider _slider;

    public float Value
    {
        get { return _slider.value; }
        set { _slider.value = Mathf.Clamp01(value); }
    }
}
