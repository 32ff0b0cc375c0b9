/*
 * Each frame, even in edit mode, sets the height from the screen aspect and the vertical anchors.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class ResizeByAnchor : MonoBehaviour
{
  private RectTransform _transform;

  void Awake()
  {
    _transform = GetComponent<RectTransform>();
  }

  void Update()
  {
    Refresh();
  }
  void Refresh()
  {
    float nativeScreenFactor = (float)Screen.height / (float)Screen.width;
    // Example: a reference width of 1080 on a 1080x1920 screen gives 1920.
    float scalerValue = GetComponentInParent<CanvasScaler>().referenceResolution.x * nativeScreenFactor;

    float sizeMultiplier = 0;

    // If Anchors are equal then scale is calc based on screen size
    if( _transform.anchorMin.y == _transform.anchorMax.y )
    {
      sizeMultiplier = 0.5f - _transform.anchorMin.y;
    }

    // Equal y anchors at 0.5 keep the full value, at 0 halve it and at 1 give 1.5 times it;
    // unequal anchors keep it full.
    _transform.sizeDelta = new Vector2( _transform.sizeDelta.x, scalerValue - ( scalerValue * sizeMultiplier ) );
  }
}
