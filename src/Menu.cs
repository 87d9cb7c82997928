/*
 * Base for every menu here. Subclasses override InitializeMenu, ShowMenu, HideMenu and
 * DrawDebugGUI.
 */
using UnityEngine;

public class Menu : MonoBehaviour 
{	
	protected string 	ID;
	protected bool 	isActive;
	private bool _hidden;
	
	protected string PressedExtention = "Pressed.png";
	protected string UnpressedExtention = "Unpressed.png";
	
	public bool hidden
	{
		get{
			return _hidden;
		}
		
		set{
			
			// The setter calls HideMenu or ShowMenu on every assignment, even when the value does
			// not change.
			_hidden = value;
			if(value)
			HideMenu();
			else
			ShowMenu();
		}
	}
	
	private Vector2 _menuPosition;
	public Vector2 MenuPosition
	{
		get{ return _menuPosition;}
		set{ _menuPosition = value;}
	}
	
	protected virtual void InitializeMenu()
	{}
	
	public virtual void HideMenu(){}
	public virtual void ShowMenu(){}

	
	public virtual void DrawDebugGUI(){}
}
