/*
 * Carries the slot background color that SlotEventSceneManager reads from a decor prefab.
 */
using UnityEngine;

namespace CalendarEvent
{
	public class SpecialOfferSlotConfig : MonoBehaviour 
	{
		public Color backgroundColor;
	}

}
