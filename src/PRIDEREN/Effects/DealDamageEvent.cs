using UnityEngine.Events;

namespace PRIDEREN.Effects
{
    /// <summary>
    /// A card's event for the damage it deals.
    /// </summary>
    public class DealDamageEvent : UnityEvent
    {
    }
}
