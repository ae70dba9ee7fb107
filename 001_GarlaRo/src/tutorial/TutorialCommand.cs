using System;
using SimpleJSON;

namespace tutorial
{
	/// <summary>
	/// One step of a tutorial: started by the tutorial, it completes once, clearing itself and then
	/// calling back.
	/// </summary>
	public abstract class TutorialCommand
	{
		private Action<bool> mOnFinish;
		private bool mStarted;

		protected TutorialCommand(JSONNode json, Action<bool> onFinish)
		{
			mOnFinish = onFinish;
		}

		public virtual void Start()
		{
			mStarted = true;
		}

		protected virtual void clear()
		{
		}

		/// <summary>
		/// Completes a started command; before Start and after completing it does nothing.
		/// </summary>
		protected void tryToComplete()
		{
			if (!mStarted)
			{
				return;
			}
			mStarted = false;
			clear();
			SaveCalls.Call(mOnFinish, true);
		}
	}
}
