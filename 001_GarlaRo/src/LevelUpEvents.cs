/*
 * Handles a level-up message. It collects the non-zero rewards under "bonus", dispatches the
 * level-up game event with the new level, and then shows a NewLevelInfo window that lists those
 * rewards.
 */
using winSystem;

public static class LevelUpEvents
{
    public static void Parse(SimpleJSON.JSONNode a_json)
    {
        System.Collections.Generic.List<UserResource> rewards = new System.Collections.Generic.List<UserResource>();
        SimpleJSON.JSONNode json = a_json["bonus"];
        // Rewards are added in the order silver, gold, tickets, max energy, so a bonus that holds
        // only energy gives a one-item list.
        LevelUpEvents.AddReward(rewards, json, "moneyGame", UserResource.EType.Silver);
        LevelUpEvents.AddReward(rewards, json, "moneyReal", UserResource.EType.Gold);
        LevelUpEvents.AddReward(rewards, json, "tickets", UserResource.EType.Tickets);
        LevelUpEvents.AddReward(rewards, json, "energy", UserResource.EType.MaxEnergy);
        int userLevel = a_json["level"].AsInt;
        GameEventsDispatcher.DispatchLevelUpEvent(userLevel);
        NewLevelInfo window = new NewLevelInfo(userLevel, rewards);
        Singleton<WinManager>.instance.ShowWindow(window);
    }
    
    private static void AddReward(System.Collections.Generic.List<UserResource> a_rewards, SimpleJSON.JSONNode a_json, string a_key, UserResource.EType a_type)
    {
        if (JsonUtils.HasKey(a_json, a_key))
        {
            // Missing keys and values that StringUtils.IsEmptyOrZero rejects add nothing, so a
            // zero amount is never shown as a reward.
            if(!StringUtils.IsEmptyOrZero(a_json[a_key].Value))
            {
                a_rewards.Add(new UserResource(a_type, (string)a_json[a_key]));
            }
        }
    }
}
