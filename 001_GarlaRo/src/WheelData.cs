using System;
using System.Collections.Generic;
using SimpleJSON;
using winSystem;

/// <summary>
/// The wheel of fortune as the server has it: the sectors with their prizes, the spins left and
/// the sector the last spin won (-1 while no won prize waits). The server gives a spin's prize at
/// once; the game takes in the resources it sent back when the player takes the prize, so the top
/// panel's counters rise with the award animation.
/// </summary>
public class WheelData : Singleton<WheelData>, IGetRequestAnswer
{
	/// <summary>
	/// One sector of the wheel: its prize.
	/// </summary>
	public class Slot
	{
		public UserResource value { get; private set; }

		public Slot(JSONNode a_json)
		{
			value = new UserResource(UserResource.FindType(a_json["type"]), a_json["value"]);
		}
	}

	private readonly List<Slot> mSlots = new List<Slot>();
	private JSONNode mPrizeResources;
	private Action<bool> mOnSpun;

	public int spins { get; private set; }
	public int winIndex { get; private set; }

	public WheelData()
	{
		winIndex = -1;
	}

	public bool isDestroyable
	{
		get { return false; }
	}

	/// <summary>
	/// Asks for the sectors and the spins, then opens the wheel's window.
	/// </summary>
	public void OpenWheelWindow()
	{
		RequestBehaviour requests = SingletonBehaviour<RequestBehaviour>.instance;
		requests.SetHandler(RequestBehaviour.Requests.getWheel, a_answer =>
		{
			JSONNode body = a_answer["body"];
			mSlots.Clear();
			for (int i = 0; i < body["sectors"].Count; i++)
			{
				mSlots.Add(new Slot(body["sectors"][i]));
			}
			spins = body["spins"].AsInt;
			Singleton<WinManager>.instance.ShowWindow(new WheelWindowInfo(false));
		});
		requests.Send(RequestBehaviour.Requests.getWheel);
	}

	public Slot GetSlotData(int a_index)
	{
		return mSlots[a_index];
	}

	/// <summary>
	/// Spends a spin: a_onSpun gets whether the server made it, winIndex then names the won sector.
	/// With no spins left nothing is sent and false is returned.
	/// </summary>
	public bool Spin(Action<bool> a_onSpun)
	{
		if (spins <= 0)
		{
			return false;
		}
		mOnSpun = a_onSpun;
		RequestBehaviour requests = SingletonBehaviour<RequestBehaviour>.instance;
		requests.SetHandler(RequestBehaviour.Requests.spinWheel, a_answer =>
		{
			JSONNode body = a_answer["body"];
			winIndex = body["winIndex"].AsInt;
			spins = body["spins"].AsInt;
			mPrizeResources = body["resources"];
		});
		requests.Send(RequestBehaviour.Requests.spinWheel, this);
		return true;
	}

	public void HandleAnswer(RequestBehaviour.Requests[] a_requests, int a_errorCode)
	{
		Action<bool> onSpun = mOnSpun;
		mOnSpun = null;
		SaveCalls.Call(onSpun, a_errorCode == 0);
	}

	/// <summary>
	/// The won prize is the player's now: the user's resources become the ones the spin sent back.
	/// </summary>
	public void TakePrize()
	{
		winIndex = -1;
		Singleton<User>.instance.ParseResources(mPrizeResources);
	}
}
