using GarlaRo.Tops.Logic;
using UnityEngine;

namespace GarlaRo.Tops.Interface
{
	/// <summary>
	/// A ranking on the screen: the category's description (the rating's or the challenge's) over
	/// a row per player. The row of the saved player is selected.
	/// </summary>
	public class TISlotsController : MonoBehaviour
	{
		public TIGlobalCategoryDesc globalDesc;
		public TIChallengeCategoryDesc challengeDesc;
		public UITable slotsTable;
		public TISlotData slotPrefab;

		public void Show(TLCategory a_category, TIBaseCategoryPresenter a_presenter, bool a_isChallenge, string a_savedPlayerID)
		{
			globalDesc.gameObject.SetActive(!a_isChallenge);
			challengeDesc.gameObject.SetActive(a_isChallenge);
			TICategoryDesc desc = a_isChallenge ? (TICategoryDesc)challengeDesc : globalDesc;
			desc.UpdateView(a_category.description, a_presenter);
			GameObjectUtils.ClearChildren(slotsTable.gameObject);
			foreach (TLPlayer player in a_category.allPlayers)
			{
				TISlotData slot = slotsTable.gameObject.AddChild(slotPrefab, false, true);
				slot.Show(player, a_presenter, a_category.description.ratingIcon);
				if (player.playerData.id == a_savedPlayerID)
				{
					a_presenter.selectedSlot = slot;
				}
			}
			slotsTable.Reposition();
		}
	}
}
