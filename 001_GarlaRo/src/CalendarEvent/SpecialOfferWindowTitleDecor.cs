/*
 * Holds the left and right title decoration objects of the special offer window.
 */
using UnityEngine;

namespace CalendarEvent {
	public class SpecialOfferWindowTitleDecor : MonoBehaviour {
		public GameObject leftDecor;
		public GameObject rightDecor;
	}
}
