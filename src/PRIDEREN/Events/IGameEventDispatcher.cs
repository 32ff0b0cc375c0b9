/*
 * Combines the board, card, turn and planeswalker ability dispatchers and adds a quit-game event.
 */
namespace PRIDEREN.Events
{
    public interface IGameEventDispatcher : IBoardEventDispatcher, ICardEventDispatcher, ITurnEventDispatcher, IPlaneswalkerAbilityEventDispatcher
    {
        QuitGameEvent OnQuitGame { get; }
    }
}
