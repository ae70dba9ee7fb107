namespace winSystem
{
	/// <summary>
	/// The first-session dialog's data: the presenter it shows and tells of the taps.
	/// </summary>
	public class FirstSessionInfo : BaseWindowInfo
	{
		public readonly IFirstSessionDialogPresenter presenter;

		public FirstSessionInfo(IFirstSessionDialogPresenter a_presenter)
		{
			presenter = a_presenter;
		}

		public override BaseWindow.EType windowType
		{
			get { return BaseWindow.EType.FirstSessionDialog; }
		}
	}

	/// <summary>
	/// The first-session dialog: its presenter's message, redrawn as the presenter's state changes.
	/// A tap on the background goes to the presenter; the back button does not close it.
	/// </summary>
	public class FirstSessionDialog : BaseWindow
	{
		public UILabel messageLabel;

		private IFirstSessionDialogPresenter mPresenter;

		public override EType windowType
		{
			get { return EType.FirstSessionDialog; }
		}

		public override bool CanBeClosedWithBackButton()
		{
			return false;
		}

		public void OnClickBackground()
		{
			mPresenter.OnClickBackground();
		}

		protected override void onShow(BaseWindowInfo a_info)
		{
			mPresenter = ((FirstSessionInfo)a_info).presenter;
			mPresenter.OnStateUpdated += Redraw;
			Redraw();
		}

		protected override void onClose()
		{
			mPresenter.OnStateUpdated -= Redraw;
			mPresenter.FSDialogClosed();
		}

		private void Redraw()
		{
			messageLabel.text = mPresenter.message;
		}
	}
}
