/*
 * Forwards main-menu button actions to the event dispatcher, sending a submenu name as the event
 * name, or the start-game event.
 */
using PRIDEREN.Events;
using UnityEngine;

public class UGUIAnchorMenuView : MonoBehaviour, IMainMenuView
{

    [SerializeField]
    private MainMenuEventDispatcher _eventDispatcher;

    public void GoToSubMenu(string subMenuName)
    {
        _eventDispatcher.TriggerEvent(subMenuName);
    }

    public void StartGame()
    {
        _eventDispatcher.TriggerEvent(MainMenuEvents.StartGame);
    }
}
