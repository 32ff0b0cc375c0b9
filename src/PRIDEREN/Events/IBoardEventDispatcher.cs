/*
 * Exposes board events for swapping gems and for showing help.
 */
namespace PRIDEREN.Events
{
    public interface IBoardEventDispatcher
    {
        SwapGemsEvent OnSwapGems { get; }

        ShowHelpEvent OnShowHelp { get; }
    }
}
