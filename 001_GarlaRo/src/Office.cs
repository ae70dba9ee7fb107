/*
 * Keeps the jobs parsed from server JSON and the one active work, whose end is stored as a
 * Time.realtimeSinceStartup value in seconds. StartWork and ParseActiveWork set that end, while
 * timeToFinish, workIsReady and the finish price read it. An id of -1 means no work. Init sets the
 * id to -1 and gives WorkNotification a callback that returns the seconds left. Before Init runs,
 * the id is 0, which hasActiveWork counts as active.
 */
using System.Collections.Generic;
using UnityEngine;

public class Office : Singleton<Office>, IDataContainer
{
    public struct job_t
    {
        public int id;
        public string name;
        public int salary;
        public int time;
        public int level;
        public bool isEventWork;
        public void Parse(SimpleJSON.JSONNode a_json)
        {
            this.id = a_json["id"].AsInt;
            // The server's profit and length become salary and time. Time is in minutes, since
            // StartWork multiplies it by 60. isEventWork is true only for the value 1.
            this.name = a_json["name"];
            this.salary = a_json["profit"].AsInt;
            this.time = a_json["length"].AsInt;
            this.level = a_json["level"].AsInt;
            this.isEventWork = (a_json["isEventWork"].AsInt == 1);
        }
    }
    
    private float mFinishWorkRealTime;
    private List<Office.job_t> mJobs;
    public Office()
    {
        this.mJobs = new List<Office.job_t>();
    }
    
    public int activeWorkId { get; private set; }

    public int timeToFinish
    {
        get
        {
            // Rounds the remaining seconds up and clamps them at 0, so an end at 100.2 with the
            // clock at 40 gives 61.
            return Mathf.Max(Mathf.CeilToInt(this.mFinishWorkRealTime - Time.realtimeSinceStartup), 0);
        }
    }

    public bool hasActiveWork
    {
        get
        {
            return this.activeWorkId != -1;
        }
    }

    public bool workIsReady
    {
        get
        {
            return this.hasActiveWork && this.timeToFinish <= 0;
        }
    }

    public void Init()
    {
        this.activeWorkId = -1;
        WorkNotification.Init(() => GetTimeForWorkEnd());
    }

    private float GetTimeForWorkEnd()
    {
        return timeToFinish;
    }
    
    public int GetActiveWorkFinishPrice()
    {
        // Needs an active work whose id is in the job list; otherwise GetActiveWorkIndex gives -1
        // and the list indexer throws.
        Office.job_t job = this.mJobs[this.GetActiveWorkIndex()];
        float minutesLeft = this.timeToFinish / 60f;
        float partLeft = minutesLeft / job.time;
        // The price is the remaining fraction of the job's minutes times salary raised to
        // 0.45454544, rounded, with a floor of 1. For salary 100, a 60-minute job and 30 minutes
        // left, this gives 0.5 * 8.11, rounded to 4.
        int price = Mathf.RoundToInt(partLeft * Mathf.Pow(job.salary, 0.45454544f));
        if (price < 1)
        {
            price = 1;
        }
        return price;
    }
    
    public void ParseJobs(SimpleJSON.JSONArray a_jobJson)
    {
        this.mJobs.Clear();
        for (int i = 0; i < a_jobJson.Count; i++)
        {
            Office.job_t item = new Office.job_t();
            item.Parse(a_jobJson[i]);
            this.mJobs.Add(item);
        }
    }
    
    public void ParseActiveWork(SimpleJSON.JSONNode a_json)
    {
        this.activeWorkId = a_json["id"].AsInt;
        // endIn counts as seconds from now. Without it the end is 0, so the active work is ready
        // at once.
        if (JsonUtils.HasKey(a_json, "endIn"))
        {
            this.mFinishWorkRealTime = a_json["endIn"].AsInt + Time.realtimeSinceStartup;
        }
        else
        {
            this.mFinishWorkRealTime = 0f;
        }
    }
    
    public void StartWork(Office.job_t a_job)
    {
        this.activeWorkId = a_job.id;
        this.mFinishWorkRealTime = a_job.time * 60 + Time.realtimeSinceStartup;
        ResourceSingletonBehaviour<winSystem.PermanentWindows>.instance.notificationHint.ShowMessage(this.NotificationMessageComposer(a_job.name));
    }

    public Office.job_t GetActiveWork()
    {
        return this.mJobs[this.GetActiveWorkIndex()];
    }
    
    public void FinishActiveWork()
    {
        this.ClearActiveWork();
    }
    
    public void ClearActiveWork()
    {
        this.activeWorkId = -1;
        this.mFinishWorkRealTime = 0f;
    }

    public List<Office.job_t> GetJobs()
    {
        return this.mJobs;
    }
    
    public int GetActiveWorkIndex()
    {
        // Linear search by id. Returns -1 when no work is active or when the active id is not
        // among the parsed jobs.
        for (int i = 0; i < this.mJobs.Count; i++)
        {
            if (this.mJobs[i].id == this.activeWorkId)
            {
                return i;
            }
        }
        return -1;
    }
    
    public void Reset()
    {
        this.mJobs.Clear();
        this.ClearActiveWork();
    }
    
    private string NotificationMessageComposer(string workName)
    {
        return Singleton<FCLocalization>.instance.GetStr("ET_START_WORK_HINT") + " " + workName;
    }
}
