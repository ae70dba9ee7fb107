/*
 * Shows the TargetSelectPresenter's current page of SHOW_TARGETS_COUNT target views in a grid.
 * Arrow buttons and a block collider follow the presenter's flags. Init hooks OnUpdate and
 * OnSceneLoadFinishEvent; on scene load it asks for new targets and, above level 1, maps swipes to
 * page moves. Each update resets all target views, refills every position from the presenter,
 * repositions the grid and raises OnTargetsUpdate through the dispatcher. Selection animations in
 * the target views are passed outward as start and end events with the position index.
 */
using System;
using UnityEngine;

using GarlaRo.Shop;
using winSystem;
using XmlSerializer;
using ShowLogic;

namespace Show.View.TargetSelect
{
public class TargetSelectContainerView : MonoBehaviour
{
	public event Action<int> OnTargetChooseStartEvent;
	public event Action<int> OnTargetChooseEndEvent;
	public event Action OnTargetsUpdate;
	public event Action OnAnimEnd;

	public GameObject leftButton;
	public GameObject rightButton;
	public GameObject blockCollider;
	public TargetChooseInfo targetInfoPrefab;
	public UIGrid targetInfoContainer;
	public SwipeDetector swipeDetector;
	public Animator animator;

	TargetSelectPresenter mShowPresenter;
	/// <summary>
	/// One view per page position, made on first use in SetViewer.
	/// </summary>
	TargetChooseInfo[] _targetInfos = new TargetChooseInfo[TargetSelectPresenter.SHOW_TARGETS_COUNT];

	public void Init(TargetSelectPresenter showPresenter)
	{
		mShowPresenter = showPresenter;
		mShowPresenter.OnUpdate += UpdateView;
		mShowPresenter.OnSceneLoadFinishEvent += OnSceneLoadFinish;
	}

	public void Destroy()
	{
		// The null check lets Destroy run more than once, or before Init.
		if(mShowPresenter != null)
		{
			mShowPresenter.OnUpdate -= UpdateView;
			mShowPresenter.OnSceneLoadFinishEvent -= OnSceneLoadFinish;
			mShowPresenter = null;
		}
	}

	void OnSceneLoadFinish()
	{
		mShowPresenter.AskNewTargets();

		// At level 1 or below, swipes are never hooked; the arrow buttons still work through
		// MoveLeft and MoveRight.
		if(User.instance.playerData.level <= 1)
			return;

		swipeDetector.OnMoveLeft += MoveLeft;
		swipeDetector.OnMoveRight += MoveRight;
	}
	
	public void UpdateView()
	{
		leftButton.SetActive(mShowPresenter.showLeftArrow);
		rightButton.SetActive(mShowPresenter.showRightArrow);
		blockCollider.SetActive(mShowPresenter.showBlockCollider);
		UpdateData();
	}
	
	public void MoveLeft()
	{
		mShowPresenter.MoveLeft();
	}
	
	public void MoveRight()
	{
		mShowPresenter.MoveRight();
	}
	
	public void UpdateData()
	{
		HideTargets();

		for(int i = 0; i < TargetSelectPresenter.SHOW_TARGETS_COUNT; i++)
			SetViewer(i);	

		targetInfoContainer.Reposition();

		// In friends mode with no targets at all, the invite window opens on each update.
		if(mShowPresenter.IsFriendsMode() && mShowPresenter.targetsCount == 0)
			winSystem.WinHelper.ShowInviteWindow(null);

		EventDispatcher.instance.AddSingleCall(OnTargetsUpdateCall);
	}

	private void OnTargetsUpdateCall()
	{
		SaveCalls.Call(OnTargetsUpdate);
	}

	private void SetViewer(int a_index)
	{
		// Creating the view and subscribing happen once per position, so reused views are not
		// subscribed twice.
		if( _targetInfos[a_index] == null )
		{
			_targetInfos[a_index] = targetInfoContainer.gameObject.AddChild<TargetChooseInfo>(targetInfoPrefab, true, false);
			_targetInfos[a_index].OnSelectAnimStart += OnTargetChooseStart;
			_targetInfos[a_index].OnSelectAnimEnd += OnTargetChooseEnd;
			_targetInfos[a_index].Init(mShowPresenter);
			_targetInfos[a_index].name = a_index.ToString();
		}

		// The presenter resolves the target at cursor plus index; StartShow is handed over as the
		// callback for choosing it.
		_targetInfos[a_index].ShowData(mShowPresenter.GetTarget(a_index), a_index, mShowPresenter.StartShow);
	}

	private int GetTargetIndex(TargetChooseInfo target)
	{
		// Returns -1 when the view is not one of this container's.
		int index = -1;
		for(int i = 0; i < _targetInfos.Length; i++)
		{
			if (_targetInfos [i] == target) {
				index = i;
				break;
			}
		}
		return index;
	}

	void OnTargetChooseStart(TargetChooseInfo target)
	{
		int index = GetTargetIndex(target);
		SaveCalls.Call(OnTargetChooseStartEvent,index);
		// Input is blocked as soon as a choice animation starts; the next UpdateView sets the
		// collider from the presenter again.
		blockCollider.gameObject.SetActive(true);
	}

	void OnTargetChooseEnd(TargetChooseInfo target)
	{
		int index = GetTargetIndex(target);
		SaveCalls.Call(OnTargetChooseEndEvent,index);
	}

    public void HideTargets()
	{
		for(int i = 0; i < _targetInfos.Length; i++)
		{
			if(_targetInfos[i] != null)
				_targetInfos[i].Reset();
		}
	}

    public GameObject GetIteractZone(int a_index)
    {
        return _targetInfos[a_index].interactZone;
    }

    public void FinishAnimEnd()
    {
        SaveCalls.Call(OnAnimEnd);
    }
}
}
