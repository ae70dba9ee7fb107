/*
 * Holds scene references to a city decoration object and a tiled sky sprite for a calendar event.
 */
using UnityEngine;

namespace CalendarEvent {
	public class CityEventDecor : MonoBehaviour {
		public GameObject cityDecor;
		public tk2dTiledSprite eventSky;
	}
}
