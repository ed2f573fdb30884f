/*
 * Lazily loaded singleton store of tree-set state for the player's map. It holds a dictionary from
 * "x_y" id to TreeSetData for uncleared sets, plus a list of cleared ids. getInstacne reads the
 * binary file on first use and falls back to an empty store. saveData increments PlayerProfile's
 * DataGlobalVersion and writes the singleton back. The JSON methods convert both collections to
 * and from {"treesetData":[{job,key}],"cleared":[...]}, and setNull makes the next getInstacne
 * reload from the file.
 */
using System;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

[Serializable]

public class TreeSetDataController : ISerializationCallbackReceiver
{

    private static TreeSetDataController instance;

    private Dictionary<string, TreeSetData> listOfTreeSet = new Dictionary<string, TreeSetData>();
    private List<string> listOfTreeSetCleared = new List<string>();

    /// <summary>
    /// Joined to AdsManager.FilePath to form the binary save path.
    /// </summary>
    public static string CurrentfilePath = "treeSetData.txt";

    private TreeSetDataController()
    {
    }

    public static void setNull()
    {
        instance = null;
    }

    public Dictionary<string, TreeSetData> ListOfTreeSet
    {
        get
        {
            return listOfTreeSet;
        }
    }

    public List<string> ListOfTreeSetCleared
    {
        get
        {
            return listOfTreeSetCleared;
        }
    }

    /// <summary>
    /// True when any stored job has not completed at the current millisecond time.
    /// TreeSetController uses this to decide whether the cutting sound can stop.
    /// </summary>
    public bool IsAnyTreesetSCuttingRunning()
    {
        foreach (KeyValuePair<string, TreeSetData> treesetData in listOfTreeSet)
        {
            if (treesetData.Value.job != null && !treesetData.Value.job.isJobCompleted(Util.getCurrentMillis()))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns the key of the first running job found, or null. Dictionary enumeration order is
    /// unspecified, so with several running jobs any one may be returned.
    /// </summary>
    public String getTreesetCutting()
    {
        foreach (KeyValuePair<string, TreeSetData> treesetData in listOfTreeSet)
        {
            if (treesetData.Value.job != null && !treesetData.Value.job.isJobCompleted(Util.getCurrentMillis()))
            {
                return treesetData.Key;
            }
        }

        return null;
    }

    /// <summary>
    /// Saves the given object. The instance overload below always writes the static singleton,
    /// whichever object it is called on.
    /// </summary>
    public static void saveData(TreeSetDataController obj)
    {
        PlayerProfile.getInstance().DataGlobalVersion++;
        Util.WriteToBinaryFile<TreeSetDataController>(AdsManager.FilePath + CurrentfilePath, obj);
    }

    public void saveData()
    {
        PlayerProfile.getInstance().DataGlobalVersion++;
        Util.WriteToBinaryFile<TreeSetDataController>(AdsManager.FilePath + CurrentfilePath, TreeSetDataController.instance);
    }


    /// <summary>
    /// The file is read only when no instance exists. A missing or unreadable result (null) becomes
    /// a new empty store.
    /// </summary>
    public static TreeSetDataController getInstacne()
    {
        if (instance == null)
        {
            TreeSetDataController store = Util.ReadFromBinaryFile<TreeSetDataController>(AdsManager.FilePath + CurrentfilePath);            
            if (store == null)
            {
                instance = new TreeSetDataController();
            }
            else
            {
                instance = store;
            }
        }

        return instance;
    }

    public void OnAfterDeserialize()
    {
    }

    public void OnBeforeSerialize()
    {
    }

    public void reset()
    {
        listOfTreeSet.Clear();
        listOfTreeSetCleared.Clear();
    }

    /// <summary>
    /// Fills the static instance, not necessarily this object. Existing contents are cleared only
    /// when "treesetData" is an array. A repeated key makes Dictionary.Add throw.
    /// </summary>
    public void setTreeSetDataController_JSONObject(string the_JSON_string)
    {
        JSONNode N = JSONNode.Parse(the_JSON_string);
        JSONArray ja = N["treesetData"].AsArray;

        if(ja != null)
        {
            instance.listOfTreeSet.Clear();
            instance.ListOfTreeSetCleared.Clear();

        }

        for (int gps = 0; gps < ja.Count; gps++)
        {
            JSONNode obj = ja[gps];
            JSONNode job = obj["job"];
            string key = (string)obj["key"];

            if (key != null)
            {
                TreeSetData tree_Set_Data = new TreeSetData();
                tree_Set_Data.setJob(job);
                instance.listOfTreeSet.Add(key, tree_Set_Data);

            }
            else
            {
                // Entries without "key" are keyed by TreeSetData.ToString(). Without an override
                // that is the type name, so at most one such entry is kept.
                TreeSetData tree_Set_Data = new TreeSetData();
                tree_Set_Data.setJob(job);

                if (!instance.listOfTreeSet.ContainsKey(tree_Set_Data.ToString()))
                {
                    instance.listOfTreeSet.Add(tree_Set_Data.ToString(), tree_Set_Data);
                }
            }
        }

        // Cleared ids are appended after the clear above, in saved order.
        ja = N["cleared"].AsArray;
        for (int gps = 0; gps < ja.Count; gps++)
        {
            JSONNode obj = ja[gps];
            instance.ListOfTreeSetCleared.Add((string)obj);
        }
    }

    /// <summary>
    /// Entries with null data are skipped, and "job" is written only when a job exists.
    /// </summary>
    public JSONObject getTreeSetDataController_JSONObject()
    {
        JSONObject obj = new JSONObject();

        JSONArray ja = new JSONArray();
        foreach (KeyValuePair<string, TreeSetData> pair in listOfTreeSet)
        {
            JSONObject trench_json = new JSONObject();
            TreeSetData treeSet_data = pair.Value;

            if (treeSet_data != null)
            {
                Job job = treeSet_data.job;

                if (job != null)
                {
                    trench_json.Add("job", job.getJson());
                }

                trench_json.Add("key", pair.Key);
                ja.Add(trench_json);
            }
        }
        obj.Add("treesetData", ja);

        ja = new JSONArray();
        foreach (string st in listOfTreeSetCleared)
        {
            ja.Add(new JSONString(st));
        }

        obj.Add("cleared", ja);


        return obj;
    }
}
