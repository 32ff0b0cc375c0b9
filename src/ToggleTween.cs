/*
 * Each OnClick flips a flag, so _tween1 plays on the first, third, and later odd clicks, and
 * _tween2 on the even ones.
 */
using Lorrorio;
using Lorrorio.Tween;
using UnityEngine;

public class ToggleTween : MonoBehaviour
{
  [SerializeField]
  [ShowName]
  private TweenGroup _tween1;

  [SerializeField]
  [ShowName]
  private TweenGroup _tween2;

  private bool _toggle = false;

  public void OnClick()
  {
    _toggle = !_toggle;

    if (_toggle == true)
    {
      _tween1.PlayGroup();
    }
    else
    {
      _tween2.PlayGroup();
    }
  }
}
