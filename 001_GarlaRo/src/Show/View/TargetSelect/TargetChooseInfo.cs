using System;
using UnityEngine;
using Show.Network;
using ShowLogic;

/// <summary>
/// One opponent on the choice screen: name, level, photo and stars. Tapping it chooses the
/// opponent and plays the "Select" animation, whose end calls SelectAnimEnd.
/// </summary>
public class TargetChooseInfo : MonoBehaviour
{
	public event Action<TargetChooseInfo> OnSelectAnimStart;
	public event Action<TargetChooseInfo> OnSelectAnimEnd;

	public UILabel nameLabel;
	public UILabel levelLabel;
	public TargetSelectStarsDrawer starsDrawer;
	public PhotoLoader photoLoader;
	public GameObject interactZone;
	public Animator animator;

	private TargetSelectPresenter mPresenter;
	private int mIndex;
	private Action<int> mOnChoose;

	public void Init(TargetSelectPresenter a_presenter)
	{
		mPresenter = a_presenter;
	}

	/// <summary>
	/// A slot without an opponent hides.
	/// </summary>
	public void ShowData(TVShowTarget a_target, int a_index, Action<int> a_onChoose)
	{
		gameObject.SetActive(a_target != null);
		if (a_target == null)
		{
			return;
		}
		mIndex = a_index;
		mOnChoose = a_onChoose;
		Player player = a_target.playerInfo;
		nameLabel.text = player.name;
		levelLabel.text = player.level.ToString();
		starsDrawer.DrawStars(a_target.stars);
		photoLoader.LoadPhoto(player.photoUrl, player.sex ? 0 : 1, null);
	}

	public void Reset()
	{
		mOnChoose = null;
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Taps are not taken while the presenter blocks the screen, as after a choice.
	/// </summary>
	public void OnClick()
	{
		if (mOnChoose == null || mPresenter.showBlockCollider)
		{
			return;
		}
		SaveCalls.Call(OnSelectAnimStart, this);
		animator.SetTrigger("Select");
		mOnChoose(mIndex);
	}

	public void SelectAnimEnd()
	{
		SaveCalls.Call(OnSelectAnimEnd, this);
	}
}
