/*
 * Restores the height and y anchored position captured in Awake on every Update, undoing any other
 * change to them; width and x stay free.
 */
using UnityEngine;

public class FixedHeight : MonoBehaviour
{
  private RectTransform _transform;

  private float _defaultHeight;
  private float _defaultPosition;

  void Awake()
  {
    _transform = GetComponent<RectTransform>();
    _defaultHeight = _transform.sizeDelta.y;
    _defaultPosition = _transform.anchoredPosition.y;
  }
  void Update()
  {
    _transform.sizeDelta = new Vector2( _transform.sizeDelta.x, _defaultHeight );
    _transform.anchoredPosition = new Vector2( _transform.anchoredPosition.x, _defaultPosition );
  }
}
