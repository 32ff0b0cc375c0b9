/*
 * Exposes the event raised when a planeswalker ability is cast.
 */
namespace PRIDEREN.Events
{
    public interface IPlaneswalkerAbilityEventDispatcher
    {
        CastPlaneswalkerAbilityEvent OnCastPlaneswalkerAbility { get; }
    }
}
