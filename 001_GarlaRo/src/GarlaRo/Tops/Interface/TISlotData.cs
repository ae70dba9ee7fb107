using GarlaRo.Tops.Logic;
using UnityEngine;

namespace GarlaRo.Tops.Interface
{
	/// <summary>
	/// A row of a ranking: place, change of place (when the presenter shows changes and it is
	/// known), the player's name, score and reward. A click selects it.
	/// </summary>
	public class TISlotData : MonoBehaviour
	{
		public UILabel placeLabel;
		public UILabel changeLabel;
		public UILabel nameLabel;
		public UILabel scoreLabel;
		public UISprite scoreIcon;
		public UILabel rewardLabel;
		public GameObject rewardView;
		public GameObject userView;

		TIBaseCategoryPresenter mPresenter;

		public TLPlayer player { get; private set; }

		public bool isUser { get; private set; }

		public void Show(TLPlayer a_player, TIBaseCategoryPresenter a_presenter, string a_ratingIcon)
		{
			player = a_player;
			mPresenter = a_presenter;
			isUser = a_player.playerData.id == a_presenter.user.id;
			placeLabel.text = a_player.place.ToString();
			bool showChange = a_presenter.showDeltaView && a_player.diff.HasValue;
			changeLabel.gameObject.SetActive(showChange);
			changeLabel.text = showChange ? a_player.diff.Value.ToString("+0;-0;0") : string.Empty;
			nameLabel.text = a_player.playerData.name;
			scoreLabel.text = a_player.score.ToString();
			scoreIcon.spriteName = a_ratingIcon;
			rewardView.SetActive(a_player.reward > 0);
			rewardLabel.text = a_player.reward.ToString();
			userView.SetActive(isUser);
		}

		public void OnClick()
		{
			mPresenter.selectedSlot = this;
		}
	}
}
