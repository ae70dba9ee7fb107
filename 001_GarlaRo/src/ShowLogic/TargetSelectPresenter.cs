/*
 * Keeps the paging state for target selection: a cursor into TVShow.instance.targets, public or
 * friends mode, and whether input is blocked. Moves and mode switches clamp the cursor and request
 * a deferred OnUpdate, which is dropped once StartShow makes the presenter inactive, until Reset.
 * In public mode, moving right from the last loaded page asks the server for more targets.
 * ProcessTargetsReceive then unblocks input and advances a page if the cursor is still far enough
 * below maxCursorPos. OnSceneLoadFinish must come before TryToRegisterLoadableObject, since it
 * supplies the loading manager.
 */
using System;
using System.Linq;
using ShowLogic;
using Show.Network;

namespace ShowLogic
{
	public class TargetSelectPresenter
	{
		public event Action OnUpdate;
		public event Action OnSceneLoadFinishEvent;
        public event Action OnTargetsReceive;
        public event Action<Player> OnStartShow;
        public event Action OnWaitUpdate;

        public const int SHOW_TARGETS_COUNT = 3;

		private int mCursor;
		private bool mFriendMode;
		
		/// <summary>
		/// In friends mode the arrow shows only when a further page exists; in public mode it
		/// always shows, since moving right can fetch more.
		/// </summary>
		public bool showRightArrow { get { return mCursor + SHOW_TARGETS_COUNT < targetsCount || !IsFriendsMode(); } }
		
		public bool showLeftArrow { get { return mCursor != 0; } }
		
		TVShowObjectLoadingManager mLoadingManager;
		public bool showBlockCollider { get; private set; }
	    bool mIsActive;
	    TVShowServerOperations mTVShowServerOperations;
	    System.Action mGoToStartShowState;
	    public bool isWaiting { get; private set; }

		public TargetSelectPresenter(TVShowServerOperations tvShowServerOperations, Action goToStartShowState)
		{
            mGoToStartShowState = goToStartShowState;
            mIsActive = true;
			mTVShowServerOperations = tvShowServerOperations;
            mTVShowServerOperations.OnReceiveTargets += ProcessTargetsReceive;
        }

		public int targetsCount { get { return TVShow.instance.targets.GetTargetsCount(IsFriendsMode()); } }

		/// <summary>
		/// Highest valid cursor; e.g. 7 targets give 6, and 0 targets give 0.
		/// </summary>
		public int maxCursorPos { get { return Math.Max(0, targetsCount - 1); } }
		
		public void Reset()
		{
            mIsActive = true;
			mCursor = 0;
			mLoadingManager = null;
			mFriendMode = false;
			mTVShowServerOperations.Reset();
		}

		void OnNeedUpdate()
		{
			EventDispatcher.instance.AddSingleCall(OnUpdateCall);
		}

		void OnUpdateCall()
		{
			if(mIsActive)
				SaveCalls.Call(OnUpdate);
		}
		
		public bool IsFriendsMode()
		{
			return mFriendMode;
		}
		
		public void SwitchToFriends()
		{
			mTVShowServerOperations.AskFriendsInfo(TVShow.instance.GetShowType());
			mFriendMode = true;
			SetCursorPos(0);
			OnNeedUpdate();
		}
		
		public void SwitchToPublic()
		{
			mFriendMode = false;
			SetCursorPos(0);
			OnNeedUpdate();
		}
		
		public int GetCursor()
		{
			return mCursor;
		}
		
		/// <summary>
		/// Clamps into 0..maxCursorPos, so a page can start mid-list: with cursor 3 and 5 targets,
		/// moving right asks for 6 and gets 4.
		/// </summary>
		public void SetCursorPos(int value)
		{
			if(value < 0)
				value = 0;
			else if(value > maxCursorPos)
				value = maxCursorPos;
						
			mCursor = value;
			OnNeedUpdate();
		}
		
		public void MoveCursor(bool a_right)
		{
			if(a_right)
				SetCursorPos(mCursor + SHOW_TARGETS_COUNT);
			else
				SetCursorPos(mCursor - SHOW_TARGETS_COUNT);
		}
		
		public void ForceUpdate()
		{
			OnNeedUpdate();
		}
		
		public TVShowTarget GetTarget(int index)
		{
			return TVShow.instance.targets.GetTarget(mCursor + index, IsFriendsMode());
		}
		
		public void MoveLeft()
		{
			if(mCursor > 0)
			{
				MoveCursor(false);
				OnNeedUpdate();
			}
		}
		
		public void MoveRight()
		{
			if(IsFriendsMode())
			{
				MoveCursor(true);
				OnNeedUpdate();
			}
			else
			{
				// E.g. cursor 3 with 6 targets: 6 >= 6, so new targets are requested instead of
				// moving.
				if(mCursor + SHOW_TARGETS_COUNT >= targetsCount)
					AskNewTargets();
				else
				{
					MoveCursor(true);
					OnNeedUpdate();					
				}
			}
		}
		
		public void AskNewTargets()
		{
			mTVShowServerOperations.AskNewTargets(TVShow.instance.GetShowType());
			// Input stays blocked until ProcessTargetsReceive clears this flag.
			showBlockCollider = true;
			OnNeedUpdate();
		}
		
		public void StartShow(int a_index)
		{
			// OnUpdateCall checks this flag when the dispatcher runs it, so the update queued just
			// below is dropped too.
			mIsActive = false;
			showBlockCollider = true;
			OnNeedUpdate();

			SaveCalls.Call(OnStartShow, GetTarget(a_index).playerInfo);
		}

		public void OnSceneLoadFinish(TVShowObjectLoadingManager loadingManager)
		{
			mLoadingManager = loadingManager;
			SaveCalls.Call(OnSceneLoadFinishEvent);
		}
		
		public void TryToRegisterLoadableObject(ILoadable loadable)
		{
			mLoadingManager.TryToRegisterLoadableObject(loadable);
		}

        void ProcessTargetsReceive()
        {
            showBlockCollider = false;

            // E.g. cursor 0 with 10 targets gives maxCursorPos 9; 3 <= 9, so the cursor moves to
            // 3.
            if(GetCursor() + SHOW_TARGETS_COUNT <= maxCursorPos)
                MoveCursor(true);

            OnNeedUpdate();
            // OnTargetsReceive is raised through the dispatcher, not directly.
            EventDispatcher.instance.AddSingleCall(() => SaveCalls.Call(OnTargetsReceive));
        }

        public void SetWaiting(bool value)
        {
            isWaiting = value;
            SaveCalls.Call(OnWaitUpdate);
        }

        public void OnFinishAnimEnd()
        {
            mGoToStartShowState();
        }
	}
}
