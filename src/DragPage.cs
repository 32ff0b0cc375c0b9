/*
 * Turns a horizontal drag into at most one page change. Once the pointer is more than 40 units
 * sideways from where it was pressed, a rightward drag raises OnPreviousPage and a leftward one
 * raises OnNextPage. A latch then blocks further page changes until OnEndDrag clears it.
 */
using PRIDEREN.Effects;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class DragPage : DragReceiver
{
    #region Unity Events

    public UnityEvent OnNextPage = new UnityEvent();
    public UnityEvent OnPreviousPage = new UnityEvent();

    #endregion

    #region Fields

    private bool _draggingPage = false;

    #endregion

    public override void OnBeginDrag(object eventDataObject)
    {
        EffectController.ShowEffectHelpPopup(false);
    }

    public override void OnDrag(object eventDataObject)
    {
        if (_draggingPage)
        {
            return;
        }

        PointerEventData eventData = eventDataObject as PointerEventData;
        float deltaX = eventData.position.x - eventData.pressPosition.x;
        if (Mathf.Abs(deltaX) > 40)
        {
            // For example, a press at x 100 with the pointer now at 150 gives a deltaX of 50, so
            // the sign is 1 and the previous page is requested.
            if (Mathf.Approximately(Mathf.Sign(deltaX), 1))
            {
                OnPreviousPage.Invoke();
            }
            else
            {
                OnNextPage.Invoke();
            }
            _draggingPage = true;
        }
    }

    public override void OnEndDrag(object eventDataObject)
    {
        _draggingPage = false;
    }
}
