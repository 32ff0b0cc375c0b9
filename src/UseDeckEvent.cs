using UnityEngine.Events;

/// <summary>
/// Raised by a deck's use button; true when the deck is to be transferred.
/// </summary>
public class UseDeckEvent : UnityEvent<bool>
{
}
