/*
 * Sets the LayoutElement's minimum width each frame from the screen aspect ratio, even in edit
 * mode.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class LandscapeScreenFit : MonoBehaviour
{
  [SerializeField]
  private LayoutElement _layoutElement;
  [SerializeField]
  private float _landscapeWidth = 800;

  void Awake()
  {
    if( _layoutElement == null )
    {
      _layoutElement = GetComponent<LayoutElement>();
    }
  }

  // Update is called once per frame
  void Update()
  {
    Refresh();
  }
  void Refresh()
  {
    // A square screen gives exactly 1 and takes the portrait branch. Example: 1080x1920 gives
    // 0.5625, times a reference height of 1920, is 1080.
    float nativeScreenFactor = (float)Screen.width / (float)Screen.height;
    if( nativeScreenFactor > 1f )
    {
      // Landscape - show in defined width
      _layoutElement.minWidth = _landscapeWidth;
    }
    else
    {
      // Portrait - fill screen width
      _layoutElement.minWidth = GetComponentInParent<CanvasScaler>().referenceResolution.y * nativeScreenFactor;
    }
  }
}
