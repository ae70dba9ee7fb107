using Show.Network;
using Show.View.TargetSelect;

namespace ShowLogic
{
	/// <summary>
	/// The show's scene: the opponent is chosen, startShow is sent, and once the choice screen's
	/// closing animation ends the show plays. The lose window's buttons lead out of the scene.
	/// </summary>
	public class TVShowSceneLogic : TVShowObjectLoadingManager
	{
		public TargetSelectContainerView targetsView;
		public TargetSelectButtonsView buttonsView;
		public TVShowButtonBehavier buttonBehavier;

		private TargetSelectPresenter mTargetPresenter;
		private MainShowPresenter mShowPresenter;

		protected override void OnSceneLoadFinish()
		{
			Singleton<SceneTeleporter>.instance.OnSceneStartUnload += OnSceneStartUnload;
			TVShowServerOperations serverOperations = new TVShowServerOperations();
			mShowPresenter = new MainShowPresenter(buttonBehavier.Exit, buttonBehavier.StartNewShow);
			mTargetPresenter = new TargetSelectPresenter(serverOperations, mShowPresenter.Play);
			mTargetPresenter.Reset();
			mTargetPresenter.OnStartShow += OnStartShow;
			serverOperations.OnReceiveFriendsInfo += mTargetPresenter.ForceUpdate;
			targetsView.OnAnimEnd += mTargetPresenter.OnFinishAnimEnd;
			targetsView.Init(mTargetPresenter);
			buttonsView.Init(mTargetPresenter);
			mTargetPresenter.OnSceneLoadFinish(this);
			mainPartFinished = true;
		}

		/// <summary>
		/// The choice screen closes with its "Finish" animation, whose end plays the show.
		/// </summary>
		private void OnStartShow(Player a_target)
		{
			Singleton<TVShow>.instance.StartShow(a_target, () => targetsView.animator.SetTrigger("Finish"));
		}

		private void OnSceneStartUnload()
		{
			Singleton<SceneTeleporter>.instance.OnSceneStartUnload -= OnSceneStartUnload;
			targetsView.Destroy();
			mShowPresenter.Stop();
		}
	}
}
