/// <summary>
/// A main menu: its buttons go to a sub menu, named as the menu event it raises, or start a game.
/// </summary>
public interface IMainMenuView
{
    void GoToSubMenu(string subMenuName);

    void StartGame();
}
