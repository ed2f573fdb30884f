/*
 * Tracks a timed task in device milliseconds, from a start time and a required duration. Each
 * isJobCompleted call recomputes the remaining time, a stage index for staged progress and a
 * completion percentage. A zero duration marks the task finished at once through FinishThisTask.
 * getJson and set_JSON_Object_Job write and read the timing state as short-keyed JSON without the
 * callback or percentage, so a restored job needs its Callback set again.
 */
using System;
using SimpleJSON;
using UnityEngine;

[Serializable]
public class Job
{
    long initiatedTime;//actual time client has initiated(current device time)
    long timeRequredToCompleteJob;//millis
    long remainingTime;//millis
    /// <summary>
    /// Owner of the job; while it is null isJobCompleted reports done at once, which is the state
    /// of any job restored from JSON.
    /// </summary>
    JobCallbacks callback;
    int progressionPart;
    int progressionState;
    float percentage;
    bool showProgression;
    bool finishThisTask;

    public Job()
    {

    }
    /// <summary>
    /// Builds a job without staged progress; a zero duration goes through FinishThisTask so the job
    /// counts as done instead of never completing.
    /// </summary>
    public Job(long initiatedTime, long timeRequired, JobCallbacks callback)
    {
        this.initiatedTime = initiatedTime;
        this.timeRequredToCompleteJob = timeRequired;
        this.callback = callback;
        showProgression = false;
        if (timeRequredToCompleteJob == 0)
        {
            FinishThisTask();
        }
    }

    /// <summary>
    /// Staged variant: a progressionPart of 4 is kept as 3, so stages run 0 to 3 while the job runs
    /// and become 4 once it is complete.
    /// </summary>
    public Job(long initiatedTime, long timeRequired, int progressionPart, JobCallbacks callback)
    {
        this.initiatedTime = initiatedTime;
        this.timeRequredToCompleteJob = timeRequired;
        this.progressionPart = progressionPart - 1; // As it should start from zero.
        this.callback = callback;
        showProgression = true;
        if (timeRequredToCompleteJob == 0)
        {
            FinishThisTask();
        }
    }

    public JSONObject getJson()
    {
        JSONObject obj = new JSONObject();
        obj.Add("iniT", new JSONNumber((double)initiatedTime));
        obj.Add("T_req", new JSONNumber((double)timeRequredToCompleteJob));
        obj.Add("remT", new JSONNumber((double)remainingTime));
        obj.Add("progPart", new JSONNumber((double)progressionPart));
        obj.Add("progrSte", new JSONNumber((double)progressionState));
        obj.Add("showP", new JSONNumber((double)(showProgression ? 1:0)));
        obj.Add("fnTa", new JSONNumber((double)(finishThisTask ? 1:0)));

        return obj;
    }

    public long InitiatedTime
    {
        get { return initiatedTime; }
        set { initiatedTime = value; }
    }

    public long TimeRequredToCompleteJob
    {
        get { return timeRequredToCompleteJob; }
        set { timeRequredToCompleteJob = value; }
    }

    /// <summary>
    /// Unlike RemainingTime, this recomputes from Util's current millis and is not clamped, so it
    /// turns negative once the job is overdue.
    /// </summary>
    public long getActualRemainingTime()
    {
        return TimeRequredToCompleteJob - (Util.getCurrentMillis(true) - initiatedTime);
    }

    public long RemainingTime
    {
        get
        {
            if (remainingTime <= 0)
            {
                remainingTime = 0;
            }

            return remainingTime;
        }
    }

    public JobCallbacks Callback
    {
        get { return callback; }
        set { callback = value; }
    }

    public int ProgressionPart
    {
        get { return progressionPart; }
        set { progressionPart = value; }
    }

    public int ProgressionState
    {
        get { return this.progressionState; }
        set { this.progressionState = value; }
    }

    public float Percentage
    {
        get { return this.percentage; }
    }

    public bool ShowProgression
    {
        get
        {
            return this.showProgression;
        }

        set
        {
            this.showProgression = value;
        }
    }


    /// <summary>
    /// Evaluates the job at time (millis), refreshing remainingTime, the stage and the percentage
    /// as side effects, then reports whether elapsed time has reached the duration.
    /// </summary>
    public bool isJobCompleted(long time)
    {
        if (callback == null)
        {
            return true;
        }
        // A zero duration that did not come from FinishThisTask, for example one set through the
        // property, never completes.
        if (!finishThisTask && timeRequredToCompleteJob == 0)
        {
            return false;
        }

        remainingTime = timeRequredToCompleteJob - (time - initiatedTime);
        // Finished jobs move their start to time, so elapsed stays zero and the final test (0 >=
        // 0) passes.
        if (timeRequredToCompleteJob == 0)
        {
            remainingTime = 0;
            initiatedTime = time;
        }
        // While FtueManager reports help incomplete, wheat, and milk once FTUE_INDEX is above 13,
        // are held at full remaining time; moving time back to the start keeps elapsed at zero so
        // they do not complete.
        if (callback.GetType() == typeof(ProductionItem) && !Singleton<FtueManager>.Instance.isHelpComplete() && ((ProductionItem)callback).ItemID == PRODUCT_IDS.WHEAT)
        {
            remainingTime = timeRequredToCompleteJob;
            time = initiatedTime;
        }
        if (callback.GetType() == typeof(ProductionItem) && !Singleton<FtueManager>.Instance.isHelpComplete() && ((ProductionItem)callback).ItemID == PRODUCT_IDS.MILK && Singleton<FtueManager>.Instance.FTUE_INDEX > 13)
        {
            remainingTime = timeRequredToCompleteJob;
            time = initiatedTime;
        }
        // Example: progressionPart 3 and duration 9000 give 3000 per stage. Remaining 7000 fails
        // 7000 > 9000 and passes 7000 > 6000 at i = 2, so state is 3 - 2 = 1. Remaining 500
        // reaches i = 0 and gives state 3. If nothing remains, no i matches and the old state
        // stays.
        if (this.showProgression) {
            long progressionTime = timeRequredToCompleteJob / progressionPart;
            long i;

            for (i = progressionPart; i >= 0; i--) {
                if (remainingTime > i * progressionTime) {
                    progressionState = (int)(progressionPart - i);
                    break;
                }
            }
        }

        // Integer arithmetic happens before the float store: remaining 7000 of 9000 gives 700000 /
        // 9000 = 77, so the percentage is 23.
        if (timeRequredToCompleteJob > 0)
            this.percentage = 100 - ((remainingTime * 100) / timeRequredToCompleteJob);

        if ((time - initiatedTime) >= timeRequredToCompleteJob)
        {
            if (this.showProgression) {
                progressionState = progressionPart + 1;
            }
            return true;
        }
        else
        {
            return false;
        }
    }

    //This method used to calculate next job time after completing current job
    public bool isNextJObCompleted(long prevTime, long currentTime)
    {
        // Checks a follow-on run that starts prevTime after this job's start: with start 1000,
        // prevTime 5000 and duration 3000, it completes once currentTime reaches 9000.
        if ((currentTime - (initiatedTime + prevTime)) >= timeRequredToCompleteJob)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool FinishThisTaskBool
    {
        get
        {
            return finishThisTask;
        }

        set
        {
            finishThisTask = value;
        }
    }

    public void FinishThisTask()
    {
        finishThisTask = true;
        timeRequredToCompleteJob = 0;
    }

    /// <summary>
    /// Returns a new Job parsed from the JSON text and leaves this instance unchanged. Null or
    /// empty text gives null. The callback and percentage stay unset.
    /// </summary>
    public Job set_JSON_Object_Job(string jsonStr) {
        if (jsonStr != null && jsonStr.Length > 0)
        {
            Job jb = new Job();
            JSONNode node = JSON.Parse(jsonStr);
            long ini = node["iniT"].AsLong;
            long Treq = node["T_req"].AsLong;
            long rem = node["remT"].AsLong;
            int progPt = node["progPart"].AsInt;
            int progState = node["progrSte"].AsInt;
            bool isShowP = node["showP"].AsInt == 1 ? true : false;
            bool isFinishT = node["fnTa"].AsInt == 1;

            jb.initiatedTime = ini;
            jb.timeRequredToCompleteJob = Treq;
            jb.remainingTime = rem;
            jb.progressionPart = progPt;
            jb.progressionState = progState;
            jb.showProgression = isShowP;
            jb.finishThisTask = isFinishT;
            return jb;
        }
        else {
            return null;
        }
    }
}
