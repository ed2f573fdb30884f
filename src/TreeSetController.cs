/*
 * Drives one tree set on the isometric map. It is keyed by its rounded grid position as "x_y", and
 * its TreeSetData lives in the home store (TreeSetDataController) or in FriendsMapInfo, depending
 * on the scene. On enable it restores any cutting Job, or removes itself if it was already
 * cleared. Clicking opens the time UI or the input UI. Hovering while the input UI has this tree
 * selected spends the Blade recipe's ingredients and starts a Job. When the job ends, the nested
 * callback frees the collision cells, destroys the object, moves the id to the cleared list and
 * saves. LateUpdate switches child animators and recomputes the id whenever the object moves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using IsoTools;
using UnityEngine;

public class TreeSetController : MonoBehaviour
{
    public IsoObject isoObj;
    /// <summary>
    /// Key used in both stores and in ShowInputUI.SelectedUniqueId. It stays empty until
    /// OnEnableCoroutine finishes waiting.
    /// </summary>
    public string uniqueId;
    TreeSetData data;
    public Animator mainAnimator;
    public Animator[] animators;
    /// <summary>
    /// Created once the id is known. Restored jobs and new jobs get this callback, so completion
    /// reaches this controller.
    /// </summary>
    JobCallBackForTreeset callback;
    public bool isAnimatorsEnabled;
    /// <summary>
    /// Last rounded position that LateUpdate compared against. The coroutine's locals of the same
    /// name shadow these fields, so the fields start at 0.
    /// </summary>
    int posX;
    int posY;

    /// <summary>
    /// Reused for building ids. Length and Capacity are reset to 0 before each use.
    /// </summary>
    System.Text.StringBuilder sb = new System.Text.StringBuilder();

    void OnEnable()
    {
        if(!isActiveAndEnabled)
            return;

        StartCoroutine(OnEnableCoroutine());
    }

    /// <summary>
    /// Starts the animator in idle state 0, then waits frame by frame until loading has passed 30
    /// percent and no scene is loading, so the stores exist before lookup.
    /// </summary>
    IEnumerator OnEnableCoroutine()
    {
        mainAnimator.SetInteger(SupermallConstants.State, 0);

        while(LoadingGame.Instance.Percent <= 30f || Singleton<SceneLoader>.Instance.LoadingScene)
        {
            yield return new WaitForEndOfFrame();
        }

        int posX = Mathf.RoundToInt(isoObj.positionX);
        int posY = Mathf.RoundToInt(isoObj.positionY);
        // For example, positions 12.4 and 7.6 round to 12 and 8, and the id becomes "12", then the
        // UNDERSCORE constant, then "8".
        sb.Length = 0;
        sb.Capacity = 0;
        sb.Append(posX);
        sb.Append(SupermallConstants.UNDERSCORE);
        sb.Append(posY);
        uniqueId = sb.ToString();
        callback = new JobCallBackForTreeset(this);

        // The map scene uses the player's own store, and every other scene uses FriendsMapInfo.
        if(Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME))
        {
            if(TreeSetDataController.getInstacne() != null)
            {
                if (TreeSetDataController.getInstacne().ListOfTreeSet.ContainsKey(uniqueId))
                {
                    data = TreeSetDataController.getInstacne().ListOfTreeSet[uniqueId];

                    if (data.job != null)
                    {                       
						data.job.Callback = callback;

                        // A job still running is registered again with JobController and shown
                        // with state 1 and the cutting sound. A job that finished while the object
                        // was inactive is settled immediately.
                        if (!data.job.isJobCompleted(Util.getCurrentMillis()))
                        {
                            JobController.getInstance().addJob(data.job);
                            mainAnimator.SetInteger(SupermallConstants.State, 1);
                            if(!SoundManager.isplaying(SOUND.TREE_CUTTING))
                                SoundManager.Play(SOUND.TREE_CUTTING);
                        }
                        else
                        {
                            posX = Mathf.RoundToInt(isoObj.positionX);
                            posY = Mathf.RoundToInt(isoObj.positionY);

							// Updates the collision cells of the 3-by-3 footprint
							// (REQUIRED_ROWS_COLS) at this grid position, destroys the object and
							// records the id as cleared.
							Util.writeCollisionCell(posX, posY, TreeSetData.REQUIRED_ROWS_COLS, true);
							Destroy(this.transform.gameObject);
                            data.job = null;
                            TreeSetDataController.getInstacne().ListOfTreeSetCleared.Add(uniqueId);
                        }
                    }
                    else
                    {
                        // An entry with no job stays idle unless its id is already cleared. In
                        // that case the stale entry is removed and the object destroyed.
                        if (!TreeSetDataController.getInstacne().ListOfTreeSetCleared.Contains(uniqueId))
                        {
                            mainAnimator.SetInteger(SupermallConstants.State, 0);
                        }
                        else
                        {
                            TreeSetDataController.getInstacne().ListOfTreeSet.Remove(uniqueId);
                            Destroy(this.transform.gameObject);
                        }                        
                    }                                      
                }                
                else
                {
                    // An unknown id gets a fresh TreeSetData unless it was cleared earlier, which
                    // prevents a cleared tree from reappearing.
                    if (!TreeSetDataController.getInstacne().ListOfTreeSetCleared.Contains(uniqueId))
                    {
                        data = new TreeSetData();
                        TreeSetDataController.getInstacne().ListOfTreeSet.Add(uniqueId, data);
                        mainAnimator.SetInteger(SupermallConstants.State, 0);
                    }
                    else
                    {
                        Destroy(this.transform.gameObject);
                    }                    
                }
            }            
        }
        else
        {
            // Mirrors the home branch for a friend's map. Running jobs are not added to
            // JobController here, and an entry without a job always goes idle.
            if (FriendsMapInfo.Instance != null)
            {
                if (FriendsMapInfo.Instance.ListOfTreeSet.ContainsKey(uniqueId))
                {
                    data = FriendsMapInfo.Instance.ListOfTreeSet[uniqueId];

                    if (data.job != null)
                    {
                        data.job.Callback = callback;

                        if (!data.job.isJobCompleted(Util.getCurrentMillis()))
                        {
                            mainAnimator.SetInteger(SupermallConstants.State, 1);
                            if(!SoundManager.isplaying(SOUND.TREE_CUTTING))
                                SoundManager.Play(SOUND.TREE_CUTTING);
                        }
                        else
                        {
                            posX = Mathf.RoundToInt(isoObj.positionX);
                            posY = Mathf.RoundToInt(isoObj.positionY);

							Util.writeCollisionCell(posX, posY, TreeSetData.REQUIRED_ROWS_COLS, true);
							Destroy(this.transform.gameObject);
                            data.job = null;
                            FriendsMapInfo.Instance.ListOfTreeSetCleared.Add(uniqueId);
                        }
                    }
                    else
                    {
                        mainAnimator.SetInteger(SupermallConstants.State, 0);
                    }
                }
                else
                {
                    if (!FriendsMapInfo.Instance.ListOfTreeSetCleared.Contains(uniqueId))
                    {
                        data = new TreeSetData();
                        FriendsMapInfo.Instance.ListOfTreeSet.Add(uniqueId, data);
                        mainAnimator.SetInteger(SupermallConstants.State, 0);
                    }
                    else
                    {
                        Destroy(this.transform.gameObject);
                    }                    
                }
            }
        }        
    }

    /// <summary>
    /// The cutting duration comes from the Blade product's Time. data must already be set by
    /// OnEnableCoroutine.
    /// </summary>
    public void StartCutting()
    {
        ProductInfo inf = Inventory.getProduct(PRODUCT_IDS.Blade);
        data.job = new Job(Util.getCurrentMillis(), inf.Time, callback);
        JobController.getInstance().addJob(data.job);
        mainAnimator.SetInteger(SupermallConstants.State, 1);

        if(!SoundManager.isplaying(SOUND.TREE_CUTTING))
            SoundManager.Play(SOUND.TREE_CUTTING);

		Singleton<CustomAnalytics>.Instance.TreeCut();		
    }

    /// <summary>
    /// Not a raycast: returns true when UIManager reports active UI or when the edit button is
    /// visible.
    /// </summary>
    bool IsPointerOverUIObject() {
        return UIManager.isUIActive || ShowInputUI.Instance.EditButton.activeSelf;
    }

    /// <summary>
    /// Ignored in the friends scene and while any listed popup, help step, camera motion or
    /// non-normal map mode is active. Otherwise it pulses the tree and opens the time UI for a
    /// running job, or the input UI to start one.
    /// </summary>
    void OnMouseUpAsButton()
    {
        if(Util.getCurrentSceneName().Equals(SupermallConstants.FRIENDS_SCENE_NAME))
            return;
        
        if (ShowInputUI.Instance.isActive() || ShowTimeUI.Instance.isActive() || !Singleton<FtueManager>.Instance.isHelpComplete() || CameraController.Scrolling || CameraController.moveCamera || CameraController.isMoving || IsPointerOverUIObject() ||
               ((CameraController.moveCamera && !CameraController.moveCameraTouchEnabled) || (MapEngine.Instance.MapMode != MapEngine.MAP_MODE.NORMAL) || MapEngine.Instance.isShowingHelpForToDo() || MapDemandGenerationUnit.isMapDemandHelpActive || MapDemandGenerationUnit.isMikeHelpActive || SellerManagement.isShowingSellerHelp || MallUpgrader.isShowingHelp ||
                 (DavidPopupHandler.isActive && Singleton<FtueManager>.Instance.IsDavidHelpShown))) {
            return;
        }

        if(MapEngine.isCreateCreamFtueShow)
        {
            return;
        }

        clickAnim();
		// Reloads data from the home store by the current uniqueId, so an id change since enable
		// is picked up.
		data = TreeSetDataController.getInstacne().ListOfTreeSet[uniqueId];

        if (data.job != null)
        {
            ShowTimeUI.Instance.SetData(this.transform, SupermallConstants.TreeSet, data.job, FACTORY_TYPE.NONE, null);
        }
        else
        {
            ShowInputUI.Instance.SetData(this.transform, uniqueId);
        }

    }

    /// <summary>
    /// Starts the repeating pulse, which runs while the input UI stays open on this tree.
    /// </summary>
    public void clickAnim()
    {
        StartCoroutine(ClickRoutine(true));

    }

    /// <summary>
    /// Public forwarders so other input code can trigger the private Unity handlers.
    /// </summary>
    public void CustomMouseUP()
    {
        OnMouseUpAsButton();
    }

    public void CustomerMouseOVer()
    {
        OnMouseOver();
    }

    private float duration = 0.5f;
    private float speed = 1.0f;

    /// <summary>
    /// Scales from 1 up to 1.05 and back. With repeat set, the pulse continues while the input UI
    /// is open, has FACTORY_TYPE.NONE selected and targets this uniqueId. Each pass runs at least
    /// once.
    /// </summary>
    IEnumerator ClickRoutine(bool repeat)
    {
        Vector3 startScale = Vector3.one;
        Vector3 endScale = startScale * 1.05f;
        if (!repeat)
        {
            yield return reapeatLearp(startScale, endScale, duration);
            yield return reapeatLearp(endScale, startScale, duration);
        }
        else
        {
            int count = 0;
            do
            {
                yield return reapeatLearp(startScale, endScale, duration);
                yield return reapeatLearp(endScale, startScale, duration);
            } while (ShowInputUI.Instance.isActive() && ((ShowInputUI.Instance.SelectedItem == FACTORY_TYPE.NONE) && (uniqueId.Equals(ShowInputUI.Instance.SelectedUniqueId))));
        }       

    }

    /// <summary>
    /// rate is (1 / duration) * speed, which is 2 per second at the defaults, so each half of the
    /// pulse takes about 0.5 s. i can overshoot 1, but Vector3.Lerp clamps it, so the scale ends
    /// exactly at b.
    /// </summary>
    IEnumerator reapeatLearp(Vector3 a, Vector3 b, float duration)
    {
        float i = 0.0f;
        float rate = (1.0f / duration) * speed;
        while (i < 1.0f)
        {
            i += Time.deltaTime * rate;
            this.transform.localScale = Vector3.Lerp(a, b, i);
            yield return null;
        }
    }

    /// <summary>
    /// Repeats the click gating, then acts only when dragging and item selection are enabled, the
    /// input UI targets this tree with no item, and the animator is idle (state 0). A second hover
    /// during cutting therefore does nothing.
    /// </summary>
    void OnMouseOver()
    {
        //For friends scene
        if (Util.getCurrentSceneName().Equals(SupermallConstants.FRIENDS_SCENE_NAME))
            return;
        
        if (!Singleton<FtueManager>.Instance.isHelpComplete() || CameraController.Scrolling || CameraController.moveCamera || CameraController.isMoving || IsPointerOverUIObject() ||
                ((CameraController.moveCamera && !CameraController.moveCameraTouchEnabled) || (MapEngine.Instance.MapMode != MapEngine.MAP_MODE.NORMAL) || MapEngine.Instance.isShowingHelpForToDo() || MapDemandGenerationUnit.isMapDemandHelpActive || MapDemandGenerationUnit.isMikeHelpActive || SellerManagement.isShowingSellerHelp || MallUpgrader.isShowingHelp ||
                 (DavidPopupHandler.isActive && Singleton<FtueManager>.Instance.IsDavidHelpShown))) {
            return;
        }

        if (!ShowInputUI.enableDrag || !ShowInputUI.selectedItemEnabled)
            return;

        if (ShowInputUI.Instance.SelectedItem == FACTORY_TYPE.NONE)
        {
            if (uniqueId.Equals(ShowInputUI.Instance.SelectedUniqueId))
            {
                if (mainAnimator.GetInteger(SupermallConstants.State) == 0)
                {
                    ProductInfo inf = Inventory.getProduct(PRODUCT_IDS.Blade);
                    List<ProductInfo> productNotAvailable = new List<ProductInfo>();

                    for (int i = 0; i < inf.Ingredient.Length; i++)
                    {
                        ProductInfo productDetail = Inventory.GetProduct(inf.Ingredient[i].Id);

                        // Stops at the first short ingredient, so at most one entry is listed. For
                        // example, needing 3 with 1 in stock records a shortfall of 2.
                        if (productDetail.OrganicCount < inf.Ingredient[i].Qty)
                        {
                            productNotAvailable.Add(new ProductInfo((int)inf.Ingredient[i].Id, Mathf.Abs(productDetail.OrganicCount - inf.Ingredient[i].Qty), productDetail.Name));
                            break;
                        }
                    }

                    // All ingredients are present: cutting starts first, then each ingredient is
                    // deducted, the barn count refreshed, a seed popup spawned one unit above the
                    // tree, and a storage save queued.
                    if (productNotAvailable.Count == 0)
                    {
                        StartCutting();

                        for (int i = 0; i < inf.Ingredient.Length; i++)
                        {
                            Inventory.RemoveProductQty(inf.Ingredient[i].Id, inf.Ingredient[i].Qty);
                            UpdateBarn.SetBarnCount();
                            Vector3 screenPoint1 = Vector3.one / 3;
                            Vector3 screenPoint2 = Vector3.one * 2 / 3;
                            Vector3 _r = new Vector3(UnityEngine.Random.Range(screenPoint1.x, screenPoint2.x), UnityEngine.Random.Range(screenPoint1.y, screenPoint2.y), transform.position.z);
                            Seeds seed = Singleton<GameObjectPooling>.Instance.getSeedsObject();
                            seed.gameObject.SetActive(true);
                            seed.transform.SetParent(MapEngine.Instance.transform);
                            seed.transform.position = transform.position + new Vector3(0, 1, 0);
                            seed.transform.localScale = new Vector3(1, 1, 1);
                            string productName = Inventory.GetProduct(inf.Ingredient[i].Id).Name;
                            seed.SetDetails(LoadAllAssets.GetProductIcon(productName, true), inf.Ingredient[i].Qty);

                            Singleton<ProductInputDetails>.Instance.updateUI();
                            // One save request is queued per ingredient.
                            Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.SAVE_STORAGE_DATA, null , null, null);
                        }

                    }                       
                    else
                    {
                        // Closes both tree popups and opens the missing-resource page. This
                        // controller is passed along with the shortfall list.
                        ShowInputUI.Instance.DisableObject(true);
                        ShowTimeUI.Instance.DisableObject();
                        UIManager.ShowPage(UI_PAGES_ID.MISSING_RESOURCE);

                        Singleton<NotEnoughResourceHandler>.Instance.setData(productNotAvailable, NOT_ENOUGH_RESOURCE_TYPE.TYPE_TREECUT, null, null, null, null, this , null, null);
                    }
                    
                }
                    
       
            }
        }

    }

    /// <summary>
    /// Job callback for a tree set. parent is not serialized, so after serialization only unique_Id
    /// remains.
    /// </summary>
    [Serializable]
    public class JobCallBackForTreeset : JobCallbacks
    {
        [NonSerialized]
        TreeSetController parent;

        string unique_Id;

        public JobCallBackForTreeset(TreeSetController _parent)
        {
            parent = _parent;
            // Copied at construction, so it keeps the id the tree had then, even if LateUpdate
            // later changes parent.uniqueId.
            unique_Id = _parent.uniqueId;
        }
        /// <summary>
        /// Frees the cells if the tree still exists. In the map scene it returns false only when
        /// parent or its GameObject is gone, and otherwise clears and saves. In other scenes it
        /// updates the home store by unique_Id and returns true.
        /// </summary>
        public bool jobCompleted()
        {

            if (parent != null && parent.isoObj != null)
            {
                int posX = Mathf.RoundToInt(parent.isoObj.positionX);
                int posY = Mathf.RoundToInt(parent.isoObj.positionY);
                Util.writeCollisionCell(posX, posY, TreeSetData.REQUIRED_ROWS_COLS, true);
            }

            if(Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME))
            {
                if (parent != null && parent.gameObject != null)
                {
                    // Order: mark cleared, hide the time UI if it shows a tree, puff, destroy,
                    // drop the job, remove from the active dictionary, save. Unity defers Destroy
                    // to the end of the frame, so parent.data is still reachable.
                    TreeSetDataController.getInstacne().ListOfTreeSetCleared.Add(parent.uniqueId);

                    if (ShowTimeUI.Instance.Factory_Type == FACTORY_TYPE.NONE)
                        ShowTimeUI.Instance.DisableObject();

                    MapEngine.Instance.showPuffEffect(parent.isoObj.transform.position, 1, 10);
                    GameObject.Destroy(parent.transform.gameObject);
                    parent.data.job = null;

                    TreeSetDataController.getInstacne().ListOfTreeSet.Remove(parent.uniqueId);
                    TreeSetDataController.getInstacne().saveData();
                }
                else
                {
                    return false;
                }

                // The shared cutting sound stops only when no other stored tree-set job is still
                // running.
                if(!TreeSetDataController.getInstacne().IsAnyTreesetSCuttingRunning())
                    SoundManager.Stop(SOUND.TREE_CUTTING);

                return true;
            }
            else
            {
                TreeSetDataController.getInstacne().ListOfTreeSetCleared.Add(unique_Id);
                TreeSetDataController.getInstacne().ListOfTreeSet.Remove(unique_Id);
                TreeSetDataController.getInstacne().saveData();

                return true;
            }           
        }
    }

    /// <summary>
    /// The first pass enables animators only when on screen and isAnimatorsEnabled is true. The
    /// second pass sets each one to isAnimatorsEnabled, and that value decides the final state each
    /// frame.
    /// </summary>
    void LateUpdate()
    {
        bool isVisible = Util.isOnScreen(gameObject.transform.position);

        if(isVisible && isAnimatorsEnabled)
        {            
            for(int j = 0; j < animators.Length; j++)
            {
                animators[j].enabled = true;
            }
        }
        else
        {
            for(int j = 0; j < animators.Length; j++)
            {
                animators[j].enabled = false;
            }
        }

        if (isAnimatorsEnabled)
        {
            if (animators != null)
            {
                for (int j = 0; j < animators.Length; j++)
                    animators[j].enabled = true;
            }
        }
        else
        {
            if (animators != null)
            {
                for (int j = 0; j < animators.Length; j++)
                    animators[j].enabled = false;
            }
        }

        // Alternates every frame, so the position check and id rebuild run on every second
        // LateUpdate.
        onEachTwoFrame = !onEachTwoFrame;

        if(onEachTwoFrame)
        {
            // If the tree moves from 12,8 to 13,8, the id becomes "13", the UNDERSCORE constant,
            // then "8". Store entries stay under the old key.
            if(posX != Mathf.RoundToInt(isoObj.positionX) || posY != Mathf.RoundToInt(isoObj.positionY))
            {
                posX = Mathf.RoundToInt(isoObj.positionX);
                posY = Mathf.RoundToInt(isoObj.positionY);
                sb.Length = 0;
                sb.Capacity = 0;
                sb.Append(posX);
                sb.Append(SupermallConstants.UNDERSCORE);
                sb.Append(posY);
                uniqueId = sb.ToString();
            }
        }
    }

    bool onEachTwoFrame = false;

    
}
