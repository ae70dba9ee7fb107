/*
 * Singleton that steps the player through three character-creation hint dialogs using one shared
 * FirstSessionInfo window. Each Enter/Start method shows that window only when its step is the
 * current state. Clicking the dialog background closes the window and advances the state from
 * Start to OrganShop, then ClothShop, then Finished. The message depends on that state, and every
 * button, avatar and extended option the window asks about reports false.
 */
using UnityEngine;
using System;
using winSystem;

public class CharacterCreationPresenter : IFirstSessionDialogPresenter {

	/// <summary>
	/// Created lazily by instance, so the state reached is kept across calls for as long as the
	/// program runs.
	/// </summary>
	private static CharacterCreationPresenter sInstance;
	private winSystem.FirstSessionInfo mWinInfo;
	private E_State mState;

	private enum E_State {
		Start,
		OrganShop,
		ClothShop,
		Finished
	}

	private CharacterCreationPresenter() {
		mState = E_State.Start;
		mWinInfo = new winSystem.FirstSessionInfo (this);
	}

	public static CharacterCreationPresenter instance {
		get {
			if (sInstance == null) {
				sInstance = new CharacterCreationPresenter ();
			}
			return sInstance;
		}
	}

	/// <summary>
	/// Each entry point checks its own step. For example, EnterClothShop does nothing until the
	/// background has been clicked twice.
	/// </summary>
	public void StartCharacterCreation() {
		if (mState == E_State.Start) {
			Singleton<WinManager>.instance.ShowWindow (mWinInfo);
		}
	}

	public void EnterOrganShop() {
		if (mState == E_State.OrganShop) {
			Singleton<WinManager>.instance.ShowWindow (mWinInfo);
		}
	}

	public void EnterClothShop() {
		if (mState == E_State.ClothShop) {
			Singleton<WinManager>.instance.ShowWindow (mWinInfo);
		}
	}

	#region IFirstSessionDialogPresenter implementation

	public void FSDialogClosed ()
	{
	}	

	/// <summary>
	/// Finished has no case, so from Finished the state stays put, but OnStateUpdated is still
	/// raised.
	/// </summary>
	private void ToNextState() {
		switch (mState) {
		case E_State.Start:
			mState = E_State.OrganShop;
			break;
		case E_State.OrganShop:
			mState = E_State.ClothShop;
			break;
		case E_State.ClothShop:
			mState = E_State.Finished;
			break;
		}
		SaveCalls.Call (OnStateUpdated);
	}

	public event System.Action OnStateUpdated;

	public bool closeWindow {
		get {
			return false;
		}
	}

	public bool showChooseAvatar {
		get {
			return false;
		}
	}

	public bool showButtons {
		get {
			return false;
		}
	}

	public bool showNotNowButton {
		get {
			return false;
		}
	}

	public bool showSupportButton {
		get {
			return false;
		}
	}

	public bool showExtendedDialog {
		get {
			return false;
		}
	}

	public bool loadingState {
		get {
			return false;
		}
	}

	public string message {
		get {
			switch (mState) {
			case E_State.Start:
				return Singleton<FCLocalization>.instance.GetStr ("ET_CHAR_CREATE_START");
			case E_State.OrganShop:
				// sex true selects the key ending in _M, and false selects _F.
				return Singleton<FCLocalization>.instance.GetStr ("ET_CHAR_CREATE_SALON" + (Singleton<User>.instance.playerData.sex ? "_M" : "_F"));
			case E_State.ClothShop:
				return Singleton<FCLocalization>.instance.GetStr ("ET_CHAR_CREATE_SHOP");
			}
			// Finished, or any state without a case, gets an empty message.
			return string.Empty;
		}
	}

	public void OnClickNotNow ()
	{
	}

	public void OnClickLogin ()
	{
	}

	public void ChooseAvatarOnClickLogin ()
	{
	}

	public void ChooseAvatarOnChooseSex (bool isMale)
	{
	}

	/// <summary>
	/// This is the only path that advances the state. The window is closed before the state moves
	/// on and listeners are told.
	/// </summary>
	public void OnClickBackground ()
	{
		Singleton<WinManager>.instance.CloseWindow (winSystem.BaseWindow.EType.FirstSessionDialog);
		ToNextState ();
	}

	#endregion
}
