/*
 * Generic popup driven by the message stored in the UIManager context as _context.popupMsg. begin
 * localizes the message's title, body and button labels, then shows the set of buttons its
 * PopupType calls for. Each button first returns the machine to the previous state and then
 * invokes that button's callback from the message. A callback that changes state therefore does so
 * from the screen that opened the popup.
 */
using System;
using UnityEngine;


namespace Lanbenex {
public class PopupUIState : UIState {
	public UILabel title;
	public UILabel content;
	public UILabel YesLabel;
	public UILabel NoLabel;
	public UILabel OkLabel;
	public GameObject Yes;
	public GameObject No;
	public GameObject OK;
	public GameObject Close;
	
	public override void update (float deltaTime) 
	{
		base.update (deltaTime);
	}
	
	public override void begin (){
		// With no message, base.begin is skipped, so the popup is never shown or tweened, and the
		// machine goes straight back.
		if(_context.popupMsg!=null){
			base.begin ();
			title.text = Localization.Localize(_context.popupMsg.Title);
			content.text = Localization.Localize(_context.popupMsg.Content);
			YesLabel.text = Localization.Localize(_context.popupMsg.YesLabel);
			NoLabel.text = Localization.Localize(_context.popupMsg.NoLabel);
			OkLabel.text = Localization.Localize(_context.popupMsg.OkLabel);
			// Alert shows OK; Conform shows Yes and No; OKClose shows OK and Close; YesNoClose
			// shows Yes, No and Close. A type not listed leaves the buttons as they were last set.
			switch(_context.popupMsg.Type){
			case PopupType.Alert:
				NGUITools.SetActive(Yes, false);
				NGUITools.SetActive(No, false);
				NGUITools.SetActive(OK, true);
				NGUITools.SetActive(Close, false);
				break;
			case PopupType.Conform:
				NGUITools.SetActive(Yes, true);
				NGUITools.SetActive(No, true);
				NGUITools.SetActive(OK, false);
				NGUITools.SetActive(Close, false);
				break;
			case PopupType.OKClose:
				NGUITools.SetActive(Yes, false);
				NGUITools.SetActive(No, false);
				NGUITools.SetActive(OK, true);
				NGUITools.SetActive(Close, true);
				break;
			case PopupType.YesNoClose:
				NGUITools.SetActive(Yes, true);
				NGUITools.SetActive(No, true);
				NGUITools.SetActive(OK, false);
				NGUITools.SetActive(Close, true);
				break;
			}
		}else{
			_machine.changeToPreviousState();
		}
	}
	
	public override void end (){
		base.end ();
	}
	
	public override void reason (){
		base.reason ();
	}
	
	#region public functions
	public void OnButtonYesClicked() {
		DataManager.Instance.Play_ButtonClickSound();
		// The previous state is restored before the callback. For example, PauseUIState's ResetRun
		// then calls changeState while the pause screen is current again.
		_machine.changeToPreviousState();
		if(_context.popupMsg.OnYesButtonClicked!=null)
			_context.popupMsg.OnYesButtonClicked();
	}
	
	public void OnButtonNoClicked() {
		DataManager.Instance.Play_ButtonClickSound();
		_machine.changeToPreviousState();
		if(_context.popupMsg.OnNoButtonClicked!=null)
			_context.popupMsg.OnNoButtonClicked();
	}
	
	public void OnButtonOKClicked() {
		DataManager.Instance.Play_ButtonClickSound();
		_machine.changeToPreviousState();
		if(_context.popupMsg.OnOkButtonClicked!=null)
			_context.popupMsg.OnOkButtonClicked();
	}
	
	public void OnButtonCloseClicked() {
		DataManager.Instance.Play_ButtonClickSound();
		_machine.changeToPreviousState();
		if(_context.popupMsg.OnCloseButtonClicked!=null)
			_context.popupMsg.OnCloseButtonClicked();
	}
	#endregion
}
}
