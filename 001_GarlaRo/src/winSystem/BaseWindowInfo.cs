namespace winSystem
{
	/// <summary>
	/// What a window is opened for: its type and the data it shows. WinManager keeps one single
	/// info of a kind: a single info equal to one shown or waiting is dropped.
	/// </summary>
	public abstract class BaseWindowInfo
	{
		public abstract BaseWindow.EType windowType { get; }

		protected virtual bool isSingle
		{
			get { return true; }
		}

		/// <summary>
		/// An urgent window opens at once over the open ones; another waits until they close. A
		/// window is urgent unless its info says otherwise.
		/// </summary>
		public virtual bool isUrgent
		{
			get { return true; }
		}

		protected virtual bool isEqual(BaseWindowInfo a_info)
		{
			return a_info.windowType == windowType;
		}

		internal bool Repeats(BaseWindowInfo a_info)
		{
			return isSingle && isEqual(a_info);
		}
	}

	/// <summary>
	/// A window that needs no data but its type.
	/// </summary>
	public class EmptyWindowInfo : BaseWindowInfo
	{
		private readonly BaseWindow.EType mType;
		private readonly bool mSingle;
		private readonly bool mUrgent;

		public EmptyWindowInfo(BaseWindow.EType a_type, bool a_single, bool a_urgent = false)
		{
			mType = a_type;
			mSingle = a_single;
			mUrgent = a_urgent;
		}

		public override BaseWindow.EType windowType
		{
			get { return mType; }
		}

		protected override bool isSingle
		{
			get { return mSingle; }
		}

		public override bool isUrgent
		{
			get { return mUrgent; }
		}
	}
}
