using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// In landscape it shows a centred panel _landscapeWidth wide and as tall as the reference
/// resolution. In portrait it stretches to fill its parent.
/// </summary>
[ExecuteInEditMode]
public class LandscapeScreenInPortrait : MonoBehaviour
{
  [SerializeField]
  private CanvasScaler _canvasScaler;
  [SerializeField]
  private float _landscapeWidth = 800;

  void Update()
  {
    // Resize according to width or height
    RectTransform rect = transform as RectTransform;

    // A square screen counts as portrait.
    if( Screen.height < Screen.width )
    {
      // Landscape mode
      // Resize rect to default height
      rect.anchorMin = new Vector2( 0.5f, 0.5f );
      rect.anchorMax = new Vector2( 0.5f, 0.5f );
      rect.sizeDelta = new Vector2( _landscapeWidth, _canvasScaler.referenceResolution.y );
    }
    else
    {
      // Portrait mode
      // Stretch to fit screen
      rect.anchorMin = new Vector2( 0, 0 );
      rect.anchorMax = new Vector2( 1, 1 );

      rect.offsetMin = new Vector2( 0, 0 );
      rect.offsetMax = new Vector2( 0, 0 );
    }
  }
}
