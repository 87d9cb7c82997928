using UnityEngine;


/**
	This enum defines the size of the popup, if it is like a little message or a full page (like a credit screen)
**/
public enum  PopUpSize{
	Normal,
	Shrink
}

/**
	This is the POptype. Instead of creating several popups, POPs can have different kins of buttons, from yesno or just an ok button
**/
public enum PopUpType
{
	/// <summary>
	/// Numbering starts at 1, so default(PopUpType), which is 0, matches neither button layout.
	/// </summary>
	YesNo = 1,
	Ok = 2
}
