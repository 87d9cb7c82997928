/*
 * Base class for the UI screens driven by UIManager's state machine. Awake centres the panel and
 * hides it. begin shows it, plays the scale tween forward, keeps child scroll views within bounds
 * and calls SetAllValue. end plays the tween in reverse and hides the object when the tween
 * finishes, or at once when no tween is enabled. update refreshes the coin display each tick
 * through AutoSetValues, which subclasses extend through SetAllValue.
 */
using UnityEngine;
using System;

namespace Lanbenex {
public class UIState : MonoState<UIManager> {
	public TweenScale Tweener;
	public ValueEditScript UserCoins;

	protected GameObject _gameObject;
	protected Transform _transform;
	
	protected virtual void Awake() {
		_gameObject = gameObject;
		_transform = transform;
		_transform.localPosition = Vector3.zero;
		NGUITools.SetActive(_gameObject, false);
		
		if (Tweener) {
			// The tween is enabled only at quality level 2 or higher; below that, screens appear
			// and disappear without animation.
			Tweener.enabled = QualitySettings.GetQualityLevel() >= 2;
		}
	}
	
	public override void update(float deltaTime) {
		AutoSetValues();
	}

	public override void begin() {
		base.begin();
		
		PlayBeginTween();
		
		UIScrollView[] scrollviews = GetComponentsInChildren<UIScrollView>();
		foreach (var scrollview in scrollviews) {
			scrollview.RestrictWithinBounds(true);
		}
		
		SetAllValue();
	}

	public override void end() {
		base.end();
		
		PlayEndTween();
	}
	
	public override void reason() {
		base.reason();
	}
	
	protected virtual void PlayBeginTween() {
		NGUITools.SetActive(_gameObject, true);
		if (Tweener && Tweener.enabled) {
			Tweener.PlayForward();
		}
	}

	protected virtual void PlayEndTween() {
		if (Tweener && Tweener.enabled) {
			Tweener.PlayReverse();

			// onEnd is attached to onFinished and removes itself when it runs, so each close hides
			// the object once.
			EventDelegate.Set(Tweener.onFinished, onEnd);
		} else {
			onEnd();
		}
	}

	private void onEnd() {
		if (Tweener && Tweener.enabled) {
			EventDelegate.Remove(Tweener.onFinished, onEnd);
		}
		NGUITools.SetActive(_gameObject, false);
	}
	
	protected virtual void SetAllValue() {
		AutoSetValues();
	}
	
	protected virtual void AutoSetValues() {
		if (UserCoins) {
			// "{0:#,###0}" groups thousands: 1234567 becomes "1,234,567" and 0 becomes "0".
			UserCoins.SetValue(String.Format("{0:#,###0}", DataManager.Instance.GetTotalCoins()));
		}
	}

	#region public functions
	public void BaseUIGoBack() {
		DataManager.Instance.Play_ButtonClickSound();
		_machine.changeToPreviousState();
	}
	
	public void BaseUIStore() {
		DataManager.Instance.Play_ButtonClickSound();
		_machine.changeState<StoreUIState>(false);
	}
	#endregion
}
}
