using GarlaRo.Shop.Slots;
using winSystem;
using GarlaRo.Navigation;
using Scene.History;

namespace GarlaRo.ShowRoom
{
    /// <summary>
    /// Show room scene logic script.
    /// </summary>
    public class ShowRoomSceneLogic: TVShowObjectLoadingManager, IPushableViewController, Scene.History.ISHObject
    {
        /// <summary>
        /// The views controller.
        /// </summary>
        public ShowRoomViewsController viewsController;

        /// <summary>
        /// The item icon prefab.
        /// </summary>
        public ItemIcon itemIconPrefab;

        /// <summary>
        /// The unlock window.
        /// </summary>
        public UnlockWindow unlockWindow;

        /// <summary>
        /// Null until InitScene runs, either from a restored history state or from the fallback in
        /// OnSceneLoadFinish.
        /// </summary>
        private ShowRoomPresenter mPresenter;



        /// <summary>
        /// True by default, so the scene pops when no set is open. WillPopCurrensScene can clear it
        /// for one pop attempt.
        /// </summary>
        private bool mShouldPop = true;

        // <summary>
        // Callback on scene load fisish.
        // </summary>
        protected override void OnSceneLoadFinish()
        {
            // Both unload and game restart tear the scene down. The handler unsubscribes from
            // both, so it runs once.
            SceneTeleporter.instance.OnSceneUnloaded += OnSceneUnloaded;
            GameModel.instance.OnGameRestart += OnSceneUnloaded;

            bool sceneRestored = SceneTeleporter.instance.OnSceneHistoryObjectLoaded(this);

            // Without a restored state, the showroom opens with no set selected.
            if (!sceneRestored)
                InitScene(-1);

            // Set only after the presenter and views exist.
            mainPartFinished = true;
        }

        /// <summary>
        /// Raises the scene unloaded event.
        /// </summary>
        private void OnSceneUnloaded()
        {
            SceneTeleporter.instance.OnSceneUnloaded -= OnSceneUnloaded;
            GameModel.instance.OnGameRestart -= OnSceneUnloaded;
            mPresenter.Destroy();
            viewsController.Destroy();
        }

        /// <summary>
        /// Wills the pop curren scene.
        /// </summary>
        public void WillPopCurrensScene()
        {
            // With no presenter yet, mShouldPop keeps its last value.
            if (mPresenter != null)
                mShouldPop = mPresenter.TryCloseShop(); //if showroom is opened return false and close it
        }

        /// <summary>
        /// Shoulds the pop current scene.
        /// </summary>
        /// <returns><c>true</c>, if pop current scene was shoulded, <c>false</c> otherwise.</returns>
        public bool ShouldPopCurrentScene()
        {
            return mShouldPop;
        }

        /// <summary>
        /// Dids the pop curren scene.
        /// </summary>
        public void DidPopCurrensScene()
        {
            // Re-arms the pop for the next back press, whatever WillPopCurrensScene decided.
            mShouldPop = true;
        }

        #region ISHObject implementation

        /// <summary>
        /// apply scene history state..
        /// </summary>
        /// <param name="a_state">State.</param>
        /// <param name="a_sceneStart">If set to <c>true</c> a scene start.</param>
        void Scene.History.ISHObject.ApplyState(Scene.History.SHData a_state, bool a_sceneStart)
        {
            int startSetId;

            // A non-numeric saved state falls back to -1, meaning no set is open.
            if (!int.TryParse(a_state.data, out startSetId))
                startSetId = -1;

            InitScene(startSetId);
        }

        private void InitScene(int setId)
        {
            mPresenter = new ShowRoomPresenter(itemIconPrefab, setId, this);
            unlockWindow.Init(mPresenter);
            viewsController.Init(mPresenter);
        }

        /// <summary>
        /// Gets the current state.
        /// </summary>
        /// <returns>The current state.</returns>
        Scene.History.SHData Scene.History.ISHObject.GetCurrentState()
        {
            // Saved as the decimal string that ApplyState parses back; -1 round-trips as no set
            // open.
            return new Scene.History.SHData(mPresenter.activeSetId.ToString());
        }

        #endregion
        
    }
}
