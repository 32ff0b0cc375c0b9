/*
 * UnityEvent type whose listeners receive a Card argument when it is invoked.
 */
using UnityEngine.Events;

namespace PRIDEREN.Model
{
    public class CardAddedEvent : UnityEvent<Card>
    {
    }
}
