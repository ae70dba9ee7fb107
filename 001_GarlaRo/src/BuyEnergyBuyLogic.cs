using System;

/// <summary>
/// Buys and drinks energetics: a purchase sends energyBuy, a use sends useBuff while the energy is
/// below its maximum. OnRequestComplete follows the answers.
/// </summary>
public class BuyEnergyBuyLogic
{
	public event Action OnRequestComplete;

	private readonly RequestCounter mCounter = new RequestCounter(true);

	public BuyEnergyBuyLogic()
	{
		mCounter.OnRequestsCompleted += () => SaveCalls.Call(OnRequestComplete);
	}

	public bool BuyItem(Consumable a_item, BuffSlot a_slot)
	{
		mCounter.Send(RequestBehaviour.Requests.energyBuy, a_item.id);
		return true;
	}

	/// <summary>
	/// False, and nothing sent, while the energy is full.
	/// </summary>
	public bool UseItem(Consumable a_item, BuffSlot a_slot)
	{
		User user = Singleton<User>.instance;
		if (user.energy >= user.maxEnergy)
		{
			return false;
		}
		SoundsSystem.SoundHelper.PlayInteractSound(SoundsSystem.E_InteractEvents.use_buff);
		mCounter.Send(RequestBehaviour.Requests.useBuff, "id", a_item.id, "count", 1, "location", Singleton<SceneTeleporter>.instance.curScene.name);
		return true;
	}
}
