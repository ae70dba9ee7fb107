/*
 * Animates a view opening and closing, with each call taking a completion callback.
 */
using System;

namespace winSystem
{
	public interface IOpenCloseAnimation
	{
		void Show(Action onComplete);
		void Close(Action onComplete);
	}
}
