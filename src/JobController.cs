using System.Collections.Generic;

/// <summary>
/// Keeps every running Job of the game and ticks them: a job whose time is up has its callback
/// asked, and leaves the list when the callback answers true; one that answers false is asked
/// again on the next tick.
/// </summary>
public class JobController
{
    static JobController instance;

    public List<Job> jobList = new List<Job>();

    public static JobController getInstance()
    {
        if (instance == null)
        {
            instance = new JobController();
        }
        return instance;
    }

    public void addJob(Job job)
    {
        if (job != null && !jobList.Contains(job))
        {
            jobList.Add(job);
        }
    }

    public void update()
    {
        long time = Util.getCurrentMillis();
        // Callbacks add and remove jobs while they run, so the round goes over a copy.
        Job[] jobs = jobList.ToArray();
        for (int i = 0; i < jobs.Length; i++)
        {
            Job job = jobs[i];
            if (!jobList.Contains(job))
            {
                continue;
            }
            if (job.isJobCompleted(time))
            {
                if (job.Callback == null || job.Callback.jobCompleted())
                {
                    jobList.Remove(job);
                }
            }
        }
    }
}
