/*
 * Pairs route identifiers with graphs in an inspector-filled list and exposes the most recently
 * awakened instance through a static accessor. Lookup and both assignment methods scan that list
 * in order; assignment returns the first identifier other than PATH_NONE that the relevant demand
 * tracker reports as unused, or PATH_NONE when every route is taken.
 */
using System.Collections.Generic;
using UnityEngine;
public class PathManager : MonoBehaviour
{
    static PathManager instance;
    [SerializeField]
    List<PATH_DATA> path;
    [System.Serializable]
    public struct PATH_DATA
    {
        public PATH_ID id;
        public Graphs graph;
    }

    public static PathManager Instance
    {
        get { return instance; }
    }
    // Use this for initialization
    private void Awake()
    {
        Application.targetFrameRate = 60;
        // Set in Awake, so Instance is null for any caller that runs before this component wakes.
        instance = this;
    }
    public Graphs GetPathForPathID(PATH_ID id)
    {
        for(int i = 0; i<path.Count; i++)
        {
            if(path[i].id == id)
            {
                return path[i].graph;
            }
        }
        // Returns null when no entry matches; with duplicate identifiers, the first entry wins.
        return null;
    }
    /// <summary>
    /// The type argument is ignored; the result depends only on list order and map occupancy.
    /// </summary>
    public PATH_ID getPathIndexForCustomer(CUSTOMER_TYPE type)
    {
        PATH_ID returnID = PATH_ID.PATH_NONE;
        for(int i =0 ; i < path.Count; i++)
        {
            if(path[i].id != PATH_ID.PATH_NONE)
            {
                if (!DemandGenerationDetails.getInstance().hasCustomerWithPathOnMap(path[i].id))
                {
                    returnID = path[i].id;
                    break;
                }
            }
        }
       
        return returnID;
    }

    public PATH_ID getPathIndexForCustomerDemand(CUSTOMER_TYPE type)
    {
        PATH_ID returnID = PATH_ID.PATH_NONE;
        for (int i = 0; i < path.Count; i++)
        {
            if (path[i].id != PATH_ID.PATH_NONE)
            {
                if (!MapDemandGenerationUnit.Instance.hasPathCustomerWithPath(path[i].id))
                {
                    returnID = path[i].id;
                    break;
                }
            }
        }
        return returnID;
    }
}
