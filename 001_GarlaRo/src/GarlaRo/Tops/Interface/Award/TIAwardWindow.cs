/*
 * Shows the award for a finished top and hands collection back to the caller. init adds the icon
 * and the reward panel once, and onShow fills the view from a TIAwardWinInfo. The collect button
 * animates any reward, runs the info's onGetReward action and closes the window.
 */
using UnityEngine;
using winSystem;

namespace GarlaRo.Tops.Interface.Award
{
	public class TIAwardWindow : BaseWindow
	{
		public GameObject					iconRoot;
		public GameObject					iconPrefab;
		public UILabel						title;
		public UILabel						challengeName;
		public UILabel[]					placeValueLabels;
		public UITable[]					placeValueTables;
		public UILabel						buttonLabel;
		public GameObject					rewardRoot;
		public RewardPanel					rewardPrefab;
		public GameObject					hasRewardView;
		public GameObject					noRewardView;
		public LocalizationObject			locObject;

		const string 						HAS_REWARD_TITLE = "ET_TOPS_AWARD_TITLE_HAS_REWARD";
		const string 						NO_REWARD_TITLE = "ET_TOPS_AWARD_TITLE_NO_REWARD";
		const string						HAS_REWARD_BUTTON = "ET_TOPS_AWARD_GET";
		const string 						NO_REWARD_BUTTON = "ET_OK";
		
		RewardPanel							_rewardPanel;
		
		TIAwardWinInfo						_info;
		
		
	    public override EType windowType
	    {
	        get { return EType.TopAwardWindow; }
	    }
	    
		protected override void init()
		{
			GameObjectUtils.AddChild(iconRoot, iconPrefab, true, true);
			_rewardPanel = GameObjectUtils.AddChild<RewardPanel>(rewardRoot, rewardPrefab, true, false);
		}
		
		protected override void onShow(BaseWindowInfo info)
		{
			base.onShow(info);
			
			_info = info as TIAwardWinInfo;
			bool hasReward = _info.hasReward;
			
			hasRewardView.SetActive(hasReward);
			noRewardView.SetActive(!hasReward);
			
			challengeName.text =  _info.challengeTitle;
			
			// With a reward, the title and button use the has-reward keys; without one they use
			// the no-reward title and the plain OK key.
			string key = hasReward ? HAS_REWARD_TITLE : NO_REWARD_TITLE;
			locObject.SetLabelKey(string.Empty, title, key);
			
			key = hasReward ? HAS_REWARD_BUTTON : NO_REWARD_BUTTON;
			locObject.SetLabelKey(string.Empty, buttonLabel, key);
			
			// The reward panel is filled only when there is a reward.
			if (hasReward)
			{
				_rewardPanel.ShowData(_info.reward);
			}
			
			foreach(var ph in placeValueLabels)
			{
				ph.text = _info.place.ToString();	
			}

			// Tables are repositioned after the place labels change, so their layout follows the
			// new text.
			foreach(var ph in placeValueTables)
			{
				ph.Reposition();	
			}
		}
		
		protected override void onClearState()
		{
			_info = null;
		}
		
		public void OnCollectButtonClick()
		{
			// Once onClearState has cleared the info, the button only closes the window, with no
			// animation and no callback.
			if (_info != null)
			{
				if (_info.hasReward)
				{
					TopPanelChangeAnimHelper.AnimUserResources(this.transform.position, _info.reward, null, false);
				}
				
				SaveCalls.Call(_info.onGetReward);
			}
			
			Close();
		}
	}
}
