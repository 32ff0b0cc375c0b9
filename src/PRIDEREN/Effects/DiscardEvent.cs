using UnityEngine.Events;

namespace PRIDEREN.Effects
{
    /// <summary>
    /// Raised by a card when it goes to the graveyard; an enchantment on it listens to drop itself.
    /// </summary>
    public class DiscardEvent : UnityEvent
    {
    }
}
