/*
 * Keeps the user's active promo events, at most one per E_Type, and expires them on a timer. Parse
 * rebuilds the set from a server array, choosing a parser by the entry's "name" and then by its
 * "type". OnTimer runs every tick: it updates each event and drops those whose time has run out
 * unless they are set to display always. Listeners of OnActionEventsChange are told after every
 * Parse and after any expiry.
 */
using System.Collections.Generic;
using SimpleJSON;
using Utils;
using CalendarEvent;

namespace ActionEventNS {
	public class UserActionEvent {
        public event System.Action OnActionEventsChange;
        private Dictionary<ActionEvent.E_Type, ActionEvent> mActionEvents;

		public UserActionEvent() {
			mActionEvents = new Dictionary<ActionEvent.E_Type, ActionEvent>();
			// Registers OnTimer with the shared Timer, with an interval argument of 1f, for the
			// life of this object.
			Singleton<Timer>.instance.AddTickTimer(OnTimer, 1f);
		}

		/// <summary>
		/// Returns null when no event of that type is held.
		/// </summary>
		public ActionEvent GetActionEvent(ActionEvent.E_Type id) {
            ActionEvent result = null;
            mActionEvents.TryGetValue(id, out result);
            return result;
		}

		private void OnTimer() {
			// Expired events are gathered first and removed after the loop, because removing from
			// a Dictionary while enumerating it throws.
			List<ActionEvent> deleted = new List<ActionEvent>();
			foreach (var actionEvent in mActionEvents) {
				actionEvent.Value.Update();
				if (actionEvent.Value.GetTime() <= 0 && !actionEvent.Value.displayAlways) {
					deleted.Add(actionEvent.Value);
				}
			}
			for (int i = 0; i < deleted.Count; i++) Remove(deleted[i]);
			if (deleted.Count > 0) SaveCalls.Call(OnActionEventsChange);
		}

		public bool HasSales(UserResource.EType type) {
			foreach (var actionEvent in mActionEvents) {
				if (actionEvent.Value.HasSales(type)) return true;
			}
			return false;
		}

		public void Parse(JSONNode json) {
			// Everything held before is dropped, so an event missing from the new array
			// disappears, e.g. a finished ItemPacks.
			Reset();
            CEManager.instance.ParsePromoJSON(json);        
			// Entries with an unknown name and type are skipped; two entries of the same E_Type
			// leave only the later one, since Add overwrites by key.
			for (int i = 0; i < json.Count; ++i) {
				IActionEventParser parser = GetParserByName(json[i]["name"].Value);
				if (parser == null) {
					parser = GetParserByType(json[i]["type"].Value);
				}
				if (parser == null) continue;
				ActionEvent actionEvent = parser.Parse(json[i]);
				if (actionEvent != null) Add(actionEvent);
			}
            SaveCalls.Call(OnActionEventsChange);
		}

		public void Reset() {
			mActionEvents.Clear();
		}

		void Add(ActionEvent actionEvent) {
			mActionEvents[actionEvent.id] = actionEvent;
		}

		void Remove(ActionEvent actionEvent) {
			ActionEvent value;

			if (!(mActionEvents.TryGetValue(actionEvent.id, out value))) { return; }

			mActionEvents.Remove(actionEvent.id);
		}

		/// <summary>
		/// Maps a promo name to a parser, e.g. "Bank1Plus1" to the one-plus-one parser; any other
		/// name gives null so the caller falls back to the type.
		/// </summary>
		static IActionEventParser GetParserByName(string name) {
			switch (name) {
				case "Bank1Plus1":
					return ActionEventParserFactory.GetParser(ActionEvent.E_Type.OnePlusOne);
				case "ItemPacks":
					return ActionEventParserFactory.GetParser(ActionEvent.E_Type.ItemPacks);
				case "InstallAqua":
					return ActionEventParserFactory.GetParser(ActionEvent.E_Type.OurGamesAds);
				default:
					return null;
			}
		}

		static IActionEventParser GetParserByType(string type) {
			switch (type) {
				case "SpecialOffer":
					return ActionEventParserFactory.GetParser(ActionEvent.E_Type.SpecialOffer);
				default:
					return null;
			}
		}
	}
}
