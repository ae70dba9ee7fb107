/*
 * Limits how often the own-games ad is shown: at most MAX_SHOW_NUM_PER_PERIOD impressions within a
 * rolling period of 24 hours. Show times are kept as timestamps in PlayerPrefs as a JSON array,
 * loaded in the constructor and saved after each OnADShowed.
 */
using System;
using System.Collections.Generic;
using System.Text;
using SimpleJSON;
using UnityEngine;

public class OurGamesAdShowingController : Singleton<OurGamesAdShowingController> {
	const int MAX_SHOW_NUM_PER_PERIOD = 2; // Two impressions per day
	const string KEY_IN_PREFS = "our_games_ad_showing_times";
	const double DEFAULT_PERIOD_IN_SECONDS = 24 * 60 * 60;

	List<double> _data; // show times in timestamps format, limited by MAX_SHOW_NUM_PER_PERIOD, not sorted
	double _periodInSeconds;
    public event Action OnDataUpdated;

	public OurGamesAdShowingController() {
		_periodInSeconds = DEFAULT_PERIOD_IN_SECONDS;

		_data = Load();
	}

	public bool canShow {
		get {
			// Example: stored times now-90000 and now-1000 seconds; only the second is within
			// 86400, so counter is 1 and the ad may show.
			if (_data.Count < MAX_SHOW_NUM_PER_PERIOD) return true;
			double currTimeStamp = TimeUtils.GetTimeStampAsDouble();
			int counter = 0;
			for (int i = _data.Count - 1; i >= 0; i--) {
				var timeDiff = currTimeStamp - _data[i];
				if (timeDiff < _periodInSeconds) counter++;
			}
			return counter < MAX_SHOW_NUM_PER_PERIOD;
		}
	}

	public void OnADShowed() {
		_data.Add(TimeUtils.GetTimeStampAsDouble());
		// The newest time was appended last, so removing from the front trims the list back to the
		// cap.
		while (_data.Count > MAX_SHOW_NUM_PER_PERIOD) {
			_data.RemoveAt(0);
		}
		Save(_data);
        SaveCalls.Call(OnDataUpdated);
	}

	static List<double> Load() {
		var dataList = new List<double>();
		// On a parse error the exception is logged and the times read so far are returned,
		// possibly none.
		try {
			var str = PlayerPrefs.GetString(KEY_IN_PREFS);
			if (!string.IsNullOrEmpty(str)) {
				var node = JSON.Parse(str).AsArray;
				if (node != null) {
					for (int i = 0; i < node.Count; i++) {
						dataList.Add(node[i].AsDouble);
					}
				}
			}
		} catch (Exception e) {
			Debug.LogException(e);
		}
		return dataList;
	}

	static void Save(List<double> data) {
		try {
			var node = new JSONArray();
			for (int i = 0; i < data.Count; i++) {
				node.Add(new JSONData(data[i]));
			}
			PlayerPrefs.SetString(KEY_IN_PREFS, node.ToString());
            // Written out at once so the count survives an abrupt quit.
            PlayerPrefs.Save();
        } catch (Exception e) {
			Debug.LogException(e);
		}
	}
}
