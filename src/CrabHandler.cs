/*
 * Moves a crab back and forth over a node graph. Start places it at the graph's enter node and
 * walks the shortest path to the node that getNodeOtherNode returns. When a walk ends,
 * doCorrespondingJob holds the crab still for three seconds or until it is clicked, then walks it
 * back. Walk and doCorrespondingJob keep starting each other, so the crab never stops cycling. A
 * click sets pressed, which makes both the movement and the back/front animators four times faster
 * until the next waypoint. state and pressed are shared by both coroutines and by
 * changeAnimatorState, which turns state into the animators' State integer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// PLAYING is handled like STANDING: both set the animators' State to 0.
/// </summary>
public enum CRAB_STATE
{
    WALKING = 0,
    STANDING = 1,
    PLAYING = 2
};

public class CrabHandler : MonoBehaviour {

    public float CRAB_WALK_SPEED = 1;
    public Graphs graph;
    public Transform crabTransform;
    public Animator walkAnimator;
    public Animator[] backFrontAnimators;

    CRAB_STATE state;

    /// <summary>
    /// Direction code from GetDirectionInQueue (0 to 3). Before it reaches walkAnimator, -1 is
    /// replaced by 2.
    /// </summary>
    int dir = 1;
  
    Node currentNode;
    /// <summary>
    /// Set by a click. Walk clears it on each waypoint, so a boost lasts for one leg only.
    /// </summary>
    bool pressed;
    bool isWalking;

    void changeAnimatorState()
    {
        switch (state)
        {
            case CRAB_STATE.STANDING:
                backFrontAnimators[0].SetInteger(SupermallConstants.State, 0);
                backFrontAnimators[1].SetInteger(SupermallConstants.State, 0);
                break;
            case CRAB_STATE.WALKING:
                // Only active animators get State 1, but the speed below is set on both animators
                // whether they are active or not.
                if(backFrontAnimators[0].gameObject.activeSelf)
                backFrontAnimators[0].SetInteger(SupermallConstants.State, 1);
                if (backFrontAnimators[1].gameObject.activeSelf)
                backFrontAnimators[1].SetInteger(SupermallConstants.State, 1);
                if (pressed)
                {
                    backFrontAnimators[0].speed = 4;
                    backFrontAnimators[1].speed = 4;
                }
                else
                {
                    backFrontAnimators[0].speed = 1;
                    backFrontAnimators[1].speed = 1;
                }
                break;
            case CRAB_STATE.PLAYING:
                backFrontAnimators[0].SetInteger(SupermallConstants.State, 0);
                backFrontAnimators[1].SetInteger(SupermallConstants.State, 0);
                break;
        }
    }

    // Use this for initialization
    void Start()
    {
        currentNode = graph.getNodeWithID(graph.enterNode);
        crabTransform.transform.position = currentNode.transform.position;
        state = CRAB_STATE.WALKING;
        Path path=graph.getShortestPath(currentNode, graph.getNodeOtherNode(currentNode.Id));
        // Removes the first entry of the path before the path is walked.
        path.nodes.RemoveAt(0);
        StartCoroutine(Walk(path.Nodes));
    }

    IEnumerator Walk(List<Node> path)
    {
        // Walking begins at the current node's index in the path, or at 0 if the node is not in
        // the list.
        int i = path.IndexOf(graph.getNodeWithID(currentNode.Id));
        if (i < 0)
            i = 0;
        
            if (path.Count > 0)
            {
                dir= GetDirectionInQueue(crabTransform.position,path[i].transform.position);
                // -1 means both positions round to the same iso cell, so it is mapped to 2 to give
                // the animator a valid direction.
                if (dir == -1)
                    dir = 2;
                walkAnimator.SetInteger(SupermallConstants.Walk, dir);
                changeAnimatorState();
                while (true)
                {
                isWalking = true;
                changeAnimatorState();
                // This is the distance per frame. For example, speed 1 at a deltaTime of 0.02
                // moves 0.02 units, or 0.08 while pressed.
                float speed = CRAB_WALK_SPEED * Time.deltaTime;
                if (pressed)
                {
                    speed *= 4;
                }
                Vector2 dest = new Vector2(path[i].transform.position.x, path[i].transform.position.y);
                dir = GetDirectionInQueue(crabTransform.position, path[i].transform.position);
                crabTransform.position = Vector2.MoveTowards(crabTransform.position, dest, speed);
                Vector2 playerPostion = crabTransform.position;                
                // MoveTowards returns dest itself once it is within one step, so this check
                // detects arrival.
                if (playerPostion == dest)
                {
                    i++;
                    if(i<path.Count)
                    { 
                    dir = GetDirectionInQueue(crabTransform.position, path[i].transform.position);
                    if (dir == -1)
                    dir = 2;
                    walkAnimator.SetInteger(SupermallConstants.Walk, dir);
                    changeAnimatorState();
                     }
                    pressed = false;
                }
                    // i reaches Count only after the last waypoint is reached, which ends the
                    // walk.
                    if (i == path.Count)
                    {
                        break;
                    }                   
                yield return null;
            }
            // The last node of this path becomes the start of the next trip.
            currentNode = path[path.Count - 1];
        }
        isWalking = false;
        changeAnimatorState();
        // Hands over to doCorrespondingJob, which later starts a new Walk.
        StartCoroutine(doCorrespondingJob());
    }
    IEnumerator doCorrespondingJob()
    {
        // Both branches do the same thing: stand, wait, then path back from currentNode. A click
        // during the wait ends it early, and because pressed is not cleared, the first leg of the
        // next walk is also fast.
        switch (state)
        {
            case CRAB_STATE.WALKING:
            case CRAB_STATE.PLAYING:
                // Deadline three seconds from now. For example, at Time.time 10.5 the crab waits
                // until 13.5.
                float timeRequire = Time.time + 3;
                state = CRAB_STATE.STANDING;
                changeAnimatorState();
                while(true)
                {
                    if (Time.time >= timeRequire|| pressed)
                    {
                        break;
                    }
                    yield return null;
                }
            state = CRAB_STATE.WALKING;
            Path path = graph.getShortestPath(currentNode, graph.getNodeOtherNode(currentNode.Id));
            path.nodes.RemoveAt(0);
            StartCoroutine(Walk(path.Nodes));
            break;
            case CRAB_STATE.STANDING:
                state = CRAB_STATE.STANDING;
                changeAnimatorState();
                timeRequire = Time.time + 3;
                while (true)
                {
                    if (Time.time >= timeRequire || pressed)
                    {
                        break;
                    }
                    yield return null;
                }
                state = CRAB_STATE.WALKING;
                path = graph.getShortestPath(currentNode, graph.getNodeOtherNode(currentNode.Id));
                path.nodes.RemoveAt(0);
                StartCoroutine(Walk(path.Nodes));
                break;
        }

    }

    /// <summary>
    /// Rounds both screen positions to iso cells with ScreenToIso50 and compares x first, then y. A
    /// lower x returns 2, a higher x 0, a lower y 1, a higher y 3, and the same cell -1. For
    /// example, cells (3,5) to (3,7) give 3.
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

    /// <summary>
    /// Unity calls this when the mouse is released over the same collider it was pressed on.
    /// </summary>
    public void OnMouseUpAsButton()
    {
        pressed = true;
    }
}
