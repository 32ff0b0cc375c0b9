/*
 * Target-selection events: one per target kind (creature, item, player and card), plus one for
 * canceling the selection.
 */
namespace PRIDEREN.Events
{
    public interface ITargetSelectionEventDispatcher
    {
        SelectTargetCreatureEvent onSelectTargetCreature { get; }

        SelectTargetItemEvent onSelectTargetItem { get; }

        SelectTargetPlayerEvent onSelectTargetPlayer { get; }

        SelectTargetCardEvent onSelectTargetCard { get; }

        CancelSelectTargetEvent OnCancelSelectTarget { get; }
    }
}
