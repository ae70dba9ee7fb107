/*
 * Groups the label, table and button references of one special offer window decoration.
 */
using UnityEngine;

namespace CalendarEvent {
	public class SpecialOfferWindowDecor : MonoBehaviour {
		public UILabel timerLabel;
		public UILabel fullPriceNumLabel;
		public UILabel buyButtonLabel;
		public UITable timerTable;
		public GameObject buttonView;
		public UILabel discountLabel;
	}
}
