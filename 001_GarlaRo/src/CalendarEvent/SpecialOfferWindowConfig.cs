/*
 * Holds color settings for the special offer window's backgrounds, timer label and crossed-out
 * price.
 */
using UnityEngine;

namespace CalendarEvent {
	public class SpecialOfferWindowConfig : MonoBehaviour {
		public Color outterBackgroundColor;
		public Color innerBackgoundSpriteColor;
		public Color timerLabelColor;
		public Color fakePriceBackgroundColor;
	}
}
