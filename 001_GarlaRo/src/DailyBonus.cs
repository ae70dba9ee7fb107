/*
 * Keeps the daily bonus state: the server's day count, a table of ticket and gold rewards per day,
 * and a one-time trigger that opens the bonus window. days is -1 until Parse has run and again
 * after Reset.
 */
using SimpleJSON;

public class DailyBonus : Singleton<DailyBonus>, IDataContainer {
	public int days { get; private set; }

	/// <summary>
	/// Reward for one day of the streak.
	/// </summary>
	public struct DayReward_t {
		public int tickets;
		public int gold;
	}

	DayReward_t[] mAllDaysRewards;
	/// <summary>
	/// Set on the first complete Parse and never cleared, not even by Reset, so the window opens at
	/// most once per instance.
	/// </summary>
	bool mOpenDailyRequest;

	public DailyBonus() {
		days = -1;
	}

	public void OnRecieveDailyBonus() {
		RequestBehaviour.instance.Send(RequestBehaviour.Requests.receiveDailyBonus);
	}

	public void Parse(JSONNode json, bool complete) {
		days = json["days"].AsInt;
		if (complete && !mOpenDailyRequest) {
			mOpenDailyRequest = true;
			winSystem.WinHelper.ShowDailyBonus();
		}
	}

	public void ParseDays(JSONNode json) {
		// The table is 0-based in the order of the JSON array; an empty array leaves it empty.
		mAllDaysRewards = new DayReward_t[json.Count];
		for (int i = 0; i < json.Count; i++) {
			mAllDaysRewards[i] = new DayReward_t();
			mAllDaysRewards[i].tickets = json[i]["tickets"].AsInt;
			mAllDaysRewards[i].gold = json[i]["gold"].AsInt;
		}
	}

	public DayReward_t GetDayReward(int day) {
		return mAllDaysRewards[day];
	}

	public DayReward_t GetActiveDayReward() {
		// days counts from 1: days = 3 reads index 2, the third entry; it needs ParseDays to have
		// run and days to be at least 1.
		return mAllDaysRewards[days - 1];
	}

	public void Reset() {
		days = -1;
	}
}
