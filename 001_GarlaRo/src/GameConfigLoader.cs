/*
 * Loads config from the server. Load stores itself in a static field, registers the static handler
 * and sends sysMetaInfoMobile. The handler passes the answer's body to LoadingComplete and clears
 * the field. IterateAllData yields each key and value of the answer object.
 */
using System.Collections.Generic;
using SimpleJSON;

public class GameConfigLoader : dlc.ConfigLoader {
	private static GameConfigLoader s_loaderInstance;

	public static void HandleMetaInfo(JSONNode a_json) {
		s_loaderInstance.LoadingComplete(false, a_json["body"]);
		s_loaderInstance = null;
	}

	protected override IEnumerable<KeyValuePair<string, JSONNode>> IterateAllData(object a_answer) {
		var jsonObj = a_answer as JSONClass;
		foreach (KeyValuePair<string, JSONNode> kvp in jsonObj) {
			yield return kvp;
		}
	}

	protected override void Load() {
		s_loaderInstance = this;
		SingletonBehaviour<RequestBehaviour>.instance.SetHandler(RequestBehaviour.Requests.sysMetaInfoMobile, HandleMetaInfo);
		SingletonBehaviour<RequestBehaviour>.instance.Send(RequestBehaviour.Requests.sysMetaInfoMobile, null, "os", "android");
	}

	protected override bool IsLocal() {
		return false;
	}

	public static void Reset() {
		s_loaderInstance = null;
	}
}
