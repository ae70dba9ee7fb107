/*
 * Test presenter for the pack buff tab: prices are random, every purchase succeeds, and the tab
 * lists the shop's visible pack buffs in shuffled order. AddFakeInfoToTheItem sets a random
 * discount and, about half the time, a placeholder bank card when none is set.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GarlaRo.BuffShop.Packs.Test
{
	public class TestPackBuffTabPresenter : IPackBuffPresenter
	{
		
		public static void AddFakeInfoToTheItem(PackItem item)
		{	
			item.discount = UnityEngine.Random.Range(2f,99f);
			
			if(UnityEngine.Random.value > 0.5f && string.IsNullOrEmpty(item.bankCard))
			{
				item.bankCard = "test_pack_fake_bank_card";
			}
			
		}

		
		
		
		public int GetRealStoreDisplayPrice(string bankCardID)
		{
			// The integer overload excludes its upper bound, so prices run from 2 to 99.
			return UnityEngine.Random.Range(2,100);
		}
		
		public bool TryBuyPack(PackItem item)
		{
			return true;
		}
		
		public IList<PackItem> GetAllTabItems()
		{
			IList<Consumable> buffs = global::Shop.Instance.GetConsumableByType(Item.E_ItemType.EIT_BUFFS);
			ArrayHelper.Shuffle(buffs);
			IList<PackItem> finalItemList = new List<PackItem>();
			for(int i =0; i < buffs.Count; i++)
			{
				
				if(buffs[i].isPack && buffs[i].visible)
				{
					finalItemList.Add( (PackItem) buffs[i]);
				}
			}
			
			return finalItemList;
		}
		
	}
}
