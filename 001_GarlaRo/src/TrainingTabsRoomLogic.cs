/*
 * Drives the training room screen, which has one tab per skill. For the chosen skill it shows a
 * gold slot, an active silver slot and pooled future silver slots, all filled from TrainingRoom.
 * Skill values are kept locally as predictions so the slots update right after a purchase. Once
 * all pending improve requests finish, the predictions are compared with the player's real skills
 * and reloaded on a mismatch. The open tab is saved to and restored from scene history as a
 * 1-based string.
 */
using System;
using System.Collections.Generic;
using Scene.History;
using SoundsSystem;
using UnityEngine;

public class TrainingTabsRoomLogic : MonoBehaviour, ISHObject {

	public UIScrollView scrollView;

	public GameObject slotsContainer;
	public GameObject slotsContainerPanel;
	public TrainingActiveSlot futureTrainingPrefab;
	public UITable slotsContainerTable;

	public GameObject tabPanelRoot;
	public TabPanel tabPanelPrefab;
	public TrainingActiveSlot activeTrainingSlot;
	public TrainingGoldSlot goldSlot;

	public TrainingRoomEmptyTabView emptyTabView;

    public UIGrid tabIconsPrefab;

	private int _pageId;
	private List<TrainingActiveSlot> _slots;
	private RequestCounter _reqCounter;
    /// <summary>
    /// One predicted value per skill: seeded from player data and raised by improveVal on each
    /// purchase that is sent, before the server replies.
    /// </summary>
    private int[] _predictedSkills;

	//animation
	private TrainingSlotAnimation mActiveSlotAnim;
    private TrainingGoldSlotAnimation mGoldSlotAnim;

	private TabPanel tabPanelInstance;

	SHData ISHObject.GetCurrentState()
	{
		// Saved 1-based, so tab 0 is stored as "1", and ApplyState subtracts one again.
		return new SHData((_pageId + 1).ToString());
	}

	void ISHObject.ApplyState(SHData a_state, bool a_sceneStart)
	{
		int tabIndex = int.Parse(a_state.data);
		tabPanelInstance.OpenTab(tabIndex - 1, a_sceneStart);
	}

	void Start()
	{
        _predictedSkills = new int[3];
        UpdatePredictedSkills();
		_reqCounter = new RequestCounter(true);
		_reqCounter.OnRequestsCompleted += OnRequestComplete;
		_slots = new List<TrainingActiveSlot>();
		activeTrainingSlot.OnClickEvent += ImproveSkill;
		goldSlot.OnClickEvent += ImproveSkill;
		activeTrainingSlot.OnSkillUnsync += RefreshData;
		mActiveSlotAnim = activeTrainingSlot.GetComponent<TrainingSlotAnimation>();
		mGoldSlotAnim = goldSlot.GetComponent<TrainingGoldSlotAnimation>();

		tabPanelInstance = GameObjectUtils.AddChild<TabPanel>(tabPanelRoot, tabPanelPrefab, true, true);
		tabPanelInstance.Init(tabIconsPrefab);
		tabPanelInstance.OnNewIndex += OpenTab;

		bool historyMatch = SceneTeleporter.instance.OnSceneHistoryObjectLoaded(this);
		if(!historyMatch)
		    tabPanelInstance.OpenTab(0, true);
	}

	private void ShowTraining(int a_skill)
	{
        _pageId = a_skill;
		TrainingRoom.Data silverActiveData, goldData;
		List<TrainingRoom.Data> futureSilverData;

		Singleton<TrainingRoom>.instance.FillData(a_skill, _predictedSkills[a_skill],
				out silverActiveData, out futureSilverData, out goldData);

		goldSlot.SetData(goldData, _predictedSkills[a_skill]);

		int count = futureSilverData == null ? 0 : futureSilverData.Count;

		// Future slots are pooled. Instances are created only when the list runs short and are
		// reused on later calls, and extras beyond count are hidden rather than destroyed.
		for (int i = 0; i < count; i++) {
			if (i == _slots.Count) {
				_slots.Add(GameObjectUtils.AddChild<TrainingActiveSlot>(
						slotsContainer, futureTrainingPrefab, true, false));
			}
			_slots[i].SetData(futureSilverData[i], _predictedSkills[a_skill]);
			_slots[i].iconBackground.spriteName = TrainingLearnSlot.GetBackgroundSprite(a_skill);
			_slots[i].gameObject.SetActive(true);
		}

		for (int i = count; i < _slots.Count; i++) {
			_slots[i].gameObject.SetActive(false);
		}

		// When no silver training matches the predicted value, both silver panels are hidden and
		// the empty view for this tab is shown.
		if (silverActiveData != null) {
			EnableTrainingPanels(true);
			activeTrainingSlot.SetData(silverActiveData, _predictedSkills[a_skill]);
			emptyTabView.Hide();
		} else {
			EnableTrainingPanels(false);
			emptyTabView.Show(a_skill);
		}

		activeTrainingSlot.iconBackground.spriteName = TrainingLearnSlot.GetBackgroundSprite(a_skill);
        
		slotsContainerTable.Reposition();
		scrollView.ResetPosition();
	}

	private void UpdateSlots()
	{
		ShowTraining(_pageId);
	}

	private void OpenTab(int a_choosenTab)
	{
		ShowTraining(a_choosenTab);
	}

	// action
	private void ImproveSkill(Transform a_button, TrainingRoom.Data a_training)
	{
		// Only one purchase at a time: clicks are ignored while a request is pending.
		if (_reqCounter.inProgress)
		{
			Debug.Log("[TrainingTabsRoomLogic] prev request in progress");
			return;
		}

		// A ticket shortage blocks only trainings with no gold price. The hint and a two-second
		// arrow at the gold slot point the player there.
		if (a_training.priceTicket > Singleton<User>.instance.tickets
				&& a_training.priceGold == 0)
        {
			activeTrainingSlot.ShowNotEnoughTicketsHint();
			SoundHelper.PlayInteractSound(E_InteractEvents.button_warning);
				ShowArrow();
			return;
        }

		SoundHelper.PlayInteractSound (E_InteractEvents.upgrade_skill);
		RequestFormat formatRequest = new RequestFormat(
				RequestBehaviour.Requests.improveSkill, 
				new object[] { a_training.id }, false);
		// Only when CheckMoney returns true is the request sent, the prediction raised and the tab
		// redrawn. After the redraw, the raised value may select a later silver training.
		if (Singleton<User>.instance.CheckMoney(a_training.priceGold, a_training.priceSilver, formatRequest, false)) {
			TopPanelChangeAnimHelper.AnimTraining(a_button, a_training, null);
			_reqCounter.Send(RequestBehaviour.Requests.improveSkill, a_training.id);
			// Example: a prediction of 6 with improveVal 2 becomes 8, and ShowTraining uses 8 to
			// pick the active training before the server answers.
			_predictedSkills[_pageId] += a_training.improveVal;
			UpdateSlots();
            if (a_training.priceGold > 0) {
				mGoldSlotAnim.Play();
            }
			else {
				mActiveSlotAnim.Play();
			}
		} else {
			SoundHelper.PlayInteractSound(E_InteractEvents.button_warning);
		}
	}

	private void OnRequestComplete()
	{
		// Runs after all pending requests finish. On a mismatch, both value sets are logged, then
		// the predictions are reloaded from player data and the tab is redrawn.
		if (!CheckPredictedSkills())
		{
			Debug.LogException(new Exception(
					"[TrainingTabsRoomLogic] unpredicted skill values "
					+ ExceptionMessageBuilder()));
			RefreshData();
		}
	}

	private void RefreshData()
	{
        UpdatePredictedSkills();
		UpdateSlots();
	}

	private void UpdatePredictedSkills ()
	{
		for (int i = 0; i < _predictedSkills.Length; i++)
		{
			_predictedSkills[i] = Singleton<User>.instance.playerData.GetBasikSkill(i);
		}		
	}

	private bool CheckPredictedSkills()
	{
		for (int i = 0; i < _predictedSkills.Length; i++)
		{
			if (_predictedSkills[i] != Singleton<User>.instance.playerData.GetBasikSkill(i))
				return false;
		}
		return true;
	}

	private void EnableTrainingPanels(bool setActive)
	{
		activeTrainingSlot.gameObject.SetActive(setActive);
		slotsContainerPanel.gameObject.SetActive(setActive);
	}

	private string ExceptionMessageBuilder()
	{
		System.Text.StringBuilder excMsg = new System.Text.StringBuilder();
		for (int i = 0; i < _predictedSkills.Length; i++)
		{
			excMsg.Append(i);
			excMsg.Append(": ");
			excMsg.Append("predicted skill: ");
			excMsg.Append(_predictedSkills[i]);
			excMsg.Append("; ");
			
			excMsg.Append("user skill: ");
			excMsg.Append(Singleton<User>.instance.playerData.GetBasikSkill(i));
			excMsg.Append("; ");
		}
		return excMsg.ToString();
	}

	private void ShowArrow()
	{
		// An arrow that is already showing is left alone, so repeated warnings don't queue extra
		// hide calls.
		if (!goldSlot.guideArrow.gameObject.activeSelf)	{
			goldSlot.guideArrow.gameObject.SetActive(true);
			Singleton<Timer>.instance.AddDelayCall(HideArrow, 2f);
		}
	}

	private void HideArrow()
	{
		// goldSlot is checked because the delayed call can run after the slot has been destroyed.
		if(goldSlot != null) 
            goldSlot.guideArrow.gameObject.SetActive(false);
	}
}
