/*
 * Moves a fish between graph nodes using asynchronous "Fish" path requests. Start places it at one
 * node from getAnyNode and requests a path to another. OnPathFound turns the returned nodes into
 * positions and starts Walk, or requests a fresh path if the search failed. After each walk,
 * doCorrespondingJob sets JUMPING for three seconds and then requests a new path from this
 * object's position, so the cycle repeats. changeAnimatorState writes the state value to the
 * active back/front animators, while Walk sends GridMap directions to walkAnimator.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// These numeric values are written straight into the animators' State parameter.
/// </summary>
public enum FISH_STATE
{
    WALKING = 0,
    JUMPING = 1,
    
};

public class FishController : MonoBehaviour {
   
    /// <summary>
    /// Movement in world units per second, scaled by deltaTime in Walk.
    /// </summary>
    public float CRAB_WALK_SPEED = 1;
    public Graphs graph;
    public Transform fishTransform;
    public Animator walkAnimator;
    public Animator[] backFrontAnimators;
    public int fishId;
    FISH_STATE state;
    int dir = 1;
    bool isWalking;

    // Use this for initialization
    void Start()
    {
        state = FISH_STATE.WALKING;
        Node startNode = graph.getAnyNode();
        fishTransform.position = startNode.transform.position;
        // The result arrives later through OnPathFound, and the fish does not move until then.
        PathRequestManagerMap.RequestPath("Fish", fishTransform.position, graph.getAnyNode().transform.position, OnPathFound);
    }

    void OnPathFound(ANodeMap startNode, ANodeMap targetNode, List<ANodeMap> path, bool success)
    {
        PathFound(startNode, targetNode, null,  path,  success);
    }

    void PathFound(ANodeMap startNode, ANodeMap targetNode, ANodeMap shelf, List<ANodeMap> path, bool success)
    {
        if (success)
        {
            // A successful path is walked only while the state is WALKING. doCorrespondingJob sets
            // WALKING before it sends its request.
            if (state == FISH_STATE.WALKING)
                StartCoroutine(Walk(Nodes(path)));
        }
        else
        {
            // The retry picks a new start and target from getAnyNode without moving the fish, so
            // the next walk heads toward the first point from wherever the fish is.
            PathRequestManagerMap.RequestPath("Fish", (graph.getAnyNode()).transform.position, (graph.getAnyNode()).transform.position, OnPathFound);
        }
    }

    /// <summary>
    /// Copies each node's position, in path order.
    /// </summary>
    List<Vector3> Nodes(List<ANodeMap> node)
    {
        List<Vector3> position = new List<Vector3>();
        for (int i = 0; i < node.Count; i++)
        {
            ANodeMap item = node[i];
            position.Add(item.position);
        }
        return position;
    }

    void changeAnimatorState()
    {
        switch (state)
        {
            
            case FISH_STATE.WALKING:
                if(backFrontAnimators[0].gameObject.activeSelf)
                backFrontAnimators[0].SetInteger(SupermallConstants.State, (int)FISH_STATE.WALKING);
                if (backFrontAnimators[1].gameObject.activeSelf)
                    backFrontAnimators[1].SetInteger(SupermallConstants.State, (int)FISH_STATE.WALKING);
                break;
            case FISH_STATE.JUMPING:
                if (backFrontAnimators[0].gameObject.activeSelf)
                    backFrontAnimators[0].SetInteger(SupermallConstants.State, (int)FISH_STATE.JUMPING);
                if (backFrontAnimators[1].gameObject.activeSelf)
                    backFrontAnimators[1].SetInteger(SupermallConstants.State, (int)FISH_STATE.JUMPING);
                break;
        }
    }

    IEnumerator Walk(List<Vector3> path)
    {
        int i = 0;

        if (path.Count > 0)
        {
            while (true)
            {
                float speed = CRAB_WALK_SPEED * Time.deltaTime;                
                fishTransform.position = Vector3.MoveTowards(fishTransform.position, path[i], speed);

                Vector2 pos =fishTransform.position;
                Vector2 pathPos = path[i];

                // Distance is measured on x and y only. A point counts as reached within 1 unit,
                // so at 0.8 units away i moves to the next point and the fish cuts corners.
                float dis = Vector2.Distance(pos, pathPos);

                if (dis < 1)
                {
                    i++;
                }

                if (i < path.Count)
                {
                    // The direction toward the current target is recomputed every frame while
                    // points remain.
                    dir = GridMap.Instance.GetDirection(fishTransform.position, path[i]);
                    changeAnimatorState();
                    walkAnimator.SetInteger(SupermallConstants.Walk, dir);
                }
                if (i == path.Count)
                {
                    break;
                }
                yield return null;
            }
        }
        isWalking = false;
        changeAnimatorState();
        // Starts doCorrespondingJob, which ends by requesting the next path.
        StartCoroutine(doCorrespondingJob());
    }
    IEnumerator doCorrespondingJob()
    {
        switch (state)
        {
            case FISH_STATE.WALKING:
            case FISH_STATE.JUMPING:
                state = FISH_STATE.JUMPING;
                // Three seconds of JUMPING. For example, starting at Time.time 7 it lasts until
                // 10.
                float timeRequire = Time.time + 3;
                changeAnimatorState();
                while (true)
                {
                    if (Time.time >= timeRequire)
                    {
                        break;
                    }
                    yield return null;
                }
                state = FISH_STATE.JUMPING;
                changeAnimatorState();
                // State returns to WALKING before the request, so PathFound accepts the result.
                // The animators keep the JUMPING value until Walk next calls changeAnimatorState.
                state = FISH_STATE.WALKING;
                PathRequestManagerMap.RequestPath("Fish", transform.position, (graph.getAnyNode()).transform.position, OnPathFound);
                
                break;
                
          }
        yield return null;

    }

    /// <summary>
    /// Uses the same rounding and x-before-y ordering as the crab. For example, iso x 4 going to 2
    /// returns 2.
    /// </summary>
    public int GetDirectionInQueue(Vector2 currentPos, Vector2 nextPos)
    {
        Vector2 curr = IsoTools.IsoWorld.Instance.ScreenToIso50(currentPos);
        curr.x = Mathf.RoundToInt(curr.x);
        curr.y = Mathf.RoundToInt(curr.y);
        Vector2 next = IsoTools.IsoWorld.Instance.ScreenToIso50(nextPos);
        next.x = Mathf.RoundToInt(next.x);
        next.y = Mathf.RoundToInt(next.y);

        int x = Mathf.RoundToInt(curr.x);
        if (x > next.x)
            return 2;
        else if (curr.x < next.x)
            return 0;

        else if (curr.y > next.y)
            return 1;
        else if (curr.y < next.y)
            return 3;
        return -1;
    }
}
