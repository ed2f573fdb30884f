/*
 * Flies reward icons from a world or screen point along an arc to their HUD counters (coins, gems,
 * XP, barn, build menu), then pulses that counter and refreshes it. Effect starts addEffect, which
 * clones HudEffectObj under this transform, sets its icon, "+val" text and font, and picks a
 * destination and a delay. Wait then adds the effect's details to effectList once the delay ends,
 * and Update moves every listed entry each frame. On arrival Update fires the type's Zoom trigger
 * and update call, removes the entry and destroys the clone. Barn effects share
 * ShowInputUI.cropsCount, which goes up at spawn and down on arrival.
 */
using Assets.SimpleLocalization;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HudEffect : MonoBehaviour
{
    /// <summary>
    /// Peak vertical offset of the flight, reached halfway between start and destination x; the arc
    /// term is zero at both ends, and a negative value bends the path downward.
    /// </summary>
    public float arcHeight = -50f;
    /// <summary>
    /// In Update this divides elapsed time in the Lerp factor, so a larger value means slower
    /// movement; in EffectCurve it is units per second for MoveTowards.
    /// </summary>
    public float speed = 300f;

    public Transform XpDestination;
    public Transform CoinsDestination;
    public Transform GemsDestination;
    public Transform BarnDestination;
    public Transform buildMenuDestination;

    public Animator AnimCoin;
    public Animator AnimGems;
    public Animator AnimXp;
    public Animator AnimBarn;
    public Animator buildMenu;
    public Transform HudEffectObj;

    private Transform parent;
    public bool WithCamera;
    /// <summary>
    /// Set in Start, so it refers to the most recently started instance.
    /// </summary>
    public static HudEffect Insatnce;
    /// <summary>
    /// Start point of the last spawned clone, shared by every effect; EffectCurve reads it, while
    /// Update uses each entry's own startPos.
    /// </summary>
    private Vector3 startPos;

    /// <summary>
    /// Arrival radius in Update: an icon this close to its destination counts as arrived.
    /// </summary>
    public float destroyDis;

    /// <summary>
    /// Holds only effects whose delay has ended; clones still waiting sit at their start point and
    /// are not in this list.
    /// </summary>
    private List<EffectDetails> effectList;
    /// <summary>
    /// Overwritten by each addEffect call, but passed to Wait by value right after being set, so
    /// each effect gets its own delay.
    /// </summary>
    private float waitTime;
    void Start()
    {
        Insatnce = this;
        parent = transform;
        effectList = new List<EffectDetails>();
    }

    /// <summary>
    /// Per-icon flight state; elapsedTime grows by deltaTime each frame in Update and drives the
    /// horizontal Lerp.
    /// </summary>
    public class EffectDetails
    {
        public float elapsedTime;
        public Transform transform;
        public EFFECT_TYPE type;
        public Vector3 position;
        public string val;
        public Sprite sp;
        public Vector3 startPos;
        public Transform destination;
    }

    /// <summary>
    /// Returns true only when more than one queued entry has this type, e.g. one COINS entry gives
    /// false, two give true; effects still in their delay are not counted.
    /// </summary>
    public bool hasOtherEffects(EFFECT_TYPE type)
    {
        int count = 0;

        for(int i=0;i < effectList.Count;i++)
        {
            EffectDetails details = effectList[i];

            if (details.type == type)
                count += 1;

        }

        if (count > 1)
            return true;
        else
            return false;
    }

    /// <summary>
    /// All work happens before the first yield, so the clone is built in the same frame Effect is
    /// called.
    /// </summary>
    IEnumerator addEffect(Vector3 position, EFFECT_TYPE type, string val, Sprite sp = null , bool withCamera = false)
    {
        Sprite icon = null;
        Transform destination = null;
        Transform clone = Instantiate(HudEffectObj) as Transform;
        clone.parent = parent;
        // The shared flag is overwritten by each call, and EffectCurve reads it for its stop test.
        WithCamera = withCamera;

        EffectDetails details = new EffectDetails();

        clone.localScale = Vector3.one;

        // Converts the world point to screen pixels, using CameraController.mainCamera in the map
        // scene and Camera.main elsewhere; z is zeroed so the clone lies on the HUD plane.
        if (WithCamera)
        {
            Vector3 screenPos = Vector3.zero;
            if (Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME))
            {
                screenPos = CameraController.mainCamera.WorldToScreenPoint(position);
            }
            else
            {
                screenPos = Camera.main.WorldToScreenPoint(position);
            }
            screenPos.z = 0;
            clone.position = screenPos;
            details.position = screenPos;
        }
        else
        {
            // Without the camera flag the position is used directly as a HUD position.
            position.z = 0;
            clone.position = position;
            details.position = position;
        }

        // Picks icon, destination and delay per type; BUILD_MENU and BARN show the caller's
        // sprite, the others the preloaded currency icons.
        switch (type)
        {
            case EFFECT_TYPE.BUILD_MENU:
                icon = sp;
                waitTime = 0;
                destination = buildMenuDestination;
                details.destination = buildMenuDestination;
                break;
            case EFFECT_TYPE.COINS:
                icon = LoadAllAssets.Coins;
                waitTime = 0;
                destination = CoinsDestination;
                details.destination = CoinsDestination;
                break;
            case EFFECT_TYPE.GEMS:
                waitTime = 0.0f;
                icon = LoadAllAssets.Gems;
                destination = GemsDestination;
                details.destination = GemsDestination;
                break;
            case EFFECT_TYPE.XP:
                waitTime = 0.0f;
                icon = LoadAllAssets.XP;
                destination = XpDestination;
                details.destination = XpDestination;
                break;
            case EFFECT_TYPE.BARN:
                // Counts one more barn icon in flight and puts the barn animator in state 1, using
                // ShowInputUI's animator on the map scene and AnimBarn elsewhere.
                if (Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME))
                {
                    ShowInputUI.cropsCount += 1;
                    ShowInputUI.Instance.BarnEffect.SetInteger(SupermallConstants.State, 1);
                }
                else
                {
                    ShowInputUI.cropsCount += 1;
                    AnimBarn.SetInteger(SupermallConstants.State, 1);
                }
                waitTime = 0;
                icon = sp;
                destination = BarnDestination;
                details.destination = BarnDestination;
                // The 0.7 replaces the 0 set above, so barn icons sit still at double size for 0.7
                // seconds before flying.
                waitTime = 0.7f;
                clone.localScale = Vector3.one * 2;
                break;
            // Other types get no icon and no destination.
            default:
                Debug.Log("Not implemented");
                break;
        }
        // The prefab must have an Image as child 0 and a Text as child 1.
        clone.GetChild(0).GetComponent<Image>().sprite = icon;
        clone.GetChild(1).GetComponent<Text>().text = Util.AppendString(new string[] { "+", val });
        // Build-menu text uses the localised font; all other types use the English font.
        if (type == EFFECT_TYPE.BUILD_MENU)
        {
            clone.GetChild(1).GetComponent<Text>().font = Localise.getFont();
        }
        else
        {
            clone.GetChild(1).GetComponent<Text>().font = Localise.getEnglishFont();
        }
        startPos = clone.transform.position;

        details.transform = clone;
        details.type = type;
        details.startPos = clone.transform.position;
        details.sp = icon;
        details.val = Util.AppendString(new string[] { "+", val });

        // The clone stays at its start point until Wait adds it to effectList.
        StartCoroutine(Wait(waitTime, details));
        yield return null;
    }

    /// <summary>
    /// Separate from the flying icons: takes a pooled XPEffect, fills in the amount, activates it
    /// and places it, without touching effectList.
    /// </summary>
    IEnumerator addXpEffectCorutine(Vector3 postion,int xp)
    {
        XPEffect effect = Singleton<GameObjectPooling>.Instance.getEffectsObject();

        effect.setXp = xp;
        effect.setData();
        effect.gameObject.SetActive(true);
        effect.transform.position = postion;

        yield return null;
    }

    public void addXpEffect(Vector3 postion, int xp)
    {
        StartCoroutine(addXpEffectCorutine(postion, xp));
    }

    /// <summary>
    /// Public entry for flying icons.
    /// </summary>
    public void Effect(Vector3 position, EFFECT_TYPE type, string val, Sprite sp = null , bool withCamera = false)
    {
        StartCoroutine(addEffect(position, type, val, sp , withCamera));
    }

    IEnumerator Wait(float time,EffectDetails details)
    {
        yield return new WaitForSeconds(time);
        effectList.Add(details);
    }

    /// <summary>
    /// Horizontal motion lerps from the current x toward the target, so it slows as it closes in; y
    /// follows the straight line from start to target by x progress plus a parabolic arc. Example:
    /// x0 = 0, x1 = 200, nextX = 100 gives baseY halfway, and arc =
    /// arcHeight·100·(−100)/(−0.25·40000) = arcHeight, i.e. −50 by default.
    /// </summary>
    private void Update()
    {
        if (effectList != null && effectList.Count > 0)
        {
            for (int i = 0; i < effectList.Count; i++)
            {
                float x0 = effectList[i].startPos.x;
                // The destination is read every frame, so a moving HUD target is followed, while
                // startPos stays fixed.
                Vector3 targetVector = effectList[i].destination.position;
                float x1 = targetVector.x;
                float dist = x1 - x0;
                float nextX = Mathf.Lerp(effectList[i].transform.position.x, x1, effectList[i].elapsedTime / speed);
                effectList[i].elapsedTime += Time.deltaTime;
                // When start and target share the same x, y is lerped directly and the arc is
                // zero, which avoids dividing by dist.
                float baseY = dist == 0 ? Mathf.Lerp(effectList[i].transform.position.y, targetVector.y, effectList[i].elapsedTime / speed) : Mathf.Lerp(effectList[i].startPos.y, targetVector.y, (nextX - x0) / dist);
                float arc = dist == 0 ? 0f : arcHeight * (nextX - x0) * (nextX - x1) / (-0.25f * dist * dist);
                Vector3 nextPos = new Vector3(nextX, baseY + arc, effectList[i].position.z);
                effectList[i].transform.position = nextPos;
                // Arrival is an exact match or coming within destroyDis.
                if (nextPos == targetVector || Vector3.Distance(effectList[i].transform.position, targetVector) <= destroyDis)
                {
                    GameObject temp = effectList[i].transform.gameObject;
                    switch(effectList[i].type)
                    {
                        case EFFECT_TYPE.BUILD_MENU:
                            buildMenu.SetTrigger(SupermallConstants.Zoom);
                            break;
                        case EFFECT_TYPE.COINS:
                            AnimCoin.SetTrigger(SupermallConstants.Zoom);
                            UpdateCoins.SetCoins();
                            break;
                        case EFFECT_TYPE.GEMS:
                            AnimGems.SetTrigger(SupermallConstants.Zoom);
                            UpdateGems.SetGems();
                            break;
                        case EFFECT_TYPE.XP:
                            AnimXp.SetTrigger(SupermallConstants.Zoom);
                            UpdateXP.SetXp();
                            if (Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME))
                            {
                                XP.Instance.UpgradeXP();
                            }
                            break;
                        // The barn state returns to 0 only when the last barn icon in flight
                        // arrives and the count drops to zero or below.
                        case EFFECT_TYPE.BARN:
                            AnimBarn.SetTrigger(SupermallConstants.Zoom);
                            ShowInputUI.cropsCount -= 1;
                            UpdateBarn.SetBarnCount();
                            if (ShowInputUI.cropsCount <= 0)
                            {
                                if (Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME))
                                {
                                    ShowInputUI.Instance.BarnEffect.SetInteger(SupermallConstants.State, 0);
                                }
                                else
                                {
                                    AnimBarn.SetInteger(SupermallConstants.State, 0);
                                }
                            }
                            SoundManager.Play(SOUND.HUD_BARN);
                            break;
                        default:
                            Debug.Log("Not implemented");
                            break;
                    }
                    // Removing at index i shifts the next entry into i, and the loop then moves
                    // past it, so that entry is not moved until the next frame.
                    effectList.Remove(effectList[i]);
                    Destroy(temp);
                }
            }
        }
        else if (effectList == null)
        {
            effectList = new List<EffectDetails>();
        }
    }

    /// <summary>
    /// Coroutine flight: waits 0.5 seconds, then moves x at a fixed rate, using the shared startPos
    /// and WithCamera fields. It stops on an exact hit with the camera flag, or within 90 units
    /// without it, then fires the type's trigger and destroys the clone.
    /// </summary>
    IEnumerator EffectCurve(Transform clone, Transform targetPos, EFFECT_TYPE type)
    {
        yield return new WaitForSeconds(0.5f);
        while (true)
        {
            float x0 = startPos.x;
            float x1 = targetPos.position.x;
            float dist = x1 - x0;
            // At speed 300 and a 0.02 s frame, x advances 6 units.
            float nextX = Mathf.MoveTowards(clone.position.x, x1, speed * Time.deltaTime);
            float baseY = Mathf.Lerp(startPos.y, targetPos.position.y, (nextX - x0) / dist);
            float arc = arcHeight * (nextX - x0) * (nextX - x1) / (-0.25f * dist * dist);
            Vector3 nextPos = new Vector3(nextX, baseY + arc, 0);
            clone.position = nextPos;
            if (WithCamera)
            {
                if (clone.position == targetPos.position) break;
            }
            else if(Vector3.Distance(clone.position, targetPos.position) <= 90f)
            {
                break;
            }
            yield return null;
        }
        // BUILD_MENU fires no trigger on this path.
        switch (type)
        {
            case EFFECT_TYPE.BUILD_MENU:
                break;
            case EFFECT_TYPE.COINS:
                AnimCoin.SetTrigger(SupermallConstants.Zoom);
                UpdateCoins.SetCoins();
                break;
            case EFFECT_TYPE.GEMS:
                AnimGems.SetTrigger(SupermallConstants.Zoom);
                UpdateGems.SetGems();
                break;
            case EFFECT_TYPE.XP:
                AnimXp.SetTrigger(SupermallConstants.Zoom);
                UpdateXP.SetXp();
                break;
            case EFFECT_TYPE.BARN:
                AnimBarn.SetTrigger(SupermallConstants.Zoom);
                UpdateBarn.SetBarnCount();
                break;
            default:
                Debug.Log("Not implemented");
                break;
        }
        Destroy(clone.gameObject);
    }

}
