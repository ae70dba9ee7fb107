using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The lock on a door of the shops hall: shows the level its shop opens at while the player is
/// below it. When the player has reached that level, the lock is still there until it has opened
/// once (needUnclok); after that it is gone. It drags the hall's camera as the doors do.
/// </summary>
public class DoorLock : MonoBehaviour
{
	private const string OPENED_KEY = "DoorLockOpened";

	public UILabel levelLabel;
	public TweenScale openTween;
	public DragCityCamera dragCameraObj;

	private int mLevel;

	public bool needUnclok { get; private set; }

	public void Init(int a_openLevel, Camera a_dragCamera)
	{
		mLevel = a_openLevel;
		levelLabel.text = a_openLevel.ToString();
		dragCameraObj.target = a_dragCamera.transform;
		bool reached = Singleton<User>.instance.playerData.level >= a_openLevel;
		needUnclok = reached && PlayerPrefs.GetInt(OPENED_KEY + a_openLevel) == 0;
		gameObject.SetActive(!reached || needUnclok);
	}

	/// <summary>
	/// Opens the lock if the player has just reached its level.
	/// </summary>
	public void Unlock()
	{
		if (needUnclok)
		{
			ForceUnlock();
		}
	}

	/// <summary>
	/// Plays the lock's opening, then hides it.
	/// </summary>
	public void ForceUnlock()
	{
		needUnclok = false;
		PlayerPrefs.SetInt(OPENED_KEY + mLevel, 1);
		openTween.SetOnFinished(() => gameObject.SetActive(false));
		openTween.PlayForward();
	}
}

/// <summary>
/// The bucket: how many of the items tried on the player lacks. A tap raises OnBucketPress.
/// </summary>
public class BucketInfo : MonoBehaviour
{
	public UILabel countLabel;

	public event Action OnBucketPress;

	private bool mShowEmpty;

	/// <summary>
	/// An empty bucket is hidden unless a_showEmpty.
	/// </summary>
	public void Init(bool a_showEmpty)
	{
		mShowEmpty = a_showEmpty;
		Singleton<User>.instance.itemsTry.OnUpdate += Redraw;
		Redraw();
	}

	private void OnDestroy()
	{
		Singleton<User>.instance.itemsTry.OnUpdate -= Redraw;
	}

	private void Redraw()
	{
		int count = Array.FindAll(Singleton<User>.instance.tryedItems.tryedItemsIds, IsToBuy).Length;
		countLabel.text = count.ToString();
		gameObject.SetActive(mShowEmpty || count > 0);
	}

	private static bool IsToBuy(int a_itemId)
	{
		return Shop.Instance.GetItemById(a_itemId) != null && !Singleton<User>.instance.playerData.HasItem(a_itemId);
	}

	public void OnClick()
	{
		SaveCalls.Call(OnBucketPress);
	}
}

/// <summary>
/// Moves the object it is on (the shops hall's camera) across to the object of a name, then calls
/// back.
/// </summary>
public class CameraScroller : MonoBehaviour
{
	public float speed = 5f;

	public void ScrollTo(string a_targetName, Action a_onFinish)
	{
		StartCoroutine(Scroll(GameObject.Find(a_targetName).transform.position.x, a_onFinish));
	}

	private IEnumerator Scroll(float a_x, Action a_onFinish)
	{
		while (transform.position.x != a_x)
		{
			Vector3 p = transform.position;
			transform.position = new Vector3(Mathf.MoveTowards(p.x, a_x, speed * Time.deltaTime), p.y, p.z);
			yield return null;
		}
		SaveCalls.Call(a_onFinish);
	}
}
