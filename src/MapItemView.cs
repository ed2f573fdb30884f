/*
 * Drives the on-map view of one placed item (building, farm plot, tree, animal house, pet house or
 * decoration) on an isometric map, keeping the MapItem data object in `item` and mirroring
 * position through `isoObject`. While enabled it listens to the static MapItem.FactoryStateChange
 * event and updates construction animations and ready-to-collect icons for its own item. Set()
 * builds the visuals from the item after placement or load. Clicks go from OnMouseUpAsButton,
 * through its gates, to either a camera move or clicked(), which branches on the object's tag.
 * OnMouseOver treats the view as a drop target for a product or tool dragged from ShowInputUI. An
 * outside caller runs CustomLateUpdate each frame for layer sorting, edit-mode animation, fence
 * shapes and the pulse on the selected view.
 */
#pragma warning disable 618
using UnityEngine;
using UnityEngine.UI;
using IsoTools;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using Assets.SimpleLocalization;

public class MapItemView : MonoBehaviour
{
	//#####Animation Start
	public Animator flipAnimation;//Flip
	/// <summary>
	/// Animator for the market badge. setMarketDealCount sets its Availale integer to 1 when there
	/// are new sellers and to 0 when there are none.
	/// </summary>
	public Animator samAnimator;
	//#####Animation END

	//#####UI START
	public Text countUi;//Flip UI For how many demand they have
	/// <summary>
	/// Each entry must carry an AnimalController component, because clicked, OnMouseOver and
	/// layerSorting all fetch it with GetComponent on every element.
	/// </summary>
	public GameObject[] animalControllers;//for effect 
	//#####UI END

	public IsoObject isoObject;

	/// <summary>
	/// Chooses what OpenPage does after the click bounce. NONE, DemandPopup, RoadsideShopUI and
	/// GLASS_SUPER_MALL skip the generic page opening and rely only on the switch in OpenPage.
	/// </summary>
	public UI_PAGES_ID PageID;
	/// <summary>
	/// Picks the per-type branches in Set, OnMouseOver, ChangeConstructionAnim and isFenceType. A
	/// value of NONE also makes the view ignore every state-change event.
	/// </summary>
	public FACTORY_TYPE FactoryType;
	/// <summary>
	/// Serialized so it can be set in the inspector. Most methods dereference it without a null
	/// check, so Item must be assigned before Set or any click or hover reaches the view.
	/// </summary>
	[SerializeField]
	private MapItem item;

	/// <summary>
	/// The layer's local scale x sign holds the horizontal flip, as set by handleFlip and Set.
	/// layerSorting sends it either normal or edit sort values.
	/// </summary>
	public FactoryLayer Layer;
	public Transform BaseTiles;
	public Transform EditModeTile;
	public Animator FactoryModeAnim;
	public Animator ConstructionAnimator;

	/// <summary>
	/// Only cleared in shown code, in onStateChange, when the item has nothing left to collect.
	/// </summary>
	public List<PRODUCT_IDS> CollectionProduct = new List<PRODUCT_IDS>();

	/// <summary>
	/// Set resets this to NONE for most factory types. Only DECORATIVE, BARN, SALE_FACTORY,
	/// CAT_HOUSE, DOG_HOUSE, and a FARM with no plant keep the inspector value. Fence detection
	/// needs both this field and FactoryType == DECORATIVE.
	/// </summary>
	public Decorative_type decorative_type = Decorative_type.NONE;

	private Sprite[] ImagesRequired;
	private Animator[] animitionsRequired;


	/// <summary>
	/// FactoryAnimation, AppleTreeAnimation and Farm may be null on item types that lack them.
	/// CustomLateUpdate only forwards to those that are present, but Set's default branch calls
	/// FactoryAnimation directly.
	/// </summary>
	public FactoryAnimationController FactoryAnimation;
	public AppleTreeController AppleTreeAnimation;
	public FarmController Farm;
	public GameObject UI;
	public GameObject HungryAnimObj;
	/// <summary>
	/// Sale-factory highlight animator. setSaleFactoryCount sets its Highlight bool every frame,
	/// and the bool is true only when the player's own sold count is above zero.
	/// </summary>
	public Animator saleFactoryHighligher;

	/// <summary>
	/// Container for the ready-to-collect icons. Each child is named after its product id, so
	/// clicked can find and destroy one icon with Find(pi.ToString()).
	/// </summary>
	public Transform parentForShowIcon;



	public Animator dogAnimator;
	/// <summary>
	/// Loop condition of the highlight coroutine. Setting it false stops the pulse only after the
	/// current grow-and-shrink cycle ends.
	/// </summary>
	private bool highlightItem = false;




	/// <summary>
	/// Gates whether clicked offers the edit button (through ShowInputUI.GMapItem) for pet houses,
	/// the roadside shop and the lucky wheel.
	/// </summary>
	public bool Editable = true;
	/// <summary>
	/// With duration 0.5 and speed 1, reapeatLearp gets rate = 1/0.5 * 1 = 2, so a one-way scale
	/// change takes about 0.5 s, or about 0.25 s with speedMultiplier 2.
	/// </summary>
	private float duration = 0.5f;
	private float speed = 1f;
	/// <summary>
	/// Scratch vector used by setZPostion to copy the transform position with z set to 0.
	/// </summary>
	private Vector3 positionToSet = new Vector3();

	/// <summary>
	/// Reads and writes the isometric coordinates on isoObject, not the transform's world position.
	/// positionX/Y/Z below work the same way, one axis at a time.
	/// </summary>
	public Vector3 position
	{
		get
		{
			return isoObject.position;
		}
		set
		{
			isoObject.position = value;
		}
	}
	public Vector3 size
	{
		get
		{
			return isoObject.size;
		}
	}

	public MapItem Item
	{
		get
		{
			return item;
		}
		set
		{
			item = value;
		}
	}

	public float positionX
	{
		get
		{
			return isoObject.positionX;
		}
		set
		{
			isoObject.positionX = value;
		}
	}

	public float positionY
	{
		get
		{
			return isoObject.positionY;
		}
		set
		{
			isoObject.positionY = value;
		}
	}

	public float positionZ
	{
		get
		{
			return isoObject.positionZ;
		}
		set
		{
			isoObject.positionZ = value;
		}
	}

	/// <summary>
	/// Subscribes to the static event that every MapItem raises. OnDisable removes the handler
	/// again, so a disabled view never reacts to state changes.
	/// </summary>
	void OnEnable()
	{
		MapItem.FactoryStateChange += onStateChange;
	}

	/// <summary>
	/// Read by OpenPage. When true, the click makes this the selected view; when false, the
	/// selection is cleared. OpenPage sets it back to true either way, and clicked sets it false
	/// only when a factory has products waiting.
	/// </summary>
	private bool handleSelected = true;

	private bool prevOnScree = false;

	/// <summary>
	/// Scale bounce used as click feedback. With repeat false it grows by 2% and shrinks back at
	/// double speed, then calls OpenPage. Supermarket-tagged objects open at the peak, about 0.25 s
	/// in, and others after the shrink, about 0.5 s in. With repeat true it pulses at normal speed
	/// for as long as currentClickedState stays true.
	/// </summary>
	private IEnumerator ClickRoutine(bool repeat)
	{
		Vector3 startScale = Vector3.one;
		Vector3 endScale = startScale*1.02f;
		if (!repeat)
		{
			yield return reapeatLearp(startScale, endScale, duration, 2);
			if (gameObject.CompareTag(SupermallConstants.TAG_SuperMarket))
			{
				OpenPage ();
			}
			yield return reapeatLearp(endScale, startScale, duration, 2);
			if (!gameObject.CompareTag (SupermallConstants.TAG_SuperMarket)) {
				OpenPage ();
			}
		}
		else 
		{
			// The do-while runs at least one full pulse even if handleMikeCount has already
			// cleared currentClickedState.
			do
			{
				yield return reapeatLearp(startScale, endScale, duration,1);
				yield return reapeatLearp(endScale, startScale, duration,1);
			}
			while (currentClickedState);
		}
	}

	/// <summary>
	/// Passing true starts the highlight coroutine. Passing false starts nothing and only lets a
	/// running loop end at its next check.
	/// </summary>
	public void highlighTheObject(bool _highlight)
	{
		highlightItem = _highlight;
		if (highlightItem )
		{
			StartCoroutine (highlight ());
		}
	}
	private IEnumerator highlight()
	{
		Vector3 startScale = Vector3.one;
		// Highlight grows the object by 5%, more than the 2% click bounce, and keeps pulsing for
		// as long as highlightItem stays true.
		Vector3 endScale = startScale*1.05f;
		do 
		{
			yield return reapeatLearp(startScale, endScale, duration,1);
			yield return reapeatLearp(endScale, startScale, duration,1);
		}while (highlightItem);
	}
	/// <summary>
	/// Scales from a to b by moving i from 0 past 1 at rate per second. Example: duration 0.5,
	/// speed 1, multiplier 2 gives rate 4, so at 60 fps i rises by about 0.067 a frame and the lerp
	/// ends after about 15 frames.
	/// </summary>
	private IEnumerator reapeatLearp(Vector3 a, Vector3 b, float duration,int speedMultiplier=1) 
	{
		float i = 0.0f;
		float rate = 1.0f/duration * (speed * speedMultiplier);
		while (i < 1.0f) 
		{
			i += Time.deltaTime * rate;
			// On the last frame i usually goes past 1. Vector3.Lerp clamps t to [0,1], so the
			// final scale lands exactly on b.
			transform.localScale = Vector3.Lerp(a, b, i);
			yield return null;
		}
	}





	void OnDisable()
	{
		MapItem.FactoryStateChange -= onStateChange;
	}

	/// <summary>
	/// Every live view receives every item's state change. The construction-animation refresh below
	/// runs before the UniqueId filter, so it re-evaluates this view's own item whenever any item
	/// changes.
	/// </summary>
	private void onStateChange(MapItem _item, int state)
	{
		// Views whose FactoryType is NONE ignore all state events.
		if (FactoryType == FACTORY_TYPE.NONE)
		{
			return;
		}

		// ChangeConstructionAnim sets donNotCallFactoryAnimation in its
		// NEW_BUILDING_FOR_TO_DO_HELP branch. After that, this block no longer runs for this view,
		// because nothing shown clears the flag.
		if (!donNotCallFactoryAnimation)
		{
			ChangeConstructionAnim();
			donNotCallFactoryAnimation = false;
		}


		// Everything below applies only when the event is about this view's own item.
		if (_item.UniqueId == item.UniqueId)
		{
			
			if (FactoryAnimation != null)
			{
				FactoryAnimation.SetAnimation(state);
			}

			// Because && binds tighter than ||, this reads as (ItemId 0 or 1 and state ITEM_READY)
			// or state READY_FOR_COLLECT for any item id. It tests this view's item.State, not the
			// state argument of the event.
			if ((_item.ItemId == 0 || _item.ItemId == 1) && item.State == FactoryDetails.STATE_ITEM_READY ||item.State == FactoryDetails.STATE_ITEM_READY_FOR_COLLECT)
			{
				MapEngine.Instance.showEffect(this.transform.position, 3,1.5f);
				SoundManager.Stop(SOUND.ITEM_READY);
				SoundManager.Play(SOUND.ITEM_READY);


			}

			if (UI != null)
			{
				// Rebuilds the icon row from scratch. Unity's Destroy only takes effect at the end
				// of the frame, so childCount does not shrink while the loop walks the children by
				// index.
				if (item.ProductToCollect.Count > 0)
				{
					UI.SetActive(true);
					if (parentForShowIcon != null)
					{
						for (int index = 0; index < parentForShowIcon.childCount; index++)
						{
							Destroy(parentForShowIcon.GetChild(index).gameObject);
						}
					}
					// Adds one icon per entry, duplicates included. Each call also plays the ready
					// effect and sound, because handleEffect keeps its default of true.
					for (int index = 0; index < item.ProductToCollect.Count; index++)
					{
						PRODUCT_IDS pId = item.ProductToCollect[index];
						SetDataReadyToCollect(pId);
					}
				}
				else
				{
					// With nothing to collect, the list, the icons and the UI object are all
					// cleared together.
					CollectionProduct.Clear();
					for (int index = 0; index < parentForShowIcon.childCount; index++)
					{
						Destroy(parentForShowIcon.GetChild(index).gameObject);
					}
					UI.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// Adds one icon for pId under parentForShowIcon and does nothing if that container is missing.
	/// Pass handleEffect false to restore icons silently, as Set does on load.
	/// </summary>
	public void SetDataReadyToCollect(PRODUCT_IDS pId,bool handleEffect = true)
	{
		if (parentForShowIcon != null)
		{
			Image i = Instantiate(MapAssets.IconForProductComlete) as Image;
			i.transform.position = Vector3.zero;
			i.name = pId.ToString();
			i.transform.SetParent(parentForShowIcon);
			// After reparenting, the icon's local z is forced to 0 so it sits in the container's
			// plane while keeping its x and y.
			i.transform.localPosition = new Vector3(i.transform.localPosition.x,i.transform.localPosition.y,0);

			// Cowshed and hen coop icons are drawn at 0.8 scale, and all other types at full
			// scale.
			if (FactoryType == FACTORY_TYPE.COWSHED || FactoryType == FACTORY_TYPE.HENCOOP)
			{i.transform.localScale = new Vector2(0.8f,0.8f);}
			else
			{i.transform.localScale = Vector3.one;}
		

			i.sprite = LoadAllAssets.GetProductIcon(pId);

			// If there is no regular product icon, it falls back to the icon named by the
			// product's OrganincProductIconName.
			if (i.sprite == null)
			{
				ProductInfo pinfo = Inventory.getProduct(pId);
				i.sprite = LoadAllAssets.GetProductIconO(pinfo.OrganincProductIconName);
			}

			if (UI != null)
			{
				if (handleEffect)
				{
					MapEngine.Instance.showEffect(UI.transform.position, 3, 1.5f);
					SoundManager.Play(SOUND.ITEM_READY);
				}
			}

		}
	}

	/// <summary>
	/// Applies only to APPLE_TREE. It starts a fresh COMPLETE_JOB job for every production item,
	/// using the product's Time from now. It registers the job with JobController, appends the item
	/// to its parent's queue and points the tree animation at it. StartConstruction calls it for
	/// ItemId 0, and the apple harvest in OnMouseOver calls it to regrow.
	/// </summary>
	public void DefaultFactory(bool completeTask = false)
	{
		if (FactoryType == global::FACTORY_TYPE.APPLE_TREE)
		{
			for (int index = 0; index < item.ProductionItems.Length; index++)
			{
				item.ProductionItems[index].State = ProductionItem.STATE_PRODUCTION_ON;
				item.ProductionItems[index].Parent.State = FactoryDetails.STATE_WORKING_ON;
				ProductInfo m = Inventory.GetProduct(item.ProductionItems[index].ItemID);
				item.ProductionItems[index].Job = new Job(Util.getCurrentMillis(), m.Time, (int)HTTP_STATE.COMPLETE_JOB, item.ProductionItems[index]);
				JobController.getInstance().addJob(item.ProductionItems[index].Job);
				item.ProductionItems[index].Parent.QueueForProduction.Add(item.ProductionItems[index]);
				AppleTreeAnimation.SetAnim(item.ProductionItems[index].Job);
				// completeTask finishes each new job at once, after it has been registered and
				// queued.
				if (completeTask)
				{
					item.ProductionItems[index].Job.FinishThisTask();
				}
			}
		}
	}

	

	/// <summary>
	/// Runs through Invoke by method name, so renaming it silently breaks the call from
	/// StartConstruction. It only acts when this object's tag matches the current help's target
	/// tag. It then sets disabledHelp so that showHandAfterAnimComplete will later put the hand
	/// back on this item.
	/// </summary>
	public void disableCurrentHelpOnConstruction()
	{
		if (gameObject.CompareTag(Singleton<FtueManager>.Instance.getActualCurrentHelp().actionObjectTag))
		{
			Singleton<FtueManager>.Instance.disableCurrentHelp();
			disabledHelp = true;
			if (ShowTimeUI.Instance.isActive())
			{
				// The time UI is hidden only when it is showing this very item, matched by
				// UniqueId.
				if (ShowTimeUI.Instance.Item.UniqueId.Equals(item.UniqueId))
				{
					ShowTimeUI.Instance.DisableObject();
				}
			}
		}

	}

	/// <summary>
	/// Invoked by name one second after a finished building is first opened in OnMouseUpAsButton.
	/// It shows the hungry object if one exists and re-shows the help for this tag.
	/// </summary>
	public void showCurrentHelp()
	{
		if (HungryAnimObj != null)
		{
			HungryAnimObj.SetActive(true);
		}
		if (gameObject.CompareTag(Singleton<FtueManager>.Instance.getActualCurrentHelp().actionObjectTag))
		{
			Singleton<FtueManager>.Instance.showCurrentHelp();
		}
	}

	/// <summary>
	/// Written by handleMikeCount when this view becomes or stops being the selected view, and read
	/// as the loop condition of ClickRoutine(true).
	/// </summary>
	bool currentClickedState = false;

	/// <summary>
	/// Order matters. The state is set first so that animators and ShowTimeUI see an
	/// under-construction item. The job is attached to Item before it is finished or registered. A
	/// zero construction time completes immediately, without the timer UI.
	/// </summary>
	public void StartConstruction()
	{
		item.State = FactoryDetails.STATE_FACTORYBUILDING_UNDER_CONSTRUCTION;
		if (ConstructionAnimator != null)
		{
			// Sets the Construction integer to 0. ChangeConstructionAnim later moves it to 1–4 as
			// the item's state changes.
			ConstructionAnimator.SetInteger(SupermallConstants.Construction, 0);
			// A 0.01 s Invoke defers the help check by at least one frame, after this method and
			// the current event have finished.
			Invoke("disableCurrentHelpOnConstruction", 0.01f);
			// The notification delay is in whole seconds. For example, a ConstructionTime of 90400
			// ms gives TotalSeconds 90.4, which rounds to 90.
			Singleton<LocalNotificationManager>.Instance.addConstructionCompleteNotification(Factory.getFactoryName(item.FactoryDetails.TYPE),Mathf.RoundToInt((float)TimeSpan.FromMilliseconds(item.FactoryDetails.ConstructionTime).TotalSeconds),Item);
		}
		Job job = new Job(Util.getCurrentMillis(), item.FactoryDetails.ConstructionTime, Item);
		Item.JobAssign = job;
		if (item.FactoryDetails.ConstructionTime == 0)
		{
			job.FinishThisTask();
			JobController.getInstance().addJob(job);
		}
		else
		{
			JobController.getInstance().addJob(job);
			ShowTimeUI.Instance.SetData(transform, Factory.getFactoryName(item.FactoryDetails.TYPE), item.JobAssign, (FACTORY_TYPE)item.ItemId, item);
		}
		// ItemId 0 also starts apple-tree style production right away through DefaultFactory.
		if (item.ItemId == 0)
		{
			DefaultFactory();
		}

		// Without a construction animator, the XP for the build is shown right away. With one, the
		// XP is shown when the player opens the finished building in OnMouseUpAsButton.
		if (ConstructionAnimator == null)
		{
			int xp = Util.CalculateXp(item.FactoryDetails.ConstructionTime);
			HudEffect.Insatnce.addXpEffect(transform.position, xp);
		}
	}

	/// <summary>
	/// Its parent must carry an Animator, because setMikeAvailableCOunt reads and writes the State
	/// integer on that parent.
	/// </summary>
	public GameObject cowBoyObject;



	/// <summary>
	/// Set to true once the NEW_BUILDING_FOR_TO_DO_HELP animation has played. onStateChange then
	/// stops calling ChangeConstructionAnim for this view.
	/// </summary>
	private bool donNotCallFactoryAnimation = false;

	public void EnableCowboyObject(bool enablke)
	{
		cowBoyObject.SetActive(enablke);
	}

	

	/// <summary>
	/// Maps item.State to the Construction integer. Under construction gives 1. Construction over
	/// gives 2, hides this item's timer and queues the hand after 2 s. NEW_BUILDING_FOR_TO_DO_HELP
	/// gives 3, moves the item to WORKING and turns the animator off after 2.3 s. Any other state
	/// gives 4, turns the animator off after 0.1 s and plays the animal sound.
	/// </summary>
	public void ChangeConstructionAnim()
	{
		if (ConstructionAnimator != null)
		{
			if (item.State == FactoryDetails.STATE_FACTORYBUILDING_UNDER_CONSTRUCTION)
			{
				if (ConstructionAnimator != null)
				{
					ConstructionAnimator.SetInteger(SupermallConstants.Construction, 1);
				}
			}
			else if (item.State == FactoryDetails.STATE_FACTORYBUILDING_CONSTRUCTION_OVER)
			{
				if (ShowTimeUI.Instance.isActive())
				{
					if (ShowTimeUI.Instance.Item.UniqueId.Equals(item.UniqueId))
					{
						ShowTimeUI.Instance.DisableObject();
					}
				}
				ConstructionAnimator.SetInteger(SupermallConstants.Construction, 2);

				showHandOnThisItem(2);
			}
			else if (item.State == FactoryDetails.STATE_NEW_BUILDING_FOR_TO_DO_HELP)
			{
				ConstructionAnimator.SetInteger(SupermallConstants.Construction, 3);
				Invoke("disableConstructionAnimation", 2.3f);
				donNotCallFactoryAnimation = true;
				// The state moves straight to WORKING, so a later call with this item lands in the
				// last branch.
				item.State = FactoryDetails.STATE_FACTORYBUILDING_WORKING;
				showHandOnThisItem(2);
			}
			else
			{
				ConstructionAnimator.SetInteger(SupermallConstants.Construction, 4);
				Invoke("disableConstructionAnimation", 0.1f);
				// SoundManager.Factory records which factory types have already played their
				// animal sound, so each type plays it once. OnMouseUpAsButton and clicked repeat
				// the same check.
				if (!Singleton<SoundManager>.Instance.Factory.Contains(FactoryType))
				{
					Singleton<SoundManager>.Instance.Factory.Add(FactoryType);
					SoundManager.AnimalSound(FactoryType);
				}
			}
		}
	}
	/// <summary>
	/// Leaves the Construction integer at 4 and then disables the animator so it stays in its last
	/// pose. It runs through Invoke by name.
	/// </summary>
	private void disableConstructionAnimation()
	{
		ConstructionAnimator.SetInteger(SupermallConstants.Construction, 4);
		if ((bool)ConstructionAnimator)
		{
			ConstructionAnimator.enabled = false;
		}
	}

	/// <summary>
	/// Sets FactoryMode to 5 at once, then to 3 one second later through invokeEffect. Both steps
	/// are skipped when FactoryModeAnim is missing, but the Invoke is still queued.
	/// </summary>
	public void showEditEffcect()
	{
		if ((bool)FactoryModeAnim)
		{
			FactoryModeAnim.SetInteger(SupermallConstants.FactoryMode, 5);
		}
		Invoke("invokeEffect", 1.0f);
		
	}

	private void invokeEffect()
	{
		if ((bool)FactoryModeAnim)
		{
			FactoryModeAnim.SetInteger(SupermallConstants.FactoryMode, 3);
		}
	}

	/// <summary>
	/// time is in seconds. The hand appears only if disabledHelp was set earlier by
	/// disableCurrentHelpOnConstruction.
	/// </summary>
	public void showHandOnThisItem(float time)
	{
		Invoke("showHandAfterAnimComplete", time);
	}

	public bool disabledHelp = false;

	/// <summary>
	/// Clears disabledHelp after use, so the hand is shown once for each time the help is disabled.
	/// </summary>
	public void showHandAfterAnimComplete()
	{
		if (disabledHelp)
		{
			Vector3 position = Vector3.zero;
			position = gameObject.transform.position;
			// Height offset above the object depends on its tag: farm +0.4, apple tree +1.3,
			// others +2. Example: a building at y = 3 gets the hand at y = 5.
			if (gameObject.CompareTag(SupermallConstants.TAG_Farm))
			{
					position.y = position.y + 0.4f;
			}
			else if (gameObject.CompareTag(SupermallConstants.TAG_AppleTree))
			{
					position.y = position.y + 1.3f;
			}
			else
			{
					position.y = position.y + 2;
			}
			Singleton<FtueManager>.Instance.ShowHandAtPostion(position);
			disabledHelp = false;
		}
	}

	/// <summary>
	/// Fences are left alone, because their look comes from HandleFenceAnimations. Otherwise FlipID
	/// 1 or 3 forces a positive x scale and any other FlipID forces a negative one. Math.Abs makes
	/// this idempotent: scale x 1.5 with FlipID 2 becomes -1.5, and a second call keeps -1.5.
	/// </summary>
	public void handleFlip()
	{
		if (!isFenceType(decorative_type))
		{
			// The non-flippable branch touches Layer without a null check, unlike the flippable
			// branch below.
			if (!MapEngine.Instance.isFlipAble(FactoryType, decorative_type))
			{
				if (Item.FlipID == 1 || Item.FlipID == 3)
				{
					Layer.transform.localScale = new Vector3(Mathf.Abs(Layer.transform.localScale.x), Layer.transform.localScale.y, Layer.transform.localScale.z);
				}
				else
				{
					Layer.transform.localScale = new Vector3(-1 * Mathf.Abs(Layer.transform.localScale.x), Layer.transform.localScale.y, Layer.transform.localScale.z);
				}
			}
			else
			{
				if (Layer != null)
				{
					if (Item.FlipID == 1 || Item.FlipID == 3)
					{
						Layer.transform.localScale = new Vector3(Mathf.Abs(Layer.transform.localScale.x), Layer.transform.localScale.y, Layer.transform.localScale.z);
					}
					else
					{
						Layer.transform.localScale = new Vector3(-1 * Mathf.Abs(Layer.transform.localScale.x), Layer.transform.localScale.y, Layer.transform.localScale.z);
					}
				}
			}
		}
	}
	/// <summary>
	/// Set only by addDog or addCat, which Set calls for DOG_HOUSE and CAT_HOUSE. clicked,
	/// OnMouseOver, CustomLateUpdate and changeDogSourcePostion all use it.
	/// </summary>
	private PetController pet;

	public void addDog()
	{
		// The grid node is looked up by the item's row and column and marked walkable before the
		// pet is unlocked at its position.
		ANodeMap node = GridMap.GetNode(new int[]{Item.MapItemPositionRow,Item.MapItemPositionCol});
		node.walkable = true;

		pet 				= PetManager.Instance.unlockPet(Pet.DOG,node.position);
	}

	public void addCat()
	{
		ANodeMap node = GridMap.GetNode(new int[]{Item.MapItemPositionRow,Item.MapItemPositionCol});
		node.walkable = true;

		pet 				= PetManager.Instance.unlockPet(Pet.CAT,node.position);
	}

	/// <summary>
	/// Moves an existing pet's source to the item's current grid node. addDog or addCat must have
	/// run first, or pet is null.
	/// </summary>
	public void changeDogSourcePostion()
	{

		ANodeMap node = GridMap.GetNode(new int[]{Item.MapItemPositionRow,Item.MapItemPositionCol});
		node.walkable = true;
		pet.changeSourcePostion(node.position);
	}

	/// <summary>
	/// Builds the view from Item: type-specific setup, isometric position from row and column,
	/// silent restore of pending collect icons, collision cells in the map scene, then the flip.
	/// Item must be assigned first.
	/// </summary>
	public void Set()
	{
		

		switch (FactoryType)
		{
		case FACTORY_TYPE.APPLE_TREE:
			decorative_type = Decorative_type.NONE;
			// The tree always reads ProductionItems[0], so an apple tree item needs at least one
			// production item.
			AppleTreeAnimation.SetAnim (item.ProductionItems [0].Job);
			break;
		case FACTORY_TYPE.FARM:
			// An empty plot (ItemID NONE) gets no seed, and its decorative_type is left unchanged.
			if (item.ProductionItems[0].ItemID != PRODUCT_IDS.NONE)
			{
				decorative_type = Decorative_type.NONE;
				Farm.plantId = item.ProductionItems[0].ItemID;
				GameObject g = MapAssets.GetSeed(Farm.plantId);
				GameObject g1 = Instantiate(g) as GameObject;
				// Instantiate adds a "(Clone)" suffix to the name. The prefab's name is copied
				// back so the seed carries the same name as its prefab.
				g1.name = g.name;
				g1.transform.SetParent(Farm.parent);
				g1.transform.localPosition = Vector3.zero;
				Farm.SetAnim(item.ProductionItems[0].Job);
				Farm.SetField(Farm.plantId);
			}
			break;
		case FACTORY_TYPE.COWSHED:
		case FACTORY_TYPE.HENCOOP:
			decorative_type = Decorative_type.NONE;
			break;
		case FACTORY_TYPE.MARKET:
			decorative_type = Decorative_type.NONE;
			// The deal badge is shown only once the supermarket has been repaired.
			if (Singleton<FtueManager>.Instance.SuperMarketRepaired)
			{
				setMarketDealCount(0);
			}
			break;
		case FACTORY_TYPE.SUPPLIER:
			decorative_type = Decorative_type.NONE;
			break;

		case FACTORY_TYPE.DECORATIVE:
			break;
		case global::FACTORY_TYPE.BARN:
			break;

		case FACTORY_TYPE.CAT_HOUSE:
			addCat();
			break;
		case FACTORY_TYPE.DOG_HOUSE:
			addDog();
			break;

		case FACTORY_TYPE.SALE_FACTORY:
			
			break;
		// Any type without its own case, such as the production factories, gets its animation
		// state straight from item.State.
		default:
			decorative_type = global::Decorative_type.NONE;
			FactoryAnimation.SetAnimation(item.State);
			break;
		}


		// Row becomes isometric X and column becomes isometric Y, with Z forced to 0.
		positionX = (item.MapItemPositionRow);
		positionY = (item.MapItemPositionCol);
		positionZ = 0;
		if (item.ProductToCollect != null && item.ProductToCollect.Count > 0 )
		{
			if (UI != null)
			{
				UI.SetActive(true);
			}
			if (parentForShowIcon != null)
			{
				for (int index = 0; index < parentForShowIcon.childCount; index++)
				{
					Destroy(parentForShowIcon.GetChild(index).gameObject);
				}
			}
			for (int index = 0; index < item.ProductToCollect.Count; index++)
			{
				// Passing false restores the icons without the ready effect and sound that
				// onStateChange would play.
				SetDataReadyToCollect(item.ProductToCollect[index],false);
			}
		}
		// Collision cells are written only in the map scene and not in other scenes such as the
		// friends map.
		if (Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME))
		{
			Util.writeCollisionCell(item.MapItemPositionRow, item.MapItemPositionCol, Item, false);
		}

		if (!isFenceType(decorative_type))
		{
			if (!MapEngine.Instance.isFlipAble(FactoryType, decorative_type))
			{
				// Non-flippable items have FlipID reset to 0. Multiplying by 1 keeps whatever sign
				// the layer's x scale already has.
				Item.FlipID = 0;
				if (Layer != null)
				{
					Layer.transform.localScale = new Vector3(Layer.transform.localScale.x * 1, Layer.transform.localScale.y, Layer.transform.localScale.z);
				}	
			}
			else
			{
				if (Layer != null)
				{
					// For flippable items, FlipID 1 or 3 keeps the current scale and any other
					// value forces a negative x scale.
					if (Item.FlipID == 1 || Item.FlipID == 3)
					{
						Layer.transform.localScale = new Vector3(Layer.transform.localScale.x * 1, Layer.transform.localScale.y, Layer.transform.localScale.z);
					}
					else
					{
						Layer.transform.localScale = new Vector3(-1 * Mathf.Abs(Layer.transform.localScale.x), Layer.transform.localScale.y, Layer.transform.localScale.z);
					}
				}
			}
		}
	}


	

	/// <summary>
	/// Returns 0 to 2 transports, the cart and/or the truck. Each is included only when it exists,
	/// is WAITING_FOR_ORDER and holds a non-null Reward.
	/// </summary>
	private List<MapTransport> checkAnyRewardAvailableToCollect()
	{
		List<MapTransport> mpList = new List<MapTransport>();
		if (MapDemandGenerationUnit.Instance.cart != null)
		{
			if (MapDemandGenerationUnit.Instance.cart.MapTransoportDetails.State == TRANSPOPRT_STATE.WAITING_FOR_ORDER && MapDemandGenerationUnit.Instance.cart.MapTransoportDetails.Reward != null)
			{
				mpList.Add(MapDemandGenerationUnit.Instance.cart);
			}
		}
		if (MapDemandGenerationUnit.Instance.truck != null)
		{
			if (MapDemandGenerationUnit.Instance.truck.MapTransoportDetails.State == TRANSPOPRT_STATE.WAITING_FOR_ORDER && MapDemandGenerationUnit.Instance.truck.MapTransoportDetails.Reward != null)
			{
				mpList.Add(MapDemandGenerationUnit.Instance.truck);
			}
		}
		return mpList;
	}

	/// <summary>
	/// Usually reached from ClickRoutine after the bounce. It first updates MapEngine's selected
	/// view, which handleMikeCount turns into a repeating pulse. It then opens a page, or runs
	/// page-specific logic, based on PageID.
	/// </summary>
	public void OpenPage()
	{
		
		
		if (handleSelected)
		{
			
			MapEngine.Instance.SelectedMapItemView = this;
			handleSelected = true;
		}
		else
		{
			
			MapEngine.Instance.SelectedMapItemView = null;
			handleSelected = true;
		}

	

		// For MARKETPLACE this opens the MARKETPLACE page first, and the switch below then also
		// opens SELLER_SHOP.
		if (PageID != UI_PAGES_ID.NONE && PageID != UI_PAGES_ID.DemandPopup && PageID != UI_PAGES_ID.RoadsideShopUI && PageID != UI_PAGES_ID.GLASS_SUPER_MALL)
		{
			ShowInputUI.Instance.DisableObject(true);
			ShowTimeUI.Instance.DisableObject();
			UIManager.ShowPage(PageID);

		}

		switch (PageID)
		{
			case UI_PAGES_ID.RoadsideShopUI:
				SoundManager.Play(SOUND.BTN_CLICK);
				UIManager.ShowPage(PageID);
				break;
			case UI_PAGES_ID.DemandPopup:
				// Waiting transport rewards take priority. Each transport gets its click handler
				// run in place of the demand popup, and the popup opens only when none is waiting.
				List<MapTransport> mpList = checkAnyRewardAvailableToCollect();
				if (mpList.Count > 0)
				{
					for (int i=0;i<mpList.Count;i++)
					{
						mpList[i].customOnMouseUpAsButton();
					}
					if (mpList.Count >= 1)
					{
						EnableCowboyObject(true);
					}
				}
				else
				{
					ShowInputUI.Instance.DisableObject(true);
					ShowTimeUI.Instance.DisableObject();
					UIManager.ShowPage(PageID);
				}
				break;

			case UI_PAGES_ID.MARKETPLACE:
				UIManager.ShowPage(UI_PAGES_ID.SELLER_SHOP);
				SoundManager.Play(SOUND.BTN_CLICK);
				Singleton<SellerShopUI>.Instance.SetData(Market.getSamSeller(), this);
				break;
			case UI_PAGES_ID.GLASS_SUPER_MALL:
				SoundManager.Play(SOUND.ITEM_CLICK);

				// With the HUD disabled, a click only queues a storage-data request. Otherwise the
				// glass mall is gated by XP.CurrentXP, and ShelvesInfo is reset before the scene
				// loads.
				if (UIManager.disableHud)
				{
					Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.GET_STORAGE_DATA);
				}
				else
				{
					if(XP.CurrentXP < SupermallConstants.GLASS_MALL_UNLOCK_LEVEL)
					{
						Singleton<TextManager>.Instance.addText(gameObject, TextManager.TEXTS.UNLOCKED_AT_LEVEL,string.Empty,false,SupermallConstants.GLASS_MALL_UNLOCK_LEVEL);
					}
					else
					{
						ShelvesInfo.setInstace(null);
						Singleton<DummyLoading>.Instance.startLoadingObject(false, true);
						Singleton<SceneLoader>.Instance.LoadScene(SupermallConstants.GLASS_GAMEPLAY_SCENE_NAME);
					}
				}

				break;
			case UI_PAGES_ID.SUPER_MALL:
				// The gameplay scene loads only after the supermarket is repaired and the first
				// deal is bought. Help is marked done and data is saved before the load. Before
				// the repair, a click repairs it only while the character help UI is active.
				if (Singleton<FtueManager>.Instance.SuperMarketRepaired)
				{
					if (Singleton<FtueManager>.Instance.BaughtFirstDeal)
					{
						FtueManager.callHelpActionDone();
						Singleton<GameEngine>.Instance.saveData();
						DemandGenerationDetails.getInstance().RemoveInActiveMapCustomers();

						ShelvesInfo.setInstace(null);

						Singleton<DummyLoading>.Instance.startLoadingObject(false, true);
						Singleton<SceneLoader>.Instance.LoadScene(SupermallConstants.GAMEPLAY_SCENE_NAME);
						UIManager.CurrentPage = UI_PAGES_ID.NONE;
					}
				}
				else if(Singleton<CharactorHelpUIHandler>.Instance.gameObject.activeSelf)
				{
					Singleton<FtueManager>.Instance.repairSuperMarket();

				}
				break;
			case UI_PAGES_ID.BARN:

				Singleton<BarnUI>.Instance.SetData(true);

				break;
			case UI_PAGES_ID.ITEM_PRODUCTION:
				// The production page gets this view so it can read the item and its queue.
				FactoryProductionViewScreen.Instance.SetData(this);
				break;
		}

	}

	/// <summary>
	/// Raycasts through every EventSystem raycaster at the mouse position and treats any hit as
	/// "over UI". A UnityException is logged and counts as false.
	/// </summary>
	private bool IsPointerOverUIObject()
	{
	

		try
		{
			//This section prevents control clicks falling through to the world.
			var eventDataCurrentPosition = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current);
			eventDataCurrentPosition.position = new UnityEngine.Vector2(UnityEngine.Input.mousePosition.x, UnityEngine.Input.mousePosition.y);
			List<UnityEngine.EventSystems.RaycastResult> results = new List<UnityEngine.EventSystems.RaycastResult>();
			UnityEngine.EventSystems.EventSystem.current.RaycastAll(eventDataCurrentPosition, results);

			return results.Count >= 1;

		}
		catch (UnityException ex)
		{
			Debug.Log("Exception " + ex.Message);
		}
		return false;
	}


	/// <summary>
	/// Last fulfilled-demand count. The count effect plays only when the new count differs from it.
	/// setMikePrevCount lets a caller seed it so the next change does not fire the effect.
	/// </summary>
	int prevMikeAvailableCOunt = 0;
	public void setMikePrevCount(int value)
	{
		prevMikeAvailableCOunt = value;
	}

	/// <summary>
	/// Runs every on-screen frame for SUPPLIER through handleMikeCount. Above the unlock level it
	/// shows the fulfilled count in green with animator State 0. If nothing is fulfilled, it shows
	/// the total multiple-demand count in red with State 1. Below the level it forces State 1 and
	/// hides the badge.
	/// </summary>
	public void setMikeAvailableCOunt()
	{
		if (XP.CurrentXP >= DemandGenerationDetails.GANA_UNLOCK_XP_LEVEL)
		{
			int count = DemandGenerationDetails.getInstance().getCountOfMultipleDemandThatAreFullFilled();
			if (count > 0)
			{
				countUi.transform.parent.gameObject.SetActive(true);
				countUi.text = count + "";
				countUi.font = Localise.getFont();
				countUi.color = LoadAllAssets.Instance.greenDark;
				cowBoyObject.transform.parent.GetComponent<Animator>().SetInteger(SupermallConstants.State, 0);
			}
			else
			{
				cowBoyObject.transform.parent.GetComponent<Animator>().SetInteger(SupermallConstants.State, 1);
				countUi.transform.parent.gameObject.SetActive(true);
				countUi.text = DemandGenerationDetails.getInstance().getMultipleDemandsCount() + "";
				countUi.font = Localise.getFont();
				countUi.color = LoadAllAssets.Instance.RedDark;
			}
			// Compares the fulfilled count even when the red branch shows the total. Example:
			// fulfilled goes from 0 to 2, so the effect fires 0.3 s later and the stored value
			// becomes 2.
			if (prevMikeAvailableCOunt != count)
			{
				Invoke("InvokeMikeEffectCount", 0.3f);
			}
			prevMikeAvailableCOunt = count;
		}
		else
		{
			// The State integer is written only if it differs, so this per-frame call does not set
			// the animator every frame.
			Animator animator = cowBoyObject.transform.parent.GetComponent<Animator>();
			if (animator.GetInteger(SupermallConstants.State) != 1)
			{
				animator.SetInteger(SupermallConstants.State, 1);
			}
			countUi.transform.parent.gameObject.SetActive(false);
		}
	}

	private void InvokeMikeEffectCount()
	{
		MapEngine.Instance.showEffect(countUi.transform.position, 3, 1.5f);
		SoundManager.Play(SOUND.ITEM_READY);
	}

	/// <summary>
	/// Runs every frame for SALE_FACTORY from CustomLateUpdate. In the map scene, a sold count
	/// above zero shows green with the highlight on; otherwise the item sale count shows red. In
	/// other scenes the counts come from PlayerProfile.SelectedFriend and the highlight is always
	/// off.
	/// </summary>
	public void setSaleFactoryCount()
	{
		if (Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME))
		{
			if (XP.CurrentXP >= FtueManager.ROADS_SIDE_SHOP_UNLOCK)
			{
				countUi.transform.parent.gameObject.SetActive(true);
				int soldCount = PlayerProfile.getInstance().getSoldCount();
				if (soldCount > 0)
				{
					countUi.text = soldCount + "";
					countUi.color = LoadAllAssets.Instance.greenDark;
					saleFactoryHighligher.SetBool(SupermallConstants.Highlight, true);
				}
				else
				{
					soldCount = PlayerProfile.getInstance().getItemSaleCount();
					countUi.text = soldCount + "";
					countUi.color = LoadAllAssets.Instance.RedDark;
					saleFactoryHighligher.SetBool(SupermallConstants.Highlight, false);
				}
			}
			else
			{
				countUi.transform.parent.gameObject.SetActive(false);
				saleFactoryHighligher.SetBool(SupermallConstants.Highlight, false);
			}
		}
		else
		{
			saleFactoryHighligher.SetBool(SupermallConstants.Highlight, false);
			int soldCount = PlayerProfile.SelectedFriend.getSoldCount();
			if (soldCount > 0)
			{
				countUi.text = soldCount + "";
				countUi.color = LoadAllAssets.Instance.greenDark;
			}
			else
			{
				soldCount = PlayerProfile.SelectedFriend.getItemSaleCount();
				countUi.text = soldCount + "";
				countUi.color = LoadAllAssets.Instance.RedDark;
			}
		}
	}

	/// <summary>
	/// Badge value is the number of newly unlocked sellers (friend data in the friends scene) plus
	/// tempCount. Example: 2 new sellers and tempCount 1 show "3" with Availale 1. A result of 0 or
	/// less hides the badge.
	/// </summary>
	public void setMarketDealCount(int tempCount)
	{
		int count = 0;

		if (Util.getCurrentSceneName().Equals(SupermallConstants.FRIENDS_SCENE_NAME))
		{
			count = FriendsMapInfo.getNewSellerUnlockedCount();
		}
		else
		{
			count = Market.getNewSellerUnlockedCount();
		}

		count += tempCount;

		if ( count > 0)
		{
			countUi.transform.parent.gameObject.SetActive(true);
			countUi.text =count+"";
			countUi.font = Localise.getFont();
			samAnimator.SetInteger(SupermallConstants.Availale, 1);
		}
		else
		{
			samAnimator.SetInteger(SupermallConstants.Availale, 0);	
			countUi.transform.parent.gameObject.SetActive(false);
		}
	}


	/// <summary>
	/// Goes straight to clicked(), skipping the camera, help and scene gates in OnMouseUpAsButton.
	/// clicked still checks for an active UI page, scrolling and map mode.
	/// </summary>
	public void CustomMouseUp()
	{
		clicked();
	}

	/// <summary>
	/// Static, so it applies to every view. When it is true and help is complete, a click moves the
	/// camera and records this view in CameraController.clickedItemView, and clicked() is not
	/// called from here.
	/// </summary>
	public static bool moveCameraEnabledAfterClick = true;
	public void customMouseUpAsButton()
	{
		OnMouseUpAsButton();
	}

	/// <summary>
	/// Unity calls this when the mouse is released over the same collider it was pressed on. In the
	/// friends scene only the roadside shop reacts. Elsewhere the click passes the camera, UI and
	/// help gates, then branches on construction state.
	/// </summary>
	void OnMouseUpAsButton()
	{
		if (Util.getCurrentSceneName().Equals(SupermallConstants.FRIENDS_SCENE_NAME))
		{

			if (gameObject.tag.Equals(SupermallConstants.TAG_RoadSideShop))
			{
				if (!Util.IsPointerOverUIObject())
				{
					Singleton<FriendsUIhandler>.Instance.clickedShop();
					return;
				}
			}


			return;
		}
		// Any camera motion, a pointer over UI, a non-normal map mode or an active help overlay
		// ends the click. The only exception is MallUpgrader help, where the click finishes that
		// help instead.
		if (CameraController.Scrolling || CameraController.moveCamera || CameraController.isMoving || IsPointerOverUIObject() || (CameraController.moveCamera && !CameraController.moveCameraTouchEnabled) || MapEngine.Instance.MapMode != MapEngine.MAP_MODE.NORMAL || MapEngine.Instance.isShowingHelpForToDo() || MapDemandGenerationUnit.isMapDemandHelpActive || MapDemandGenerationUnit.isMikeHelpActive || SellerManagement.isShowingSellerHelp || MallUpgrader.isShowingHelp)
		{
			if (MallUpgrader.isShowingHelp && MallUpgrader.isShowingHelp)
			{
				// World to viewport to screen conversion places the unlock UI effect at the
				// upgrader's screen position.
				Vector3 unlockUiPosition = CameraController.mainCamera.WorldToViewportPoint(Singleton<MallUpgrader>.Instance.gameObject.transform.position);
				unlockUiPosition = CameraController.mainCamera.ViewportToScreenPoint(unlockUiPosition);
				SoundManager.Play(SOUND.ITEM_READY);
				MapEngine.Instance.showUIEffect(unlockUiPosition, Vector3.one, SupermallConstants.Ui_Effect_Unlock);
				Singleton<MallUpgrader>.Instance.UpdateUi ();
				MallUpgrader.isShowingHelp = false;
				CameraController.moveCameraTouchEnabled = false;

			}
			return;
		}
		// During the create-cream help, only DAIRY items respond to clicks.
		if (MapEngine.isCreateCreamFtueShow && FactoryType != global::FACTORY_TYPE.DAIRY )
		{
			return;
		}
		// A building still under construction with an opening effect shows its countdown.
		if (item.State == FactoryDetails.STATE_FACTORYBUILDING_UNDER_CONSTRUCTION && item.HasOpeningEffect())
		{
			ShowTimeUI.Instance.SetData(this.transform, Factory.getFactoryName(item.FactoryDetails.TYPE), item.JobAssign, (FACTORY_TYPE)item.ItemId,item);
		}
		else if ((item.State == FactoryDetails.STATE_FACTORYBUILDING_CONSTRUCTION_OVER) && item.HasOpeningEffect())
		{
			if(!Singleton<SoundManager>.Instance.Factory.Contains(FactoryType))
			{
				Singleton<SoundManager>.Instance.Factory.Add(FactoryType);
				SoundManager.AnimalSound(FactoryType);
			}
			
			FactoryDetails fd = Factory.GetFactory(item.ItemId);
			Dictionary<string, MapItemView> value;
			MapEngine.Instance.MapItemsOnMap.TryGetValue((int)fd.TYPE, out value);
			// Runs only when exactly one view of this factory type is on the map. It then adds at
			// most one Create_Product task: the first factory product that is not OrganicCreated,
			// is Locked or within reach of XP.CurrentXP, is not already a task, and whose id is
			// neither 8 nor 0.
			if (value!=null && value.Count == 1) // Check Factory Can be new unlock!!!
			{
				for (int i = 0; i < fd.FactoryItems.Length; i++)
				{
					ProductInfo pifa = Inventory.GetProduct(fd.FactoryItems[i]);
					if (!pifa.OrganicCreated)
					{
						if (pifa.Locked || XP.CurrentXP >= pifa.LevelForUnlock)
						{
							if (!ToDoHandler.getInstance().Contains(pifa.Id, TaskType.Create_Product))
							{
								if (pifa.Id != 8 && pifa.Id != 0)
								{
									ToDoHandler.getInstance().addTaskToClollectProduct(pifa.Id, TaskType.Create_Product);
									break;
								}
							}
						}
					}
				}
			}
			Invoke("showCurrentHelp", 1);
			// This state makes the next ChangeConstructionAnim call take its
			// NEW_BUILDING_FOR_TO_DO_HELP branch.
			item.State = FactoryDetails.STATE_NEW_BUILDING_FOR_TO_DO_HELP;
			Singleton<FtueManager>.Instance.GenerateButterFlyObjectAtPotion(transform.position);
			int xp = Util.CalculateXp(item.FactoryDetails.ConstructionTime);
			HudEffect.Insatnce.addXpEffect(transform.position, xp);

		}
		else
		{
			if(!Singleton<SoundManager>.Instance.Factory.Contains(FactoryType))
			{
				Singleton<SoundManager>.Instance.Factory.Add(FactoryType);
				SoundManager.AnimalSound(FactoryType);
			}
			// While a DRAG help targets farms, clicks on items that are neither WORKING nor
			// ITEM_READY are ignored.
			if(!Singleton<FtueManager>.Instance.isHelpComplete() && Singleton<FtueManager>.Instance.getActualCurrentHelp().actionObjectTag != null && Singleton<FtueManager>.Instance.getActualCurrentHelp().action == ACTION_TO_DO.DRAG && Singleton<FtueManager>.Instance.getActualCurrentHelp().actionObjectTag.Equals(SupermallConstants.TAG_Farm) && item.State != FactoryDetails.STATE_FACTORYBUILDING_WORKING && item.State != FactoryDetails.STATE_ITEM_READY)
			{
				return;
			}
			// Before help is complete, only the object whose tag matches the help's action tag
			// responds, and not even that one when the help's action is NONE.
			if ((!Singleton<FtueManager>.Instance.isHelpComplete() && !transform.gameObject.CompareTag(Singleton<FtueManager>.Instance.getActionTag())) || (!Singleton<FtueManager>.Instance.isHelpComplete() && transform.gameObject.CompareTag(Singleton<FtueManager>.Instance.getActionTag()) && Singleton<FtueManager>.Instance.getActualCurrentHelp().action == ACTION_TO_DO.NONE))
			{
				return;
			}
			if (Singleton<FtueManager>.Instance.isHelpComplete() && Singleton<FtueManager>.Instance.Hand.activeSelf)
			{
				Singleton<FtueManager>.Instance.Hand.SetActive(false);
			}

			// For the supermarket or glass mall when FTUE_INDEX is not 1, the hand helper is shown
			// and the click ends. A glass mall below the unlock level shows the level text
			// instead, with no return, and goes on to the camera or click step below.
			if(SupermallConstants.TAG_SuperMarket.Equals(gameObject.tag) || SupermallConstants.TAG_GlassSupermall.Equals(gameObject.tag))
			{
				if(Singleton<FtueManager>.Instance.FTUE_INDEX != 1)
				{
					if(XP.CurrentXP < SupermallConstants.GLASS_MALL_UNLOCK_LEVEL && SupermallConstants.TAG_GlassSupermall.Equals(gameObject.tag))
					{
						Singleton<TextManager>.Instance.addText(gameObject, TextManager.TEXTS.UNLOCKED_AT_LEVEL,string.Empty,false,SupermallConstants.GLASS_MALL_UNLOCK_LEVEL);
					}
					else
					{
						if(SupermallConstants.TAG_SuperMarket.Equals(gameObject.tag))
						{
							UIManager.Instance.enableHandObject();
						}
						else if(SupermallConstants.TAG_GlassSupermall.Equals(gameObject.tag))
						{
							UIManager.Instance.enableHandGlassSupermall();
						}
						return;
					}
				}
			}

			// Decorations never trigger a camera move; they always go straight to clicked().
			if (Singleton<FtueManager>.Instance.isHelpComplete() && moveCameraEnabledAfterClick && FactoryType != FACTORY_TYPE.DECORATIVE)
			{
				CameraController.moveCameraToDest(gameObject,false);
				CameraController.clickedItemView = this;
				CameraController.Scrolling = false;
			}
			else
			{
				clicked();
			}
		}
	}

	/// <summary>
	/// Handles the click itself, only when no UI page is active, the camera is not scrolling and
	/// the map is in normal mode. It branches on tag, and the first matching tag wins. Most
	/// branches start ClickRoutine(false), which calls OpenPage after the bounce.
	/// </summary>
	private void clicked()
	{
		
		if (!UIManager.isUIActive)
		{

			if (!CameraController.Scrolling)
			{
				if (MapEngine.Instance.MapMode == MapEngine.MAP_MODE.NORMAL)
				{
					// With help complete, the input and time UIs are hidden before the branch
					// reopens whichever applies.
					if (Singleton<FtueManager>.Instance.isHelpComplete())
					{
						ShowInputUI.Instance.DisableObject(false);
						ShowTimeUI.Instance.DisableObject();

					}
					if (gameObject.CompareTag(SupermallConstants.TAG_Dog_HOuse) || gameObject.CompareTag(SupermallConstants.TAG_Cat_HOuse))
					{
						if(!Singleton<SoundManager>.Instance.Factory.Contains(FactoryType))
						{
							Singleton<SoundManager>.Instance.Factory.Add(FactoryType);
							SoundManager.AnimalSound(FactoryType);
						}
						// A hungry pet opens the input UI so it can be fed. Otherwise the pet is
						// called and the edit button is offered. Either way pet must already
						// exist, created by Set.
						if(pet.PetdataActual.State == PetState.HUNGRY)
						{
							SoundManager.Play(SOUND.BELL_SOUND);
							dogAnimator.SetTrigger ("RingBell");
							StartCoroutine(ClickRoutine(false));

							ShowTimeUI.Instance.DisableObject();
							ShowInputUI.Instance.SetData(transform, item, FactoryType);


						}else{
							SoundManager.Play(SOUND.BELL_SOUND);
							dogAnimator.SetTrigger ("RingBell");
							StartCoroutine(ClickRoutine(false));
							pet.callPet();
							if (Editable)
							{
								ShowInputUI.Instance.GMapItem = item;
								ShowInputUI.Instance.EditButton.SetActive(true);
							}
						}
					}
					else if(gameObject.CompareTag(SupermallConstants.TAG_Decorative))
					{
						StartCoroutine(ClickRoutine(false));

						ShowTimeUI.Instance.DisableObject();
						ShowInputUI.Instance.SetData(transform, item, FactoryType);
					}
					else if (gameObject.CompareTag(SupermallConstants.TAG_Market))
					{
						if (UIManager.isUIActive)
						{
							
							return;
						}
						// Refreshes the market badge the same way setMarketDealCount does, but
						// without an extra count or animator change.
						if (countUi != null)
						{

							int count = 0;
							if (Util.getCurrentSceneName().Equals(SupermallConstants.FRIENDS_SCENE_NAME))
							{
								count = FriendsMapInfo.getNewSellerUnlockedCount();
							}
							else
							{
								count = Market.getNewSellerUnlockedCount();
							}

							if (count > 0)
							{
								if (countUi != null)
								{
									countUi.transform.parent.gameObject.SetActive(true);
									countUi.text = count + "";
									countUi.font = Localise.getFont();
								}
							}
							else
							{
								countUi.transform.parent.gameObject.SetActive(false);
							}
						}
						SoundManager.Play(SOUND.ITEM_CLICK);
						StartCoroutine(ClickRoutine(false));
					}
					else if (gameObject.CompareTag(SupermallConstants.TAG_RoadSideShop))
					{

						// Locked until XP.CurrentXP reaches the roadside-shop level. The edit
						// button appears only when Editable and no help overlay is running. The
						// same long overlay condition is repeated in several branches below.
						if (XP.CurrentXP < FtueManager.ROADS_SIDE_SHOP_UNLOCK)
						{
							Singleton<TextManager>.Instance.addText(gameObject, TextManager.TEXTS.UNLOCKED_AT_LEVEL,string.Empty,false,FtueManager.ROADS_SIDE_SHOP_UNLOCK);
						}
						else
						{
							StartCoroutine(ClickRoutine(false));
						}

						if (Editable)
						{
							if (MapDemandGenerationUnit.isMapDemandHelpActive || MapDemandGenerationUnit.isMikeHelpActive || MapEngine.isCreateCreamFtueShow || SellerManagement.isShowingSellerHelp || MallUpgrader.isShowingHelp || !Singleton<FtueManager>.Instance.isHelpComplete() || (DavidPopupHandler.isActive && Singleton<FtueManager>.Instance.IsDavidHelpShown))
							{
								ShowInputUI.Instance.EditButton.SetActive(false);
							}
							else
							{
								ShowInputUI.Instance.GMapItem = item;
								ShowInputUI.Instance.EditButton.SetActive(true);
							}
						}
					}
					else if (gameObject.CompareTag(SupermallConstants.TAG_LuckyWheel))
					{

						if (XP.CurrentXP < FtueManager.SPINNER_UNLOCKLED_LEVEL)
						{
							Singleton<TextManager>.Instance.addText(gameObject, TextManager.TEXTS.UNLOCKED_AT_LEVEL,string.Empty,false,FtueManager.SPINNER_UNLOCKLED_LEVEL);
						}
						else
						{
							StartCoroutine(ClickRoutine(false));
						}

						if (Editable)
						{
							if (MapDemandGenerationUnit.isMapDemandHelpActive || MapDemandGenerationUnit.isMikeHelpActive || MapEngine.isCreateCreamFtueShow || SellerManagement.isShowingSellerHelp || MallUpgrader.isShowingHelp || !Singleton<FtueManager>.Instance.isHelpComplete() || (DavidPopupHandler.isActive && Singleton<FtueManager>.Instance.IsDavidHelpShown))
							{
								ShowInputUI.Instance.EditButton.SetActive(false);
							}
							else
							{
								ShowInputUI.Instance.GMapItem = item;
								ShowInputUI.Instance.EditButton.SetActive(true);
							}
						}

					}
					else if (gameObject.CompareTag(SupermallConstants.TAG_GlassSupermall))
					{

						StartCoroutine(ClickRoutine(false));
					}
					else if (gameObject.CompareTag(SupermallConstants.TAG_SuperMarket))
					{
						StartCoroutine(ClickRoutine(false));
					}
					else if (gameObject.CompareTag(SupermallConstants.TAG_Supplier))
					{
						SoundManager.Play(SOUND.ITEM_CLICK);
						Singleton<SoundManager>.Instance.HorseSound(true);
						if(XP.CurrentXP < DemandGenerationDetails.GANA_UNLOCK_XP_LEVEL)
						{
							Singleton<TextManager>.Instance.addText(gameObject, TextManager.TEXTS.UNLOCKED_AT_LEVEL,string.Empty,false,DemandGenerationDetails.GANA_UNLOCK_XP_LEVEL);
						}
						else
						{   
							StartCoroutine(ClickRoutine(false));
						}
						
					}
					else if (gameObject.CompareTag(SupermallConstants.TAG_Barn))
					{
						SoundManager.Play(SOUND.ITEM_CLICK);
						StartCoroutine(ClickRoutine(false));
					}
					else if (gameObject.CompareTag(SupermallConstants.TAG_AppleTree) || gameObject.name == SupermallConstants.TAG_APPLE_TREE)
					{
						SoundManager.Play(SOUND.ITEM_CLICK);		
						StartCoroutine(ClickRoutine(false));
						// A tree that is working shows the timer of its first production item;
						// otherwise the input UI opens.
						if(item.State == FactoryDetails.STATE_WORKING_ON)
						{
							ShowInputUI.Instance.DisableObject(false);
							ShowTimeUI.Instance.SetData(transform, Inventory.getProductNameLocalised(item.ProductionItems[0].ProductInfo.Id), item.ProductionItems[0].Job, FactoryType, Item);

						}
						else
						{
							ShowTimeUI.Instance.DisableObject();
							ShowInputUI.Instance.SetData(transform, item, FactoryType);
						}
						// A pending CLICK_ON_OBJECT help on the apple tree is completed in place
						// of offering the edit button.
						if (Singleton<FtueManager>.Instance.getActualCurrentHelp().actionObjectTag != null && Singleton<FtueManager>.Instance.getActualCurrentHelp().action == ACTION_TO_DO.CLICK_ON_OBJECT && Singleton<FtueManager>.Instance.getActualCurrentHelp().actionObjectTag.Equals(SupermallConstants.TAG_AppleTree))
						{
							FtueManager.callHelpActionDone();
						}
						else if (MapDemandGenerationUnit.isMapDemandHelpActive || MapDemandGenerationUnit.isMikeHelpActive || MapEngine.isCreateCreamFtueShow || SellerManagement.isShowingSellerHelp || MallUpgrader.isShowingHelp || !Singleton<FtueManager>.Instance.isHelpComplete() || (DavidPopupHandler.isActive && Singleton<FtueManager>.Instance.IsDavidHelpShown))
						{
							ShowInputUI.Instance.EditButton.SetActive(false);

						}
						else
						{
							ShowInputUI.Instance.GMapItem = item;
							ShowInputUI.Instance.EditButton.SetActive(true);
						}
						
					}
					else if (gameObject.CompareTag(SupermallConstants.TAG_Farm))
					{

						StartCoroutine(ClickRoutine(false));
						SoundManager.Play(SOUND.CROP_SELCTION);

						// Clicking a farm stops any highlight pulse after its current cycle.
						highlighTheObject(false);

						if (Singleton<FtueManager>.Instance.isHelpComplete())
						{

							if (item.State == FactoryDetails.STATE_WORKING_ON)
							{
								ShowInputUI.Instance.DisableObject(false);
								ShowTimeUI.Instance.SetData(transform, 
									Inventory.getProductNameLocalised(item.ProductionItems[0].ProductInfo.Id), 
									item.ProductionItems[0].Job, 
									FactoryType,
									Item);

							}
							else
							{
								ShowTimeUI.Instance.DisableObject();
								ShowInputUI.Instance.SetData(transform, item, FactoryType);
							}

							if (MapDemandGenerationUnit.isMapDemandHelpActive || MapDemandGenerationUnit.isMikeHelpActive || MapEngine.isCreateCreamFtueShow || SellerManagement.isShowingSellerHelp || MallUpgrader.isShowingHelp || !Singleton<FtueManager>.Instance.isHelpComplete() || (DavidPopupHandler.isActive && Singleton<FtueManager>.Instance.IsDavidHelpShown))
							{
								ShowInputUI.Instance.EditButton.SetActive(false);
							}
							else
							{
								ShowInputUI.Instance.GMapItem = item;
								ShowInputUI.Instance.EditButton.SetActive(true);
							}
						}
						else
						{
							// During help, clicks are ignored until the farm feed help UI finishes
							// its animation.
							if (Singleton<FtueManager>.Instance.FarmFeedHelpUI.activeSelf && !Singleton<FtueManager>.Instance.FarmFeedHelpUI.GetComponent<FarmHelpUIHandler>().isanimationOver)
							{
								return;
							}


							// show stays true only if the timer or the input UI was opened. Only
							// then can this click complete the help step.
							bool show = true;
							if (item.State == FactoryDetails.STATE_WORKING_ON)
							{
								ShowInputUI.Instance.DisableObject(false);
								ShowTimeUI.Instance.SetData(transform,
									Inventory.getProductNameLocalised(item.ProductionItems[0].ProductInfo.Id),
									item.ProductionItems[0].Job, 
									FactoryType,
									Item);
							}
							else if (!ShowTimeUI.Instance.Object.activeSelf && Singleton<FtueManager>.Instance.currentHelpObject != null)
							{
								ShowTimeUI.Instance.DisableObject();
								ShowInputUI.Instance.SetData(transform, item, FactoryType);
							}
							else
							{
								show = false;
							}
							if (show)
							{

								Help help = Singleton<FtueManager>.Instance.getActualCurrentHelp();
								if (help.action == ACTION_TO_DO.CLICK_ON_OBJECT && help.actionObjectTag != null && gameObject.CompareTag(help.actionObjectTag))
								{
									FtueManager.callHelpActionDone();
								}
							}
						}

					}
					else if (gameObject.CompareTag(SupermallConstants.TAG_Animal) || gameObject.CompareTag(SupermallConstants.TAG_CowShed) || gameObject.CompareTag(SupermallConstants.TAG_HenCoop))
					{
						// A hen coop passes the click on to each of its animals first.
						if (FactoryType == FACTORY_TYPE.HENCOOP)
						{
							for (int index = 0; index < animalControllers.Length; index++)
							{
								animalControllers [index].GetComponent<AnimalController> ().CustomMouseUp ();
							}
						}
						SoundManager.AnimalSoundOnClick(FactoryType);
						SoundManager.Play(SOUND.FACTORY_SELECTION);

						StartCoroutine(ClickRoutine(false));

						// A first production item with State 0 shows the timer; any other state
						// opens the input UI.
						if (item.ProductionItems[0].State == 0)
						{
							ShowTimeUI.Instance.SetData(transform, Inventory.getProductNameLocalised(item.ProductionItems[0].ProductInfo.Id), item.ProductionItems[0].Job,FactoryType,Item);
						}
						else
						{
							ShowTimeUI.Instance.DisableObject();
							ShowInputUI.Instance.SetData(transform, item, FactoryType);
						}
						Help help = Singleton<FtueManager>.Instance.getActualCurrentHelp();
						if (help.action == ACTION_TO_DO.CLICK_ON_OBJECT && help.actionObjectTag != null && gameObject.CompareTag(help.actionObjectTag))
						{
							FtueManager.callHelpActionDone();
						}
						else if (MapDemandGenerationUnit.isMapDemandHelpActive || MapDemandGenerationUnit.isMikeHelpActive || MapEngine.isCreateCreamFtueShow || SellerManagement.isShowingSellerHelp || MallUpgrader.isShowingHelp ||  !Singleton<FtueManager>.Instance.isHelpComplete() || (DavidPopupHandler.isActive && Singleton<FtueManager>.Instance.IsDavidHelpShown))
						{
							ShowInputUI.Instance.EditButton.SetActive(false);
						}
						else
						{
							ShowInputUI.Instance.GMapItem = item;
							ShowInputUI.Instance.EditButton.SetActive(true);
						}
					}
					else if (gameObject.CompareTag(SupermallConstants.TAG_Factory))
					{
						SoundManager.Play(SOUND.FACTORY_SELECTION);

						StartCoroutine(ClickRoutine(false));
						// With nothing to collect, it shows the timer and keeps the selection.
						// With products waiting, it collects one and sets handleSelected false, so
						// OpenPage clears the selection after the bounce.
						if (item.ProductToCollect.Count <= 0)
						{
							handleSelected = true;
							ShowTimeUI.Instance.SetData(transform, Inventory.getProductNameLocalised(item.ProductionItems[0].ProductInfo.Id), item.ProductionItems[0].Job, FactoryType,Item);
						}
						else
						{
							handleSelected = false;
							SoundManager.Stop(SOUND.ITEM_CLICK);
							ShowInputUI.Instance.DisableObject(true);
							ShowTimeUI.Instance.DisableObject();
							// Barn capacity not full, so collect the items instead of Deamge...
							if (GameEngine.xpDetails.BARN_CAPACITY >= (Inventory.Instance.totalItems() + item.getProductionItem(item.ProductToCollect[0]).ProductInfo.ProductionUnit))
							{
								// Exactly one entry, the head of ProductToCollect, is collected
								// per click. Inventory, achievements, tasks and XP are all driven
								// by that product's info.
								PRODUCT_IDS pi = item.ProductToCollect[0];
								item.ProductToCollect.RemoveAt(0);
								SoundManager.Stop(SOUND.COLLECT_ITEM);
								SoundManager.Play(SOUND.COLLECT_ITEM);
								MapEngine.Instance.showEffect(transform.position, 3,1.5f);
								Inventory.AddProductUnitQty(pi);
								ProductionItem p = item.getProductionItem(pi);
								ToDoHandler.getInstance().updateAchivement(p.ProductInfo.Id, TaskType.Collect_Product, p.ProductInfo.ProductionUnit);
								ToDoHandler.getInstance().updateTask(p.ProductInfo.Id, TaskType.Collect_Product, p.ProductInfo.ProductionUnit);
								HudEffect.Insatnce.addXpEffect(transform.position, Util.CalculateXp(p.ProductInfo.Time));
								Sprite productIcon = LoadAllAssets.GetProductIconO(p.ProductInfo.OrganincProductIconName);
								HudEffect.Insatnce.Effect(transform.position, EFFECT_TYPE.BARN, p.ProductInfo.ProductionUnit.ToString(), productIcon, true);

								// Find works because SetDataReadyToCollect names each icon after
								// its product id. With duplicates, Find returns the first one, and
								// the rebuild below redraws the rest anyway.
								Transform tr = parentForShowIcon.Find(pi.ToString());
								if (tr != null)
								{
									Destroy(tr.gameObject);
								}

								if (item.ProductToCollect.Count == 0)
								{
									if (UI != null)
									{
										UI.SetActive(false);
									}
								}
								else
								{
									
									//and create and populate the new one
									if (parentForShowIcon != null)
									{
										for (int index = 0; index < parentForShowIcon.childCount; index++)
										{
											Destroy(parentForShowIcon.GetChild(index).gameObject);
										}
									}
									// The rebuild uses the default handleEffect, so each remaining
									// icon plays the ready effect and sound again.
									for (int index = 0; index < item.ProductToCollect.Count; index++)
									{
										SetDataReadyToCollect(item.ProductToCollect[index]);
									}
								}
							}
							else
							{
								ShowTimeUI.Instance.DisableObject();
								ShowInputUI.Instance.DisableObject(true);
								UIManager.ShowPage(UI_PAGES_ID.POP_UP);
								Singleton<PopUp>.Instance.SetData(this, SupermallConstants.Barn_Capacity, SupermallConstants.You_dont_have_enough_storage_to_continue, PopUp.PopUpType.ITEMS_SHORTAGE, PopUp.Type.CONFIRMATION);
							}
						}
					}
				} 
			}
		}
	}

	/// <summary>
	/// Entry point for callers that route hover or drop input into the same logic as OnMouseOver.
	/// </summary>
	public void CustomMouseOver()
	{
		OnMouseOver();
	}

	/// <summary>
	/// Invoked by name one second after a product drop when the Create_Product task with id 43
	/// exists. It starts the single demand and clears the pending input product.
	/// </summary>
	private void startSingleDemandUnit()
	{
		DemandGenerationDetails.getInstance().StartedSingleDemand = true;
		DemandGenerationDetails.getInstance().startSingleDemand();
		Singleton<FtueManager>.Instance.Hand.SetActive(false);
		ShowInputUI.Instance.product = null;
		MapEngine.Instance.disableINputAndTimeUi();
	}

	/// <summary>
	/// Unity calls this every frame while the pointer is over the collider, so it acts as a drop
	/// target for the product or tool picked in ShowInputUI. The filters first make sure the hover
	/// belongs to the item whose input UI is open.
	/// </summary>
	void OnMouseOver()
	{
		if (FactoryType != FACTORY_TYPE.DECORATIVE)
		{
			// Precedence makes this "under construction, or construction over with an opening
			// effect". An item under construction returns whether or not it has an opening effect.
			if (item.State == FactoryDetails.STATE_FACTORYBUILDING_UNDER_CONSTRUCTION ||
				(item.State == FactoryDetails.STATE_FACTORYBUILDING_UNDER_CONSTRUCTION ||
					item.State == FactoryDetails.STATE_FACTORYBUILDING_CONSTRUCTION_OVER) &&
				item.HasOpeningEffect())
			{
				return;
			}
			// Hovering over an item of a different factory type than the one whose input UI is
			// open is ignored.
			if (ShowInputUI.Instance.GMapItem != null && item != null && ShowInputUI.Instance.GMapItem.FactoryDetails != null && item.FactoryDetails != null && ShowInputUI.Instance.GMapItem.FactoryDetails.TYPE != item.FactoryDetails.TYPE)
			{
				return;
			}

			if (ShowInputUI.Instance.SelectedItem == FACTORY_TYPE.DECORATIVE)
			{
				return;
			}
		}
		else
		{
			// A decoration only reacts when the open input UI belongs to an item with the same
			// ItemId.
			if (ShowInputUI.Instance.GMapItem != null && ShowInputUI.Instance.GMapItem.ItemId != Item.ItemId)
			{
				return;
			}
		}

		if (!ShowInputUI.enableDrag || !ShowInputUI.selectedItemEnabled)
		{
			return;
		}
		// The switch uses the type selected in ShowInputUI, not this view's FactoryType, so the
		// hover reaction follows what the player picked.
		switch (ShowInputUI.Instance.SelectedItem)
		{
			case FACTORY_TYPE.DOG_HOUSE:
			case FACTORY_TYPE.CAT_HOUSE:
				// Feeding needs product id 3 to be selected and the pet to be hungry. The milk
				// shortfall is MILK_QTY_FOR_DOG minus the stock. Example: need 3, have 1, so
				// Demand asks for 2 and the missing-resource page opens.
				if(ShowInputUI.Instance.product != null && ShowInputUI.Instance.product.Id == 3 && pet.PetdataActual.State == PetState.HUNGRY)
				{
					ShowInputUI.Instance.DisableOther(true);
					List<ProductInfo> Demand = new List<ProductInfo>();
					ProductInfo product = Inventory.GetProduct(PRODUCT_IDS.MILK);
					if (product.Qty < PetManager.MILK_QTY_FOR_DOG )
					{
						Demand.Add(new ProductInfo((int)PRODUCT_IDS.MILK, Mathf.Abs(product.Qty - PetManager.MILK_QTY_FOR_DOG), product.Name));
					}
					if (Demand.Count == 0)
					{
						pet.feed();
						SoundManager.Play(SOUND.FEED_ANIMAL);
						Seeds go1 = Singleton<GameObjectPooling>.Instance.getSeedsObject();
						go1.gameObject.SetActive(true);
						go1.transform.SetParent(MapEngine.Instance.transform);
						go1.transform.position = transform.position;
						go1.transform.localScale = new Vector3(1, 1, 1);
						go1.SetDetails(LoadAllAssets.GetProductIconO(product.OrganincProductIconName), PetManager.MILK_QTY_FOR_DOG);
						
						ShowInputUI.Instance.product.RemoveCount(PetManager.MILK_QTY_FOR_DOG);
						Singleton<ProductInputDetails>.Instance.updateUI();
						Singleton<ProductInputDetails>.Instance.disableUi();


						ShowTimeUI.Instance.DisableObject();
						ShowInputUI.Instance.DisableObject(true);
					}
					else
					{
						Singleton<ProductInputDetails>.Instance.disableUi();
						ShowTimeUI.Instance.DisableObject();
						ShowInputUI.Instance.DisableObject(true);
						UIManager.ShowPage(UI_PAGES_ID.MISSING_RESOURCE);
						Singleton<NotEnoughResourceHandler>.Instance.setData(Demand,NOT_ENOUGH_RESOURCE_TYPE.TYPE_MAP_ITEM_VIEW, this, ShowInputUI.Instance.product);
						
					}
				}
				break;
			case FACTORY_TYPE.BAKERY:
			case FACTORY_TYPE.DAIRY:
			case FACTORY_TYPE.TEXTILE:
			case FACTORY_TYPE.TAILOR:
			case FACTORY_TYPE.SNACK:
			case FACTORY_TYPE.ICECREAM:
			case FACTORY_TYPE.PASTRY: 
					// Production factories accept a drop only on the item whose input UI is open,
					// and only while the queue has a free slot (Count < CurrentQueCount).
					if (item.UniqueId != ShowInputUI.Instance.SelectedUniqueId)
					{
						return;
					}
					if (item.UniqueId == ShowInputUI.Instance.SelectedUniqueId && Item.QueueForProduction.Count < Item.CurrentQueCount)
					{
						if (ShowInputUI.Instance.product != null && ShowInputUI.Instance.product.Id > -1)
						{
							ShowInputUI.Instance.DisableOther(true);

							ProductInfo product = Inventory.GetProduct(ShowInputUI.Instance.product.Id);

							List<ProductInfo> Demand = new List<ProductInfo>();
							// The ingredient check stops at the first short ingredient, so Demand
							// holds at most one entry. Example: recipe needs 3 wheat, 1 is in
							// stock, so Demand lists wheat ×2.
							for (int i = 0; i < product.Ingredient.Length; i++)
							{
								ProductInfo ingred = Inventory.GetProduct(product.Ingredient[i].Id);
								if (ingred.Qty < product.Ingredient[i].Qty)
								{
									Demand.Add(new ProductInfo((int)product.Ingredient[i].Id, Mathf.Abs(ingred.Qty - product.Ingredient[i].Qty), ingred.Name));
									break;
								}
							}
							if (Demand.Count == 0)
							{
								SoundManager.Play(SOUND.ITEM_DROP_IN_QUEUE);

								// Each ingredient is removed from the inventory and shown as a
								// pooled icon flying from one unit above this object.
								for (int i = 0; i < product.Ingredient.Length; i++)
								{
									Inventory.RemoveProductQty(product.Ingredient[i].Id, product.Ingredient[i].Qty);
									UpdateBarn.SetBarnCount();
									Vector3 offset = Vector3.one / 3;
									Vector3 offset1 = (Vector3.one * 2) / 3;
									Vector3 tempptn = new Vector3(UnityEngine.Random.Range(offset.x, offset1.x), UnityEngine.Random.Range(offset.y, offset1.y), transform.position.z);
									Seeds go1 = Singleton<GameObjectPooling>.Instance.getSeedsObject();
									go1.gameObject.SetActive(true);
									go1.transform.SetParent(MapEngine.Instance.transform);
									go1.transform.position = transform.position + new Vector3(0, 1, 0);
									go1.transform.localScale = new Vector3(1, 1, 1);
									string iconName = Inventory.GetProduct(product.Ingredient[i].Id).OrganincProductIconName;
									go1.SetDetails(LoadAllAssets.GetProductIconO(iconName), product.Ingredient[i].Qty);
									Singleton<ProductInputDetails>.Instance.updateUI();
								}

								ProductionItem productionItem = item.getProductionItem((PRODUCT_IDS)ShowInputUI.Instance.product.Id);
								bool hasTOdoHelpToBeShownAfterDroppingInFactory = false;
								if (productionItem != null)
								{
									// The product is appended first, so its index tells whether
									// the factory was idle. At index 0 its job starts now and is
									// registered with JobController. Otherwise a job object is
									// created here but not registered.
									item.QueueForProduction.Add(productionItem);
									UpdateBarn.SetBarnCount();
									if (item.QueueForProduction.IndexOf(productionItem) == 0)
									{
										productionItem.Job = new Job(Util.getCurrentMillis(), product.Time, productionItem);
										JobController.getInstance().addJob(productionItem.Job);
										productionItem.State = ProductionItem.STATE_PRODUCTION_ON;
										productionItem.Parent.State = FactoryDetails.STATE_WORKING_ON;
										if (ToDoHandler.getInstance().Contains(43, TaskType.Create_Product))
										{
											hasTOdoHelpToBeShownAfterDroppingInFactory = true;
										}
										Singleton<LocalNotificationManager>.Instance.addItemCompletedNotification(productionItem.ProductInfo.Name, Mathf.RoundToInt((float)TimeSpan.FromMilliseconds(productionItem.ProductInfo.Time).TotalSeconds));
									}
									else
									{
										productionItem.Job = new Job(Util.getCurrentMillis(), product.Time, productionItem);
										float remainingTime = 0;
										// Queued notification time is the head job's remaining
										// time plus the full time of every later job, the new one
										// included. Example: head has 30 s left, one waiting job
										// of 60 s, new job of 45 s gives 135 s.
										for (int i = 0; i < item.QueueForProduction.Count; i++)
										{
											if (i == 0)
											{
												remainingTime += (float)TimeSpan.FromMilliseconds(item.QueueForProduction[i].Job.RemainingTime).TotalSeconds;
											}
											else
											{
												remainingTime += (float)TimeSpan.FromMilliseconds(item.QueueForProduction[i].Job.TimeRequredToCompleteJob).TotalSeconds;
											}
										}
										Singleton<LocalNotificationManager>.Instance.addItemCompletedNotification(productionItem.ProductInfo.Name,
											Mathf.RoundToInt(remainingTime));
									}
									productionItem.updateTasksAndAchivements();
								}
								else
								{
									Debug.LogError("Production item is null");
								}

								// When the id-43 task exists, the single demand starts one second
								// later instead of reopening the timer for this factory.
								if (hasTOdoHelpToBeShownAfterDroppingInFactory)
								{
									ShowTimeUI.Instance.updateUi();
									DemandGenerationDetails.getInstance().StartedSingleDemand = true;
									Invoke("startSingleDemandUnit", 1);
									ShowInputUI.Instance.product = null;
									ShowInputUI.Instance.doNotDisable = true;
									Singleton<ProductInputDetails>.Instance.disableUi();
								}
								else
								{
									ShowTimeUI.Instance.SetData(transform, Inventory.getProductNameLocalised(item.ProductionItems[0].ProductInfo.Id), item.ProductionItems[0].Job, FactoryType,Item);
									ShowInputUI.Instance.product = null;
									ShowInputUI.Instance.doNotDisable = true;
									Singleton<ProductInputDetails>.Instance.disableUi();
								}
								// A successful drop queues a storage save.
								Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.SAVE_STORAGE_DATA);
							}
							else
							{
								//Show Not Enough Resource...
								Singleton<ProductInputDetails>.Instance.disableUi();
								ShowTimeUI.Instance.DisableObject();
								ShowInputUI.Instance.DisableObject(true);
								UIManager.ShowPage(UI_PAGES_ID.MISSING_RESOURCE);
								Singleton<NotEnoughResourceHandler>.Instance.setData(Demand, NOT_ENOUGH_RESOURCE_TYPE.TYPE_MAP_ITEM_VIEW, this, ShowInputUI.Instance.product);
							}
						}
					}
					else if (item.UniqueId == ShowInputUI.Instance.SelectedUniqueId && Item.QueueForProduction.Count == Item.CurrentQueCount && ShowInputUI.Instance.product != null)
					{
						ShowInputUI.Instance.product = null;
						Singleton<ProductInputDetails>.Instance.disableUi();
						ShowTimeUI.Instance.DisableObject();
						ShowInputUI.Instance.DisableObject(true);
						UIManager.ShowPage(UI_PAGES_ID.POP_UP);
						Singleton<PopUp>.Instance.SetData(this, SupermallConstants.Slots_Shortage, SupermallConstants.You_dont_have_enough_slots_to_continue, PopUp.PopUpType.ITEMS_SHORTAGE, PopUp.Type.INFORMATION);
					}
					break;
			// With a decoration selected, hovering this object calls
			// MapEngine.removeThisObjectFromMap on it.
			case FACTORY_TYPE.DECORATIVE:
					MapEngine.Instance.removeThisObjectFromMap(this);
					break;
			case FACTORY_TYPE.APPLE_TREE:
					// Harvest needs ITEM_READY and room in the barn. It adds one apple unit,
					// removes one collect entry, awards XP and progress, then DefaultFactory
					// starts the next crop. A pending apple-tree help step is completed and logged
					// as FTUE step 4.
					if (item.State == FactoryDetails.STATE_ITEM_READY)
					{
						// Barn capacity not full, so collect the items instead of Deamge...
						if (GameEngine.xpDetails.BARN_CAPACITY >= (Inventory.Instance.totalItems() + item.ProductionItems[0].ProductInfo.ProductionUnit))
						{
							ShowInputUI.Instance.DisableOther(true);
							Inventory.AddProductUnitQty(PRODUCT_IDS.APPLE);
							if (item.ProductToCollect.Count > 0)
							{
								item.ProductToCollect.RemoveAt(0);
							}
							HudEffect.Insatnce.addXpEffect(transform.position, Util.CalculateXp(item.ProductionItems[0].ProductInfo.Time));
							MapEngine.Instance.showEffect(transform.position, 3,1.5f);
							SoundManager.Stop(SOUND.COLLECT_ITEM);
							SoundManager.Play(SOUND.COLLECT_ITEM);
							Sprite productIcon = LoadAllAssets.GetProductIconO(item.ProductionItems[0].ProductInfo.OrganincProductIconName);
							HudEffect.Insatnce.Effect(transform.position, EFFECT_TYPE.BARN, item.ProductionItems[0].ProductInfo.ProductionUnit.ToString(), productIcon, true);
							ToDoHandler.getInstance().updateAchivement( item.ProductionItems[0].ProductInfo.Id, TaskType.Collect_Product, item.ProductionItems[0].ProductInfo.ProductionUnit);
							ToDoHandler.getInstance().updateTask(item.ProductionItems[0].ProductInfo.Id,TaskType.Collect_Product, item.ProductionItems[0].ProductInfo.ProductionUnit);
							DefaultFactory();
							if (Singleton<FtueManager>.Instance.getActualCurrentHelp().actionObjectTag != null && Singleton<FtueManager>.Instance.getActualCurrentHelp().actionObjectTag.Equals(SupermallConstants.TAG_AppleTree))
							{
								FtueManager.callHelpActionDone();
								Singleton<CustomAnalytics>.Instance.FTUE_Step_Analytics(4, "First time Apples Collected");
							}
							Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.SAVE_STORAGE_DATA);
						}
						else
						{
							ShowTimeUI.Instance.DisableObject();
							ShowInputUI.Instance.DisableObject(true);
							UIManager.ShowPage(UI_PAGES_ID.POP_UP);
							Singleton<PopUp>.Instance.SetData(this, SupermallConstants.Barn_Capacity, SupermallConstants.You_dont_have_enough_storage_to_continue, PopUp.PopUpType.ITEMS_SHORTAGE, PopUp.Type.CONFIRMATION);
						}
					}
					break;
			case FACTORY_TYPE.COWSHED:
			case FACTORY_TYPE.HENCOOP:
					if (ShowInputUI.Instance.SelectedItem == FactoryType)
					{
						// The loop runs once, so only the first animal controller, if any, gets
						// MouseOver.
						for (int i = 0; i < 1; i++)
						{
							if (i < animalControllers.Length)
							{
								animalControllers [i].GetComponent<AnimalController> ().MouseOver ();
							}
						}
					}
					break;
			case FACTORY_TYPE.FARM:
					// Planting needs a selected product and an empty plot (WORKING state). The
					// state is set to WORKING_ON first, so the next OnMouseOver frame fails this
					// test and the plot is not planted twice.
					if (ShowInputUI.Instance.product != null && ShowInputUI.Instance.product.Id > -1 && item.State == FactoryDetails.STATE_FACTORYBUILDING_WORKING)
					{
						ShowInputUI.Instance.DisableOther(true);
						SoundManager.Play(SOUND.CROP_SELCTION, 2);
						item.State = FactoryDetails.STATE_WORKING_ON;
						// In the drag-to-plant help, the hand moves to the first other farm still
						// empty. If none is left, the help is finished. This farm is already
						// WORKING_ON, so it is never picked.
						if (!Singleton<FtueManager>.Instance.isHelpComplete() && Singleton<FtueManager>.Instance.getActualCurrentHelp().actionObjectTag != null && Singleton<FtueManager>.Instance.getActualCurrentHelp().action == ACTION_TO_DO.DRAG && Singleton<FtueManager>.Instance.getActualCurrentHelp().actionObjectTag.Equals(SupermallConstants.TAG_Farm))
						{
							MapItemView[] mapItemViews = MapEngine.Instance.getItemsOfType((int)FACTORY_TYPE.FARM).Values.ToArray();
							GameObject[] farmObjects = new GameObject[mapItemViews.Length];
							for (int i = 0; i < mapItemViews.Length; i++)
							{
								farmObjects[i] = mapItemViews[i].gameObject;
							}
							GameObject focusedFarm = null;
							for (int i = 0; i < farmObjects.Length; i++)
							{
								GameObject temp = farmObjects[i];
								if (temp.GetComponent<MapItemView>().item.State == FactoryDetails.STATE_FACTORYBUILDING_WORKING)
								{
									focusedFarm = temp;
									break;
								}
							}
							if (focusedFarm == null)
							{
								Singleton<FtueManager>.Instance.Hand.SetActive(false);
								FtueManager.callHelpActionDone();
							}
							else
							{
								Singleton<FtueManager>.Instance.currentHelpObject = focusedFarm;
								Singleton<FtueManager>.Instance.disableCurrentHelp();
								Singleton<FtueManager>.Instance.Hand.SetActive(false);
								Vector3 pos = focusedFarm.transform.position;
								pos.y += 0.6f;
								Singleton<FtueManager>.Instance.ShowHandAtPostion(pos);
							}
						}
						
						Farm.plantId = (PRODUCT_IDS)ShowInputUI.Instance.product.Id;
						GameObject g = MapAssets.GetSeed(Farm.plantId);
						GameObject g1 = Instantiate(g) as GameObject;
						g1.name = g.name;
						g1.transform.SetParent(Farm.parent);
						g1.transform.localPosition = Vector3.zero;
						// The old job is taken out of JobController before it is replaced, so the
						// previous crop's timer no longer runs.
						if (item.ProductionItems[0].Job != null)
						{
							if (JobController.getInstance().jobList.Contains(item.ProductionItems[0].Job))
							{
								JobController.getInstance().jobList.Remove(item.ProductionItems[0].Job);
							}
							item.ProductionItems[0].Job = null;
						}
						item.ProductionItems[0].SetProductInfo(ShowInputUI.Instance.product);
						item.ProductionItems[0].Job = new Job(Util.getCurrentMillis(), ShowInputUI.Instance.product.Time, (int)HTTP_STATE.COMPLETE_JOB, item.ProductionItems[0]);
						item.ProductionItems[0].State = ProductionItem.STATE_PRODUCTION_ON;
						item.ProductionItems[0].Parent.State = FactoryDetails.STATE_WORKING_ON;
						JobController.getInstance().addJob(item.ProductionItems[0].Job);
						Farm.SetField(Farm.plantId);
						Singleton<LocalNotificationManager>.Instance.addItemCompletedNotification(item.ProductionItems[0].ProductInfo.Name, Mathf.RoundToInt((float)TimeSpan.FromMilliseconds(item.ProductionItems[0].ProductInfo.Time).TotalSeconds));
						item.ProductionItems[0].updateTasksAndAchivements();
						Farm.SetAnim(item.ProductionItems[0].Job);
						Seeds go1 = Singleton<GameObjectPooling>.Instance.getSeedsObject();
						go1.gameObject.SetActive(true);
						go1.transform.SetParent(MapEngine.Instance.transform);
						go1.transform.position = g1.transform.position;
						go1.transform.localScale = new Vector3(1, 1, 1);
						go1.SetDetails(LoadAllAssets.GetProductIconO(ShowInputUI.Instance.product.OrganincProductIconName),0);
						Singleton<ProductInputDetails>.Instance.updateUI();
						Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.SAVE_STORAGE_DATA);
					}
					else if (ShowInputUI.Instance.product == null || (ShowInputUI.Instance.product != null && ShowInputUI.Instance.product.Id < 0))
					{
						if (item.State == FactoryDetails.STATE_ITEM_READY && ShowInputUI.Instance.CollectItemType == COLLECT_ITEM.CUTTING_TOOL)
						{
							SoundManager.Play(SOUND.CROP_CUTTING);
							ShowInputUI.Instance.DisableOther(true);
							// Barn capacity not full, so collect the items instead of Deamge...
							if (GameEngine.xpDetails.BARN_CAPACITY >= (Inventory.Instance.totalItems() + item.ProductionItems[0].ProductInfo.ProductionUnit))
							{
								// Setting WORKING before the help search keeps this farm from
								// being picked as the next ready farm, and stops later frames from
								// harvesting it again.
								item.State = FactoryDetails.STATE_FACTORYBUILDING_WORKING;
								
								if (!Singleton<FtueManager>.Instance.isHelpComplete() && Singleton<FtueManager>.Instance.getActualCurrentHelp().actionObjectTag != null && Singleton<FtueManager>.Instance.getActualCurrentHelp().action == ACTION_TO_DO.DRAG && Singleton<FtueManager>.Instance.getActualCurrentHelp().actionObjectTag.Equals(SupermallConstants.TAG_Farm))
								{
									MapItemView[] mapItemViews = MapEngine.Instance.getItemsOfType((int)FACTORY_TYPE.FARM).Values.ToArray();
									GameObject[] farmObjects = new GameObject[mapItemViews.Length];
									for (int i = 0; i < mapItemViews.Length; i++)
									{
										farmObjects[i] = mapItemViews[i].gameObject;
									}
									GameObject focusedFarm = null;
									for (int i = 0; i < farmObjects.Length; i++)
									{
										GameObject temp = farmObjects[i];
										if (temp.GetComponent<MapItemView>().item.State == FactoryDetails.STATE_ITEM_READY)
										{
											focusedFarm = temp;
											break;
										}
									}
									if (focusedFarm == null)
									{
										Singleton<FtueManager>.Instance.Hand.SetActive(false);
										FtueManager.callHelpActionDone();
									}
									else
									{
										Singleton<FtueManager>.Instance.disableCurrentHelp();
										Singleton<FtueManager>.Instance.Hand.SetActive(false);
										Vector3 pos = focusedFarm.transform.position;
										
										Singleton<FtueManager>.Instance.currentHelpObject = focusedFarm;
										pos.y += 0.8f;
										Singleton<FtueManager>.Instance.ShowHandAtPostion(pos);
									}
								}
								
								var cut = Instantiate(ShowInputUI.Instance.CutCrops);
								ShowInputUI.Instance.BarnEffect.SetInteger(SupermallConstants.State, 1);
								Vector3 pos1 = Vector3.zero;
								// If reading Farm.parent raises a UnityException, the cut effect
								// is placed at the world origin.
								try
								{
									pos1 = Farm.parent.position;

								}
								catch (UnityException e)
								{
									Debug.Log("e messege "+e.Message);
								}
								cut.transform.position = pos1;
								Sprite productIcon = LoadAllAssets.GetProductIconO(item.ProductionItems[0].ProductInfo.OrganincProductIconName);
								cut.SetCrops(productIcon);
								HudEffect.Insatnce.addXpEffect(transform.position, 1);
								MapEngine.Instance.showEffect(transform.position, 3,1.5f);
								if(item.ProductToCollect != null && item.ProductToCollect.Count > 0)
								{
									item.ProductToCollect.RemoveAt(0);
								}
								HudEffect.Insatnce.Effect(transform.position, EFFECT_TYPE.BARN, item.ProductionItems[0].ProductInfo.ProductionUnit.ToString(), productIcon, true);
								Inventory.AddProductUnitQty(item.ProductionItems[0].ItemID);
								item.ProductionItems[0].State = 2;
								ProductInfo p = Inventory.getProduct(item.ProductionItems[0].ItemID);
								ToDoHandler.getInstance().updateAchivement(p.Id,  TaskType.Collect_Product, p.ProductionUnit);
								// Both a general harvest achievement, with -1 as the id, and a
								// product-specific one are updated with the production units.
								ToDoHandler.getInstance().updateAchivement(-1, TaskType.HARVEST_PRODUCTS, p.ProductionUnit);
								ToDoHandler.getInstance().updateAchivement(p.Id, TaskType.HARVEST_PRODUCTS, p.ProductionUnit);
								ToDoHandler.getInstance().updateTask(p.Id, TaskType.Collect_Product, p.ProductionUnit);
								// Clearing plantId, the production info and the plant object
								// returns the plot to empty; a save is then queued.
								Farm.plantId = PRODUCT_IDS.NONE;
								item.ProductionItems[0].ResetProductInfo();
								Farm.DestoryPlant();
								Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.SAVE_STORAGE_DATA);
							}
							else
							{
								ShowTimeUI.Instance.DisableObject();
								ShowInputUI.Instance.DisableObject(true);
								UIManager.ShowPage(UI_PAGES_ID.POP_UP);
								Singleton<PopUp>.Instance.SetData(this, SupermallConstants.Barn_Capacity, SupermallConstants.You_dont_have_enough_storage_to_continue, PopUp.PopUpType.ITEMS_SHORTAGE, PopUp.Type.CONFIRMATION);
							}
						}
					}
					break;
		}
	}

	/// <summary>
	/// Marks the production page as current and plays the click bounce, which then calls OpenPage.
	/// </summary>
	private void FactoryWorkingScreen()
	{
		UIManager.CurrentPage = UI_PAGES_ID.ITEM_PRODUCTION;
		StartCoroutine(ClickRoutine(false));
	}

	/// <summary>
	/// Lets HandleFenceAnimations work out a fence's shape only once. The friends scene resets it
	/// every on-screen frame, and a fence being moved forces it to be worked out again.
	/// </summary>
	bool onceCameOnScreen = false;
	/// <summary>
	/// These flags start false. CustomLateUpdate sets each one true the first time its reference is
	/// seen non-null, and nothing shown resets them. isLayerNull, isFarmControllerNull and
	/// isAnimalControllerNull also become true when their reference is present.
	/// </summary>
	bool isFactoryAnimationControllerNoNull = false;
	bool isAppleTreeControllerNotNull = false;
	bool isFarmControllerNull = false;
	bool isAnimalControllerNull = false;
	bool isLayerNull = false;
	bool modeAnimationNOtNull = false;
	bool ismapItemNotNull = false;
	Color color;
	/// <summary>
	/// Cached AnimalController components, built on first use from animalControllers so
	/// GetComponent is not called every frame.
	/// </summary>
	private AnimalController[] animalCOntrollers;
	private Vector3 layerToSet = Vector3.zero;
	private Vector3 screenPoint = Vector3.zero;

	/// <summary>
	/// Runs only while on screen. Items under construction or just finished use edit sorting if
	/// being moved, and otherwise a normal layer from their tile. Other items use edit sorting only
	/// when they are the menu item. The result is then passed to the animal, farm, tree and factory
	/// controllers.
	/// </summary>
	void layerSorting(bool onScreen,bool isMapItemNotNull,bool isMenuItemNotNull, bool isMenuItemEqualsCurrent,bool isLayerNotNull,bool isAnimalControllerNotNull,bool isFarmControllerNotNull)
	{
		if (onScreen)
		{
			if ((isMapItemNotNull) && (item.State == FactoryDetails.STATE_FACTORYBUILDING_UNDER_CONSTRUCTION || item.State == FactoryDetails.STATE_FACTORYBUILDING_CONSTRUCTION_OVER))
			{
				if (isLayerNull)
				{
					if ((isMenuItemNotNull) && isMenuItemEqualsCurrent)
					{
						// In this branch layerToSet is not recomputed, so the edit layer reuses
						// the last value stored in the field.
						Layer.SetLayerForEdit(layerToSet);
					}
					else if (FactoryType == FACTORY_TYPE.DECORATIVE)
					{
						layerToSet.x = 0;
						layerToSet.z = 0;
						// The layer value comes from the tile index at the item's stored row and
						// column and its size rounded to an int. Example: sizeX 2.4 gives 2.
						layerToSet.y = Util.getLayerValue(MapInfo.tileIndex[item.MapItemPositionRow, item.MapItemPositionCol], Mathf.RoundToInt(isoObject.sizeX));
						Layer.SetLayerForNormal(layerToSet);
					}
					else if (FactoryType == FACTORY_TYPE.NONE
						|| FactoryType == FACTORY_TYPE.SUPPLIER
						|| FactoryType == FACTORY_TYPE.LUCKY_WHEEL
						|| FactoryType == FACTORY_TYPE.BARN
						|| FactoryType == FACTORY_TYPE.SUPERMALL
						|| FactoryType == FACTORY_TYPE.GLASS_SUPERMALL
						|| FactoryType == FACTORY_TYPE.SALE_FACTORY)
					{
						layerToSet.x = 0;
						layerToSet.z = 0;
						// For these types the tile comes from the rounded live isometric position,
						// not the stored row and column.
						layerToSet.y = Util.getLayerValue(MapInfo.tileIndex[Mathf.RoundToInt(isoObject.positionX), Mathf.RoundToInt(isoObject.positionY)], Mathf.RoundToInt(isoObject.sizeX));
						Layer.SetLayerForNormal(layerToSet);
					}
					else
					{
						layerToSet.x = 0;
						layerToSet.z = 0;
						layerToSet.y = Util.getLayerValue(MapInfo.tileIndex[item.MapItemPositionRow, item.MapItemPositionCol], Mathf.RoundToInt(isoObject.sizeX));
						Layer.SetLayerForNormal(layerToSet);
					}
				}
			}
			else
			{
				if (!isMenuItemNotNull && isLayerNotNull)
				{
					layerToSet.x = 0;
					layerToSet.z = 0;
					layerToSet.y = Util.getLayerValue(MapInfo.tileIndex[item.MapItemPositionRow, item.MapItemPositionCol], Mathf.RoundToInt(isoObject.sizeX));
					Layer.SetLayerForNormal(layerToSet);
				}
				else if (isLayerNotNull)
				{
					if ((isMenuItemNotNull) && isMenuItemEqualsCurrent)
					{
						layerToSet.x = 0;
						layerToSet.z = 0;
						layerToSet.y = Util.getLayerValue(MapInfo.tileIndex[item.MapItemPositionRow, item.MapItemPositionCol], Mathf.RoundToInt(isoObject.sizeX));
						Layer.SetLayerForEdit(layerToSet);
					}
					else
					{
						layerToSet.x = 0;
						layerToSet.z = 0;
						layerToSet.y = Util.getLayerValue(MapInfo.tileIndex[item.MapItemPositionRow, item.MapItemPositionCol], Mathf.RoundToInt(isoObject.sizeX));
						Layer.SetLayerForNormal(layerToSet);
					}
				}
			}

			if (isAnimalControllerNotNull)
			{ 
				if (animalCOntrollers == null)
				{
					animalCOntrollers = new AnimalController[animalControllers.Length];
					for (int index = 0; index < animalControllers.Length; index++)
					{
						animalCOntrollers[index] = animalControllers[index].GetComponent<AnimalController>();
					}
				}
				for (int index = 0; index < animalControllers.Length; index++)
				{
					animalCOntrollers[index].layerSorting(onScreen, ismapItemNotNull, isMenuItemNotNull, isMenuItemEqualsCurrent);
					animalCOntrollers[index].CustomLateUpdate(onScreen);
				}
			}
			if ( isFarmControllerNotNull)
			{
				Farm.layerSorting(onScreen, ismapItemNotNull, isMenuItemNotNull, isMenuItemEqualsCurrent);
				Farm.CustomLateUpdate (onScreen);
			}
			if (isAppleTreeControllerNotNull)
			{
				AppleTreeAnimation.CustomLateUpdate(onScreen);
			}
			if (isFactoryAnimationControllerNoNull)
			{
				FactoryAnimation.CustomLateUpdate(onScreen);
			}
		}
	}

	/// <summary>
	/// Scratch state for the fence-shape computation, reset before each use in
	/// HandleFenceAnimations.
	/// </summary>
	bool contains = false;
	bool hasLeft = false;
	bool hasRight = false;
	bool hasTop = false;
	bool hasBottom = false;

	int menuItemPostionX = 0;
	int menuItemPostionY = 0;
	int currentItemPostionX = 0;
	int currentItemPostionY = 0;
	int currentItemPostionX_Prev = 0;
	int currentItemPostionX_Next = 0;

	int currentItemPostionY_Prev = 0;
	int currentItemPostionY_Next = 0;
	int decorativeObjectPositionX = 0;
	int decorativeObjectPositionY = 0;

	/// <summary>
	/// Default shape id. It is reset to 14 before each neighbour scan and replaced by FlipID when
	/// there are no neighbours.
	/// </summary>
	int animatinId = 14;

	/// <summary>
	/// True only if this view is DECORATIVE and the given type is one of the 11 FENCE values. It
	/// tests this view's FactoryType even when called with another view's decorative_type.
	/// </summary>
	public bool isFenceType(Decorative_type decorative_type)
	{
		if (FactoryType == global::FACTORY_TYPE.DECORATIVE)
		{
			if (decorative_type == Decorative_type.FENCE || 
				decorative_type == Decorative_type.FENCE_1 || 
				decorative_type == Decorative_type.FENCE_2 || 
				decorative_type == Decorative_type.FENCE_3 || 
				decorative_type == Decorative_type.FENCE_4 || 
				decorative_type == Decorative_type.FENCE_5 || 
				decorative_type == Decorative_type.FENCE_6 || 
				decorative_type == Decorative_type.FENCE_7 || 
				decorative_type == Decorative_type.FENCE_8 || 
				decorative_type == Decorative_type.FENCE_9 || 
				decorative_type == Decorative_type.FENCE_10)
			{
				return true;
			}
		}
		return false;
	}

	public bool OnceCameOnScreen
	{
		get
		{
			return onceCameOnScreen;
		}
		set
		{
			onceCameOnScreen = value;
		}
	}

	/// <summary>
	/// Both branches do the same thing: FactoryModeAnim is enabled only while this view is the menu
	/// item, whether or not it is on screen.
	/// </summary>
	private void setModeAnimation(bool onScreen, bool isMenuItemNOtNull, bool isMenuItemEqualsCurrent)
	{
		if (onScreen)
		{
			// Changing Factory Mode Animation (Changing the animation on the base of Edit mode)...
			if (modeAnimationNOtNull)
			{
				if (isMenuItemNOtNull && isMenuItemEqualsCurrent)
				{
					FactoryModeAnim.enabled = true;
				}
				else
				{
					FactoryModeAnim.enabled = false;
				}
			}
		}

		else if (modeAnimationNOtNull)
		{
			if (isMenuItemNOtNull && isMenuItemEqualsCurrent)
			{
				FactoryModeAnim.enabled = true;
			}
			else
			{
				FactoryModeAnim.enabled = false;
			}
		}
	}

	/// <summary>
	/// Forces the transform's z back to 0 every on-screen frame.
	/// </summary>
	private void setZPostion(bool onScreen)
	{
		if (onScreen)
		{
			positionToSet = transform.position;
			positionToSet.z = 0;
			transform.position = positionToSet;
		}
	}

	/// <summary>
	/// Fences only. On screen, it enables the flip animator and picks a shape from the neighbouring
	/// fences (left x-1, right x+1, top y+1, bottom y-1). Off screen, it disables the animator. The
	/// result is written to the Flip parameter and to item.FlipAnimID.
	/// </summary>
	private void HandleFenceAnimations(bool onScreen, bool isFence, bool isMenuItemNotNull, bool isMenuItemFence, bool isMenuItemEqualsCurrent)
	{
		// Changing Flip Animation (Flipping for the fences)...
		if (isFence)
		{
			if (onScreen)
			{
				if (isFence && !flipAnimation.enabled)
				{
					flipAnimation.enabled = true;
				}

				if (Util.getCurrentSceneName().Equals(SupermallConstants.FRIENDS_SCENE_NAME))
				{
					// In the friends scene the flag is cleared every on-screen frame, so the shape
					// is worked out again each frame.
					OnceCameOnScreen = false;
				}

				if (FactoryType == global::FACTORY_TYPE.DECORATIVE)
				{
					if (isFence)
					{
						// The shape is worked out on first appearance, and again every frame while
						// a fence is being moved as the menu item.
						if ((!OnceCameOnScreen || (isMenuItemNotNull && isMenuItemFence)))
						{
							OnceCameOnScreen = true;

							Dictionary<string, MapItemView> value;
							if (Util.getCurrentSceneName().Equals(SupermallConstants.FRIENDS_SCENE_NAME))
							{
								contains = FriendsMapEngine.Instance.MapItemsOnMap.TryGetValue((int)FACTORY_TYPE.DECORATIVE, out value);
							}
							else
							{
								contains = MapEngine.Instance.MapItemsOnMap.TryGetValue((int)FACTORY_TYPE.DECORATIVE, out value);
							}

							hasLeft = false;
							hasRight = false;
							hasTop = false;
							hasBottom = false;

							if (contains)
							{
								menuItemPostionX = 0;
								menuItemPostionY = 0;
								currentItemPostionX = Mathf.RoundToInt(isoObject.positionX);
								currentItemPostionY = Mathf.RoundToInt(isoObject.positionY);
								currentItemPostionX_Prev = currentItemPostionX - 1;
								currentItemPostionX_Next = currentItemPostionX + 1;
								currentItemPostionY_Prev = currentItemPostionY - 1;
								currentItemPostionY_Next = currentItemPostionY + 1;

								// A fence being moved counts as a neighbour through its live
								// rounded isometric position, but never when it is this fence.
								// Each candidate sets at most one direction.
								if (isMenuItemNotNull)
								{
									menuItemPostionX = Mathf.RoundToInt(MapEngine.Instance.menuItem.isoObject.positionX);
									menuItemPostionY = Mathf.RoundToInt(MapEngine.Instance.menuItem.isoObject.positionY);
									if (!isMenuItemEqualsCurrent && Util.isApproximatelyEqual(menuItemPostionX, (currentItemPostionX_Prev)) && Util.isApproximatelyEqual(menuItemPostionY, (currentItemPostionY)))
									{
										hasLeft = true;
									}
									else if (!isMenuItemEqualsCurrent && Util.isApproximatelyEqual(menuItemPostionX, (currentItemPostionX_Next)) && Util.isApproximatelyEqual(menuItemPostionY, (currentItemPostionY)))
									{
										hasRight = true;
									}
									else if (!isMenuItemEqualsCurrent && Util.isApproximatelyEqual(menuItemPostionY, (currentItemPostionY_Next)) && Util.isApproximatelyEqual(menuItemPostionX, (currentItemPostionX)))
									{
										hasTop = true;
									}
									else if (!isMenuItemEqualsCurrent && Util.isApproximatelyEqual(menuItemPostionY, (currentItemPostionY_Prev)) && Util.isApproximatelyEqual(menuItemPostionX, (currentItemPostionX)))
									{
										hasBottom = true;
									}
								}
								decorativeObjectPositionX = 0;
								decorativeObjectPositionY = 0;
								animatinId = 14;

								foreach (KeyValuePair<string, MapItemView> kvp in value)
								{
									MapItemView miV = kvp.Value;

									// Other fences are matched by their stored row and column,
									// while this fence uses its rounded live position.
									if (isFenceType(miV.decorative_type) && miV.GetInstanceID() != GetInstanceID())
									{
										decorativeObjectPositionX = miV.Item.MapItemPositionRow;
										decorativeObjectPositionY = miV.Item.MapItemPositionCol;

										if (Util.isApproximatelyEqual(decorativeObjectPositionX, (currentItemPostionX_Prev)) && Util.isApproximatelyEqual(decorativeObjectPositionY, (currentItemPostionY)))
										{
											hasLeft = true;
										}
										else if (Util.isApproximatelyEqual(decorativeObjectPositionX, (currentItemPostionX_Next)) && Util.isApproximatelyEqual(decorativeObjectPositionY, (currentItemPostionY)))
										{
											hasRight = true;

										}
										else if (Util.isApproximatelyEqual(decorativeObjectPositionY, (currentItemPostionY_Next)) && Util.isApproximatelyEqual(decorativeObjectPositionX, (currentItemPostionX)))
										{
											hasTop = true;
										}
										else if (Util.isApproximatelyEqual(decorativeObjectPositionY, (currentItemPostionY_Prev)) && Util.isApproximatelyEqual(decorativeObjectPositionX, (currentItemPostionX)))
										{
											hasBottom = true;
										}
									}
								}

								// Mapping: no neighbours uses the item's own FlipID; a single
								// neighbour gives bottom 1, left 2, top 3, right 4. Corners give
								// 5–8 and three neighbours give 9–12; all four give 13, left+right
								// 14, top+bottom 15. Example: fences at x-1 and x+1 only give 14.
								if (!hasLeft && !hasRight && !hasTop && !hasBottom)
								{
									animatinId = item.FlipID;
									flipAnimation.SetInteger(SupermallConstants.Flip, animatinId);
									item.FlipAnimID = animatinId;
								}
								else if (hasLeft && hasRight && hasTop && !hasBottom)
								{
									flipAnimation.SetInteger(SupermallConstants.Flip, 9);
									item.FlipAnimID = 9;
								}
								else if (hasLeft && hasRight && !hasTop && hasBottom)
								{
									flipAnimation.SetInteger(SupermallConstants.Flip, 10);
									item.FlipAnimID = 10;
								}
								else if (hasLeft && !hasRight && hasTop && hasBottom)
								{
									flipAnimation.SetInteger(SupermallConstants.Flip, 11);
									item.FlipAnimID = 11;
								}
								else if (!hasLeft && hasRight && hasTop && hasBottom)
								{
									flipAnimation.SetInteger(SupermallConstants.Flip, 12);
									item.FlipAnimID = 12;
								}
								//			Goes single only....
								else if (hasLeft && !hasRight && !hasTop && hasBottom)
								{
									flipAnimation.SetInteger(SupermallConstants.Flip, 5);
									item.FlipAnimID = 5;
								}
								else if (hasLeft && !hasRight && hasTop && !hasBottom)
								{
									item.FlipAnimID = 7;
									flipAnimation.SetInteger(SupermallConstants.Flip, 7);
								}
								else if (!hasLeft && hasRight && hasTop && !hasBottom)
								{
									flipAnimation.SetInteger(SupermallConstants.Flip, 8);
									item.FlipAnimID = 8;
								}
								else if (!hasLeft && hasRight && !hasTop && hasBottom)
								{
									flipAnimation.SetInteger(SupermallConstants.Flip, 6);
									item.FlipAnimID = 6;
								}
								else if (!hasLeft && !hasRight && !hasTop && hasBottom)
								{
									flipAnimation.SetInteger(SupermallConstants.Flip, 1);
									item.FlipAnimID = 1;
								}
								else if (!hasLeft && !hasRight && hasTop && !hasBottom)
								{
									flipAnimation.SetInteger(SupermallConstants.Flip, 3);
									item.FlipAnimID = 3;
								}
								else if (!hasLeft && hasRight && !hasTop && !hasBottom)
								{
									flipAnimation.SetInteger(SupermallConstants.Flip, 4);
									item.FlipAnimID = 4;
								}
								else if (hasLeft && !hasRight && !hasTop && !hasBottom)
								{
									flipAnimation.SetInteger(SupermallConstants.Flip, 2);
									item.FlipAnimID = 2;
								}
								else if (hasLeft && hasRight && hasTop && hasBottom)
								{
									flipAnimation.SetInteger(SupermallConstants.Flip, 13);
									item.FlipAnimID = 13;
								}
								else if (hasLeft && hasRight && !hasTop && !hasBottom)
								{
									flipAnimation.SetInteger(SupermallConstants.Flip, 14);
									item.FlipAnimID = 14;
								}
								else if (!hasLeft && !hasRight && hasTop && hasBottom)
								{
									flipAnimation.SetInteger(SupermallConstants.Flip, 15);
									item.FlipAnimID = 15;
								}
								else
								{
									flipAnimation.SetInteger(SupermallConstants.Flip, 0);
									item.FlipAnimID = 0;
								}
							}
							else
							{
								// With no decorative items on the map, the fence keeps its own
								// FlipID.
								animatinId = item.FlipID;
								item.FlipAnimID = animatinId;
								flipAnimation.SetInteger(SupermallConstants.Flip, animatinId);
							}
						}
					}
				}
			}
			else
			{
				if (isFenceType(decorative_type) && flipAnimation.enabled)
				{
					flipAnimation.enabled = false;
				}
			}
		}
	}

	/// <summary>
	/// Needs LoadingGame.loadingComplete. It updates counters and the pet-hungry marker, caches
	/// which references exist, then runs the mode animation, z reset, selection pulse, layer
	/// sorting and fence shape in that order. The parameter is only ever raised to true here, when
	/// a menu item exists.
	/// </summary>
	public void CustomLateUpdate(bool isMenuItemNOtNull)
	{
		if (LoadingGame.loadingComplete)
		{
			if (FactoryType == FACTORY_TYPE.SALE_FACTORY)
			{
				setSaleFactoryCount();
			}
			if (FactoryType == FACTORY_TYPE.DOG_HOUSE || FactoryType == FACTORY_TYPE.CAT_HOUSE)
			{
				if(HungryAnimObj != null && pet != null)
				{
					if(pet.PetdataActual.State == PetState.HUNGRY)
					{
						HungryAnimObj.SetActive(true);
					}
					else
					{
						HungryAnimObj.SetActive(false);
					}
				}
			}
			// The on-screen test is computed once and shared by all the steps below.
			bool OnScreen = Util.isOnScreen(gameObject.transform.position);
			if (FactoryModeAnim != null)
			{
				modeAnimationNOtNull = true;
			}
			if (Layer != null)
			{
				isLayerNull = true;
			}
			if (animalControllers != null)
			{
				isAnimalControllerNull = true;
			}
			if (AppleTreeAnimation != null)
			{
				isAppleTreeControllerNotNull = true;
			}
			if (FactoryAnimation != null)
			{
				isFactoryAnimationControllerNoNull = true;
			}
			if (!isFarmControllerNull && Farm != null)
			{
				isFarmControllerNull = true;
			}
			if (item != null)
			{
				ismapItemNotNull = true;
			}

			bool isMenuItemEqualsCurrent = false;
			bool isMenuItemFence = false;
			if (MapEngine.Instance.menuItem != null)
			{
				isMenuItemNOtNull = true;
				if (MapEngine.Instance.menuItem.GetInstanceID() == GetInstanceID())
				{
					isMenuItemEqualsCurrent = true;
				}
				if (isFenceType(MapEngine.Instance.menuItem.decorative_type))
				{
					isMenuItemFence = true;
				}
			}

			setModeAnimation(OnScreen, isMenuItemNOtNull, isMenuItemEqualsCurrent);
			setZPostion(OnScreen); //Input Edt Problem Fix
			handleMikeCount(OnScreen);
			layerSorting(OnScreen, ismapItemNotNull, isMenuItemNOtNull, isMenuItemEqualsCurrent, isLayerNull, isAnimalControllerNull, isFarmControllerNull);
			HandleFenceAnimations(OnScreen, isFenceType(decorative_type), isMenuItemNOtNull, isMenuItemFence, isMenuItemEqualsCurrent);
		}
	}

	/// <summary>
	/// Works only on screen. It refreshes the supplier counter and starts one repeating bounce when
	/// this view becomes the selected view. It clears currentClickedState when another view, or
	/// none, is selected, which ends the loop after its current pulse.
	/// </summary>
	private void handleMikeCount(bool OnScreen)
	{
		if (OnScreen)
		{
			if (FactoryType == FACTORY_TYPE.SUPPLIER)
			{
				setMikeAvailableCOunt();
			}
			// A Unity object's bool conversion is false for null or destroyed objects.
			if (MapEngine.Instance.SelectedMapItemView)
			{
				if (MapEngine.Instance.SelectedMapItemView.GetInstanceID() == GetInstanceID())
				{
					// The flag guard makes sure only one repeating ClickRoutine is started per
					// selection.
					if (!currentClickedState)
					{
						currentClickedState = true ;
						StartCoroutine(ClickRoutine(true));
					}
				}
				else
				{
					if (currentClickedState)
					{
						currentClickedState = false ;
					}
				}
			}
			else
			{
				currentClickedState = false ;
			}
		}
	}
}
