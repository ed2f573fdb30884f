/*
 * Per-tree-set record holding its cutting Job, if any, and the static footprint size of 3 cells
 * used for collision updates.
 */
using System;
using SimpleJSON;
using UnityEngine;

[Serializable]
public class TreeSetData
{
    public static int REQUIRED_ROWS_COLS = 3;
    public Job job;

    public TreeSetData()
    {
    }

    public void setJob(JSONNode jc)
    {
        if (jc != null)
        {
            job = new Job();
            job.set_JSON_Object_Job(jc.ToString());
        }
    }
}
