/*
 * Holds a single shared store of achievement definitions, keyed by id and filled from a JSON array
 * by ParseAchievements. Each parsed entry is stamped with the current UTC time, so its remaining
 * countdown can be worked out later. The find methods and the iterator only read the store, and
 * Reset swaps it for an empty one.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class Achievements : Singleton<Achievements>, IDataContainer
{

    public enum E_AchievementPeriod
    {
        always,
        daily
    }


    public class Data
    {
        public int id;
        public string name;
        public string mname;
        public string fname;
        public E_AchievementPeriod period;
        public int[] limits;
        public string description;
        public string[] bonuses;
        public bool visible;
        public int endIn;
        private DateTime mInitTimestamp;

        public Data()
        {
        }

        public int currentEndTime
        {
            get
            {
                // Subtracts the time elapsed since initTime from endIn, in the unit
                // TimeUtils.GetTimeDifference returns, and truncates the result to int. For
                // example, endIn 3600 with 600 elapsed gives 3000. The value goes negative once
                // the elapsed time passes endIn.
                return (int)(Convert.ToDouble(endIn) - TimeUtils.GetTimeDifference(mInitTimestamp));
            }
        }

        public DateTime initTime
        {
            set
            {
                mInitTimestamp = value;
            }
        }


    }



    private Dictionary<int, Data> m_AllAchievements;


    public Achievements()
    {
        m_AllAchievements = new Dictionary<int, Data>();
    }

    /// <summary>
    /// Gets the enumerator object for stored achievements.
    /// </summary>
    public IEnumerable<Data> IterateAllAchievements()
    {
        foreach (var achievement_pair in m_AllAchievements)
        {
            yield return achievement_pair.Value;
        }
    }


    public void ParseAchievements(SimpleJSON.JSONNode body)
    {
        for (int i = 0; i < body.Count; i++)
        {
            var achievement = new Data();
            achievement.id = body[i]["id"].AsInt;
            achievement.description = body[i]["description"];
            achievement.name = body[i]["iname"];
            achievement.mname = body[i]["name_male"];
            achievement.fname = body[i]["name_female"];
            // Only the exact string "1" counts as visible.
            achievement.visible = body[i]["visible"].Value == "1";
            achievement.endIn = body[i]["endIn"].AsInt;
            achievement.initTime = DateTime.UtcNow;

            // Enum.Parse throws on a period other than "always" or "daily", which stops the loop;
            // entries parsed before that point stay stored.
            achievement.period = (E_AchievementPeriod)Enum.Parse(typeof(E_AchievementPeriod), body[i]["period"]);
            achievement.limits = new int[body[i]["limits"].Count];
            for (int j = 0; j < body[i]["limits"].Count; j++)
            {
                achievement.limits[j] = body[i]["limits"][j].AsInt;
            }

            // An entry with a repeated id replaces the earlier one. The bonuses array stays null
            // when the "bonuses" key is absent.
            m_AllAchievements[achievement.id] = achievement;

            if (JsonUtils.HasKey(body[i], "bonuses"))
            {
                achievement.bonuses = new string[body[i]["bonuses"].Count];
                for (int j = 0; j < body[i]["bonuses"].Count; j++)
                {
                    achievement.bonuses[j] = body[i]["bonuses"][j];
                }
            }

        }
    }


    /// <summary>
    /// Find an achievement in storage by it's name.
    /// </summary>
    public Data FindAchievement(string name)
    {
        // Returns the first name match in dictionary enumeration order, or null when no entry
        // matches.
        foreach (var achievement_pair in m_AllAchievements)
        {
            if (achievement_pair.Value.name == name)
            {
                return achievement_pair.Value;
            }
        }

        return null;

    }

    /// <summary>
    /// Find an achievement in storage by it's id.
    /// </summary>
    public Data FindAchievementById(int a_id)
    {
        // Returns null when no stored entry has this id.
        foreach (var achievement_pair in m_AllAchievements)
        {
            if (achievement_pair.Value.id == a_id)
            {
                return achievement_pair.Value;
            }
        }

        return null;

    }



    public void Reset()
    {
        m_AllAchievements = new Dictionary<int, Data>();   
    }

}
