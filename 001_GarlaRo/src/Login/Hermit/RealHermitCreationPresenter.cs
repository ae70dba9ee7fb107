namespace Hermit
{
	/// <summary>
	/// Asks a guest who finished the first tutorial to go on as a hermit; the choice raises
	/// OnHermitWayChosen.
	/// </summary>
	public static class RealHermitCreationPresenter
	{
		public static void ShowWindow()
		{
			winSystem.WinHelper.ShowInfoMessageWithAction("ET_FS_HERMIT_WAY", "ET_OK", GameEventsDispatcher.DispatchHermitWayChosen);
		}
	}
}
