/*
 * Combines the inbox data sources, friend help and admin bonuses, into one container. The
 * constructor subscribes to each component's OnChange. A change is queued through
 * EventDispatcher.AddSingleCall, and the queued call opens the inbox window and then raises
 * Inbox.OnChange. Parsing and resetting are passed on to both components, and the item count is
 * the sum of their counts.
 */
using System.Collections.Generic;

public interface IInboxData
{
    event System.Action OnChange;
    void ParseEvents(SimpleJSON.JSONArray json);
    void Reset();
    int GetItemsCount();
}

public class Inbox : Singleton<Inbox>, IDataContainer
{
    private List<IInboxData> mDataComponents = new List<IInboxData>();
    public Inbox()
    {
        this.friendsHelp = new FriendsHelp();
        this.mDataComponents.Add(this.friendsHelp);
        this.adminBonus = new AdminBonus();
        this.mDataComponents.Add(this.adminBonus);
        for (int i = 0; i < this.mDataComponents.Count; i++)
        {
            this.mDataComponents[i].OnChange += this.OnDataChange;
        }
    }
    
    public FriendsHelp friendsHelp { get; private set; }
    
    public AdminBonus adminBonus { get; private set; }
    
    public event System.Action OnChange;
    
    public void ParseEvents(SimpleJSON.JSONArray json)
    {
        // A null event array is dropped here and never reaches either component.
        if (json == null)
        {
            return;
        }
        this.friendsHelp.ParseEvents(json);
        this.adminBonus.ParseEvents(json);
    }
    
    private void OnDataChange()
    {
        SingletonBehaviour<EventDispatcher>.instance.AddSingleCall(this.OnChangeSingleCall, true);
    }
    
    private void OnChangeSingleCall()
    {
        winSystem.WinHelper.OpenInbox();
        SaveCalls.Call(this.OnChange);
    }
    
    public void Reset()
    {
        this.friendsHelp.Reset();
        this.adminBonus.Reset();
    }
    
    public int GetItemsCount()
    {
        int count = 0;
        // Adds up every registered component's count, so 2 friend-help items and 1 pending admin
        // bonus give 3.
        for (int i = 0; i < this.mDataComponents.Count; i++)
        {
            count += this.mDataComponents[i].GetItemsCount();
        }
        return count;
    }
}
