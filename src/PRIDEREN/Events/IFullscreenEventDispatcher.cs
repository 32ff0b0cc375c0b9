/*
 * Exposes events that show fullscreen views of a cast card, a card slot, a creature slot, a field
 * slot or the creatures' description, plus one event that dismisses the fullscreen view.
 */
namespace PRIDEREN.Events
{
    public interface IFullscreenEventDispatcher
    {
        ShowCastedCardFullscreenEvent OnShowCastedCardFullscreenEvent { get; }

        ShowCardSlotFullscreenEvent OnShowCardSlotFullscreenEvent { get; }

        ShowCreatureSlotFullscreenEvent OnShowCreatureSlotFullscreenEvent { get; }

        ShowFieldSlotFullscreenEvent OnShowFieldSlotFullscreenEvent { get; }

        ShowCreaturesDescriptionEvent OnShowCreaturesDescriptionEvent { get; }

        DismissFullscreenEvent OnDismissFullscreenEvent { get; }
    }
}
