using UnityEngine;

//Use this script to turn the UIButton scripts into toggle switches.
//It will enable/disable both the collider and the UIButton component.
public class UIButtonEnabled : MonoBehaviour {
    public UISprite spriteOnEnable;
    public UISprite spriteOnDisable;
    bool _isEnabled;

    public bool isEnabled {
        set 
		{
            // Refresh runs on every set, even an unchanged one; before the first set, sprites keep
            // their scene state.
            _isEnabled = value;
            Refresh();
        }
        
        get {
            return _isEnabled;
        }
    }

    void Refresh() {
		if (spriteOnEnable != null)
		{
            spriteOnEnable.enabled = this.isEnabled;
        }

        if (spriteOnDisable != null)
        {
            spriteOnDisable.enabled = !this.isEnabled;
        }
        
        // Only UIButtons on this same GameObject are switched, not those on children.
        UIButton[] buttons = GetComponents<UIButton>();
		if (buttons != null)
		{
			foreach (UIButton button in buttons)
			{
				button.isEnabled = this.isEnabled;
			}
		}
    }
}
