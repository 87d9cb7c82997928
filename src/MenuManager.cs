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
	/// appended) and hides the one shown before. A state without a menu changes nothing.
	/// </summary>
	public MenuStates currentMenuState {
		get { return _currentMenuState; }
		set {
			Menu shown = currentMenu;
			if (!ShowMenu(value))
				return;
			if (shown != null)
				previousMenus.Push(_currentMenuState);
			_currentMenuState = value;
		}
	}

	bool ShowMenu(MenuStates state) {
		Menu menu;
		if (!menus.TryGetValue(state.ToString(), out menu) && !menus.TryGetValue(state + "Menu", out menu))
			return false;
		if (currentMenu != null)
			currentMenu.hidden = true;
		menu.hidden = false;
		currentMenu = menu;
		return true;
	}

	public void ShowPreviousMenu() {
		if (previousMenus.Count > 0 && ShowMenu(previousMenus.Peek()))
			_currentMenuState = previousMenus.Pop();
	}

	/// <summary>
	/// Leaves the menus and starts a run on the game screens, as the main screen's Play does.
	/// </summary>
	public void PlayButtonClicked() {
		if (currentMenu != null)
			currentMenu.hidden = true;
		currentMenu = null;
		previousMenus.Clear();
		DataManager.Instance.continueCount = 0;
		DataManager.Instance.Play_StartGame();
		if (DataManager.Instance.isTutorialOn)
			UIManager.Instance.changeState<GameHudUIState>();
		else
			UIManager.Instance.changeState<PreGameUIState>();
	}
}
