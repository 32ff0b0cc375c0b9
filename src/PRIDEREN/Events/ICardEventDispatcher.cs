/*
 * Exposes card events for casting a card and for swapping card slots.
 */
namespace PRIDEREN.Events
{
    public interface ICardEventDispatcher
    {
        CastCardEvent OnCastCard { get; }

        SwapCardSlotsEvent OnSwapCardSlots { get; }
    }
}
