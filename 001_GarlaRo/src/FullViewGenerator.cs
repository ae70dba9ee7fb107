using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Builds per-sex lists of shop item ids keyed by item type, then picks at most one id per type on
/// each call.
/// </summary>
public class FullViewGenerator : RandomViewGenerator 
{
    private Dictionary<Item.E_ItemType, float> _customRandItems;
	private bool _sex;
	private bool _init;

    public FullViewGenerator()
    {
    }

    /// <summary>
    /// Generate random customizable character with given probability for each item
    /// </summary>
    /// <param name="a_customItemProbs"> Key: item type to generate; Value: item probability to generate</param>
    /// <param name="a_sex"> male/female</param>
    /// <returns>List of id to dress</returns>
    public int[] GenerateRandomCustomizableViews(Dictionary<Item.E_ItemType, float> a_customItemProbs, bool a_sex)
    {
		// The id lists are rebuilt on first use, when the sex changes, or when a call asks for an
		// item type they don't hold yet.
		if (!_init || _sex != a_sex || !a_customItemProbs.Keys.All(_randomItemsIds.ContainsKey)) {
			_sex = a_sex;
			LoadRandomClothes(a_customItemProbs);
			_init = true;
		}
    	_customRandItems = a_customItemProbs;		

        ShuffleAllItems();
		List<int> outFits = new List<int>();
		foreach (var item in _customRandItems) {
			// Random.value is in [0,1], so a probability of 1 always passes and 0 almost never
			// does; each type is rolled independently.
			if (item.Value < UnityEngine.Random.value) {
				continue;
			}
			List<int> possibleItemIds = _randomItemsIds[item.Key];
			// A type with no matching items for this sex is skipped rather than indexing an empty
			// list.
			if (possibleItemIds.Count > 0) {
				int outFitId = possibleItemIds[UnityEngine.Random.Range(0, possibleItemIds.Count)];
				outFits.Add(outFitId);
            }
        }

        return outFits.ToArray();
	}

	private void LoadRandomClothes(Dictionary<Item.E_ItemType, float> a_customRandItems) {
		_randomItemsIds = new Dictionary<Item.E_ItemType, List<int>>();
		foreach (var kv in a_customRandItems) {
			_randomItemsIds.Add(kv.Key, new List<int>());
		}

		foreach (var cloth in Shop.Instance.IterateAllCloth()) {
			TryToAddRandomItem(cloth);
		}

		foreach (var organ in Shop.Instance.IterateAllOrgans()) {
			TryToAddRandomItem(organ);
		}
	}


	/// <summary>
	/// Items of the other sex or of a type not requested are ignored.
	/// </summary>
	private void TryToAddRandomItem(Item a_item) {
		if (a_item.sex != _sex)
			return;

		List<int> ids;
		if (_randomItemsIds.TryGetValue(a_item.type, out ids)) {
			ids.Add(a_item.id);
		}
	}
}
