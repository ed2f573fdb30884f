/*
 * Keeps a vehicle moving between map nodes and stores its progress so it can resume later.
 * MapTransportDetails is the persisted record (state, path, node, position, reward, start time)
 * and has a JSON round trip. MapTransport drives one GameObject from that record. CustomStart
 * restores the vehicle from the record and the elapsed time, and Walk moves it along a node list
 * from Graphs.getShortestPath. When a walk ends, doCorrespondingJob advances the state:
 * EXIT_FROM_MAP leads to COME_BACK, and COME_BACK leads to WAITING_FOR_ORDER at the buy node.
 * Update copies position and direction back into the record every frame and sets the sound volume
 * from the camera distance.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A read-only pair holding the XP and coins granted when the player collects from a waiting
/// vehicle.
/// </summary>
[System.Serializable]
public class RewardForTransoport
{
    private int xpToReward;
    private int coinsTOreward;

    public RewardForTransoport(int xp, int coins)
    {
        xpToReward = xp;
        coinsTOreward = coins;
    }

    public int XP
    {
        get
        {
            return xpToReward;
        }
    }

    public int COINS
    {
        get
        {
            return coinsTOreward;
        }
    }

}
/// <summary>
/// The serializable progress record for one vehicle. Path_ID selects the Graphs from PathManager,
/// and CurrentNodeId names a node in that graph.
/// </summary>
[System.Serializable]
public class MapTransportDetails
{
    [SerializeField]
    private RewardForTransoport reward;
    private TRANSPOPRT_STATE customerState;
    private long currentTaskStartedTime;
    [SerializeField]
    private Postion currentPosition = new Postion();
    /// <summary>
    /// The last walk direction code, as produced by GetDirectionInQueue and copied in from
    /// MapTransport.Update.
    /// </summary>
    private int dir;
    private bool isReversePath;
    private TRANSPOPRT_TYPE type;
    private PATH_ID id;
    private int currentNodeID;
    public MapTransportDetails()
    {

    }

    public MapTransportDetails(TRANSPOPRT_STATE state, PATH_ID pathID, int currentLocationIndex, TRANSPOPRT_TYPE type, bool isReversePath)
    {
        this.customerState = state;
        this.id = pathID;
        this.currentNodeID = currentLocationIndex;
        this.type = type;
        this.isReversePath = isReversePath;
    }

    public long CurrentTaskStartedTime
    {
        get
        {
            return currentTaskStartedTime;
        }
        set
        {
            currentTaskStartedTime = value;
        }
    }

    public RewardForTransoport Reward
    {
        get
        {
            return reward;
        }
        set
        {
            reward = value;
        }
    }

    public void setReward(int xp, int coins)
    {
        reward = new RewardForTransoport(xp, coins);
    }

    public TRANSPOPRT_TYPE Type
    {
        get
        {
            return type;
        }
    }
    public int Dir
    {
        get
        {
            return dir;
        }
        set
        {
            dir = value;
        }

    }
    public bool IsReversePath
    {
        get
        {
            return isReversePath;
        }
        set
        {
            isReversePath = value;
        }
    }
    public TRANSPOPRT_STATE State
    {
        get
        {
            return customerState;
        }
        set
        {
            customerState = value;
        }
    }
    /// <summary>
    /// The getter builds a new Vector2 from the stored x and y, so changing the result does not
    /// change the record. The setter keeps only x and y.
    /// </summary>
    public Vector2 CurrentPosition
    {
        get
        {
            return new Vector2(currentPosition.x, currentPosition.y);
        }
        set
        {
            currentPosition.x = value.x;
            currentPosition.y = value.y;
        }

    }
    public PATH_ID Path_ID
    {
        get
        {
            return id;
        }
        set
        {
            id = value;
        }
    }
    public int CurrentNodeId
    {
        get
        {
            return currentNodeID;
        }
        set
        {
            currentNodeID = value;
        }
    }
    /// <summary>
    /// Reads the keys that getJsonObject writes and casts the stored ints back to the enums. Reward
    /// and CurrentTaskStartedTime are not read, so the result has no reward and a start time of 0.
    /// </summary>
    public static MapTransportDetails set_JsonObject(string json_str)
    {
        MapTransportDetails mapTransoportDetails = new MapTransportDetails();
        SimpleJSON.JSONNode node = SimpleJSON.JSONNode.Parse(json_str);
        mapTransoportDetails.currentNodeID = node["currentLocationIndex"].AsInt;
        mapTransoportDetails.isReversePath = node["isReversePath"].AsBool;
        mapTransoportDetails.dir = node["dir"].AsInt;
        mapTransoportDetails.currentPosition.x = node["position_x"].AsFloat;
        mapTransoportDetails.currentPosition.y = node["position_y"].AsFloat;
        int intValue = node["path_id"].AsInt;
        mapTransoportDetails.Path_ID = (PATH_ID)intValue;
        intValue = node["customerState"].AsInt;
        mapTransoportDetails.customerState = (TRANSPOPRT_STATE)intValue;
        intValue = node["type"].AsInt;
        mapTransoportDetails.type = (TRANSPOPRT_TYPE)intValue;
        return mapTransoportDetails;
    }

    /// <summary>
    /// Enums are written as their int values, so reordering an enum changes what saved data means.
    /// </summary>
    public SimpleJSON.JSONObject getJsonObject()
    {
        SimpleJSON.JSONObject node = new SimpleJSON.JSONObject();

        node.Add("currentLocationIndex", new SimpleJSON.JSONNumber(this.currentNodeID));
        node.Add("isReversePath", new SimpleJSON.JSONBool(this.isReversePath));
        node.Add("path_id", new SimpleJSON.JSONNumber((int)this.id));
        node.Add("customerState", new SimpleJSON.JSONNumber((int)this.customerState));
        node.Add("type", new SimpleJSON.JSONNumber((int)this.type));
        node.Add("dir", new SimpleJSON.JSONNumber(this.dir));
        node.Add("position_x", new SimpleJSON.JSONNumber(this.currentPosition.x));
        node.Add("position_y", new SimpleJSON.JSONNumber(this.currentPosition.y));
        return node;
    }
}

public class MapTransport : MonoBehaviour
{
    /// <summary>
    /// Length of a phase, compared against differences of Util.getCurrentMillis(true).
    /// </summary>
    public static long TIME_TO_COMPLETE_PHASE = 5000;
    public static bool isFirstTime = false;

    public const int IDLE = 0;
    public const int WALK = 1;

    /// <summary>
    /// Values passed to changeCartAnimations to set the STATE parameter of the cart animators.
    /// </summary>
    public const int CART_IDLE = 0;
    public const int CART_FILL = 1;
    public const int CART_FILLED_RUNNING = 2;
    public const int CART_EMPTY_RUNNING = 3;
    public const int CART_COINS_WALK = 4;
    public const int CART_COINS_REWARD = 5;
    
    
    public const int CAR_COINS_WALK = 4;
    public const int CAR_COINS_REWARD = 5;

    public float CUSTOMER_WALK_SPEED;
    private MapTransportDetails mapTransoportDetails;
    /// <summary>
    /// The current walk direction; Update copies it into the record every frame.
    /// </summary>
    private int dir;
    public Animator walkSide;
    public Animator[] customerAnimators;
    private Graphs graph;
    private Node currentNode;
    public AudioSource sound;
    public Animator[] CartAnimators;
    

    public MapTransportDetails MapTransoportDetails
    {
        get
        {
            return mapTransoportDetails;
        }
    }
    /// <summary>
    /// Must run before the vehicle does anything else, because every other method reads the
    /// mapTransoportDetails and graph set here. detail is the same object as mapTransoportDetails,
    /// so a write through either name changes the one record.
    /// </summary>
    public void CustomStart(MapTransportDetails detail)
    {
        this.mapTransoportDetails = detail;
        graph = PathManager.Instance.GetPathForPathID(mapTransoportDetails.Path_ID);
        this.currentNode = graph.getNodeWithID(mapTransoportDetails.CurrentNodeId);
        // In the friends scene the vehicle is always shown parked at the buy node, whatever the
        // saved state.
        if (Util.getCurrentSceneName().Equals(SupermallConstants.FRIENDS_SCENE_NAME))
        {
            detail.State = TRANSPOPRT_STATE.WAITING_FOR_ORDER;
            currentNode = graph.getNodeWithID(graph.getBuyNodeForTransport(detail.Type));
            mapTransoportDetails.CurrentPosition = currentNode.transform.position;
            mapTransoportDetails.CurrentNodeId = currentNode.Id;
            transform.position = mapTransoportDetails.CurrentPosition;
            changeWalkAnim();
            return;
        }
        if (detail.State == TRANSPOPRT_STATE.WAITING_FOR_ORDER)
        {
            transform.position = mapTransoportDetails.CurrentPosition;
            walkSide.SetInteger(SupermallConstants.Walk, 2);
            changeWalkAnim();
        }
        else if (detail.State == TRANSPOPRT_STATE.COME_BACK)
        {
            // Example: with the limit of 5000, a return that started 7000 earlier is treated as
            // finished, so the vehicle is placed at the buy node instead of walking there.
            if ((Util.getCurrentMillis(true) - detail.CurrentTaskStartedTime) > TIME_TO_COMPLETE_PHASE)
            {
                detail.State = TRANSPOPRT_STATE.WAITING_FOR_ORDER;
                currentNode = graph.getNodeWithID(graph.getBuyNodeForTransport(detail.Type));
                mapTransoportDetails.CurrentPosition = currentNode.transform.position;
                mapTransoportDetails.CurrentNodeId = currentNode.Id;
                transform.position = mapTransoportDetails.CurrentPosition;
                walkSide.SetInteger(SupermallConstants.Walk, 2);
                changeWalkAnim();
                if (Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME))
                {
                    // The cowboy object is shown only when no reward is waiting to be collected.
                    if (detail.Reward != null)
                        MapEngine.Instance.DefaultFactory[0].EnableCowboyObject(false);
                    else
                        MapEngine.Instance.DefaultFactory[0].EnableCowboyObject(true);
                }
                else
                {
                    if (detail.Reward != null)
                        FriendsMapEngine.Instance.DefaultFactory[0].EnableCowboyObject(false);
                    else
                        FriendsMapEngine.Instance.DefaultFactory[0].EnableCowboyObject(true);
                }
            }
            else
            {
                if (sound != null)
                {
                    sound.Play();
                }
                // Otherwise the return is still under way, so the walk resumes from the saved
                // position and goes from the saved node to the buy node.
                transform.position = mapTransoportDetails.CurrentPosition;
                dir = MapTransoportDetails.Dir;
                walkSide.SetInteger(SupermallConstants.Walk, dir);
                changeWalkAnim();
                StartCoroutine(Walk(graph.getShortestPath(currentNode, graph.getNodeWithID(graph.getBuyNodeForTransport(mapTransoportDetails.Type))).Nodes));
            }
        }
        else if ((Util.getCurrentMillis(true) - detail.CurrentTaskStartedTime) > TIME_TO_COMPLETE_PHASE)
        {
            // Any other state whose phase has timed out is treated as having left the map. It
            // restarts as COME_BACK with a fresh start time, from the far end of the path
            // (getExitNode with the reverse flag flipped), and heads to the buy node.
            if (sound != null)
            {
                sound.Play();
            }
            detail.CurrentTaskStartedTime = Util.getCurrentMillis(true);
            mapTransoportDetails.CurrentTaskStartedTime = Util.getCurrentMillis(true);
            mapTransoportDetails.State = TRANSPOPRT_STATE.COME_BACK;
            Node node = graph.getNodeWithID(graph.getExitNode(!mapTransoportDetails.IsReversePath));
            this.mapTransoportDetails.CurrentPosition = node.transform.position;
            transform.position = mapTransoportDetails.CurrentPosition;
            StartCoroutine(Walk(graph.getShortestPath(node, graph.getNodeWithID(graph.getBuyNodeForTransport(mapTransoportDetails.Type))).Nodes));
        }
        else
        {
            if (sound != null)
            {
                sound.Play();
            }
            // A phase still in progress resumes its walk toward the exit node from the saved
            // position.
            this.transform.position = mapTransoportDetails.CurrentPosition;
            dir = MapTransoportDetails.Dir;
            walkSide.SetInteger(SupermallConstants.Walk, dir);
            changeWalkAnim();
            StartCoroutine(Walk(graph.getShortestPath(currentNode, graph.getNodeWithID(graph.getExitNode(mapTransoportDetails.IsReversePath))).Nodes));
        }
    }

    /// <summary>
    /// Starts at the saved node's index in path, or at 0 when that node is not on the path, so a
    /// resumed walk does not go back to earlier nodes. Each frame it moves toward path[i] by at
    /// most CUSTOMER_WALK_SPEED times the unscaled frame time, so a Time.timeScale of 0 does not
    /// stop it. After the last node, or at once for an empty list, it starts doCorrespondingJob.
    /// </summary>
    private IEnumerator Walk(List<Node> path)
    {
        int i = path.IndexOf(graph.getNodeWithID(mapTransoportDetails.CurrentNodeId));
        if (i < 0)
            i = 0;

        if (path.Count > 0)
        {
            dir = GetDirectionInQueue(transform.position, path[i].transform.position);
            walkSide.SetInteger(SupermallConstants.Walk, dir);
            changeWalkAnim();
            while (true)
            {
                var speed = CUSTOMER_WALK_SPEED * Time.unscaledDeltaTime;
                var dest = new Vector2(path[i].transform.position.x, path[i].transform.position.y);
                transform.position = Vector2.MoveTowards(transform.position, dest, speed);
                walkSide.SetInteger(SupermallConstants.Walk, dir);
                changeWalkAnim();
                // The record names the node being approached, which is where a reloaded walk
                // resumes.
                mapTransoportDetails.CurrentNodeId = path[i].id;
                var playerPostion = new Vector2(transform.position.x, transform.position.y);
                // MoveTowards returns the target exactly once it is within reach, and Unity's
                // Vector2 equality tolerates tiny float differences, so arrival is detected.
                if (playerPostion == dest)
                {
                    i++;
                    if (i < path.Count)
                    {
                        dir = GetDirectionInQueue(transform.position, path[i].transform.position);
                        walkSide.SetInteger(SupermallConstants.Walk, dir);
                        changeWalkAnim();
                    }
                }
                if (i == path.Count)
                    break;
                yield return null;
            }
        }
        StartCoroutine(doCorrespondingJob());
    }
    /// <summary>
    /// Runs when a walk ends and sets up the next leg from the current state.
    /// </summary>
    private IEnumerator doCorrespondingJob()
    {
        switch (mapTransoportDetails.State)
        {
            case TRANSPOPRT_STATE.WAITING_FOR_ORDER:
                break;
            case TRANSPOPRT_STATE.EXIT_FROM_MAP:
                mapTransoportDetails.CurrentTaskStartedTime = Util.getCurrentMillis(true);
                mapTransoportDetails.State = TRANSPOPRT_STATE.COME_BACK;
                // The return leg starts at the far end from the exit just reached, so the vehicle
                // reappears there instead of turning around. A save request is queued after the
                // walk starts.
                Node node = graph.getNodeWithID(graph.getExitNode(!mapTransoportDetails.IsReversePath));
                this.mapTransoportDetails.CurrentPosition = node.transform.position;
                transform.position = mapTransoportDetails.CurrentPosition;
                StartCoroutine(Walk(graph.getShortestPath(node, graph.getNodeWithID(graph.getBuyNodeForTransport(mapTransoportDetails.Type))).Nodes));
                Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.SAVE_STORAGE_DATA, null, null, null);
                break;
            case TRANSPOPRT_STATE.COME_BACK:
                // The return has reached the buy node, so the vehicle parks and its sound stops.
                mapTransoportDetails.State = TRANSPOPRT_STATE.WAITING_FOR_ORDER;
                changeWalkAnim();
                if (sound != null)
                {
                    sound.Stop();
                }
                break;
        }
        yield return null;
    }

    /// <summary>
    /// The truck start sound plays at once and the departure follows one second later. Invoke finds
    /// actualExit by its name string, so renaming that method stops the departure.
    /// </summary>
    public void exit()
    {
        if (mapTransoportDetails.Type == TRANSPOPRT_TYPE.TRUCK)
        {
            SoundManager.Play(SOUND.TRUCK_START);
        }
        Invoke("actualExit", 1f);
    }
    /// <summary>
    /// Counts a fulfilled demand and stamps the phase start time that CustomStart checks later. It
    /// then walks from the current node to the exit node.
    /// </summary>
    private void actualExit()
    {
        if (sound != null)
        {
            sound.Play();
        }
        mapTransoportDetails.State = TRANSPOPRT_STATE.EXIT_FROM_MAP;
        Game.GameData.OuterDemandFullfilledCount++;
        mapTransoportDetails.CurrentTaskStartedTime = Util.getCurrentMillis(true);
        StartCoroutine(Walk(graph.getShortestPath(graph.getNodeWithID(mapTransoportDetails.CurrentNodeId), graph.getNodeWithID(graph.getExitNode(mapTransoportDetails.IsReversePath))).Nodes));
    }

    /// <summary>
    /// Needs at least two entries in customerAnimators, and both get the same state.
    /// </summary>
    public void changeAnimatorStates(int _state)
    {
        customerAnimators[0].SetInteger(SupermallConstants.State, _state);
        customerAnimators[1].SetInteger(SupermallConstants.State, _state);
    }

    /// <summary>
    /// Only changes cart vehicles that have at least two cart animators; any other call does
    /// nothing.
    /// </summary>
    public void changeCartAnimations(int state)
    {
        if (mapTransoportDetails.Type == TRANSPOPRT_TYPE.CART)
            if (CartAnimators != null)
                if (CartAnimators.Length > 1)
                {
                    CartAnimators[0].SetInteger(SupermallConstants.STATE, state);
                    CartAnimators[1].SetInteger(SupermallConstants.STATE, state);
                }

    }


    /// <summary>
    /// Turns a step into a direction code by comparing rounded iso coordinates: x decreasing gives
    /// 2, x increasing gives 0, then y decreasing gives 1 and y increasing gives 3. No change in
    /// either gives -1. The x test comes first, so a diagonal step uses x. Example: from (4,2) to
    /// (4,5) gives 3.
    /// </summary>
    public int GetDirectionInQueue(Vector2 currentPos, Vector2 nextPos)
    {
        Vector3 conv = IsoTools.IsoWorld.Instance.ScreenToIso50(currentPos);
        conv.x = Mathf.RoundToInt(conv.x);
        conv.y = Mathf.RoundToInt(conv.y);
        Vector2 currPos = conv;

        conv = IsoTools.IsoWorld.Instance.ScreenToIso50(nextPos);
        conv.x = Mathf.RoundToInt(conv.x);
        conv.y = Mathf.RoundToInt(conv.y);
        Vector2 nexpos = conv;

        if (Mathf.RoundToInt(currPos.x) > nexpos.x)
            return 2;
        if (currPos.x < nexpos.x)
            return 0;
        if (currPos.y > nexpos.y)
            return 1;
        if (currPos.y < nexpos.y)
            return 3;
        return -1;
    }

    /// <summary>
    /// Returns the world positions of the given objects in list order.
    /// </summary>
    public List<Vector3> GetPath(List<IsoTools.IsoObject> pathObjects)
    {
        List<Vector3> route = new List<Vector3>();
        for (int i = 0; i < pathObjects.Count; i++)
        {
            IsoTools.IsoObject temp = pathObjects[i];
            route.Add(temp.transform.position);
        }
        return route;
    }

    /// <summary>
    /// Chooses animator and cart states from the record's state, type and reward. It hides the
    /// cowboy object while the vehicle is leaving or returning.
    /// </summary>
    public void changeWalkAnim()
    {
        switch (mapTransoportDetails.State)
        {
            case TRANSPOPRT_STATE.COME_BACK:

                // Non-cart vehicles pass 4 when returning without a reward and 3 when returning
                // with one; carts always pass WALK.
                if (mapTransoportDetails.Type == TRANSPOPRT_TYPE.CART)
                    changeAnimatorStates(WALK);
                else
                {
                    if (mapTransoportDetails.Reward == null)
                        changeAnimatorStates(4);
                    else
                        changeAnimatorStates(3);
                }

                if (mapTransoportDetails.Reward == null)
                    changeCartAnimations(CART_EMPTY_RUNNING);
                else
                    changeCartAnimations(CART_COINS_WALK);

                if (Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME))
                    MapEngine.Instance.DefaultFactory[0].EnableCowboyObject(false);
                else
                    FriendsMapEngine.Instance.DefaultFactory[0].EnableCowboyObject(false);
                break;

            case TRANSPOPRT_STATE.EXIT_FROM_MAP:
                if (mapTransoportDetails.Type == TRANSPOPRT_TYPE.CART)
                {
                    changeAnimatorStates(WALK);
                }
                else
                {
                    changeAnimatorStates(WALK);
                }

                changeCartAnimations(CART_FILL);

                if (Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME))
                    MapEngine.Instance.DefaultFactory[0].EnableCowboyObject(false);
                else
                    FriendsMapEngine.Instance.DefaultFactory[0].EnableCowboyObject(false);
                break;
            // The cowboy object is shown only in the map scene; in the friends scene it is left
            // unchanged.
            case TRANSPOPRT_STATE.WAITING_FOR_ORDER:
                if (mapTransoportDetails.Type == TRANSPOPRT_TYPE.CART)
                {
                    changeAnimatorStates(IDLE);
                }
                else
                {
                    if (mapTransoportDetails.Reward == null)
                        changeAnimatorStates(IDLE);
                    else
                        changeAnimatorStates(5);
                }

                if (mapTransoportDetails.Reward == null)
                    changeCartAnimations(CART_IDLE);
                else
                    changeCartAnimations(CART_COINS_REWARD);

                if (Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME))
                    MapEngine.Instance.DefaultFactory[0].EnableCowboyObject(true);
                break;

            default:
                changeAnimatorStates(IDLE);
                changeCartAnimations(CART_IDLE);

                if (Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME))
                    MapEngine.Instance.DefaultFactory[0].EnableCowboyObject(true);
                else
                    FriendsMapEngine.Instance.DefaultFactory[0].EnableCowboyObject(true);
                break;
        }
    }

    /// <summary>
    /// Writing position and direction every frame keeps the record current, so a save taken at any
    /// moment resumes from this point.
    /// </summary>
    void Update()
    {
        if (mapTransoportDetails != null)
        {
            mapTransoportDetails.Dir = dir;
            mapTransoportDetails.CurrentPosition = transform.position;
        }

        if (sound != null)
        {
            float dist = 0;
            if (Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME))
                dist = Vector3.Distance(CameraController.Instance.transform.position, transform.position);
            else
                dist = Vector3.Distance(FriendsCameraController.Instance.transform.position, transform.position);

            if (dist > 0)
            {
                // Volume drops by 1/15 per unit of camera distance and is clamped to 0.1..0.8.
                // Example: distance 6 gives 0.6, distance 3 gives 0.8 after clamping, and distance
                // 20 gives 0.1. A distance of exactly 0 leaves the volume unchanged.
                float val = dist / 15f;
                sound.volume = (1f - val);
                if (sound.volume < 0.1f)
                    sound.volume = 0.1f;
                if (sound.volume > 0.8f)
                    sound.volume = 0.8f;
            }
        }
    }

    /// <summary>
    /// A click acts only in the map scene, with no UI open, no camera motion and the map in normal
    /// mode, and only on a waiting vehicle. With a reward, the vehicle turns to direction 2 and the
    /// reward is collected. Without one, the demand popup opens, or a locked message appears below
    /// GANA_UNLOCK_XP_LEVEL.
    /// </summary>
    public void customOnMouseUpAsButton()
    {
        if (Util.getCurrentSceneName().Equals(SupermallConstants.FRIENDS_SCENE_NAME)) return;

        if (UIManager.isUIActive || CameraController.Scrolling || CameraController.moveCamera || MapEngine.Instance.MapMode != MapEngine.MAP_MODE.NORMAL)
            return;

        if (mapTransoportDetails.State == TRANSPOPRT_STATE.WAITING_FOR_ORDER)
        {
            SoundManager.Play(SOUND.ITEM_CLICK);
            if (mapTransoportDetails.Reward != null)
            {
                dir = 2;
                walkSide.SetInteger(SupermallConstants.Walk, dir);
                StartCoroutine(addCoineffect());
            }
            else
            {
                Singleton<SoundManager>.Instance.HorseSound(true);
                if (XP.CurrentXP < DemandGenerationDetails.GANA_UNLOCK_XP_LEVEL)
                {
                    Singleton<TextManager>.Instance.addText(gameObject, TextManager.TEXTS.UNLOCKED_AT_LEVEL, string.Empty, false, DemandGenerationDetails.GANA_UNLOCK_XP_LEVEL);
                }
                else
                    UIManager.ShowPage(UI_PAGES_ID.DemandPopup);
            }
        }
    }

    /// <summary>
    /// Plays two coin effects 0.2 seconds apart, waits another 0.2 seconds, then grants the coins
    /// and XP.
    /// </summary>
    private IEnumerator addCoineffect()
    {
        for (int i = 0; i < 2; i++)
        {
            Vector3 postion = CameraController.mainCamera.WorldToViewportPoint(transform.position);
            postion = CameraController.mainCamera.ViewportToScreenPoint(postion);
            MapEngine.Instance.showUIEffect(postion, Vector3.one, SupermallConstants.Ui_Effect_CoinCollect);
            SoundManager.Play(SOUND.ITEM_READY);
            yield return new WaitForSeconds(0.2f);
        }
        yield return new WaitForSeconds(0.2f);
        // A second click during the waits starts another run. The run that finishes first grants
        // the reward and clears it, so the later run stops here and the reward is paid once.
        if (mapTransoportDetails.Reward == null)
            yield break;
        XP.Coins += mapTransoportDetails.Reward.COINS;
        Game.GameData.CoinsMadeCount += mapTransoportDetails.Reward.COINS;

        Singleton<CustomAnalytics>.Instance.logSourceEvent(CustomAnalytics.Coins_Key, mapTransoportDetails.Reward.COINS, "Map trransport");
        HudEffect.Insatnce.Effect(transform.position, EFFECT_TYPE.COINS, mapTransoportDetails.Reward.COINS.ToString());
        HudEffect.Insatnce.addXpEffect(MapEngine.Instance.DefaultFactory[0].transform.position, mapTransoportDetails.Reward.XP);
        // Clearing the reward marks it as collected; changeWalkAnim and clicks then treat the
        // vehicle as empty.
        mapTransoportDetails.Reward = null;
        if (mapTransoportDetails.Type == TRANSPOPRT_TYPE.CART)
            changeCartAnimations(CART_IDLE);
        else
            changeAnimatorStates(IDLE);
    }
}
