/*
 * Drives one customer sprite on the map. CustomStart restores it from a saved MapCustomerDetails
 * record, places it, and resumes its saved state by starting either a Walk coroutine along a graph
 * path or a doCorrespondingJob coroutine. Walk and doCorrespondingJob chain into each other: when
 * a walk ends, the job for the current state runs, and that job may wait three seconds and start
 * another walk, leave the customer standing at the buy node, or remove and destroy the object.
 * Taps, assignOrder and exit come in from outside and change the state, and Update copies the node
 * and position back into the record each frame. CustomStart has to run first, since Update and the
 * tap handler read mapCustomerDetails.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using System;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using IsoTools;
using Assets.SimpleLocalization;

public class MapCustomer : MonoBehaviour
{
    /// <summary>
    /// Saved record for this customer; each state change is written into it, and Update refreshes
    /// its node id and position once a graph is set.
    /// </summary>
    MapCustomerDetails mapCustomerDetails;
    public Image productIcon;
    public Text productCount;
    public Text messegeText;

    /// <summary>
    /// Pointer that Update toggles for the first customer only.
    /// </summary>
    public GameObject arrowObj;
    /// <summary>
    /// Last facing written to walkSide; handAnimation reuses it to restore the facing after the
    /// gesture.
    /// </summary>
    int dir;
    public Animator walkSide;
    public Animator[] customerAnimators;

    Graphs graph;
    Node currentNode;
    /// <summary>
    /// Handles to running coroutines so assignOrder, exit and taps can stop them: corutine holds
    /// the current walk, jobcorutine the state job and handRoutine the hand gesture.
    /// </summary>
    Coroutine jobcorutine, corutine,handRoutine;
    /// <summary>
    /// Gates enableProductUi so the order bubble is not shown before CustomStart has placed the
    /// customer.
    /// </summary>
    bool startCalled=false;
    /// <summary>
    /// Units per second; Walk multiplies it by Time.deltaTime.
    /// </summary>
    public float CUSTOMER_WALK_SPEED;
    /// <summary>
    /// isWalking is set while Walk's loop runs; isWaiting pauses Walk's movement while the hand
    /// gesture plays and also hides the first-customer arrow.
    /// </summary>
    bool isWalking, isWaiting;

    public MapCustomerDetails MapCustomerDetails { get => mapCustomerDetails;}

    /// <summary>
    /// Shows the order bubble only when the customer is on screen, has an unserved order, is not
    /// the first customer, has been started and loading is complete. It fills in the product icon
    /// and quantity text (quantity 3 gives "x3"), hides that count, sets walk side 1 and starts the
    /// hand gesture.
    /// </summary>
    public void enableProductUi()
    {
        if (Util.isOnScreen(transform.position)&&mapCustomerDetails.Order!=null && !mapCustomerDetails.IsFirstCustomer && !mapCustomerDetails.Served
            && startCalled && LoadingGame.loadingComplete)
        {
            productIcon.transform.parent.gameObject.SetActive(true);
            ProductInfo product = Inventory.GetProduct(mapCustomerDetails.Order.ProductID);
            productIcon.sprite = 
            LoadAllAssets.GetProductIconO(product.OrganincProductIconName);
            productCount.text = Util.AppendString("x", (mapCustomerDetails.Order.Qty.ToString()));
            productCount.gameObject.SetActive(false);
            walkSide.SetInteger(SupermallConstants.Walk,1);
            changeAnimatorStates(MapCommonTypes.HAPPY_CUSTOMER);
            // Started by method name; the handle is kept so that a later tap or exit can stop it.
            handRoutine= StartCoroutine("handAnimation");
        }
    }
    
    /// <summary>
    /// With handleAnimation false the call does nothing; with true it hides the bubble and sets
    /// both animators to no animation.
    /// </summary>
    public void disableProductUI(bool handleAnimation=true)
    {
        if (handleAnimation)
        {
            productIcon.transform.parent.gameObject.SetActive(false);
            changeAnimatorStates(MapCommonTypes.NO_ANIMATION);
        }
    }

    /// <summary>
    /// Restores the customer from detail: it looks up the path graph and current node, may snap the
    /// customer to the buy node, then starts the behaviour that matches the saved state.
    /// handleStart marks a restore, which also records the first-customer popup as shown.
    /// </summary>
    public void CustomStart(MapCustomerDetails detail,bool handleStart=false)
    {
        changeAnimatorStates(MapCommonTypes.HAPPY_CUSTOMER);
        mapCustomerDetails = detail;
        if(handleStart&&mapCustomerDetails.IsFirstCustomer)
        {
            MapDemandGenerationUnit.firstCustomerPopupShown = true;
        }
        graph = PathManager.Instance.GetPathForPathID(mapCustomerDetails.Path_ID);
        currentNode = graph.getNodeWithID(mapCustomerDetails.CurrentNodeId);
        // Customers that have an order and are not leaving are snapped to the buy node in the
        // waiting state: always in the friends scene, and in the map scene only while the loading
        // screen is active, loading is incomplete or FtueManager.isLoadingForTheFirstTime is
        // false.
        if (handleStart && detail.Order != null && detail.CustomerState != MAP_CUSTOMER_STATE.EXIT_FROM_MAP)
        {
            if (Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME))
            {
                if (CameraController.Instance.loadingGame.activeSelf || !LoadingGame.loadingComplete || !FtueManager.isLoadingForTheFirstTime)
                {
                    mapCustomerDetails.CurrentNodeId = graph.buyNode;
                    mapCustomerDetails.CustomerState = MAP_CUSTOMER_STATE.WAITING_FOR_ORDER;
                    mapCustomerDetails.CurrentPosition = graph.getNodeWithID(graph.buyNode).transform.position;
                    walkSide.SetInteger(SupermallConstants.Walk, 1);
                    changeWalkAnim();
                }
            }
            else if (Util.getCurrentSceneName().Equals(SupermallConstants.FRIENDS_SCENE_NAME))
            {
                mapCustomerDetails.CurrentNodeId = graph.buyNode;
                mapCustomerDetails.CustomerState = MAP_CUSTOMER_STATE.WAITING_FOR_ORDER;
                mapCustomerDetails.CurrentPosition = graph.getNodeWithID(graph.buyNode).transform.position;
                walkSide.SetInteger(SupermallConstants.Walk, 1);
                changeWalkAnim();
            }

        }
        
        // The chain below continues from whatever state remains, so a snapped customer falls into
        // the WAITING_FOR_ORDER branch and stands still.
        if (detail.CustomerState == MAP_CUSTOMER_STATE.THINKING)
        {
            transform.position = mapCustomerDetails.CurrentPosition;
            changeAnimatorStates(MapCommonTypes.HAPPY_CUSTOMER);
            jobcorutine = StartCoroutine(doCorrespondingJob());
        }
        else if (detail.CustomerState == MAP_CUSTOMER_STATE.GO_FOR_ORDER)
        {
            transform.position = mapCustomerDetails.CurrentPosition;
            changeAnimatorStates(CustomerState.WALKING);
            Path path = graph.getShortestPath(currentNode, graph.getNodeWithID(graph.buyNode));
            // While map demand help is active, the first node is dropped from paths of two or more
            // nodes, so the walk starts one node further along; a single-node path is left as it
            // is.
            if (MapDemandGenerationUnit.isMapDemandHelpActive&&path.nodes.Count>1)
            {
                path.nodes.RemoveAt(0);
            }
            corutine = StartCoroutine(Walk(path.Nodes));
        }
        else if (detail.CustomerState == MAP_CUSTOMER_STATE.GO_FOR_THINKING)
        {
            transform.position = mapCustomerDetails.CurrentPosition;
            changeAnimatorStates(CustomerState.WALKING);
            Path path = graph.getShortestPath(currentNode, graph.getNodeWithID(graph.thinkingNode));
            corutine = StartCoroutine(Walk(path.Nodes));
        }
        else if (detail.CustomerState == MAP_CUSTOMER_STATE.WAITING_FOR_ORDER)
        {
            transform.position = mapCustomerDetails.CurrentPosition;
            walkSide.SetInteger(SupermallConstants.Walk, 1);
            changeWalkAnim();
        }
        else
        {
            transform.position = mapCustomerDetails.CurrentPosition;
            changeAnimatorStates(CustomerState.WALKING);
            corutine = StartCoroutine(Walk(graph.getShortestPath(currentNode, graph.getNodeWithID(graph.getExitNode(mapCustomerDetails.IsReversePath))).Nodes));
        }
        // Set last, so enableProductUi stays blocked until the customer has been placed.
        startCalled = true;
    }

    /// <summary>
    /// Lets other code run the same handling as a tap on the collider.
    /// </summary>
    public void customMouseUp()
    {
        OnMouseUpAsButton();
    }

    /// <summary>
    /// True when the pointer hits at least one event-system raycast target, meaning some UI element
    /// is under it; a UnityException is logged and counted as no hit.
    /// </summary>
    bool IsPointerOverUIObject()
    {
        try
        {
            PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
            eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            List<RaycastResult> results = new List<RaycastResult>();
            EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
            return results.Count >= 1;
        }
        catch (UnityException e)
        {
            Debug.Log("Exception " + e.Message);
        }
        return false;
    }

    /// <summary>
    /// Ignores the tap while UI is open, the pointer is over UI, the camera is scrolling or moving,
    /// the map is not in normal mode, in the friends scene, once the customer is served, or for the
    /// first customer before its popup has been shown.
    /// </summary>
    void OnMouseUpAsButton()
    {
        if (UIManager.isUIActive || IsPointerOverUIObject() || CameraController.Scrolling ||
            CameraController.isMoving || CameraController.moveCamera || MapEngine.Instance.MapMode != MapEngine.MAP_MODE.NORMAL)
        {
            return;
        }
        if (Util.getCurrentSceneName().Equals(SupermallConstants.FRIENDS_SCENE_NAME))
        {
            return;
        }
        if (mapCustomerDetails.Served)
        {
            return;
        }
        if (mapCustomerDetails.IsFirstCustomer && !MapDemandGenerationUnit.firstCustomerPopupShown)
        {
            return;
        }
        

        // At the buy node a tap opens the order popup with type, quantity and product. Elsewhere
        // it restarts the hand gesture, stopping the old one first so that two gesture coroutines
        // do not overlap.
        if (mapCustomerDetails.CustomerState == MAP_CUSTOMER_STATE.WAITING_FOR_ORDER)
        {
            CustomerPopup.Instance.setData(mapCustomerDetails.Customer_Type, mapCustomerDetails.Order.Qty, mapCustomerDetails.Order.ProductID,this);
        }
        else
        {
            walkSide.SetInteger(SupermallConstants.Walk, 1);
            changeAnimatorStates(CustomerState.HAPPYCUSTOMER);
            if (handRoutine != null)
            {
                StopCoroutine(handRoutine);
                isWaiting = false;
            }
            handRoutine = StartCoroutine("handAnimation");
        }

    }

    /// <summary>
    /// Maps the saved state to a body animation: the standing states (waiting and thinking) use the
    /// happy pose, and all others use walking. The facing is left unchanged.
    /// </summary>
    public void changeWalkAnim()
    {
        switch (mapCustomerDetails.CustomerState)
        {
            
            case MAP_CUSTOMER_STATE.EXIT_FROM_MAP:
            case MAP_CUSTOMER_STATE.GO_FOR_ORDER:
                changeAnimatorStates(CustomerState.WALKING);
                break;
            case MAP_CUSTOMER_STATE.WAITING_FOR_ORDER:
            case MAP_CUSTOMER_STATE.THINKING:
                changeAnimatorStates(CustomerState.HAPPYCUSTOMER);
                break;

            default:
                changeAnimatorStates(CustomerState.WALKING);
                break;

        }
    }
    /// <summary>
    /// Returns the transform positions of pathObjects in the same order; an empty list gives an
    /// empty result.
    /// </summary>
    public List<Vector3> GetPath(List<IsoObject> pathObjects)
    {
        List<Vector3> pathPositions = new List<Vector3>();
        for (int i = 0; i < pathObjects.Count; i++)
        {
            IsoObject pathObject = pathObjects[i];
            pathPositions.Add(pathObject.transform.position);
        }
        return pathPositions;
    }
    /// <summary>
    /// Converts both screen positions to iso coordinates, rounds them to whole cells and compares
    /// them, checking x before y, so a diagonal step reports only its x direction. Example: cells
    /// (3,2) and (2,5) give RIGHT because 3 &gt; 2. The same cell gives -1.
    /// </summary>
    public int GetDirectionInQueue(Vector2 currentPos, Vector2 nextPos)
    {
        Vector2 currentNode = (Vector2)(IsoWorld.Instance.ScreenToIso50(currentPos));
        currentNode.x = Mathf.RoundToInt(currentNode.x);
        currentNode.y = Mathf.RoundToInt(currentNode.y);

        Vector2 nextNode = (Vector2)(IsoWorld.Instance.ScreenToIso50(nextPos));
        nextNode.x = Mathf.RoundToInt(nextNode.x);
        nextNode.y = Mathf.RoundToInt(nextNode.y);

        if (Mathf.RoundToInt(currentNode.x) > nextNode.x)
            return SupermallConstants.RIGHT;
        else if (currentNode.x < nextNode.x)
            return SupermallConstants.LEFT;
        else if (currentNode.y > nextNode.y)
            return SupermallConstants.TOP;
        else if (currentNode.y < nextNode.y)
            return SupermallConstants.DOWN;
        return -1;
    }
    /// <summary>
    /// Moves the customer node by node along path, starting at the index of the saved current node,
    /// or 0 when that node is not on the path, so a restored walk resumes partway along. After the
    /// last node it switches to the happy pose and starts doCorrespondingJob; an empty path goes
    /// straight to that job.
    /// </summary>
    IEnumerator Walk(List<Node> path)
    {


        int i = path.IndexOf(graph.getNodeWithID(mapCustomerDetails.CurrentNodeId));
        if (i < 0)
        {
            i = 0;
        }
        if (path.Count > 0)
        {
            // -1 means the first node is in the same cell, so a fixed left facing is used instead.
            dir = GetDirectionInQueue(transform.position, path[i].transform.position);
            if (dir == -1)
            {
                dir = MapCommonTypes.LEFT_DIR;
            }
            walkSide.SetInteger(SupermallConstants.Walk, dir);
            changeWalkAnim();

            while (true)
            {

                isWalking = true;
                // While isWaiting is set by the hand gesture, the loop keeps yielding without
                // moving, which pauses the walk in place.
                if (!isWaiting)
                {
                    // Example: speed 2 at 0.02 s per frame moves at most 0.04 units this frame.
                    // MoveTowards does not overshoot, so the exact equality check below is
                    // eventually met.
                    float speed = CUSTOMER_WALK_SPEED * Time.deltaTime;

                    Vector2 nextPos = new Vector2(path[i].transform.position.x, path[i].transform.position.y);
                    dir = GetDirectionInQueue(transform.position, path[i].transform.position);

                    transform.position =
                            Vector2.MoveTowards(transform.position, nextPos, speed);
                    Vector2 currPos = (Vector2)transform.position;
                    // The node being walked to is saved as current, so a save taken mid-step
                    // resumes toward it.
                    mapCustomerDetails.CurrentNodeId = path[i].id;

                    if (currPos == nextPos)
                    {
                        i++;
                        if (i < path.Count)
                        {
                            dir = GetDirectionInQueue(transform.position, path[i].transform.position);
                            changeWalkAnim();
                            if (dir == -1)
                            {
                                dir = MapCommonTypes.LEFT_DIR;
                            }

                            walkSide.SetInteger(SupermallConstants.Walk, dir);
                            changeAnimatorStates(CustomerState.WALKING);
                        }
                    }

                    // This is the only break, so the coroutine runs until the final node is
                    // reached or it is stopped from outside.
                    if (i == path.Count)
                    {
                        break;
                    }
                }
                yield return null;
            }

        }
        isWalking = false;
        changeAnimatorStates(CustomerState.HAPPYCUSTOMER);
        jobcorutine = StartCoroutine(doCorrespondingJob());
    }
    /// <summary>
    /// Gives the customer an order and stops any walk and pending job. During loading it places the
    /// customer directly at the buy node in the waiting state. Otherwise it sets THINKING and
    /// starts the job, which walks to the buy node after three seconds.
    /// </summary>
    public void assignOrder(Order order)
    {
        mapCustomerDetails.Order = order;
        if (corutine != null)
        {
            StopCoroutine(corutine);
        }
        if (jobcorutine != null)
        {
            StopCoroutine(jobcorutine);
        }

        bool shouldPlaceAtBuyNode = false;
        if (CameraController.Instance.loadingGame.activeSelf || !LoadingGame.loadingComplete)
        {
            shouldPlaceAtBuyNode = true;
        }


        if (shouldPlaceAtBuyNode)
        {
            mapCustomerDetails.CurrentNodeId = graph.buyNode;
            mapCustomerDetails.CustomerState = MAP_CUSTOMER_STATE.WAITING_FOR_ORDER;
            mapCustomerDetails.CurrentPosition = graph.getNodeWithID(graph.buyNode).transform.position;
            transform.position = mapCustomerDetails.CurrentPosition;
        }
        else
        {
            mapCustomerDetails.CustomerState = MAP_CUSTOMER_STATE.THINKING;
            changeWalkAnim();
            jobcorutine = StartCoroutine(doCorrespondingJob());
            
        }
    }
    /// <summary>
    /// Starts the leaving sequence. It stops the hand gesture, clears the first-customer flag and
    /// sets EXIT_FROM_MAP. In the map scene with playHappyAnim it also queues a save, counts the
    /// fulfilled demand, plays the happy animation and walks off three seconds later; otherwise the
    /// customer walks off at once.
    /// </summary>
    public void exit(bool playHappyAnim=true)
    {
        if(handRoutine!=null)
        {
            StopCoroutine(handRoutine);
        }
        // Read before it is cleared, so the first-customer branch below runs only on that
        // customer's exit.
        bool isFirstCustomerFlag = mapCustomerDetails.IsFirstCustomer;
        isWaiting = false;
        mapCustomerDetails.IsFirstCustomer = false;
        if (isFirstCustomerFlag)
        {
            Singleton<CustomAnalytics>.Instance.FTUE_Step_Analytics(FtueManager.INT_SOCIAL_POPUP5, SupermallConstants.FIRST_MAP_CUSTOMER_SERVED);
            StartCoroutine(CameraController.Instance.zoomOutCam());
            // The social button hints appear only below 5 XP, with isMikeHelpActive off and at
            // least one to-do task available; the first customer also lights the count and
            // animates the button.
            if (XP.CurrentXP<5 && !MapDemandGenerationUnit.isMikeHelpActive && ToDoHandler.getInstance().IsAnyTaskAvailable()) {
                MapEngine.Instance.socialButtonHandObject.SetActive(true);
                MapEngine.Instance.socialCountBg.SetActive(true);
                MapEngine.Instance.socialButtonObject.GetComponent<Animator>()
                .SetInteger(SupermallConstants.State, 1);
            }
        }
        else
        {
            if (XP.CurrentXP < 5 && !MapDemandGenerationUnit.isMikeHelpActive && ToDoHandler.getInstance().IsAnyTaskAvailable()) {
                MapEngine.Instance.socialButtonHandObject.SetActive(true);
            }
        }
            
        mapCustomerDetails.CustomerState = MAP_CUSTOMER_STATE.EXIT_FROM_MAP;
        if ((playHappyAnim) && (Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME)))
        {
            Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.SAVE_STORAGE_DATA);
            Game.GameData.OuterDemandFullfilledCount++;
            dir = MapCommonTypes.RIGHT_DIR;
            walkSide.SetInteger(SupermallConstants.Walk, dir);
            disableProductUI();
            changeAnimatorStates(CustomerState.HAPPYANIM);
            if (mapCustomerDetails.Served)
            {
                MapEngine.Instance.showEffect(transform.position, MapCommonTypes.CUSTOMER_SERVEED, 1f);
            }
            
            // Invoke delays actualExit by three seconds so the happy animation plays before the
            // walk.
            Invoke("actualExit", 3);
        }
        else
        {
            actualExit();
        }
    }

    /// <summary>
    /// Faces right, sets animator state 1 and walks from the current node to the exit chosen by
    /// IsReversePath. When that walk ends, doCorrespondingJob sees EXIT_FROM_MAP and destroys the
    /// customer.
    /// </summary>
    void actualExit()
    {
        dir = MapCommonTypes.RIGHT_DIR;
        walkSide.SetInteger(SupermallConstants.Walk, dir);
        changeAnimatorStates(1);
        corutine = StartCoroutine(Walk(graph.getShortestPath(graph.getNodeWithID(mapCustomerDetails.CurrentNodeId), graph.getNodeWithID(graph.getExitNode(mapCustomerDetails.IsReversePath))).Nodes));
    }
    /// <summary>
    /// Runs after each walk or restore and chooses the next step from the saved state. A thinking
    /// customer waits three seconds, then walks to the buy node if it has an order or to the exit
    /// if not. One arriving for an order waits at the buy node with the hand gesture. An exiting
    /// one is removed from its scene's lists and destroyed.
    /// </summary>
    IEnumerator doCorrespondingJob()
    {
        switch (mapCustomerDetails.CustomerState)
        {
            
            case MAP_CUSTOMER_STATE.THINKING:
            case MAP_CUSTOMER_STATE.GO_FOR_THINKING:
                if (mapCustomerDetails.Order == null)
                {
                    mapCustomerDetails.CustomerState = MAP_CUSTOMER_STATE.THINKING;
                    changeWalkAnim();
                    // The pause follows Time.time: started at 10.0 s, the loop resumes on the
                    // first frame at or after 13.0 s.
                    float timeRequire = Time.time + 3;
                    while (true)
                    {
                        if (Time.time >= timeRequire)
                        {
                            break;
                        }
                        yield return null;
                    }
                    mapCustomerDetails.CustomerState = MAP_CUSTOMER_STATE.EXIT_FROM_MAP;
                    changeWalkAnim();
                    corutine = StartCoroutine(Walk(graph.getShortestPath(graph.getNodeWithID(mapCustomerDetails.CurrentNodeId), graph.getNodeWithID(graph.getExitNode(mapCustomerDetails.IsReversePath))).Nodes));
                }
                else
                {
                    mapCustomerDetails.CustomerState = MAP_CUSTOMER_STATE.THINKING;
                    changeWalkAnim();
                    float timeRequire = Time.time + 3;
                    while (true)
                    {
                        if (Time.time >= timeRequire)
                        {
                            break;
                        }
                        yield return null;
                    }
                    mapCustomerDetails.CustomerState = MAP_CUSTOMER_STATE.GO_FOR_ORDER;
                    changeWalkAnim();
                    corutine = StartCoroutine(Walk(graph.getShortestPath(graph.getNodeWithID(mapCustomerDetails.CurrentNodeId), graph.getNodeWithID(graph.buyNode)).Nodes));
                }
                break;

            // Arriving at the buy node without an order makes the customer think for three seconds
            // and then head for the exit.
            case MAP_CUSTOMER_STATE.GO_FOR_ORDER:
                if (mapCustomerDetails.Order == null)
                {
                    mapCustomerDetails.CustomerState = MAP_CUSTOMER_STATE.THINKING;
                    changeWalkAnim();
                    float timeRequire = Time.time + 3;
                    while (true)
                    {
                        if (Time.time >= timeRequire)
                        {
                            break;
                        }
                        yield return null;
                    }
                    mapCustomerDetails.CustomerState = MAP_CUSTOMER_STATE.EXIT_FROM_MAP;
                    changeWalkAnim();
                    corutine = StartCoroutine(Walk(graph.getShortestPath(graph.getNodeWithID(mapCustomerDetails.CurrentNodeId), graph.getNodeWithID(graph.getExitNode(mapCustomerDetails.IsReversePath))).Nodes));
                }
                else
                {
                    mapCustomerDetails.CustomerState = MAP_CUSTOMER_STATE.WAITING_FOR_ORDER;
                    walkSide.SetInteger(SupermallConstants.Walk, 1);
                    changeWalkAnim();
                    handRoutine = StartCoroutine("handAnimation");
                }
                break;
            case MAP_CUSTOMER_STATE.WAITING_FOR_ORDER:
                // A waiting customer needs no further job; only the facing is recorded.
                dir = MapCommonTypes.RIGHT_DIR;
                break;
            case MAP_CUSTOMER_STATE.EXIT_FROM_MAP:
                // Map-scene customers are dropped from both the demand unit and the saved demand
                // details; friends-scene customers are dropped only from the friends map engine.
                // The object is destroyed after that.
                if (Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME))
                {
                    MapDemandGenerationUnit.Instance.removeCustomer(this);
                    DemandGenerationDetails.getInstance().removeCustomer(mapCustomerDetails);
                }
                else
                {
                    FriendsMapEngine.Instance.removeCustomer(this);
                }
                Destroy((transform).gameObject);
                break;
        }
    }
    /// <summary>
    /// Plays the hand gesture unless the order popup is open for this same customer. It pauses
    /// walking through isWaiting and shows the gesture for about three seconds, opening
    /// UI_PAGES_ID.SARA_POPUP for the first customer. It then restores a pose for the state:
    /// standing at the buy node, walking if unserved, and for a served customer walking or happy
    /// depending on isWalking.
    /// </summary>
    IEnumerator handAnimation()
    {
        // Customer ids are compared, so a popup open for a different customer does not block the
        // gesture.
        if (CustomerPopup.Instance.Customer == null || (CustomerPopup.Instance.Customer != null && CustomerPopup.Instance.Customer.mapCustomerDetails.CustomerId != mapCustomerDetails.CustomerId))
        {
            isWaiting = true;
            yield return new WaitForSeconds(0.1f);
            changeAnimatorStates(CustomerState.HANDANIMATION);
            yield return new WaitForSeconds(1f);
            if (mapCustomerDetails.IsFirstCustomer) {
                SaraPopupHandler.nameOfProduct = Inventory.getProductNameLocalised(mapCustomerDetails.Order.ProductID);
                UIManager.ShowPage(UI_PAGES_ID.SARA_POPUP);
            }

            yield return new WaitForSeconds(2f);
            changeAnimatorStates(CustomerState.HAPPYCUSTOMER);
            isWaiting = false;
            if (mapCustomerDetails.CustomerState == MAP_CUSTOMER_STATE.WAITING_FOR_ORDER)
            {
                walkSide.SetInteger(SupermallConstants.Walk, 1);
                changeAnimatorStates(CustomerState.HAPPYCUSTOMER);
            }
            else if (!mapCustomerDetails.Served)
            {
                walkSide.SetInteger(SupermallConstants.Walk, dir);
                changeWalkAnim();
            }
            else
            {
                if (isWalking)
                {
                    walkSide.SetInteger(SupermallConstants.Walk, dir);
                    changeWalkAnim();
                }
                else
                {
                    walkSide.SetInteger(SupermallConstants.Walk, dir);
                    changeAnimatorStates(CustomerState.HAPPYANIM);
                }
            }
        }

    }
    /// <summary>
    /// Writes the same state integer to the first two animators so they stay in step;
    /// customerAnimators needs at least two entries.
    /// </summary>
    public void changeAnimatorStates(int _state)
    {
        customerAnimators[0].SetInteger(SupermallConstants.State, _state);
        customerAnimators[1].SetInteger(SupermallConstants.State, _state);

    }
    private void OnDestroy()
    {
    }
    /// <summary>
    /// Each frame, once a graph is set, mirrors the current node and position into the record. For
    /// the first customer it shows the hint text and shows the arrow only while the customer waits
    /// at the buy node with no UI open and no gesture playing. For other customers waiting with an
    /// order, it replaces a walking animation left on either animator with the happy pose facing
    /// right.
    /// </summary>
    private void Update()
    {
        if (graph != null)
        {
            currentNode = graph.getNodeWithID(mapCustomerDetails.CurrentNodeId);
            mapCustomerDetails.CurrentPosition = transform.position;
        }
        if (mapCustomerDetails.IsFirstCustomer)
        {
            if (messegeText != null)
            {
                // Reassigned every frame, so the text and font follow whatever Localise.getFont
                // returns.
                messegeText.text = SupermallConstants.TapHeretoknowherOrder;
                messegeText.font = Localise.getFont();
            }
            if (UIManager.isUIActive || mapCustomerDetails.CustomerState != MAP_CUSTOMER_STATE.WAITING_FOR_ORDER || isWaiting)
            {
                if (arrowObj != null&&arrowObj.activeSelf)
                {
                    arrowObj.SetActive(false);
                }
            }
            else
            {
                if (arrowObj != null && !arrowObj.activeSelf)
                {
                    arrowObj.SetActive(true);
                }
            }
            

        }
        else if(MapCustomerDetails.Order!=null&&MapCustomerDetails.CustomerState==MAP_CUSTOMER_STATE.WAITING_FOR_ORDER)
        {
            int animStateMainBody = customerAnimators[SupermallConstants.MAIN_BODY].GetInteger(SupermallConstants.State);
            int animStateRightHand = customerAnimators[SupermallConstants.RIGHT_HAND].GetInteger(SupermallConstants.State);
            if (animStateMainBody == CustomerState.WALKING || animStateRightHand == CustomerState.WALKING)
            {
                dir = MapCommonTypes.RIGHT_DIR;
                walkSide.SetInteger(SupermallConstants.Walk, dir);
                changeAnimatorStates(CustomerState.HAPPYCUSTOMER);
            }
        }
    }
}
