/*
 * Runs a two-floor lift that carries CustomerController and HeroController riders along Grid node
 * paths. RequestToGoInLift queues a rider on its floor's list and calls TryGetNext. When the lift
 * is available, TryGetNext either boards one ready rider from the lift's own floor via GoInLift,
 * or sends the empty lift to the other floor via CallLift. Each trip coroutine then sets state to
 * the floor opposite LastState, reopens the lift and calls TryGetNext again, so queued riders are
 * served as a chain of trips. The static calls go through Instance, which Start assigns.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LiftSystem : MonoBehaviour {

    /// <summary>
    /// BOTTOM and TOP mean the lift is idle at the ground or first floor; BUSY is set for the whole
    /// of a trip.
    /// </summary>
    public enum STATE { BOTTOM, TOP, BUSY };
    /// <summary>
    /// Assigned only by the first LiftSystem whose Start runs; every static request is routed to
    /// it.
    /// </summary>
    public static LiftSystem Instance;

    public STATE state;
    /// <summary>
    /// Set to false when a trip starts and back to true when a trip coroutine finishes; TryGetNext
    /// starts nothing while it is false.
    /// </summary>
    [SerializeField]
    bool IsLiftAvalaible = true;

    /// <summary>
    /// Each entry is a CustomerController or a HeroController stored as object; index 0 is the next
    /// rider considered for boarding.
    /// </summary>
    public List<object> WaitingForLift_GroundFloor;
    public List<object> WaitingForLift_FirstFloor;
    /// <summary>
    /// Holds the floor the lift was at when TryGetNext last ran; the trip coroutines read it on
    /// arrival to choose the new floor and the door to open.
    /// </summary>
    STATE LastState;

    public Transform InsideLift;

    /// <summary>
    /// Polled by Update. Each set flag starts one GoInLift with the current inside list and is then
    /// cleared.
    /// </summary>
    public bool goUp, goDown;
    /// <summary>
    /// Holds the riders of the current trip; each capacity method replaces it with a new list.
    /// </summary>
    private List<object> inside;
    public Animator upDoorAnimator, downDoorAnimator, upStatusAnimator, downStatusAnimator;
    // Use this for initialization
    void Start () {
        // Only the first instance builds the waiting lists, and the enqueue methods always write
        // into Instance's lists.
        if (Instance == null)
        {
            Instance = this;
            WaitingForLift_GroundFloor = new List<object>();
            WaitingForLift_FirstFloor = new List<object>();
        }

        // The door and status animators are driven only in the scene named by
        // GLASS_GAMEPLAY_SCENE_NAME, here and throughout this class.
        if (Util.getCurrentSceneName().Equals(SupermallConstants.GLASS_GAMEPLAY_SCENE_NAME))
        {
            upStatusAnimator.SetInteger(SupermallConstants.State, (int)LIFT_SYSTEM_STATUS_STATE.WAITING_GF);
            downStatusAnimator.SetInteger(SupermallConstants.State, (int)LIFT_SYSTEM_STATUS_STATE.WAITING_GF);
        }
    }
	
	// Update is called once per frame
	void Update () {
        if (goUp)
        {
            goUp = false;
            // Because inside is a List<object>, this call resolves to the list overload of
            // GoInLift rather than the single-object one.
            StartCoroutine(GoInLift(inside, Grid.LiftNodeGroundToFirst()));
        }
        if (goDown)
        {
            goDown = false;
            StartCoroutine(GoInLift(inside, Grid.LiftNodeFirstToGround()));
        }
	}

    /// <summary>
    /// Customers are appended to the back of the queue. A floor value other than these two queues
    /// nothing, but TryGetNext still runs.
    /// </summary>
    public static void RequestToGoInLift(CustomerController customer, ANode.Floor floor)
    {
        if (floor == ANode.Floor.GROUND_FLOOR)
        {
            Instance.EnqueueForGroundFloor(customer);
        }
        else if (floor == ANode.Floor.FIRST_FLOOR)
        {
            Instance.EnqueueForFirstFloor(customer);
        }
        Instance.TryGetNext();
        
    }

    /// <summary>
    /// Passing index 0 inserts the hero at the front of the queue, ahead of every waiting customer.
    /// </summary>
    public static void RequestToGoInLift(HeroController hero , ANode.Floor floor)
    {
        if (floor == ANode.Floor.GROUND_FLOOR)
        {
            Instance.EnqueueForGroundFloor(hero, 0);
        }
        else if (floor == ANode.Floor.FIRST_FLOOR)
        {
            Instance.EnqueueForFirstFloor(hero,0);
        }
        Instance.TryGetNext();
    }


    /// <summary>
    /// An index of -1 appends. Any other value inserts at position 0, not at that index; for
    /// example, index 3 still puts obj first.
    /// </summary>
    void EnqueueForGroundFloor<T>(T obj, int index = -1)
    {
        if (index == -1)
            Instance.WaitingForLift_GroundFloor.Add(obj);
        else
            Instance.WaitingForLift_GroundFloor.Insert(0, obj);
    }

    void EnqueueForFirstFloor<T>(T obj,int index = -1)
    {
        if (index == -1)
            Instance.WaitingForLift_FirstFloor.Add(obj);
        else
            Instance.WaitingForLift_FirstFloor.Insert(0, obj);
    }


    /// <summary>
    /// Removes and returns the front entry only if it is a hero, or a customer whose
    /// currentWaitingNodeIndex is below 1. Otherwise it returns null and leaves the queue
    /// unchanged. It reads index 0 without a count check, so callers make sure the list is not
    /// empty. The exact GetType comparison means subclasses of either controller never match.
    /// </summary>
    object DequeueForGroundFloor()
    {
        object firstInQueue = WaitingForLift_GroundFloor[0];
        if (firstInQueue.GetType() == typeof(CustomerController))
        {
            CustomerController customer = (CustomerController)firstInQueue;
            if (customer.currentWaitingNodeIndex < 1)
            {
                WaitingForLift_GroundFloor.RemoveAt(0);
                return firstInQueue;
            }
        }else
        if (firstInQueue.GetType() == typeof(HeroController))
        {
            WaitingForLift_GroundFloor.RemoveAt(0);
            return firstInQueue;
        }

        return null;
    }
    /// <summary>
    /// Mirrors DequeueForGroundFloor on the first-floor queue, under the same front-entry rules.
    /// </summary>
    object DequeueForFirstFloor()
    {

        object firstInQueue = WaitingForLift_FirstFloor[0];
        if (firstInQueue.GetType() == typeof(CustomerController))
        {
            CustomerController customer = (CustomerController)firstInQueue;
            if (customer.currentWaitingNodeIndex < 1)
            {
                WaitingForLift_FirstFloor.RemoveAt(0);
                return firstInQueue;
            }            
        }else
        if (firstInQueue.GetType() == typeof(HeroController))
        {
            WaitingForLift_FirstFloor.RemoveAt(0);
            return firstInQueue;
        }

        return null;
    }

    /// <summary>
    /// Considers the options in this order: board from the lift's own floor if it has waiters;
    /// otherwise, if the other floor has waiters, move the empty lift there.
    /// </summary>
    public void TryGetNext()
    {
        if (WaitingForLift_GroundFloor.Count <= 0 && WaitingForLift_FirstFloor.Count <= 0)
            return;
        if (IsLiftAvalaible)
        {
            // Recorded before any branch, even when no trip starts. The trip coroutines later read
            // it to decide which floor they arrived at.
            LastState = state;
            if (state == STATE.BOTTOM && WaitingForLift_GroundFloor.Count > 0)
            {
                InsideLiftCapacityGorund();
                // inside stays empty when the front rider is a customer not yet at waiting index
                // 0. The lift then stays idle until a later TryGetNext call.
                if (inside.Count > 0)
                {
                    IsLiftAvalaible = false;
                    state = STATE.BUSY;
                    if (Util.getCurrentSceneName().Equals(SupermallConstants.GLASS_GAMEPLAY_SCENE_NAME))
                    {
                        downDoorAnimator.SetTrigger(SupermallConstants.Open);
                        upStatusAnimator.SetInteger(SupermallConstants.State, (int)LIFT_SYSTEM_STATUS_STATE.MOVENING_UP);
                        downStatusAnimator.SetInteger(SupermallConstants.State, (int)LIFT_SYSTEM_STATUS_STATE.MOVENING_UP);
                    }
                    // GoInLift ends by flipping state to TOP, reopening the lift and calling
                    // TryGetNext again.
                    StartCoroutine(GoInLift(inside, Grid.LiftNodeGroundToFirst()));
                }
                else
                    Debug.Log("Not going in lift ground floor");
            }
            else
             if (state == STATE.TOP && WaitingForLift_FirstFloor.Count > 0)
            {
                InsideiftCapacityFirst();
                if (inside.Count > 0)
                {
                    IsLiftAvalaible = false;
                    state = STATE.BUSY;
                    if (Util.getCurrentSceneName().Equals(SupermallConstants.GLASS_GAMEPLAY_SCENE_NAME))
                    {
                        upDoorAnimator.SetTrigger(SupermallConstants.Open);
                        upStatusAnimator.SetInteger(SupermallConstants.State, (int)LIFT_SYSTEM_STATUS_STATE.MOVENING_DOWN);
                        downStatusAnimator.SetInteger(SupermallConstants.State, (int)LIFT_SYSTEM_STATUS_STATE.MOVENING_DOWN);
                    }
                    StartCoroutine(GoInLift(inside, Grid.LiftNodeFirstToGround()));
                }
                      
                else
                    Debug.Log("Not going in lift first floor");
            }
            else
            if (WaitingForLift_GroundFloor.Count > 0 || WaitingForLift_FirstFloor.Count > 0)
            { 
                if (state == STATE.BOTTOM)
                {
                    // When the other floor's front rider is a customer, the lift is called only
                    // once that customer's currentWaitingNodeIndex is 0. A hero at the front calls
                    // it at once, through the else branch.
                    if (WaitingForLift_FirstFloor.Count > 0 && WaitingForLift_FirstFloor[0].GetType() == typeof(CustomerController))
                    {

                        CustomerController customer = (CustomerController)WaitingForLift_FirstFloor[0];
                        if (customer.currentWaitingNodeIndex == 0)
                        {


                            IsLiftAvalaible = false;
                            state = STATE.BUSY;
                            if (Util.getCurrentSceneName().Equals(SupermallConstants.GLASS_GAMEPLAY_SCENE_NAME))
                            {
                                upStatusAnimator.SetInteger(SupermallConstants.State, (int)LIFT_SYSTEM_STATUS_STATE.MOVENING_UP);
                                downStatusAnimator.SetInteger(SupermallConstants.State, (int)LIFT_SYSTEM_STATUS_STATE.MOVENING_UP);
                            }
                            // CallLift moves the lift with no riders. Since LastState is BOTTOM,
                            // it ends by setting state to TOP, where the first-floor queue can
                            // board.
                            StartCoroutine(CallLift(Grid.LiftNodeGroundToFirst()));
                        }
                            
                    }
                    else
                    {
                        if (WaitingForLift_FirstFloor.Count > 0)
                        {
                            IsLiftAvalaible = false;
                            state = STATE.BUSY;
                            if (Util.getCurrentSceneName().Equals(SupermallConstants.GLASS_GAMEPLAY_SCENE_NAME))
                            {
                                upStatusAnimator.SetInteger(SupermallConstants.State, (int)LIFT_SYSTEM_STATUS_STATE.MOVENING_UP);
                                downStatusAnimator.SetInteger(SupermallConstants.State, (int)LIFT_SYSTEM_STATUS_STATE.MOVENING_UP);
                            }
                            StartCoroutine(CallLift(Grid.LiftNodeGroundToFirst()));
                        }

                    }
                }
                else
                if (state == STATE.TOP)
                {
                    // Mirror of the ground-level case: while the lift is at the top, a
                    // ground-floor customer at the front must reach waiting index 0 before the
                    // lift comes down.
                    if (WaitingForLift_GroundFloor.Count > 0 && WaitingForLift_GroundFloor[0].GetType() == typeof(CustomerController))
                    {

                        CustomerController customer = (CustomerController)WaitingForLift_GroundFloor[0];
                        if (customer.currentWaitingNodeIndex == 0)
                        {


                            IsLiftAvalaible = false;
                            state = STATE.BUSY;
                            if (Util.getCurrentSceneName().Equals(SupermallConstants.GLASS_GAMEPLAY_SCENE_NAME))
                            {
                                upStatusAnimator.SetInteger(SupermallConstants.State, (int)LIFT_SYSTEM_STATUS_STATE.MOVENING_DOWN);
                                downStatusAnimator.SetInteger(SupermallConstants.State, (int)LIFT_SYSTEM_STATUS_STATE.MOVENING_DOWN);
                            }
                            StartCoroutine(CallLift(Grid.LiftNodeFirstToGround()));
                        }


                    }
                    else
                    {
                        if (WaitingForLift_GroundFloor.Count > 0)
                        {
                            IsLiftAvalaible = false;
                            state = STATE.BUSY;
                            if (Util.getCurrentSceneName().Equals(SupermallConstants.GLASS_GAMEPLAY_SCENE_NAME))
                            {
                                upStatusAnimator.SetInteger(SupermallConstants.State, (int)LIFT_SYSTEM_STATUS_STATE.MOVENING_DOWN);
                                downStatusAnimator.SetInteger(SupermallConstants.State, (int)LIFT_SYSTEM_STATUS_STATE.MOVENING_DOWN);
                            }
                            StartCoroutine(CallLift(Grid.LiftNodeFirstToGround()));
                        }
                    }
                }
 
            }
        }
    }

    /// <summary>
    /// The i &lt; 1 bound caps boarding at one rider per trip; with 3 waiting, total is 3 but only
    /// one dequeue is tried. A boarded customer frees and drops its queue node and is placed at the
    /// lift's position.
    /// </summary>
    void InsideLiftCapacityGorund()
    {
        inside = new List<object>();
        int total = WaitingForLift_GroundFloor.Count;


        for (int i = 0;i < 1 && i < total;i++)
        {
            object obj = DequeueForGroundFloor();
            if(obj != null)
            {
                inside.Add(obj);
                if(obj.GetType() == typeof(CustomerController))
                {
                    CustomerController customer = (CustomerController)obj;
                    customer.currentQueueNode.available = true;
                    customer.currentQueueNode.name = "hiiiii_" + customer.customerId;
                    customer.currentQueueNode = null;
                    customer.transform.position = this.transform.position;
                }
            }
        }
    }

    /// <summary>
    /// Same one-rider boarding as the ground version, except that the customer keeps its position
    /// and its queue node is not renamed.
    /// </summary>
    void InsideiftCapacityFirst()
    {
        inside = new List<object>();
        int total = WaitingForLift_FirstFloor.Count;


        for (int i = 0; i < 1 && i < total; i++)
        {
            object obj = DequeueForFirstFloor();
            if (obj != null)
            {
                inside.Add(obj);
                if (obj.GetType() == typeof(CustomerController))
                {
                    CustomerController customer = (CustomerController)obj;
                    customer.currentQueueNode.available = true;
                    customer.currentQueueNode = null;
                }
            }
        }
    }

    /// <summary>
    /// Applies the same empty-lift call rules as TryGetNext's last branch, without animator updates
    /// or a LastState update. While the lift is BUSY, it waits one frame and starts a fresh copy of
    /// itself, so it polls until the lift settles at a floor.
    /// </summary>
    IEnumerator WaitingForLift()
    {
        if (state == STATE.BOTTOM)
        {
            if (WaitingForLift_FirstFloor.Count > 0 && WaitingForLift_FirstFloor[0].GetType() == typeof(CustomerController))
            {
                CustomerController customer = (CustomerController)WaitingForLift_FirstFloor[0];
                if (customer.currentWaitingNodeIndex == 0)
                {
                    IsLiftAvalaible = false;
                    state = STATE.BUSY;
                    StartCoroutine(CallLift(Grid.LiftNodeGroundToFirst()));
                }
            }
            else
            {
                if (WaitingForLift_FirstFloor.Count > 0)
                {
                    IsLiftAvalaible = false;
                    state = STATE.BUSY;
                    StartCoroutine(CallLift(Grid.LiftNodeGroundToFirst()));
                }
            }
        }
        else
        if (state == STATE.TOP)
        {
            if (WaitingForLift_GroundFloor.Count > 0 && WaitingForLift_GroundFloor[0].GetType() == typeof(CustomerController))
            {
                CustomerController customer = (CustomerController)WaitingForLift_GroundFloor[0];
                if (customer.currentWaitingNodeIndex == 0)
                {
                    IsLiftAvalaible = false;
                    state = STATE.BUSY;
                    StartCoroutine(CallLift(Grid.LiftNodeFirstToGround()));
                }
            }
            else
            {
                if (WaitingForLift_GroundFloor.Count > 0)
                {
                    IsLiftAvalaible = false;
                    state = STATE.BUSY;
                    StartCoroutine(CallLift(Grid.LiftNodeFirstToGround()));
                }
            }
        }
        else
        {
            yield return null;
            StartCoroutine(WaitingForLift());
        }
    }


    
    /// <summary>
    /// Moves the empty lift through each path node at 2.5 units per second. The node index advances
    /// once the lift reaches the current node exactly; at 60 fps that is about 0.042 units per
    /// frame, so a node 1 unit away takes about 24 frames.
    /// </summary>
    IEnumerator CallLift(List<ANode> path)
    {
        int i = 0;
        while (true)
        {
            try
            {
                transform.position = Vector3.MoveTowards(transform.position, path[i].position, 2.5f * Time.deltaTime);
                // Exact equality works because MoveTowards returns the target itself once it lies
                // within one step.
                if (transform.position == path[i].position)
                {
                    i++;
                }
                if(i == path.Count)
                {
                    break;
                }
            }
            catch (System.Exception ex)
            {
                // An exception is only logged; the loop yields and tries again on the next frame.
                Debug.Log(ex.Message);
            }
            yield return null;
        }

        //Waiting For Passangers
        if(LastState == STATE.BOTTOM)
        {
            // The arrival floor is the opposite of the floor recorded in LastState when the trip
            // began.
            state = STATE.TOP;
            if (Util.getCurrentSceneName().Equals(SupermallConstants.GLASS_GAMEPLAY_SCENE_NAME))
            {
                upStatusAnimator.SetInteger(SupermallConstants.State, (int)LIFT_SYSTEM_STATUS_STATE.WAITING_FF);
                downStatusAnimator.SetInteger(SupermallConstants.State, (int)LIFT_SYSTEM_STATUS_STATE.WAITING_FF);
            }
        }
        else
        if(LastState == STATE.TOP)
        {
            state = STATE.BOTTOM;
            if (Util.getCurrentSceneName().Equals(SupermallConstants.GLASS_GAMEPLAY_SCENE_NAME))
            {
                upStatusAnimator.SetInteger(SupermallConstants.State, (int)LIFT_SYSTEM_STATUS_STATE.WAITING_GF);
                downStatusAnimator.SetInteger(SupermallConstants.State, (int)LIFT_SYSTEM_STATUS_STATE.WAITING_GF);
            }
        }

        
        // Availability must be restored before TryGetNext, which otherwise starts nothing; this
        // call chains the next trip.
        IsLiftAvalaible = true;
        TryGetNext();
       
       
    }


    /// <summary>
    /// Single-rider variant. The rider and the lift each step 2.5 units per second toward the same
    /// node, and the index advances when the rider, not the lift, reaches it.
    /// </summary>
    IEnumerator GoInLift(object controller, List<ANode> path)
    {
        if(controller.GetType() == typeof(HeroController))
        {
            HeroController hero = (HeroController)controller;
            
            int i = 0;
            while (true)
            {
                try
                {
                    hero.transform.position = Vector3.MoveTowards(hero.transform.position, path[i].position, 2.5f * Time.deltaTime);
                    this.transform.position = Vector3.MoveTowards(this.transform.position, path[i].position, 2.5f * Time.deltaTime);
                    if (hero.transform.position == path[i].position)
                    {
                        i++;
                    }
                    if (i == path.Count)
                    {
                        break;
                    }
                }
                catch (System.Exception ex)
                {
                    Debug.Log(ex.Message);
                }
                yield return null;
            }
            // After the loop i equals path.Count, so path[i - 1] is the final node; the hero is
            // pinned there.
            hero.transform.position = path[i - 1].position;
            Debug.Log(hero.State);
            

        }
        else
        if (controller.GetType() == typeof(CustomerController))
        {
            CustomerController customer = (CustomerController)controller;
            
            int i = 0;
            while (true)
            {
                try
                {
                    this.transform.position = Vector3.MoveTowards(this.transform.position, path[i].position, 2.5f * Time.deltaTime);
                    customer.transform.position = Vector3.MoveTowards(customer.transform.position, path[i].position, 2.5f * Time.deltaTime);
                    if (customer.transform.position == path[i].position)
                    {
                        i++;
                    }
                    if (i == path.Count)
                    {
                        break;
                    }
                }
                catch (System.Exception ex)
                {
                    Debug.Log(ex.Message);
                }
                yield return null;
            }
            
            // Restarts the customer's own update coroutine so it carries on from the arrival
            // floor.
            StartCoroutine(customer.CustomUpdate());
            Debug.Log(customer.state);
        }

        //Waiting For Passangers
        if (LastState == STATE.BOTTOM)
        {
            state = STATE.TOP;
            if (Util.getCurrentSceneName().Equals(SupermallConstants.GLASS_GAMEPLAY_SCENE_NAME))
            {
                upStatusAnimator.SetInteger(SupermallConstants.State, (int)LIFT_SYSTEM_STATUS_STATE.WAITING_FF);
                downStatusAnimator.SetInteger(SupermallConstants.State, (int)LIFT_SYSTEM_STATUS_STATE.WAITING_FF);
            }
        }
        else
        if (LastState == STATE.TOP)
        {
            state = STATE.BOTTOM;
            if (Util.getCurrentSceneName().Equals(SupermallConstants.GLASS_GAMEPLAY_SCENE_NAME))
            {
                upStatusAnimator.SetInteger(SupermallConstants.State, (int)LIFT_SYSTEM_STATUS_STATE.WAITING_GF);
                downStatusAnimator.SetInteger(SupermallConstants.State, (int)LIFT_SYSTEM_STATUS_STATE.WAITING_GF);
            }
        }
        IsLiftAvalaible = true;
        TryGetNext();
    }


    IEnumerator GoInLift(List<object> controller, List<ANode> path)
    {
        // chara[j] lines up with controller[j] because the dequeue methods only ever return heroes
        // or customers, and each adds one transform here.
        List<Transform> chara = new List<Transform>();
        for(int j = 0; j < controller.Count; j++)
        {
            if (controller[j].GetType() == typeof(HeroController))
            {
                HeroController hero = (HeroController)controller[j];
                hero.isInLift = true;
                chara.Add(hero.transform);
            }
            else
            if (controller[j].GetType() == typeof(CustomerController))
            {
                CustomerController customer = (CustomerController)controller[j];
                chara.Add(customer.transform);
            }
        }
        int i = 0;
        while (true)
        {
            try
            {
                for (int j=0;j<controller.Count;j++)
                {
                    // Every rider steps toward the current node each frame, and behindLift(true)
                    // is reapplied to each of them every frame.
                    chara[j].position = Vector3.MoveTowards(chara[j].transform.position, path[i].position, 2.5f * Time.deltaTime);
                    if ((controller[j].GetType() == typeof(HeroController)))
                    {
                        HeroController hero = (HeroController)controller[j];
                        hero.behindLift(true);
                    }
                    else
                    if (controller[j].GetType() == typeof(CustomerController))
                    {
                        CustomerController customer = (CustomerController)controller[j];
                        customer.behindLift(true);
                    }
                }
                this.transform.position = Vector3.MoveTowards(this.transform.position, path[i].position, 2.5f * Time.deltaTime);
                // The node index advances when the last rider reaches the node. With the one-rider
                // cap, that is the only rider.
                if (chara[chara.Count - 1].transform.position == path[i].position)
                {
                    i++;
                }
                if (i == path.Count)
                {
                    break;
                }
            }
            catch (System.Exception ex)
            {
                Debug.Log(ex.Message);
            }
            yield return null;
        }

        // The door on the arrival floor opens: a trip that began at the BOTTOM opens the upper
        // door.
        if (Util.getCurrentSceneName().Equals(SupermallConstants.GLASS_GAMEPLAY_SCENE_NAME))
        {
            if (LastState == STATE.BOTTOM)
            {
                upDoorAnimator.SetTrigger(SupermallConstants.Open);
            }
            else if (LastState == STATE.TOP)
            {
                downDoorAnimator.SetTrigger(SupermallConstants.Open);
            }
        }
        

        // Releases riders in order. A hero is set back to STANDING with donotRemoveNode set. Each
        // customer restarts CustomUpdate and then waits 0.3 s before the next rider is released.
        for (int j = 0; j < controller.Count; j++)
        {
            if ((controller[j].GetType() == typeof(HeroController)))
            {
                HeroController hero = (HeroController)controller[j];
                hero.behindLift(false);
                hero.donotRemoveNode = true;
                hero.State = HeroController.STATE.STANDING;
                hero.isInLift = false;
                Debug.Log(hero.State);
            }
            else
            if (controller[j].GetType() == typeof(CustomerController))
            {
                CustomerController customer = (CustomerController)controller[j];
                customer.behindLift(false);
                StartCoroutine(customer.CustomUpdate());
                // This wait sits before the state flip below, so the lift stays BUSY and
                // unavailable for an extra 0.3 s per customer.
                yield return new WaitForSeconds(0.3f);
                Debug.Log(customer.state);
            }
        }

        //Waiting For Passangers
        if (LastState == STATE.BOTTOM)
        {
            // As in the other coroutines, the lift arrives at the floor opposite LastState.
            state = STATE.TOP;
            if (Util.getCurrentSceneName().Equals(SupermallConstants.GLASS_GAMEPLAY_SCENE_NAME))
            {
                upStatusAnimator.SetInteger(SupermallConstants.State, (int)LIFT_SYSTEM_STATUS_STATE.WAITING_FF);
                downStatusAnimator.SetInteger(SupermallConstants.State, (int)LIFT_SYSTEM_STATUS_STATE.WAITING_FF);
            }
        }
        else
        if (LastState == STATE.TOP)
        {
            state = STATE.BOTTOM;
            if (Util.getCurrentSceneName().Equals(SupermallConstants.GLASS_GAMEPLAY_SCENE_NAME))
            {
                upStatusAnimator.SetInteger(SupermallConstants.State, (int)LIFT_SYSTEM_STATUS_STATE.WAITING_GF);
                downStatusAnimator.SetInteger(SupermallConstants.State, (int)LIFT_SYSTEM_STATUS_STATE.WAITING_GF);
            }
        }
        // Reopening before TryGetNext lets the next queued rider or empty-lift call start right
        // away.
        IsLiftAvalaible = true;
        TryGetNext();
    }

}
