using System;
using UnityEngine;

namespace winSystem
{
	/// <summary>
	/// A button of the modal dialog: its label tag, colour and the action a tap runs.
	/// </summary>
	public class ModalDialogButtonData
	{
		public enum EColor
		{
			Green,
			Red
		}

		public readonly string labelTag;
		public readonly Action onClick;
		public readonly bool closeOnClick;
		public readonly EColor color;

		public ModalDialogButtonData(string a_labelTag, Action a_onClick, bool a_closeOnClick, EColor a_color)
		{
			labelTag = a_labelTag;
			onClick = a_onClick;
			closeOnClick = a_closeOnClick;
			color = a_color;
		}
	}

	/// <summary>
	/// A message with one or two buttons. The text is a localization tag unless it is marked as
	/// localized; an error dialog opens at once over any window.
	/// </summary>
	public class ModalDialogInfo : BaseWindowInfo
	{
		public readonly string text;
		public readonly ModalDialogButtonData firstButton;
		public readonly ModalDialogButtonData secondButton;
		public readonly bool localized;
		public readonly bool errorWindow;

		public ModalDialogInfo(string a_text, ModalDialogButtonData a_firstButton, ModalDialogButtonData a_secondButton, bool a_localized = false, bool a_errorWindow = false)
		{
			text = a_text;
			firstButton = a_firstButton;
			secondButton = a_secondButton;
			localized = a_localized;
			errorWindow = a_errorWindow;
		}

		public override BaseWindow.EType windowType
		{
			get { return BaseWindow.EType.ModalDialog; }
		}

		public override bool isUrgent
		{
			get { return errorWindow; }
		}

		/// <summary>
		/// Only the same message repeats a dialog.
		/// </summary>
		protected override bool isEqual(BaseWindowInfo a_info)
		{
			ModalDialogInfo dialog = a_info as ModalDialogInfo;
			return dialog != null && dialog.text == text;
		}
	}

	/// <summary>
	/// The modal dialog: its text and up to two buttons. A tap runs the button's action, then
	/// closes the dialog if the button says so.
	/// </summary>
	public class ModalDialog : BaseWindow
	{
		public UILabel textLabel;
		public ModalDialogButton firstButton;
		public ModalDialogButton secondButton;

		private ModalDialogInfo mInfo;

		public override EType windowType
		{
			get { return EType.ModalDialog; }
		}

		protected override void onShow(BaseWindowInfo a_info)
		{
			mInfo = (ModalDialogInfo)a_info;
			textLabel.text = mInfo.localized ? mInfo.text : Singleton<FCLocalization>.instance.GetStr(mInfo.text);
			firstButton.Show(mInfo.firstButton);
			secondButton.Show(mInfo.secondButton);
		}

		public void OnFirstButtonClick()
		{
			Click(mInfo.firstButton);
		}

		public void OnSecondButtonClick()
		{
			Click(mInfo.secondButton);
		}

		/// <summary>
		/// The dialog closes only if the action left it showing the same message.
		/// </summary>
		private void Click(ModalDialogButtonData a_button)
		{
			if (a_button == null)
			{
				return;
			}
			ModalDialogInfo info = mInfo;
			SaveCalls.Call(a_button.onClick);
			if (a_button.closeOnClick && mInfo == info)
			{
				Close();
			}
		}
	}

	/// <summary>
	/// Shows a dialog button's label and colour, or hides the button when the dialog has none.
	/// </summary>
	public class ModalDialogButton : MonoBehaviour
	{
		public UILabel label;
		public UISprite background;

		public void Show(ModalDialogButtonData a_data)
		{
			gameObject.SetActive(a_data != null);
			if (a_data != null)
			{
				label.text = Singleton<FCLocalization>.instance.GetStr(a_data.labelTag);
				background.spriteName = a_data.color == ModalDialogButtonData.EColor.Green ? "button_green" : "button_red";
			}
		}
	}
}
