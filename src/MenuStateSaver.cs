/*
 * Holds one menu state in a static field shared by every instance, starting as INVALID.
 */
using UnityEngine;

public class MenuStateSaver : MonoBehaviour {
 
	public static MenuStates savedMenuState = MenuStates.INVALID;
}
