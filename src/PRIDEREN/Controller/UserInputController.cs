/*
 * Turns player input on the card hand and board on and off, and once at least five seconds have
 * passed since input was enabled or since the last hint, runs the gem swap resolver to produce a
 * hint.
 */
using PRIDEREN.AI;
using UnityEngine;

namespace PRIDEREN.Controller
{
public class UserInputController : InputControllerBase
{
  public IGemSwapResolver GemSwapResolver;
  private const float HINT_DELAY = 5f;
  /// <summary>
  /// Time of the last reset, set by Enable and after each resolver run.
  /// </summary>
  private float _timer;

  public override void Enable()
  {
    base.Enable();
    this._timer = Time.time;
    if (null != this.PlayerController)
      this.PlayerController.CardController.CardHandView.SetInteractable(true);
    if (null == this.BoardController)
      return;
    this.BoardController.BoardView.SetInteractable(true);
  }

  public override void Disable()
  {
    base.Disable();
    if (null != this.PlayerController)
      this.PlayerController.CardController.CardHandView.SetInteractable(false);
    if (null == this.BoardController)
      return;
    this.BoardController.BoardView.SetInteractable(false);
  }

  public void ClearHintActionCache()
  {
    this.GemSwapResolver.ClearActionCache();
  }

  protected override void Update()
  {
    // Runs when HINT_DELAY seconds have passed since the last reset. For example, enabling at 12 s
    // triggers the first run on a frame at or after 17 s. A null resolver skips it.
    if ((double) Time.time - (double) this._timer < HINT_DELAY || this.GemSwapResolver == null)
      return;
    this.GemSwapResolver.Execute();
    this._timer = Time.time;
  }
}
}
