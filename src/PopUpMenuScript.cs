using UnityEngine;

/// <summary>
/// Popup of the old menus: a title, a text and Yes/No or Ok buttons whose delegates run on click.
/// </summary>
public class PopUpMenuScript : MonoBehaviour
{
	public delegate void PopupDelegate();

	public UILabel titleLabel;
	public UILabel textLabel;
	public UILabel yesLabel;
	public UILabel noLabel;
	public UILabel okLabel;
	public GameObject yesNoButtons;
	public GameObject okButton;

	private PopupDelegate yesDelegate;
	private PopupDelegate noDelegate;

	public void ShowPopup(string title, string text, PopupDelegate yes, PopupDelegate no, PopUpType type, PopUpSize size, string yesText, string noText, string okText)
	{
		yesDelegate = yes;
		noDelegate = no;
		SetText(titleLabel, title);
		SetText(textLabel, text);
		SetText(yesLabel, yesText);
		SetText(noLabel, noText);
		SetText(okLabel, okText);
		if (yesNoButtons)
			NGUITools.SetActive(yesNoButtons, type == PopUpType.YesNo);
		if (okButton)
			NGUITools.SetActive(okButton, type == PopUpType.Ok);
		NGUITools.SetActive(gameObject, true);
	}

	void SetText(UILabel label, string text)
	{
		if (label)
			label.text = text;
	}

	/// <summary>
	/// Yes and Ok both answer with the yes delegate.
	/// </summary>
	public void YesClicked()
	{
		Close(yesDelegate);
	}

	public void NoClicked()
	{
		Close(noDelegate);
	}

	void Close(PopupDelegate answer)
	{
		NGUITools.SetActive(gameObject, false);
		if (answer != null)
			answer();
	}
}
