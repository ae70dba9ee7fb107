using System;
using System.Collections.Generic;
using System.Linq;

namespace Social
{
	/// <summary>
	/// One call of a social network's SDK: Run starts it, CallComplete reports it and clears it.
	/// </summary>
	public abstract class SNBaseCommand
	{
		public abstract void Run();

		protected abstract void OnClear();

		protected abstract void OnComplete();

		protected void CallComplete()
		{
			OnComplete();
			OnClear();
		}
	}

	/// <summary>
	/// Makes the commands a command needs to run another.
	/// </summary>
	public interface ISNBaseFactory
	{
		SNBaseCommand CreateLoginCommand(Action<string> onComplete, IList<string> permissions);
	}

	/// <summary>
	/// Posts to a wall; reports whether the post was made.
	/// </summary>
	public abstract class SNMakePostCommand : SNBaseCommand
	{
		private Action<bool> mOnComplete;
		private bool mIsPostedSuccessful;

		protected SNMakePostCommand(SNPostData a_postData, Action<bool> a_onComplete)
		{
			postData = a_postData;
			mOnComplete = a_onComplete;
		}

		protected SNPostData postData { get; private set; }

		protected void SetIsPostedSuccessful(bool a_value)
		{
			mIsPostedSuccessful = a_value;
		}

		protected override void OnComplete()
		{
			SaveCalls.Call(mOnComplete, mIsPostedSuccessful);
		}

		protected override void OnClear()
		{
			mOnComplete = null;
			postData = null;
		}
	}

	/// <summary>
	/// Makes sure the player granted the permissions: asks which are granted, and logs in again
	/// for the missing ones. Reports whether all are granted in the end.
	/// </summary>
	public abstract class SNPermissionsCommand : SNBaseCommand
	{
		private readonly string[] mNeeded;
		private readonly ISNBaseFactory mFactory;
		private List<string> mGranted = new List<string>();

		public Action<bool> onComplete;

		protected SNPermissionsCommand(string[] a_permissions, ISNBaseFactory a_factory)
		{
			mNeeded = a_permissions;
			mFactory = a_factory;
		}

		private string[] missing
		{
			get { return mNeeded.Except(mGranted).ToArray(); }
		}

		protected void AddPermission(string a_permission)
		{
			mGranted.Add(a_permission);
		}

		/// <summary>
		/// Called once the granted permissions are known.
		/// </summary>
		protected void OnRequestCompleted()
		{
			if (missing.Length == 0)
			{
				CallComplete();
				return;
			}
			mFactory.CreateLoginCommand(OnLogin, missing).Run();
		}

		private void OnLogin(string a_token)
		{
			if (!string.IsNullOrEmpty(a_token))
			{
				mGranted.AddRange(missing);
			}
			CallComplete();
		}

		protected override void OnComplete()
		{
			SaveCalls.Call(onComplete, missing.Length == 0);
		}

		protected override void OnClear()
		{
			onComplete = null;
		}
	}
}
