/*
 * Keeps the LayoutElement's minimum width equal to the root canvas width, refreshing at Start and
 * then from LateUpdate.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class FitToScreen : MonoBehaviour
{
  [SerializeField]
  private LayoutElement _layoutElement;
  [SerializeField]
  private Canvas _screenCanvas;

  [SerializeField]
  private bool _callOnlyOnce = true;
  private bool _called = false;

  void Awake()
  {
    if( _layoutElement == null )
    {
      _layoutElement = GetComponent<LayoutElement>();
    }
  }

  void Start()
  {
    Refresh();
  }

  void LateUpdate()
  {
    // In edit mode this runs every frame; in play mode it runs only on the first LateUpdate unless
    // _callOnlyOnce is cleared.
    if( !_called || !Application.isPlaying || !_callOnlyOnce )
    {
      _called = true;

      Refresh();
    }
  }

  void Refresh()
  {
    if( _screenCanvas == null )
    {
      // The search starts at the parent, so a Canvas on this object itself is not used.
      _screenCanvas = transform.parent.GetComponentInParent<Canvas>().rootCanvas;
    }

    // We need RootCanvas size in units and not pixels
    _layoutElement.minWidth = ( ( RectTransform )_screenCanvas.transform ).sizeDelta.x;
  }
}
