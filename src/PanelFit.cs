/*
 * Sets the x anchored position to a fraction of the screen width in canvas units, at Start and, in
 * edit mode or with _callOnlyOnce cleared, every Update.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class PanelFit : MonoBehaviour
{
  [SerializeField]
  private RectTransform _transform;
  [SerializeField]
  private float _offsetRatio;

  [SerializeField]
  private bool _callOnlyOnce = true;

  private CanvasScaler _scaler;

  void Awake()
  {
    if( _transform == null )
    {
      _transform = GetComponent<RectTransform>();
    }
    _scaler = GetComponentInParent<CanvasScaler>();
  }

  void Start()
  {
    Refresh();
  }

  void Update()
  {
    if( !Application.isPlaying || !_callOnlyOnce )
    {
      Refresh();
    }
  }
  void Refresh()
  {
    float nativeScreenFactor = (float)Screen.width / (float)Screen.height;
    // Example: ratio 0.1, reference height 1080 and a 1920x1080 screen give 0.1 x 1080 x 1.78 =
    // 192, which Ceil rounds up when fractional.
    _transform.anchoredPosition = new Vector2( Mathf.Ceil( _offsetRatio * _scaler.referenceResolution.y * nativeScreenFactor ), _transform.anchoredPosition.y );
  }
}
