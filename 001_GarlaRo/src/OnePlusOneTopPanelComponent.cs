/*
 * Top-panel timer for the one-plus-one gold offer: it reloads the event whenever the user's action
 * events change, shows its countdown in valueLabel, and hides itself while no such event exists. A
 * click while clickable jumps to the "BuffShop/gold" shortcut.
 */
using UnityEngine;

public class OnePlusOneTopPanelComponent : TopPanelComponent {
	public UILabel valueLabel;
	ActionEventNS.ActionEvent.E_Type actionEventId;
	ActionEventNS.OnePlusOneActionEvent mActionEvent;
	bool mClickable = true;

	void Start () {
		Singleton<User>.instance.actionEvents.OnActionEventsChange += OnActionEventChange;
		// Called once directly so the panel reflects events parsed before Start.
		OnActionEventChange();
	}

	void OnDestroy() {
		Singleton<User>.instance.actionEvents.OnActionEventsChange -= OnActionEventChange;
		ClearCurrentActionEvent();
	}

	void OnActionEventChange() {
		// The old event's subscription is removed first, so a replaced event no longer writes to
		// the label.
		ClearCurrentActionEvent();
		mActionEvent = Singleton<User>.instance.actionEvents.GetActionEvent(actionEventId) as ActionEventNS.OnePlusOneActionEvent;
		if (mActionEvent == null) {
			gameObject.SetActive(false);
		} else {
			mActionEvent.OnUpdate += OnUpdate;
			OnUpdate(mActionEvent.GetTime());
		}
	}

	void ClearCurrentActionEvent() {
		if (mActionEvent != null) {
			mActionEvent.OnUpdate -= OnUpdate;
			mActionEvent = null;
		}
	}

	void OnUpdate(int time) {
		valueLabel.text = FCLocalization.instance.LocalizeTime(time, true);
	}

	public override void Enable() {
		// Enable only shows the panel if an event is held; without one it stays hidden.
		if (mActionEvent != null) {
			gameObject.SetActive(true);
		}
	}

	public override void Disable() {
		gameObject.SetActive(false);
	}

	public override void SetClickEnable(bool value) {
		mClickable = value;
	}

	public void OnClick() {
		if (mClickable) {
			SceneTeleporter.instance.GoByShortcut("BuffShop/gold");
		}
	}
}
