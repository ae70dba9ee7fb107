/*
 * Declares a first-session dialog presenter, which takes click and close handlers as input and
 * exposes read-only flags and a message as state, with OnStateUpdated signalling state changes.
 */
using System;

namespace winSystem
{
	public interface IFirstSessionDialogPresenter
	{
		event Action OnStateUpdated;

		bool closeWindow { get; }

		bool showChooseAvatar { get; }

		bool showButtons { get; }

		bool showNotNowButton { get; }

		bool showSupportButton { get; }

		bool showExtendedDialog { get; }

		string message { get; }

		bool loadingState { get; }

		void OnClickLogin();

		void OnClickNotNow();

		void ChooseAvatarOnClickLogin();

		void ChooseAvatarOnChooseSex(bool isMale);

		void OnClickBackground();

		void FSDialogClosed();
	}
}
