/*
 * Singleton catalog of trainings for three skills. Parse clears the catalog and then loads the
 * keys skill1 to skill3. In each array, the first entry is the gold training and the rest are
 * silver trainings sorted by minimum skill. For a 0-based skill index and a skill value, FillData
 * returns the gold training, the first silver training whose range holds the value, and the silver
 * trainings after it.
 */
using SimpleJSON;
using System;
using System.Collections.Generic;

public class TrainingRoom : Singleton<TrainingRoom> {

	class SkillData
	{
		private TrainingRoom.Data _goldTraining;
		private List<TrainingRoom.Data> _silverTrainings;

		public SkillData()
		{
			_silverTrainings = new List<TrainingRoom.Data>();
		}

		public void Parse(JSONNode a_trainings)
		{
			_goldTraining = new TrainingRoom.Data(a_trainings[0]);
			for (int i = 1; i < a_trainings.Count; i++)
			{
				_silverTrainings.Add(new TrainingRoom.Data(a_trainings[i]));
			}

			// Sorting by minimum lets FillData treat every entry after the match as a future
			// training.
			_silverTrainings.Sort(SortData);
		}

		public void Clear()
		{
			_goldTraining = null;
			_silverTrainings.Clear();
		}

		public void FillData(int a_skillValue, out TrainingRoom.Data a_silverActiveData,
				out List<TrainingRoom.Data> a_futureSilverData, out TrainingRoom.Data a_goldData)
		{
			a_goldData = _goldTraining;
            for (int i = 0; i < _silverTrainings.Count; i++ ) {
				// Example: with sorted ranges 0-4, 5-9 and 10-14, a value of 6 matches index 1, so
				// the future list holds only index 2. A value in no range yields null for both
				// silver outputs, while the gold output is still set.
				if (_silverTrainings[i].MatchSkill(a_skillValue)) {
					a_silverActiveData = _silverTrainings[i];
					int lastIndex = _silverTrainings.Count - 1;
                    if (i == lastIndex) {
						a_futureSilverData = null;
                    } else {
                        a_futureSilverData = _silverTrainings.GetRange(i + 1, lastIndex - i);
                    }
					return;
				}
			}
			a_silverActiveData = null;
            a_futureSilverData = null;
		}

		static int SortData(TrainingRoom.Data a_one, TrainingRoom.Data a_two)
		{
			 return a_one.skillRequiredMin.CompareTo(a_two.skillRequiredMin);
		}
	}

	public class Data
	{
		public Data(JSONNode a_json)
		{
			description = (string)a_json["description"];
			icon = (string)a_json["icon"];
			id = a_json["id"].AsInt;
			improveVal = a_json["improveVal"].AsInt;
			name = (string)a_json["name"];
			priceSilver = a_json["priceIngame"].AsInt;
			priceGold = a_json["priceReal"].AsInt;
			priceTicket = a_json["priceTickets"].AsInt;
			// Both bounds are shifted down by one on load, and MatchSkill treats them as
			// inclusive: JSON min 5 and max 10 match values 4 to 9.
			skillRequiredMax = a_json["skillRequiredMax"].AsInt - 1;
			skillRequiredMin = a_json["skillRequiredMin"].AsInt - 1;
			skillId = a_json["skill_id"].AsInt;
		}

        public string description { get; private set; }
        public string icon { get; private set; }
        public int id { get; private set; }
        public int improveVal { get; private set; }
        public string name { get; private set; }
        public int priceSilver { get; private set; }
        public int priceGold { get; private set; }
        public int priceTicket { get; private set; }
        public int skillRequiredMax { get; private set; }
        public int skillRequiredMin { get; private set; }
        public int skillId { get; private set; }

		public bool MatchSkill(int a_skillValue)
		{
			return a_skillValue >= skillRequiredMin
					&& a_skillValue <= skillRequiredMax;
		}

		public bool CanTrain()
		{
			if (Singleton<User>.instance.gold < priceGold)
				return false;
			if (Singleton<User>.instance.coin < priceSilver)
				return false;
			if (Singleton<User>.instance.tickets < priceTicket)
				return false;
			return true;
		}
	}

	private SkillData[] _skillData;

	public TrainingRoom()
	{
		// Fixed at three skills, and Parse reads one JSON key for each slot.
		_skillData = new SkillData[3];
		for (int i = 0; i < _skillData.Length; i++)
		{
			_skillData[i] = new SkillData();
		}
	}

	public void Parse(JSONNode a_improves)
	{
        Clear();

		for (int i = 0; i < _skillData.Length; i++)
		{
            // Keys are 1-based, so index 0 reads skill1.
            string key = "skill" + (i + 1);			
			_skillData[i].Parse(a_improves[key]);
		}
	}

	public void FillData(int a_skillID, int a_skillValue,
			out TrainingRoom.Data a_silverActiveData,
			out List<TrainingRoom.Data> a_futureSilverData,
			out TrainingRoom.Data a_goldData)
	{
		// A skill index outside 0 to 2 throws IndexOutOfRangeException.
		_skillData[a_skillID].FillData(a_skillValue, out a_silverActiveData, 
				out a_futureSilverData, out a_goldData);
	}

	private void Clear()
	{
		foreach(SkillData skillData in _skillData)
		{
			skillData.Clear();
		}
	}
}
