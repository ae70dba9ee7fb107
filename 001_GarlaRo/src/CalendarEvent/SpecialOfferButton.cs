using UnityEngine;

namespace CalendarEvent
{
	/// <summary>
	/// The city's special-offer button: its view shows while the player has a special offer, and
	/// a click opens the offer's window. The event's button prefab carries one too.
	/// </summary>
	public class SpecialOfferButton : MonoBehaviour
	{
		public GameObject view;

		private void Start()
		{
			Singleton<User>.instance.actionEvents.OnActionEventsChange += UpdateView;
			UpdateView();
		}

		private void OnDestroy()
		{
			Singleton<User>.instance.actionEvents.OnActionEventsChange -= UpdateView;
		}

		private void UpdateView()
		{
			view.SetActive(Singleton<User>.instance.actionEvents.GetActionEvent(ActionEventNS.ActionEvent.E_Type.SpecialOffer) != null);
		}

		private void OnClick()
		{
			Singleton<winSystem.WinManager>.instance.ShowWindow(new SpecialOfferWindowInfo());
		}
	}
}
