/*
 * Tracks which skill each friend is helping with, keeping one timed event per friend that ends at
 * a Time.realtimeSinceStartup moment. Every public method first calls UpdateData, which drops
 * ended events at most once per frame. Answers therefore cover the events still running at that
 * frame's first check.
 */
using System.Collections.Generic;
using UnityEngine;

public class UserHelpingEvents
{
    private struct UserHelpEvent
    {
        public readonly int friendSystemID;
        public readonly int skillID;
        public readonly float finishRealTime;
        public UserHelpEvent(int friendSystemID, int skillID, float finishRealTime)
        {
            this.friendSystemID = friendSystemID;
            this.skillID = skillID;
            this.finishRealTime = finishRealTime;
        }
    }
    
    private int mLastUpdateFrame;
    private List<UserHelpingEvents.UserHelpEvent> mHelpEvents;
    public UserHelpingEvents()
    {
        // -1 matches no frame, so the first query always prunes, and Reset restores this.
        this.mLastUpdateFrame = -1;
        this.mHelpEvents = new List<UserHelpingEvents.UserHelpEvent>();
    }
    
    public void Reset()
    {
        this.mLastUpdateFrame = -1;
        this.mHelpEvents.Clear();
    }
    
    public void AddHelpEvent(int friendSystemID, int skillID, int endIn)
    {
        this.UpdateData();
        // endIn is added to the current clock, so 30 at a clock of 10 ends at 40.
        UserHelpingEvents.UserHelpEvent helpEvent = new UserHelpingEvents.UserHelpEvent(friendSystemID, skillID, UnityEngine.Time.realtimeSinceStartup + endIn);
        // A friend already in the list has their event replaced in place, so each friend holds at
        // most one event.
        for (int i = this.mHelpEvents.Count - 1; i >= 0; i--)
        {
            if (this.mHelpEvents[i].friendSystemID == helpEvent.friendSystemID)
            {
                this.mHelpEvents[i] = helpEvent;
                return;
            }
        }
        this.mHelpEvents.Add(helpEvent);
    }
    
    public bool HasEventForSkill(int skillID)
    {
        this.UpdateData();
        for (int i = this.mHelpEvents.Count - 1; i >= 0; i--)
        {
            if (this.mHelpEvents[i].skillID == skillID)
            {
                return true;
            }
        }
        return false;
    }
    
    public int GetHelpSkillForFriend(int friendSystemID)
    {
        this.UpdateData();
        for (int i = this.mHelpEvents.Count - 1; i >= 0; i--)
        {
            if (this.mHelpEvents[i].friendSystemID == friendSystemID)
            {
                return this.mHelpEvents[i].skillID;
            }
        }
        // 0 means the friend has no running help event.
        return 0;
    }

    private void UpdateData()
    {
        // Pruning runs once per frame, so an event that ends later in the same frame is still
        // reported until the next frame's check.
        if (this.mLastUpdateFrame == UnityEngine.Time.frameCount)
        {
            return;
        }
        this.mLastUpdateFrame = UnityEngine.Time.frameCount;
        float realtimeSinceStartup = UnityEngine.Time.realtimeSinceStartup;
        // Walking backwards lets RemoveAt drop entries without skipping the next one. The strict <
        // keeps an event whose end equals the clock.
        for (int i = this.mHelpEvents.Count - 1; i >= 0; i--)
        {
            if (this.mHelpEvents[i].finishRealTime < realtimeSinceStartup)
            {
                this.mHelpEvents.RemoveAt(i);
            }
        }
    }
}
