using System.Collections.Generic;
using UnityEngine;
using Lanbenex;

/// <summary>
/// Old menu system: menus register by ID, one is shown at a time, and the shown ones are
/// remembered so Back returns to the previous one.
/// </summary>
public class MenuManager : MonoBehaviour
{
	private static MenuManager _instance = null;
	public static MenuManager Instance {
		get {
			if (_instance == null)
				_instance = FindObjectOfType(typeof(MenuManager)) as MenuManager;
			return _instance;
		}
	}

	public PopUpMenuScript popupRef;

	private Dictionary<string, Menu> menus = new Dictionary<string, Menu>();
	private Stack<MenuStates> previousMenus = new Stack<MenuStates>();
	private MenuStates _currentMenuState;
	private Menu currentMenu;

	void Awake() {
		if (_instance == null)
			_instance = this;
	}

	/// <summary>
	/// The menus are children of this object; each registers itself in InitializeMenu.
	/// </summary>
	void Start() {
		BroadcastMessage("InitializeMenu", SendMessageOptions.DontRequireReceiver);
		currentMenuState = MenuStates.MainMenu;
	}

	void OnGUI() {
		foreach (Menu menu in menus.Values)
			menu.DrawDebugGUI();
	}

	public void AddMenu(string id, Menu menu) {
		menus[id] = menu;
	}

	/// <summary>
	/// Setting it shows the menu of that state (ID equal to the state's name, or with "Menu"
	/// appended; the store is the coin shop) and hides the one shown before, which Back returns to.
	/// Setting the shown state shows it again. A state without a menu changes nothing.
	/// </summary>
	public MenuStates currentMenuState {
		get { return _currentMenuState; }
		set {
			Menu menu = FindMenu(value);
			if (menu == null)
				return;
			if (currentMenu != null && currentMenu != menu) {
				previousMenus.Push(_currentMenuState);
				currentMenu.hidden = true;
			}
			Show(value, menu);
		}
	}

	Menu FindMenu(MenuStates state) {
		if (state == MenuStates.StoreMenu)
			state = MenuStates.MoreCoins;
		Menu menu;
		if (menus.TryGetValue(state.ToString(), out menu) || menus.TryGetValue(state + "Menu", out menu))
			return menu;
		return null;
	}

	/// <summary>
	/// The state changes before the menu shows, so a menu may open another while showing; that one
	/// is then the only one shown.
	/// </summary>
	void Show(MenuStates state, Menu menu) {
		_currentMenuState = state;
		currentMenu = menu;
		menu.hidden = false;
		if (currentMenu != menu)
			menu.hidden = true;
	}

	public void ShowPreviousMenu() {
		if (previousMenus.Count == 0)
			return;
		currentMenu.hidden = true;
		MenuStates state = previousMenus.Pop();
		Show(state, FindMenu(state));
	}

	/// <summary>
	/// Hides the menu shown and forgets the ones before it, as a run starts.
	/// </summary>
	public void HideMenus() {
		if (currentMenu != null)
			currentMenu.hidden = true;
		currentMenu = null;
		previousMenus.Clear();
	}

	/// <summary>
	/// Leaves the menus and starts a run on the game screens, as the main screen's Play does.
	/// </summary>
	public void PlayButtonClicked() {
		HideMenus();
		DataManager.Instance.continueCount = 0;
		DataManager.Instance.Play_StartGame();
		if (DataManager.Instance.isTutorialOn)
			UIManager.Instance.changeState<GameHudUIState>();
		else
			UIManager.Instance.changeState<PreGameUIState>();
	}
}
