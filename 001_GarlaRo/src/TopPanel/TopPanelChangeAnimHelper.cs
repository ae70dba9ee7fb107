using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Starts the top panel's change animations for the game's rewards, purchases and spendings.
/// Amounts of 0 are left out of the money, price, training and buff animations.
/// </summary>
public static class TopPanelChangeAnimHelper
{
	/// <summary>
	/// The resource type of each StatType.EMain.
	/// </summary>
	private static readonly UserResource.EType[] STAT_RESOURCES = { UserResource.EType.Beauty, UserResource.EType.Intelligence, UserResource.EType.Style, UserResource.EType.HouseDesign };

	public static void AnimUserResource(Transform a_from, UserResource a_resource, Action a_onComplete)
	{
		Manager().Animate(a_from.position, new[] { a_resource }, false, a_onComplete);
	}

	public static void AnimUserResources(Vector3 a_from, UserResource[] a_resources, Action a_onComplete, bool a_useAditionalAnims)
	{
		Manager().Animate(a_from, a_resources, a_useAditionalAnims, a_onComplete);
	}

	public static void AnimMoney(Transform a_from, int a_silver, int a_gold, Action a_onComplete)
	{
		List<UserResource> changes = new List<UserResource>();
		Add(changes, UserResource.EType.Silver, a_silver);
		Add(changes, UserResource.EType.Gold, a_gold);
		Manager().Animate(a_from.position, changes, false, a_onComplete);
	}

	/// <summary>
	/// The training's prices go and its skill grows.
	/// </summary>
	public static void AnimTraining(Transform a_from, TrainingRoom.Data a_training, Action a_onComplete)
	{
		List<UserResource> changes = new List<UserResource>();
		Add(changes, UserResource.EType.Silver, -a_training.priceSilver);
		Add(changes, UserResource.EType.Gold, -a_training.priceGold);
		Add(changes, UserResource.EType.Tickets, -a_training.priceTicket);
		Add(changes, STAT_RESOURCES[a_training.skillId - 1], a_training.improveVal);
		Manager().Animate(a_from.position, changes, false, a_onComplete);
	}

	public static void AnimItemPrice(Transform a_from, Consumable a_item)
	{
		List<UserResource> changes = new List<UserResource>();
		Add(changes, UserResource.EType.Silver, -a_item.silverPrice);
		Add(changes, UserResource.EType.Gold, -a_item.goldPrice);
		Manager().Animate(a_from.position, changes, false, null);
	}

	/// <summary>
	/// The buff's skill stats (K, I, C) show at their counters with the buff's additional
	/// animations.
	/// </summary>
	public static void AnimUseBuff(Consumable a_item)
	{
		List<UserResource> changes = new List<UserResource>();
		for (int i = 0; i < (int)StatType.EMain.HouseDesign; i++)
		{
			int value;
			int.TryParse(a_item.stats[i], out value);
			Add(changes, STAT_RESOURCES[i], value);
		}
		Manager().Animate(null, changes, true, null);
	}

	private static void Add(List<UserResource> a_changes, UserResource.EType a_type, int a_value)
	{
		if (a_value != 0)
		{
			a_changes.Add(new UserResource(a_type, a_value.ToString()));
		}
	}

	private static TopPanelChangeAnimManager Manager()
	{
		return ResourceSingletonBehaviour<TopPanelChangeAnimManager>.instance;
	}
}
