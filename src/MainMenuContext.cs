/*
 * Wraps the main menu view for other states. It resolves UGUIMainMenuView from the assigned
 * GameObject on first use and forwards interactability, visibility, sub-menu and currency calls to
 * it. It also plays the show and hide tweens for the top bar and records the result in
 * TopBarVisible, which is true after Awake.
 */
using Lorrorio.Tween;
using Lorrorio.Unity.PresentationManager;
using PRIDEREN.Model;
using UnityEngine;

public class MainMenuContext : PresentationStateContext
{
	[SerializeField, PresentationStateContextField(0)] private GameObject _mainMenuViewGameObject;
	
	[SerializeField, PresentationStateContextField(1)] private GameObject _root;
	
	[SerializeField] private TweenGroup _hideTopBar;
	
	[SerializeField] private TweenGroup _showTopBar;
	
	private UGUIMainMenuView _menuView;

	public bool TopBarVisible { get; private set; }

	public override void Awake()
	{
		base.Awake();
		TopBarVisible = true;
	}

	public UGUIMainMenuView MenuView
	{
		get
		{
			// The cache is filled lazily. Unity's overloaded == treats a destroyed component as
			// null, so a destroyed view is fetched again.
			if (_menuView == null)
			{
				_menuView = MainMenuViewGameObject.GetComponent<UGUIMainMenuView>();
			}

			return _menuView;
		}
	}

	public string SelectedEventId { get; set; }

	public GameObject MainMenuViewGameObject
	{
		get { return _mainMenuViewGameObject; }
	}
	
	public GameObject Root
	{
		get { return _root; }
	}

	/// <summary>
	/// A null key calls the keyless SetInteractable overload; any other key is passed through, as
	/// the top bar methods do with "MenuTween".
	/// </summary>
	public void SetMainMenuInteractable(bool bInteractable, string sKey = null)
	{
		if (sKey == null)
		{
			MenuView.SetInteractable(bInteractable);
		}
		else
		{
			MenuView.SetInteractable(bInteractable, sKey);
		}
	}

	public void SetMainMenuTweenInteractable(bool value)
	{
		MenuView.SetMainMenuTweenInteractable(value);
	}

	public void ShowTopBarWithTween()
	{
		MenuView.SetVisible(true);
		MenuView.SetInteractable(true, "MenuTween");
		_showTopBar.PlayGroup();
		TopBarVisible = true;
	}

	/// <summary>
	/// Unlike ShowTopBarWithTween, this does not call SetVisible. TopBarVisible turns false as soon
	/// as the tween starts, not when it ends.
	/// </summary>
	public void HideTopBarWithTween()
	{
		MenuView.SetInteractable(false, "MenuTween");
		_hideTopBar.PlayGroup();
		TopBarVisible = false;
	}

	public void SetMainMenuVisible(bool value)
	{
		MenuView.SetVisible(value);
	}

	public void GoToSubMenu(string subMenuName)
	{
		MenuView.GoToSubMenu(subMenuName);
	}

	public bool IsMainMenuOpen()
	{
		return MenuView.IsMainMenuOpen();
	}
	
	public void OpenMainMenu()
	{
		MenuView.OpenMainMenu();
	}

	public void ShowCraftingCurrencies()
	{
		MenuView.ShowCraftingCurrencies(true);
	}

	public void ShowRegularCurrencies()
	{
		MenuView.ShowCraftingCurrencies(false);
	}
}
