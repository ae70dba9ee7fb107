/// <summary>
/// Keeps admin-granted bonuses from inbox events, keyed by id, until the player claims them.
/// ParseEvents passes the data of each event whose class is AdminBonus to AddAdminBonus and raises
/// OnChange once for each bonus that is newly stored. OnGetBonus sends a receiveAdminBonus request,
/// moves the id from the pending map to the received set, and raises OnChange. Later events with a
/// received id are ignored until Reset clears both collections.
/// </summary>
public class AdminBonus : IInboxData
{
    private System.Collections.Generic.Dictionary<string, UserResource> mBonuses;
    private System.Collections.Generic.HashSet<string> mReceivedBonuses;
    
    public AdminBonus()
    {
        this.mBonuses = new System.Collections.Generic.Dictionary<string, UserResource>();
        this.mReceivedBonuses = new System.Collections.Generic.HashSet<string>();
    }
    
    public event System.Action OnChange;
    public int GetItemsCount()
    {
        return this.mBonuses.Count;
    }
    
    public void ParseEvents(SimpleJSON.JSONArray json)
    {
        foreach (SimpleJSON.JSONNode jsonNode in json)
        {
            if (jsonNode["class"].Value == "AdminBonus" && this.AddAdminBonus(jsonNode["data"]))
            {
                SaveCalls.Call(this.OnChange);
            }
        }
    }
    
    public void Reset()
    {
        this.mBonuses.Clear();
        this.mReceivedBonuses.Clear();
    }
    
    /// <summary>
    /// Returns the pending map itself, not a copy, so a caller sees later additions and claims.
    /// </summary>
    public System.Collections.Generic.IDictionary<string, UserResource> AllBonuses()
    {
        return this.mBonuses;
    }
    
    public void OnGetBonus(string id)
    {
        SingletonBehaviour<RequestBehaviour>.instance.Send(RequestBehaviour.Requests.receiveAdminBonus, null, new object[]
        {
            "id",
            id
        });
        this.mBonuses.Remove(id);
        this.mReceivedBonuses.Add(id);
        SaveCalls.Call(this.OnChange);
    }

    private bool AddAdminBonus(SimpleJSON.JSONNode json)
    {
        string id = (string)json["id"];
        if (string.IsNullOrEmpty(id))
        {
            return false;
        }
        if (this.mReceivedBonuses.Contains(id))
        {
            UnityEngine.Debug.LogWarning("[AdminBonus] already receive this bonus: " + id);
            return false;
        }
        SimpleJSON.JSONArray bonuses = json["bonuses"].AsArray;
        if (bonuses == null || bonuses.Count == 0)
        {
            return false;
        }
        // Only the first entry of the bonuses array is read, and an entry with an unknown type or
        // an empty value stores nothing.
        SimpleJSON.JSONNode bonusJson = bonuses[0];
        UserResource.EType type = UserResource.FindType((string)bonusJson["type"]);
        if (type == UserResource.EType.None)
        {
            return false;
        }
        string value = (string)bonusJson["value"];
        if (string.IsNullOrEmpty(value))
        {
            return false;
        }
        // Comparing counts makes the result true only for a new id. An id that is already pending
        // is overwritten with the new resource but returns false, so no OnChange fires for it.
        int count = this.mBonuses.Count;
        this.mBonuses[id] = new UserResource(type, value);
        return this.mBonuses.Count > count;
    }
}
