/*
 * Runs the simple login flow and also initialises FirstSessionData. During post-loading it shows
 * the hermit creation window and waits for the player to choose a hermit way before calling the
 * completion callback.
 */
using System;
using Login;

namespace Login
{
    public class HermitLoginRequests : SimpleLoginRequests
    {
        private Action mOnPostLoadingComplete;
        public HermitLoginRequests()
        {
        }

        public override void Run()
        {
            base.Run();
            FirstSessionData.Init();
        }
        
        public override void Dispose()
        {
            base.Dispose();
            FirstSessionData.Clear();
            this.mOnPostLoadingComplete = null;
            GameEventsDispatcher.OnHermitWayChosen -= this.OnHermitWayChosen;
        }
        
        public override void RunPostLoading(Action onComplete)
        {
            // The callback is held until OnHermitWayChosen fires, and that handler unsubscribes
            // and drops the callback, so it runs at most once. Dispose detaches it if no choice
            // comes.
            this.mOnPostLoadingComplete = onComplete;
            GameEventsDispatcher.OnHermitWayChosen += this.OnHermitWayChosen;
            Hermit.RealHermitCreationPresenter.ShowWindow();
        }

        private void OnHermitWayChosen()
        {
            GameEventsDispatcher.OnHermitWayChosen -= this.OnHermitWayChosen;
            SaveCalls.Call(this.mOnPostLoadingComplete);
            this.mOnPostLoadingComplete = null;
        }
    }
}
