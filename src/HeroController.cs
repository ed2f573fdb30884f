/*
 * Drives the player's hero each frame by turning taps on world objects into queued destinations,
 * walking the hero along grid paths, and running a job when each destination is reached. In play,
 * LateUpdate raycasts the tap and appends target nodes to PathToFollow, adding a lift node first
 * when the hero must change floor. While STANDING, the head of that queue goes to
 * PathRequestManager.RequestPath, and OnPathFound fills nodesToWalk and switches to WALKING. Once
 * the walk ends, doCorrespondingJob acts on currentNode: inventory, buckets, billing, shelf, lift,
 * dirt or power-up. Shelf and counter trips are recorded as standing-node pairs in
 * ShelvesNodesInfo, and outside play the hero loops through cleaning nodes instead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.SimpleLocalization;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
/// <summary>
/// The hero state lives in the private state field. It changes in LateUpdate, in the three path
/// callbacks and in the doCorrespondingJob coroutine. The flags doingJob, findingPath, isInLift,
/// donotRemoveNode and disableWalk decide when the next queued target may be dispatched.
/// </summary>
public class HeroController : Singleton<HeroController>
{
	/// <summary>
	/// This is the Shelf that the shelf branch of doCorrespondingJob last restocked. It is not
	/// cleared when the fill ends, so it keeps pointing at the last shelf served.
	/// </summary>
	public Shelf FillingShelfView
	{
		get
		{
			return this.fillingShelfView;
		}
	}

	/// <summary>
	/// The setter checks nothing. Setting WALKING while nodesToWalk is empty makes the next WALKING
	/// frame start doCorrespondingJob at once, because that case treats an empty walk list as
	/// arrival.
	/// </summary>
	public HeroController.STATE State
	{
		get
		{
			return this.state;
		}
		set
		{
			this.state = value;
		}
	}

	/// <summary>
	/// This method only acts outside the play state. There it copies each CleaningNodes tile's node
	/// onto the end of CleaingActualNOdes. doCorrespondingJob calls it again whenever that list
	/// runs out, so the cleaning walk repeats until play starts.
	/// </summary>
	public void setStateToCleaning()
	{
		if (SupermallEngine.State != SupermallEngine.STATE.STATE_PLAY)
		{
			this.State = HeroController.STATE.CLEANING_FLOOR;
			for (int i = 0; i < this.CleaningNodes.Count; i++)
			{
				Tile item = this.CleaningNodes[i];
				this.CleaingActualNOdes.Add(item.node);
			}
		}
		else
		{
			// In play there is nothing to clean, so the hero goes idle, which also drops any
			// queued cleaning nodes.
			this.setStateIdle();
		}
	}

	/// <summary>
	/// The same Walk integer goes to both avatar animators, whichever one is visible, so the two
	/// keep the same facing.
	/// </summary>
	public void setHeroWalkAnim(int animationID)
	{
		this.HeroAnim.SetInteger(SupermallConstants.Walk, animationID);
		this.HeroBuyAnim.SetInteger(SupermallConstants.Walk, animationID);
	}

	/// <summary>
	/// The value is read from the animator that matches the avatar: HeroAnim for BOY, HeroBuyAnim
	/// otherwise. Both are written together by setHeroWalkAnim, so they normally agree.
	/// </summary>
	public int getHeroRealDirection()
	{
		if (Game.GameData.AvtarID == AVTAR_ID.BOY)
		{
			return this.HeroAnim.GetInteger(SupermallConstants.Walk);
		}
		return this.HeroBuyAnim.GetInteger(SupermallConstants.Walk);
	}

	/// <summary>
	/// Resets the hero to STANDING with walk direction 2 and animation 0, and empties the cleaning
	/// queue and the current walk. PathToFollow is kept, so targets the player already tapped still
	/// run afterwards.
	/// </summary>
	public void setStateIdle()
	{
		this.State = HeroController.STATE.STANDING;
		this.setHeroWalkAnim(2);
		this.setHeroAnimations(0);
		if (this.CleaingActualNOdes.Count > 0)
		{
			this.CleaingActualNOdes.Clear();
		}
		if (this.nodesToWalk.Count > 0)
		{
			this.nodesToWalk.Clear();
		}
	}

	/// <summary>
	/// Runs on every enable, not only the first. It registers the singleton if none exists, puts
	/// the hero on StartNode and turns on only the animator for the chosen avatar. Last it enters
	/// the cleaning loop, or idle when the game is already in play.
	/// </summary>
	private void OnEnable()
	{
		if (Singleton<HeroController>.Instance == null)
		{
			Singleton<HeroController>.Instance = this;
		}
		base.transform.position = this.StartNode.node.position;
		// currentNode has to be set here because doCorrespondingJob does nothing while it is null.
		this.currentNode = this.StartNode.node;
		// The serialized list may arrive as null. It is created here so that the Find and Add
		// calls later never run on null.
		if (this.ShelvesNodesInfo == null)
		{
			this.ShelvesNodesInfo = new List<HeroController.ShelvesNodes>();
		}
		if (Game.GameData.AvtarID == AVTAR_ID.BOY)
		{
			this.HeroAnim.gameObject.SetActive(true);
			this.HeroBuyAnim.gameObject.SetActive(false);
		}
		else
		{
			this.HeroAnim.gameObject.SetActive(false);
			this.HeroBuyAnim.gameObject.SetActive(true);
		}
		// These bars are only animated by the inventory branch of doCorrespondingJob. They start
		// empty so a new trolley load fills from zero.
		this.ProgressBar[0].fillAmount = 0f;
		this.ProgressBar[1].fillAmount = 0f;
		this.setStateToCleaning();
	}

	/// <summary>
	/// Forwards to spriteSorting, which changes the hero's draw order against the lift.
	/// </summary>
	public void behindLift(bool behind)
	{
		this.spriteSorting.putHeroBehindLift(behind);
	}

	/// <summary>
	/// Raycasts all event-system raycasters at the mouse position. It reports "over UI" only when
	/// there are two or more hits, so a single hit counts as not over UI.
	/// </summary>
	private bool IsPointerOverUIObject()
	{
		PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
		eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
		List<RaycastResult> list = new List<RaycastResult>();
		EventSystem.current.RaycastAll(eventDataCurrentPosition, list);
		return list.Count >= 2;
	}

	/// <summary>
	/// The method has three stages: an end-of-day check outside play, tap handling in play, then
	/// the per-state switch followed by TextChange. Outside play, the early return means the switch
	/// and TextChange run only while the hero is CLEANING_FLOOR.
	/// </summary>
	private void LateUpdate()
	{
		if (SupermallEngine.State != SupermallEngine.STATE.STATE_PLAY && this.State != HeroController.STATE.CLEANING_FLOOR)
		{
			// All customers count as served when the served count equals maxCustomers and no VIP
			// customer is pending. For example, with a maximum of 20 and 20 served, the day can
			// end.
			bool allCustomersServed = false;
			if (CustomerGenerationLogic.maxCustomers == SupermallEngine.NumberOfCustomerServed && !PowerUpHandler.Instance.VIPCUSTOMER_Generated)
			{
				allCustomersServed = true;
			}
			if (allCustomersServed || this.State == HeroController.STATE.FINISH || this.isHappyAnimation())
			{
				// called is private and only ever set to true, so DayCompleate starts at most once
				// for this component. State NONE keeps the state switch idle while the coroutine
				// waits.
				if (!this.called && !PowerUpHandler.Instance.VIPCUSTOMER_Generated)
				{
					this.State = HeroController.STATE.NONE;
					this.called = true;
					base.StartCoroutine(this.DayCompleate());
				}
			}
			return;
		}
		else
		{
			if (SupermallEngine.State == SupermallEngine.STATE.STATE_PLAY)
			{
				// In play, an open UI or the speed-shoe help disables all four animators, which
				// freezes the hero pose, and the rest of the frame is skipped.
				if (UIManager.isUIActive || powerUP.speedShoeHelpIsOn)
				{
					this.HeroAnimController[0].enabled = false;
					this.HeroAnimController[1].enabled = false;
					this.HeroAnimController[2].enabled = false;
					this.HeroAnimController[3].enabled = false;
					return;
				}
				this.HeroAnimController[0].enabled = true;
				this.HeroAnimController[1].enabled = true;
				this.HeroAnimController[2].enabled = true;
				this.HeroAnimController[3].enabled = true;
			}
			else
			{
				// Outside play, the animators stay enabled so the cleaning animation keeps
				// running. An open UI only skips the rest of the frame.
				this.HeroAnimController[0].enabled = true;
				this.HeroAnimController[1].enabled = true;
				this.HeroAnimController[2].enabled = true;
				this.HeroAnimController[3].enabled = true;
				if (UIManager.isUIActive || powerUP.speedShoeHelpIsOn)
				{
					return;
				}
			}
			// Only a fresh press in play counts, and only when the hero is not cleaning. The
			// collider-name branches below are tested in order and the first match wins, so a new
			// target type must be placed before the final ShelfView fallback.
			if (Input.GetMouseButtonDown(0) && SupermallEngine.State == SupermallEngine.STATE.STATE_PLAY && this.State != HeroController.STATE.CLEANING_FLOOR)
			{
				// The string built here is "Customer 0", the first customer's help key. That help
				// is removed on day 2 once it has been shown.
				if (XP.CurrentDAY == 2 && Singleton<FtueManager>.Instance.Is_firstCustomerHelpShown && Singleton<FtueManager>.Instance.isHelpShowingFor("Customer " + 0))
				{
					Singleton<FtueManager>.Instance.destroyAllArrowHelps();
				}
				// A raycast with a zero direction and zero distance works as a point test: it
				// returns the 2D collider under the tapped world point.
				Vector2 worldPoint = new Vector2(Camera.main.ScreenToWorldPoint(Input.mousePosition).x, Camera.main.ScreenToWorldPoint(Input.mousePosition).y);
				this.hit = Physics2D.Raycast(worldPoint, Vector2.zero, 0f);
				if (this.hit)
				{
					// aNode is where the hero will stand after all queued targets: the last node
					// in PathToFollow, or currentNode when the queue is empty. The floor checks
					// use it to decide whether a lift trip must be queued first.
					ANode aNode = this.currentNode;
					if (this.PathToFollow.Count > 0)
					{
						aNode = this.PathToFollow[this.PathToFollow.Count - 1];
					}
					if (this.hit.collider.name.Contains("InagamePowerUp"))
					{
						// The tap is skipped while a tick named for the power-up already exists or
						// the power-up is not clickable, so repeated taps queue it only once.
						if (!Singleton<TickManager>.Instance.containsTickWithName("InagamePowerUp") && PowerUpHandler.Instance.PowerUPGenerated.isClickable)
						{
							Vector3 position = this.hit.transform.position;
							position.z = 0f;
							// The world position is turned into grid coordinates through
							// IsoToScreenPoints and rounded. For example, 4.6 and 7.2 become node
							// (5,7).
							int gridX = Mathf.RoundToInt(Grid.Instance.IsoToScreenPoints(position).x);
							int gridY = Mathf.RoundToInt(Grid.Instance.IsoToScreenPoints(position).y);
							// Only a first-floor start gets a lift node here. A target already on
							// the ground floor is queued straight after it.
							if (aNode.floor == ANode.Floor.FIRST_FLOOR)
							{
								this.PathToFollow.Add(Grid.GetNodeFromId(SupermallConstants.FIRST_FLOOR_LIFT_HERO));
							}
							Singleton<TickManager>.Instance.AddTick(this.hit.transform.gameObject);
							ANode node = Grid.GetNode(gridX, gridY);
							this.PathToFollow.Add(node);
							// This flag tells the power-up branch of doCorrespondingJob that
							// arriving on the power-up's tile should collect it.
							this.powerUpCollectClicked = true;
							PowerUpHandler.Instance.PowerUPGenerated.disableHelp();
						}
					}
					else if (this.hit.collider.name == "Dirt")
					{
						// While a tutorial help is showing for some other object, taps on dirt are
						// ignored. The same gate appears in the Dustbin, bucket, billing and shelf
						// branches.
						if (Singleton<FtueManager>.Instance.isHelpShowing() && !Singleton<FtueManager>.Instance.isHelpShowingFor("Dirt"))
						{
							return;
						}
						if (!Singleton<FtueManager>.Instance.Is_DirtHelpShown)
						{
							Singleton<FtueManager>.Instance.destroyArrowObject(this.hit.transform.gameObject.name);
							Singleton<FtueManager>.Instance.Is_DirtHelpShown = true;
						}
						Vector3 position = this.hit.transform.position;
						position.z = 0f;
						int gridX = Mathf.RoundToInt(Grid.Instance.IsoToScreenPoints(position).x);
						int gridY = Mathf.RoundToInt(Grid.Instance.IsoToScreenPoints(position).y);
						DirtInfo component = this.hit.collider.transform.parent.GetComponent<DirtInfo>();
						// A dirt whose tick is already last in the TickManager is not queued a
						// second time.
						if (!Singleton<TickManager>.Instance.isLastTickAvailable(this.hit.collider.name))
						{
							// When the dirt's shelf is marked throwable, nothing is queued and a
							// HANDS_FULL message is shown instead.
							if (!component.shelfview.throwable)
							{
								ANode node2 = Grid.GetNode(gridX, gridY);
								// Two nodes are queued: the dirt tile and its diagonal neighbour,
								// so dirt at (5,7) queues (5,7) then (4,8). The job picks the dirt
								// up at the first node and disposes of it at the second. dirts is
								// keyed by node, so a second tap on the same tile adds nothing.
								if (!this.dirts.ContainsKey(node2))
								{
									Singleton<TickManager>.Instance.AddTick(this.hit.transform.gameObject);
									this.PathToFollow.Add(node2);
									this.PathToFollow.Add(Grid.GetNode(gridX - 1, gridY + 1));
									this.type1DirtCollected = true;
									this.dirts.Add(node2, this.hit.collider.gameObject);
								}
							}
							else
							{
								Singleton<TextManager>.Instance.addText(base.gameObject, TextManager.TEXTS.HANDS_FULL, string.Empty, false, -1);
							}
						}
					}
					else if (this.hit.collider.name == "Dustbin")
					{
						if (Singleton<FtueManager>.Instance.isHelpShowing() && !Singleton<FtueManager>.Instance.isHelpShowingFor("Dustbin"))
						{
							return;
						}
						// The Dustbin target is queued without any lift check, whatever floor the
						// hero is on.
						if (!Singleton<TickManager>.Instance.isLastTickAvailable(this.hit.collider.name))
						{
							Singleton<TickManager>.Instance.AddTick(this.hit.transform.gameObject);
							this.PathToFollow.Add(Grid.GetNodeFromId(SupermallConstants.DUSTBIN));
						}
					}
					else if (this.hit.collider.name == "InBucketStand")
					{
						// A tap on the in-bucket stand only updates tutorial state. No path is
						// queued, because the hero reaches that stand as the second stop of an
						// out-bucket trip.
						if (Singleton<FtueManager>.Instance.isHelpShowing() && !Singleton<FtueManager>.Instance.isHelpShowingFor("InBucketStand"))
						{
							return;
						}
						if (!Singleton<FtueManager>.Instance.Is_BucketsHelpShown && Singleton<FtueManager>.Instance.isHelpShowingFor("OutBucketStand"))
						{
							Singleton<FtueManager>.Instance.Is_BucketsHelpShown = true;
							Singleton<FtueManager>.Instance.destroyArrowObject("OutBucketStand");
						}
					}
					else if (this.hit.collider.name == "OutBucketStand" && Singleton<OutBucketStandController>.Instance.BucketsAvailableCount > 0)
					{
						// This branch is only reached while the out stand holds at least one
						// bucket. Otherwise the tap falls through to the later branches.
						if (Singleton<FtueManager>.Instance.isHelpShowing() && !Singleton<FtueManager>.Instance.isHelpShowingFor("OutBucketStand"))
						{
							return;
						}
						if (!Singleton<FtueManager>.Instance.Is_BucketsHelpShown && Singleton<FtueManager>.Instance.isHelpShowingFor("OutBucketStand"))
						{
							Singleton<FtueManager>.Instance.Is_BucketsHelpShown = true;
							Singleton<FtueManager>.Instance.destroyArrowObject("OutBucketStand");
						}
						else
						{
							Singleton<FtueManager>.Instance.Is_BucketsHelpShown = true;
						}
						Singleton<OutBucketStandController>.Instance.disableSuggestiveHelp();
						// The hero walks to OUT_BUCKET_NODE and then IN_BUCKET_NODE. The job takes
						// every out-stand bucket into OutGateBucketCount at the first node and
						// adds them to the in stand at the second. For example, 3 buckets move
						// from out to in.
						if (!Singleton<TickManager>.Instance.isLastTickAvailable(this.hit.collider.name))
						{
							Singleton<TickManager>.Instance.AddTick(this.hit.transform.gameObject);
							if (aNode.floor == ANode.Floor.FIRST_FLOOR)
							{
								this.PathToFollow.Add(Grid.GetNodeFromId(SupermallConstants.FIRST_FLOOR_LIFT_HERO));
							}
							this.PathToFollow.Add(Grid.GetNodeFromId(SupermallConstants.OUT_BUCKET_NODE));
							this.PathToFollow.Add(Grid.GetNodeFromId(SupermallConstants.IN_BUCKET_NODE));
						}
					}
					else if ((this.hit.transform.name == "biilingCounter" || this.hit.transform.name == "Casher Girl" || (this.hit.transform.tag != null && this.hit.transform.tag.Equals(SupermallConstants.TAG_Customer))) && !Singleton<CashierHandler>.Instance.isCashierBaught() && !PowerUpHandler.Instance.isPowerUPEnabled(POWERUP_TYPE.TYPE_AUTOCOLLECT))
					{
						// Taps on the counter, the cashier or a customer only count while no
						// cashier has been bought and auto-collect is off, because then the hero
						// has to do the billing himself.
						if (Singleton<FtueManager>.Instance.isHelpShowing() && !Singleton<FtueManager>.Instance.isHelpShowingFor("biilingCounter"))
						{
							return;
						}
						if (!Singleton<FtueManager>.Instance.Is_Show_BillingHelp && Singleton<FtueManager>.Instance.Is_firstCustomerHelpShown && (Singleton<FtueManager>.Instance.isHelpShowingFor("biilingCounter") || Singleton<FtueManager>.Instance.isHelpShowingFor("Casher Girl")))
						{
							Singleton<FtueManager>.Instance.destroyArrowObject("Casher Girl");
							Singleton<FtueManager>.Instance.destroyArrowObject("biilingCounter");
							Singleton<FtueManager>.Instance.Is_Show_BillingHelp = true;
						}
						else
						{
							Singleton<FtueManager>.Instance.Is_Show_BillingHelp = true;
						}
						// Ticks for every billing tap are keyed to the BillingCounter object, not
						// to the object that was tapped. So a customer tap and a counter tap share
						// the same duplicate check.
						if (!Singleton<TickManager>.Instance.isLastTickAvailable(BillingCounter.Instance.transform.name))
						{
							if (this.hit.transform.tag != null && this.hit.transform.tag.Equals(SupermallConstants.TAG_Customer))
							{
								// A customer tap is ignored unless that customer is waiting in the
								// billing queue or already billed.
								if (!PowerUpHandler.Instance.isPowerUPEnabled(POWERUP_TYPE.TYPE_AUTOCOLLECT) && this.hit.transform.GetComponent<CustomerController>().state != CustomerController.STATE.WAITING_IN_BILLING_QUEUE && this.hit.transform.GetComponent<CustomerController>().state != CustomerController.STATE.BILLING_DONE)
								{
									return;
								}
								if (this.hit.transform.gameObject)
								{
									Singleton<TickManager>.Instance.AddTick(BillingCounter.Instance.transform.gameObject);
									if (aNode.floor == ANode.Floor.FIRST_FLOOR)
									{
										this.PathToFollow.Add(Grid.GetNodeFromId(SupermallConstants.FIRST_FLOOR_LIFT_HERO));
									}
									this.PathToFollow.Add(Grid.GetNodeFromId(SupermallConstants.BILLING_NODE_FOR_HERO));
									// The billing node is paired with itself, so on arrival
									// GetShlef finds a pair and the node's entry in
									// ShelvesNodesInfo is consumed.
									this.ShelvesNodesInfo.Add(new HeroController.ShelvesNodes(Grid.GetNodeFromId(SupermallConstants.BILLING_NODE_FOR_HERO), Grid.GetNodeFromId(SupermallConstants.BILLING_NODE_FOR_HERO)));
									return;
								}
							}
							// A non-customer tap, or a customer object that fails the implicit
							// Unity bool check, takes the same route without the early return.
							if (this.hit.transform.gameObject)
							{
								Singleton<TickManager>.Instance.AddTick(BillingCounter.Instance.transform.gameObject);
							}
							if (aNode.floor == ANode.Floor.FIRST_FLOOR)
							{
								this.PathToFollow.Add(Grid.GetNodeFromId(SupermallConstants.FIRST_FLOOR_LIFT_HERO));
							}
							this.PathToFollow.Add(Grid.GetNodeFromId(SupermallConstants.BILLING_NODE_FOR_HERO));
							this.ShelvesNodesInfo.Add(new HeroController.ShelvesNodes(Grid.GetNodeFromId(SupermallConstants.BILLING_NODE_FOR_HERO), Grid.GetNodeFromId(SupermallConstants.BILLING_NODE_FOR_HERO)));
						}
					}
					else if (this.hit.transform.gameObject.name == "inventory")
					{
						// The inventory view reacts to every tap, but the trip itself is only
						// queued when the inventory tick is not already last.
						if (Singleton<FtueManager>.Instance.Is_Show_StockCartFromInventory)
						{
							Singleton<FtueManager>.Instance.disableArrowObject(this.hit.transform.gameObject.name);
						}
						Singleton<InvetoryView>.Instance.click();
						if (!Singleton<TickManager>.Instance.isLastTickAvailable(this.hit.transform.name))
						{
							Singleton<TickManager>.Instance.AddTick(this.hit.transform.gameObject);
							if (aNode.floor == ANode.Floor.FIRST_FLOOR)
							{
								this.PathToFollow.Add(Grid.GetNodeFromId(SupermallConstants.FIRST_FLOOR_LIFT_HERO));
							}
							this.PathToFollow.Add(Grid.GetNodeFromId(SupermallConstants.INVENTORY));
							this.ShelvesNodesInfo.Add(new HeroController.ShelvesNodes(Grid.GetNodeFromId(SupermallConstants.INVENTORY), Grid.GetNodeFromId(SupermallConstants.INVENTORY)));
						}
					}
					else
					{
						// Any other collider without a ShelfView is ignored, so unknown objects
						// never queue a path.
						ShelfView component2 = this.hit.transform.GetComponent<ShelfView>();
						if (!component2)
						{
							return;
						}
						if (!Singleton<TickManager>.Instance.isLastTickAvailable(this.hit.transform.name))
						{
							if (Singleton<FtueManager>.Instance.isHelpShowing() && !Singleton<FtueManager>.Instance.isHelpShowingFor(component2.name))
							{
								return;
							}
							// Item id 25 marks a one-time tutorial step. The first tap on such a
							// shelf sets its flag and clears all help.
							if (component2.Shelf.CurrentItemId == 25 && !Singleton<FtueManager>.Instance.Is_Show_StockAppleHelp)
							{
								Singleton<FtueManager>.Instance.Is_Show_StockAppleHelp = true;
								Singleton<FtueManager>.Instance.disableAllHelp(true);
							}
							// While disableWalk is set by the shelf-fill tutorial, a tap on a
							// highlighted shelf removes that shelf's arrow. Walking resumes only
							// once no help is left showing.
							if (this.disableWalk)
							{
								Singleton<FtueManager>.Instance.destroyArrowObject(component2.name);
							}
							else
							{
								Singleton<FtueManager>.Instance.disableAllHelp(true);
							}
							if (this.disableWalk && !Singleton<FtueManager>.Instance.isHelpShowing())
							{
								this.disableWalk = false;
							}
							if (this.PathToFollow.Count > 0)
							{
								aNode = this.PathToFollow[this.PathToFollow.Count - 1];
							}
							// A lift node is queued when the trip changes floor. The same holds
							// when the last target is the shelf's own node and the hero is
							// currently on the other floor, for example a ground-floor hero whose
							// last queued node is this first-floor shelf's tile. The ground lift
							// node is used from the ground floor, the first-floor one from the
							// first floor.
							if ((aNode.floor == ANode.Floor.GROUND_FLOOR && component2.tile.node.floor == ANode.Floor.FIRST_FLOOR) || (aNode.Equals(component2.tile.node) && this.currentNode.floor == ANode.Floor.GROUND_FLOOR))
							{
								this.PathToFollow.Add(Grid.GetNodeFromId(SupermallConstants.GROUND_FLOOR_LIFT_HERO));
							}
							else if ((aNode.floor == ANode.Floor.FIRST_FLOOR && component2.tile.node.floor == ANode.Floor.GROUND_FLOOR) || (aNode.Equals(component2.tile.node) && this.currentNode.floor == ANode.Floor.FIRST_FLOOR))
							{
								this.PathToFollow.Add(Grid.GetNodeFromId(SupermallConstants.FIRST_FLOOR_LIFT_HERO));
							}
							if (component2)
							{
								Shelf shelf = Singleton<SupermallEngine>.Instance.Info.Shelves[component2.shelfID];
								// For a locked shelf nothing is queued or ticked, though the
								// tutorial changes above have already happened.
								if (!shelf.Locked)
								{
									Singleton<TickManager>.Instance.AddTick(this.hit.transform.gameObject);
									// The shelf tile's neighbours come back in down, up, right,
									// left priority. The loop below breaks after the first one, so
									// only the highest-priority neighbour is sent as a standing
									// target.
									List<ANode> neighboursByPriority = Grid.Instance.GetNeighboursByPriority(Grid.Instance.grid[component2.tile.node.gridX, component2.tile.node.gridY], Grid.NEIGHBOUR_PRIOPRTY_ORDER.D_U_R_L);
									// The search starts from where the hero will be: the last
									// queued node, else the end of the current walk, else grid
									// node (11,12) when the hero is at the off-grid billing pose,
									// else the current position.
									Vector3 pathStart;
									if (this.PathToFollow.Count > 0)
									{
										pathStart = this.PathToFollow[this.PathToFollow.Count - 1].position;
									}
									else if (this.nodesToWalk.Count > 0)
									{
										pathStart = this.nodesToWalk[this.nodesToWalk.Count - 1].position;
									}
									else if (base.transform.position == this.billingPosition)
									{
										pathStart = Grid.GetNode(new int[]
										{
											11,
											12
										}).position;
									}
									else
									{
										pathStart = base.transform.position;
									}
									// When the floor changes, the search starts from the lift node
									// on the shelf's floor instead, since that is where the hero
									// arrives after the lift.
									if (aNode.floor == ANode.Floor.GROUND_FLOOR && component2.tile.node.floor == ANode.Floor.FIRST_FLOOR)
									{
										pathStart = Grid.GetNodeFromId(SupermallConstants.FIRST_FLOOR_LIFT_HERO).position;
									}
									else if (aNode.floor == ANode.Floor.FIRST_FLOOR && component2.tile.node.floor == ANode.Floor.GROUND_FLOOR)
									{
										pathStart = Grid.GetNodeFromId(SupermallConstants.GROUND_FLOOR_LIFT_HERO).position;
									}
									ANode aNode2 = Grid.Instance.NodeFromWorldPointToIsoPoint(pathStart);
									List<Vector3> list = new List<Vector3>();
									for (int i = 0; i < neighboursByPriority.Count; i++)
									{
										ANode aNode3 = neighboursByPriority[i];
										list.Add(aNode3.position);
										break;
									}
									// The request is answered later through OnTargetNodeFound.
									// Only on success does that callback append the standing node
									// and record the shelf pairing.
									PathRequestManager.RequestNodeFromTargets(pathStart, list.ToArray(), shelf, new PathRequestManager.Action<ANode, ANode, ANode, List<ANode>, bool>(this.OnTargetNodeFound));
								}
							}
						}
					}
				}
			}
		}
		switch (this.State)
		{
		// At the billing node the hero snaps to billingPosition and shows the counter trolley.
		// While a customer is waiting for billing the frame ends here, so queued targets wait and
		// TextChange does not run.
		case HeroController.STATE.STANDING:
			if (Singleton<HeroController>.Instance.currentNode.Equals(Grid.GetNodeFromId(SupermallConstants.BILLING_NODE_FOR_HERO)))
			{
				this.setHeroAnimations(4);
				this.billingCounterTrolly.SetActive(true);
				base.transform.position = this.billingPosition;
				if (Singleton<SupermallEngine>.Instance.isCustomerAvailableForBilling())
				{
					return;
				}
			}
			else
			{
				this.setHeroAnimations(0);
			}
			// Dispatch needs an idle hero: no job running, no path request in flight, not in the
			// lift, and not blocked by donotRemoveNode or disableWalk.
			if (this.PathToFollow.Count > 0 && !this.doingJob && !this.findingPath && !this.isInLift && !this.donotRemoveNode && !this.disableWalk)
			{
				Vector3 pathStart;
				// billingPosition is not on a grid node, so searches from there start at node
				// (11,12).
				if (base.transform.position == this.billingPosition)
				{
					pathStart = Grid.GetNode(new int[]
					{
						11,
						12
					}).position;
				}
				else
				{
					pathStart = base.transform.position;
				}
				this.nodeForWalk = this.PathToFollow[0];
				// findingPath blocks any further dispatch until OnPathFound answers. The head is
				// then removed and the state set to NONE, so nothing more happens until the
				// callback.
				this.findingPath = true;
				PathRequestManager.RequestPath("Hero", pathStart, this.PathToFollow[0].position, new Action<ANode, ANode, List<ANode>, bool>(this.OnPathFound));
				// The counter trolley stays visible only when the next target is the billing node
				// itself.
				if (!this.PathToFollow[0].Equals(Grid.GetNodeFromId(SupermallConstants.BILLING_NODE_FOR_HERO)))
				{
					this.billingCounterTrolly.SetActive(false);
				}
				this.PathToFollow.Remove(this.PathToFollow[0]);
				this.State = HeroController.STATE.NONE;
			}
			// donotRemoveNode holds back dispatch for one STANDING frame only, because it is
			// cleared here each time.
			this.donotRemoveNode = false;
			if (this.nodesToWalk.Count > 0)
			{
				this.State = HeroController.STATE.WALKING;
			}
			break;
		// No movement happens once the engine reaches STATE_FINISH.
		case HeroController.STATE.WALKING:
			if (SupermallEngine.State != SupermallEngine.STATE.STATE_FINISH)
			{
				// Animation 9 is used when the head target is NODE_IDS[11]. Every other target,
				// including node (11,12), uses animation 1.
				if (Grid.GetNode(SupermallConstants.NODE_IDS[11]).Equals(this.nodeForWalk))
				{
					this.setHeroAnimations(9);
				}
				else if (Grid.GetNode(new int[]
				{
					11,
					12
				}).Equals(this.nodeForWalk))
				{
					this.setHeroAnimations(1);
				}
				else
				{
					this.setHeroAnimations(1);
				}
				// An empty walk list counts as arrival. doingJob is set before the coroutine
				// starts and cleared at its end, which keeps the STANDING case from dispatching in
				// the meantime.
				if (this.nodesToWalk.Count == 0 && !this.doingJob && !this.findingPath)
				{
					this.doingJob = true;
					this.State = HeroController.STATE.STANDING;
					base.StartCoroutine(this.doCorrespondingJob());
				}
				else
				{
					this.dir = Grid.Instance.GetDirection(base.transform.position, this.nodesToWalk[0].position);
					this.setHeroWalkAnim(this.dir);
					// The speed is 5.5 units per second, plus HERO_SPEED_ADDER under skate or game
					// boost. At 60 fps the plain step is about 0.092 units.
					float step = 0f;
					if (PowerUpHandler.Instance.isPowerUPEnabled(POWERUP_TYPE.TYPE_SKATE) || PowerUpHandler.Instance.isPowerUPEnabled(POWERUP_TYPE.TYPE_GAME_BOOST))
					{
						step = (HERO_WALK_SPEED + PowerUpHandler.HERO_SPEED_ADDER) * Time.deltaTime;
					}
					else
					{
						step = HERO_WALK_SPEED * Time.deltaTime;
					}
					// MoveTowards never overshoots, so the exact equality test below is reached
					// once the remaining distance is smaller than one step.
					base.transform.position = Vector3.MoveTowards(base.transform.position, this.nodesToWalk[0].position, step);
					if (base.transform.position == this.nodesToWalk[0].position)
					{
						this.currentNode = this.nodesToWalk[0];
						this.nodesToWalk.RemoveAt(0);
						if (this.nodesToWalk.Count <= 0)
						{
							this.nodesToWalk.Clear();
						}
					}
				}
			}
			break;
		// No per-frame work happens while waiting for the lift or riding it, apart from the idle
		// pose set in IN_LIFT.
		case HeroController.STATE.WAITING_FOR_LIFT:
			break;
		case HeroController.STATE.IN_LIFT:
			this.setHeroAnimations(0);
			break;
		case HeroController.STATE.FILLING_TROLLEY:
			this.setHeroAnimations(-1);
			break;
		// StandingDirection gives the filling pose as (animation, walk direction): 3 gives (2,2),
		// 1 gives (7,2), 2 gives (7,1) and 0 gives (2,1). Any other value leaves the pose as it
		// was. COLLECT_ITEM below uses the same table.
		case HeroController.STATE.FILLING_SHELF:
			if (this.StandingDirection == 3)
			{
				this.setHeroAnimations(2);
				this.setHeroWalkAnim(2);
			}
			else if (this.StandingDirection == 1)
			{
				this.setHeroAnimations(7);
				this.setHeroWalkAnim(2);
			}
			else if (this.StandingDirection == 2)
			{
				this.setHeroAnimations(7);
				this.setHeroWalkAnim(1);
			}
			else if (this.StandingDirection == 0)
			{
				this.setHeroAnimations(2);
				this.setHeroWalkAnim(1);
			}
			break;
		// The hero is pinned to billingPosition every frame while in this state.
		case HeroController.STATE.BILLING:
			base.transform.position = this.billingPosition;
			this.setHeroAnimations(3);
			break;
		case HeroController.STATE.FINISH:
			// A popularity of 50 or less gives animation 8, anything higher gives 6. Animation 6
			// is the value isHappyAnimation tests for, so it feeds the end-of-day check.
			if (CustomerGenerationDetails.CurrentPopularityForLevel <= 50)
			{
				this.setHeroAnimations(8);
			}
			else
			{
				this.setHeroAnimations(6);
			}
			break;
		case HeroController.STATE.COLLECT_ITEM:
			if (this.StandingDirection == 3)
			{
				this.setHeroAnimations(2);
				this.setHeroWalkAnim(2);
			}
			else if (this.StandingDirection == 1)
			{
				this.setHeroAnimations(7);
				this.setHeroWalkAnim(2);
			}
			else if (this.StandingDirection == 2)
			{
				this.setHeroAnimations(7);
				this.setHeroWalkAnim(1);
			}
			else if (this.StandingDirection == 0)
			{
				this.setHeroAnimations(2);
				this.setHeroWalkAnim(1);
			}
			break;
		case HeroController.STATE.CLEANING_FLOOR:
			// jobDone makes the cleaning job start once per arrival. OnPathFoundForCleaning clears
			// it when the next leg is assigned.
			if (this.nodesToWalk.Count == 0 && !this.jobDone)
			{
				this.jobDone = true;
				this.setHeroWalkAnim(2);
				this.setHeroAnimations(10);
				base.StartCoroutine(this.doCorrespondingJob());
			}
			else if (this.nodesToWalk.Count > 0)
			{
				this.setHeroAnimations(5);
				this.dir = Grid.Instance.GetDirection(base.transform.position, this.nodesToWalk[0].position);
				this.setHeroWalkAnim(this.dir);
				// Cleaning walks always use the plain speed, with no power-up bonus.
				base.transform.position = Vector3.MoveTowards(base.transform.position, this.nodesToWalk[0].position, HERO_WALK_SPEED * Time.deltaTime);
				if (base.transform.position == this.nodesToWalk[0].position)
				{
					this.currentNode = this.nodesToWalk[0];
					this.nodesToWalk.RemoveAt(0);
					if (this.nodesToWalk.Count <= 0)
					{
						this.nodesToWalk.Clear();
					}
				}
			}
			break;
		}
		this.TextChange();
	}

	/// <summary>
	/// In play under skate or game boost, base ids are swapped for their boosted variants: -1
	/// becomes 19, 0 becomes 11, 1 becomes 12, 2 becomes 13, 3 becomes 14, 4 becomes 15, 5 becomes
	/// 16, 7 becomes 17 and 9 becomes 18. Ids 6, 8 and 10 pass through unchanged, so
	/// setHeroAnimations(1) while skating writes 12. Only animators whose objects are active
	/// receive the value.
	/// </summary>
	public void setHeroAnimations(int animationID)
	{
		if (SupermallEngine.State == SupermallEngine.STATE.STATE_PLAY && (PowerUpHandler.Instance.isPowerUPEnabled(POWERUP_TYPE.TYPE_SKATE) || PowerUpHandler.Instance.isPowerUPEnabled(POWERUP_TYPE.TYPE_GAME_BOOST)))
		{
			switch (animationID)
			{
			case -1:
				animationID = 19;
				break;
			case 0:
				animationID = 11;
				break;
			case 1:
				animationID = 12;
				break;
			case 2:
				animationID = 13;
				break;
			case 3:
				animationID = 14;
				break;
			case 4:
				animationID = 15;
				break;
			case 5:
				animationID = 16;
				break;
			case 7:
				animationID = 17;
				break;
			case 9:
				animationID = 18;
				break;
			}
		}
		if (this.HeroAnimController[0].gameObject.activeSelf)
		{
			this.HeroAnimController[0].SetInteger(SupermallConstants.State, animationID);
		}
		if (this.HeroAnimController[1].gameObject.activeSelf)
		{
			this.HeroAnimController[1].SetInteger(SupermallConstants.State, animationID);
		}
		if (this.HeroAnimController[2].gameObject.activeSelf)
		{
			this.HeroAnimController[2].SetInteger(SupermallConstants.State, animationID);
		}
		if (this.HeroAnimController[3].gameObject.activeSelf)
		{
			this.HeroAnimController[3].SetInteger(SupermallConstants.State, animationID);
		}
	}

	/// <summary>
	/// Reads the State integer from all four animators, inactive ones included, and returns true if
	/// any holds 6. Since no remapped id becomes 6, only an explicit 6, from FINISH with popularity
	/// above 50, makes it true.
	/// </summary>
	public bool isHappyAnimation()
	{
		bool result = false;
		int integer = this.HeroAnimController[0].GetInteger(SupermallConstants.State);
		int integer2 = this.HeroAnimController[1].GetInteger(SupermallConstants.State);
		int integer3 = this.HeroAnimController[2].GetInteger(SupermallConstants.State);
		int integer4 = this.HeroAnimController[3].GetInteger(SupermallConstants.State);
		if (integer == 6 || integer2 == 6 || integer3 == 6 || integer4 == 6)
		{
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Waits one second so the final pose is visible. Then it turns off power-ups and opens the
	/// game-finish page with its sound.
	/// </summary>
	private IEnumerator DayCompleate()
	{
		yield return new WaitForSeconds(1f);
		PowerUpHandler.Instance.DisablePowers();
		UIManager.ShowPage(UI_PAGES_ID.GAME_FINISH);
		SoundManager.Play(SOUND.RESULT_SCREEN);
		yield break;
	}

	/// <summary>
	/// A successful search with an empty path means the hero is already at the target. currentNode
	/// becomes the start node, and the WALKING case then starts the job on its next frame. On
	/// failure the hero returns to STANDING and the next queued target is tried. Either way
	/// findingPath is cleared so dispatch can resume.
	/// </summary>
	public void OnPathFound(ANode startNode, ANode targetNode, List<ANode> newPath, bool pathSuceess)
	{
		if (pathSuceess)
		{
			this.nodesToWalk = newPath;
			if (this.nodesToWalk.Count == 0)
			{
				this.currentNode = startNode;
			}
			this.State = HeroController.STATE.WALKING;
		}
		else
		{
			this.State = HeroController.STATE.STANDING;
		}
		this.findingPath = false;
	}

	/// <summary>
	/// jobDone is cleared so that the CLEANING_FLOOR case starts a job when this leg ends. If the
	/// search fails, one more pending cleaning node is dropped and the state is left unchanged.
	/// </summary>
	public void OnPathFoundForCleaning(ANode startNode, ANode targetNode, List<ANode> newPath, bool pathSuceess)
	{
		this.jobDone = false;
		if (pathSuceess)
		{
			this.nodesToWalk = newPath;
			this.State = HeroController.STATE.CLEANING_FLOOR;
		}
		else if (this.CleaingActualNOdes.Count > 0)
		{
			this.CleaingActualNOdes.RemoveAt(0);
		}
	}

	/// <summary>
	/// The standing node is taken from Grid.Instance.grid so the queue holds the grid's own node
	/// object. It is recorded as Value with the shelf node as Key for GetShlef.
	/// </summary>
	public void OnTargetNodeFound(ANode startNode, ANode targetNode, ANode shelfNode, List<ANode> newPath, bool pathSuceess)
	{
		if (pathSuceess)
		{
			this.PathToFollow.Add(Grid.Instance.grid[targetNode.gridX, targetNode.gridY]);
			this.ShelvesNodesInfo.Add(new HeroController.ShelvesNodes(shelfNode, targetNode));
		}
	}

	/// <summary>
	/// Stores the path length for each target found. A second success for the same target throws,
	/// because Dictionary.Add rejects duplicate keys.
	/// </summary>
	private void GetPossiblePaths(ANode startNode, ANode targetNode, List<ANode> newPath, bool pathSuceess)
	{
		if (pathSuceess)
		{
			this.possiblePath.Add(targetNode, newPath.Count);
		}
	}

	/// <summary>
	/// The boy avatar uses animators 0 (back) and 1 (front), the other avatar uses 2 and 3. The
	/// front and back helpers below follow the same split.
	/// </summary>
	public bool isBackObjectActive()
	{
		if (Game.GameData.AvtarID == AVTAR_ID.BOY)
		{
			return this.HeroAnimController[0].gameObject.activeSelf;
		}
		return this.HeroAnimController[2].gameObject.activeSelf;
	}

	public bool isFrontObjectActive()
	{
		if (Game.GameData.AvtarID == AVTAR_ID.BOY)
		{
			return this.HeroAnimController[1].gameObject.activeSelf;
		}
		return this.HeroAnimController[3].gameObject.activeSelf;
	}

	public Vector3 getbackOBjectScale()
	{
		if (Game.GameData.AvtarID == AVTAR_ID.BOY)
		{
			return this.HeroAnimController[0].gameObject.transform.localScale;
		}
		return this.HeroAnimController[2].gameObject.transform.localScale;
	}

	public Vector3 getFrontOBjectScale()
	{
		if (Game.GameData.AvtarID == AVTAR_ID.BOY)
		{
			return this.HeroAnimController[1].gameObject.transform.localScale;
		}
		return this.HeroAnimController[3].gameObject.transform.localScale;
	}

	/// <summary>
	/// The branches are tested in a fixed order: cleaning, inventory, inventory exit, in-bucket,
	/// out-bucket, billing, carried dirt, shelf, lift, dirt pickup, power-up. The cleaning branch
	/// then falls through to the node checks after its final yield. Whichever branch runs, doingJob
	/// is cleared at the end.
	/// </summary>
	private IEnumerator doCorrespondingJob()
	{
		if (this.currentNode != null)
		{
			if (this.State == HeroController.STATE.CLEANING_FLOOR)
			{
				if (this.CleaingActualNOdes.Count > 0)
				{
					// Cleaning lasts ten seconds at each node. The loop stops early if something
					// else changes the state.
					this.timeRequire = Time.time + 10f;
					while (Time.time < this.timeRequire && this.State == HeroController.STATE.CLEANING_FLOOR)
					{
						this.setHeroAnimations(10);
						yield return null;
					}
					if (this.State != HeroController.STATE.CLEANING_FLOOR)
					{
						this.setHeroWalkAnim(2);
						this.setHeroAnimations(0);
					}
					else
					{
						this.setHeroWalkAnim(2);
						this.setHeroAnimations(5);
					}
					if (this.CleaingActualNOdes.Count > 0)
					{
						// The path to the next cleaning node is requested before that node leaves
						// the list. When the list empties, setStateToCleaning refills it, so the
						// tour repeats.
						PathRequestManager.RequestPath("Hero", base.transform.position, this.CleaingActualNOdes[0].position, new Action<ANode, ANode, List<ANode>, bool>(this.OnPathFoundForCleaning));
						this.CleaingActualNOdes.RemoveAt(0);
						if (this.CleaingActualNOdes.Count == 0)
						{
							this.setStateToCleaning();
						}
					}
				}
				else
				{
					this.setStateToCleaning();
				}
				yield return null;
			}
			// The inventory tick is consumed here, whatever happens with the trolley.
			if (this.currentNode.Equals(Grid.GetNodeFromId(SupermallConstants.INVENTORY)))
			{
				Singleton<TickManager>.Instance.RemoveTick();
				if (!Singleton<FtueManager>.Instance.Is_Show_StockCartFromInventory)
				{
					Singleton<FtueManager>.Instance.destroyArrowObject(this.hit.transform.gameObject.name);
					Singleton<FtueManager>.Instance.Is_Show_StockCartFromInventory = true;
				}
				Singleton<InvetoryView>.Instance.normal();
				// The trolley only loads if items are assigned to shelves beyond what it already
				// carries. For example, 12 assigned and 5 carried leaves 7 to load.
				if (Inventory.Instance.totalItemAssignShelf() > 0 && Inventory.Instance.totalItemAssignShelf() - Trolley.getInstance().CurrentItemsCount > 0)
				{
					this.State = HeroController.STATE.FILLING_TROLLEY;
					this.setHeroWalkAnim(1);
					// A trolley already at its limit gets a TROLLEY_IS_FULL message instead of the
					// one-second fill animation.
					if (Trolley.getInstance().CurrentItemsCount < Trolley.getInstance().TrolleyLimit)
					{
						this.TrollyAnimator.SetInteger(SupermallConstants.State, 1);
						this.timeRequire = Time.time + 1f;
						SoundManager.Play(SOUND.INVENTORY);
						int items = Trolley.getInstance().TrolleyLimit + Trolley.getInstance().intemsTofillTrolley();
						this.setHeroAnimations(-1);
						while (Time.time < this.timeRequire)
						{
							float speed = (float)items * 1f / (float)Trolley.getInstance().TrolleyLimit;
							if (this.ProgressBar[0].fillAmount < items / Trolley.getInstance().TrolleyLimit)
							{
								this.ProgressBar[0].fillAmount += speed * Time.deltaTime;
							}
							this.ProgressBar[1].fillAmount = this.ProgressBar[0].fillAmount;
							yield return null;
						}
						Trolley.getInstance().fillTrolley();
						Singleton<InvetoryView>.Instance.normal();
						this.TrollyAnimator.SetInteger(SupermallConstants.State, 0);
						this.ProgressBar[0].fillAmount = 0f;
						this.ProgressBar[1].fillAmount = 0f;
						// TrollyFill shows carried items over the limit, for example 6 of 10 gives
						// 0.6.
						this.TrollyFill.fillAmount = (float)Trolley.getInstance().CurrentItemsCount / (float)Trolley.getInstance().TrolleyLimit;
						Singleton<SupermallEngine>.Instance.showUIEffect(this.TrollyFill.transform.position + new Vector3(0f, -1.5f, 0f), 1);
					}
					else
					{
						Singleton<TextManager>.Instance.addText(Singleton<InvetoryView>.Instance.gameObject, TextManager.TEXTS.TROLLEY_IS_FULL, string.Empty, false, -1);
					}
					// If nothing else is queued, the hero steps out to INVENTORY_OUT_NODE, which
					// also triggers the tutorial check there.
					if (this.PathToFollow.Count <= 0)
					{
						this.PathToFollow.Add(Grid.GetNodeFromId(SupermallConstants.INVENTORY_OUT_NODE));
					}
					this.State = HeroController.STATE.STANDING;
				}
				else
				{
					if (this.PathToFollow.Count <= 0)
					{
						this.PathToFollow.Add(Grid.GetNodeFromId(SupermallConstants.INVENTORY_OUT_NODE));
					}
					Singleton<TextManager>.Instance.addText(Singleton<InvetoryView>.Instance.gameObject, TextManager.TEXTS.INVENTORY_IS_EMPTY, string.Empty, false, -1);
				}
			}
			else if (this.currentNode.Equals(Grid.GetNodeFromId(SupermallConstants.INVENTORY_OUT_NODE)))
			{
				// On leaving the inventory during the stocking tutorial, old arrows are cleared
				// and each active shelf holding item 25 gets a tap-to-stock arrow until that step
				// is marked shown.
				if (!Singleton<FtueManager>.Instance.Is_Show_StockAll && Singleton<FtueManager>.Instance.Is_Show_StockCartFromInventory && Singleton<FtueManager>.Instance.isHelpShowingFor("inventory"))
				{
					Singleton<FtueManager>.Instance.destroyAllArrowHelps();
					for (int i = 0; i < Singleton<SupermallEngine>.Instance.Shelves.Length; i++)
					{
						if (Singleton<SupermallEngine>.Instance.Shelves[i].gameObject.activeSelf && Singleton<SupermallEngine>.Instance.Shelves[i].Shelf != null && Singleton<SupermallEngine>.Instance.Shelves[i].Shelf.CurrentItemId != -1 && Singleton<SupermallEngine>.Instance.Shelves[i].Shelf.CurrentItemId == 25 && !Singleton<FtueManager>.Instance.Is_Show_StockAppleHelp)
						{
							Singleton<FtueManager>.Instance.ShowArrowCloneHelp(Singleton<SupermallEngine>.Instance.Shelves[i].transform, SupermallConstants.Taptheshelftostock, true, 0f, 0f, 0f, true);
						}
					}
				}
			}
			else if (this.currentNode.Equals(Grid.GetNodeFromId(SupermallConstants.IN_BUCKET_NODE)))
			{
				// The buckets picked up at the out stand are added to the in stand, and the
				// carried count returns to zero.
				Singleton<InBucketStandController>.Instance.BucketsAvailableCount += this.OutGateBucketCount;
				this.OutGateBucketCount = 0;
			}
			else if (this.currentNode.Equals(Grid.GetNodeFromId(SupermallConstants.OUT_BUCKET_NODE)))
			{
				Singleton<TickManager>.Instance.RemoveTick();
				// The out stand is emptied completely into OutGateBucketCount.
				this.OutGateBucketCount = Singleton<OutBucketStandController>.Instance.bucketsAvailableCount;
				Singleton<OutBucketStandController>.Instance.bucketsAvailableCount = 0;
			}
			else if (this.currentNode.Equals(Grid.GetNodeFromId(SupermallConstants.BILLING_NODE_FOR_HERO)))
			{
				Singleton<TickManager>.Instance.RemoveTick();
				this.billingCounterTrolly.SetActive(true);
				this.setHeroWalkAnim(2);
			}
			else if (this.handsFullWithItem)
			{
				if (this.isReachedAtShelf())
				{
					Singleton<TickManager>.Instance.RemoveTick();
				}
				ANode ShelfNode = this.GetShlef(this.currentNode, true);
				this.handsFullWithItem = false;
				if (this.isBackObjectActive())
				{
					this.setHeroWalkAnim(1);
				}
				else if (this.isFrontObjectActive())
				{
					this.setHeroWalkAnim(2);
				}
				this.State = HeroController.STATE.COLLECT_ITEM;
				// Only the first dirt entry is handled, after a one-second wait. The break
				// straight after Remove ends the enumeration before the changed dictionary would
				// be read again.
				foreach (KeyValuePair<ANode, GameObject> kp in this.dirts)
				{
					this.timeRequire = Time.time + 1f;
					while (Time.time < this.timeRequire)
					{
						yield return null;
					}
					kp.Value.transform.parent.GetComponent<DirtInfo>().shelfview.isDirty = false;
					kp.Value.transform.parent.GetComponent<DirtInfo>().shelfview.SetDirtProduct(true);
					UnityEngine.Object.Destroy(kp.Value.transform.parent.gameObject);
					this.dirts.Remove(kp.Key);
					break;
				}
				this.State = HeroController.STATE.STANDING;
				// The pickup flags are cleared only once every recorded dirt has been disposed of.
				if (this.dirts.Count <= 0)
				{
					this.handsFullWithItem = false;
					this.type1DirtCollected = false;
				}
			}
			else if (this.isReachedAtShelf())
			{
				Singleton<TickManager>.Instance.RemoveTick();
				ANode ShelfNode = this.GetShlef(this.currentNode, true);
				// StandingDirection comes from the standing node toward the shelf. The
				// FILLING_SHELF case turns it into the pose every frame.
				this.StandingDirection = Grid.Instance.GetDirection(this.currentNode.position, ShelfNode.position);
				if (this.isBackObjectActive())
				{
					this.setHeroWalkAnim(2);
					if (this.StandingDirection == 0)
					{
						this.setHeroWalkAnim(1);
					}
				}
				else if (this.isFrontObjectActive())
				{
					if (this.StandingDirection == 3)
					{
						this.setHeroWalkAnim(2);
					}
					else if (this.StandingDirection == 1)
					{
						this.setHeroWalkAnim(2);
					}
					else if (this.StandingDirection == 2)
					{
						this.setHeroWalkAnim(1);
					}
					else if (this.StandingDirection == 0)
					{
						this.setHeroWalkAnim(1);
					}
				}
				this.State = HeroController.STATE.FILLING_SHELF;
				if (Singleton<FtueManager>.Instance.Hand.activeSelf)
				{
					Singleton<FtueManager>.Instance.hideHand();
				}
				Shelf shelf = Singleton<SupermallEngine>.Instance.Info.getShelfForNodeId(ShelfNode.Id);
				this.fillingShelfView = shelf;
				ProductInfo product = Inventory.GetProduct(shelf.CurrentItemId);
				// requestItems is the free space on the shelf. For example, capacity 10 holding 4
				// requests 6.
				int requestItems = Singleton<SupermallEngine>.Instance.GetShelfCapacity(shelf) - shelf.CurrentItemsCount;
				if (requestItems == 0)
				{
					Singleton<TextManager>.Instance.addText(shelf.ShelfView.gameObject, TextManager.TEXTS.SHELF_LIMIT_REACHED, string.Empty, false, -1);
				}
				else
				{
					// fillFromTrolley returns how many matching items were taken. Zero or less
					// means none: either the trolley holds other items, or it is empty.
					int removeCount = Trolley.getInstance().fillFromTrolley(requestItems, shelf.CurrentItemId);
					if (removeCount <= 0)
					{
						if (Trolley.getInstance().CurrentItemsCount > 0)
						{
							Singleton<TextManager>.Instance.addText(shelf.ShelfView.gameObject, TextManager.TEXTS.DONT_HAVE_THIS_ITEM, Inventory.getProductNameLocalised(product.Id), false, -1);
						}
						else
						{
							Singleton<TextManager>.Instance.addText(shelf.ShelfView.gameObject, TextManager.TEXTS.TROLLEY_IS_EMPTY, string.Empty, false, -1);
							if (Trolley.getInstance().CurrentItemsCount <= 0 && Singleton<SupermallEngine>.Instance.isCustomerAvailableForOrder())
							{
								Singleton<InvetoryView>.Instance.highlight();
							}
						}
					}
					else if (requestItems > removeCount)
					{
						SoundManager.Play(SOUND.SHELF_FILLING);
						this.timeRequire = Time.time + 1.5f;
						float speedUpTime = Time.time + 0.75f;
						// The bar grows at about 0.667 per second over 1.5 s, reaching 1. Under
						// skate the end time is cut to 0.75 s and the rate doubled, which also
						// reaches about 1.
						while (Time.time < this.timeRequire)
						{
							if (PowerUpHandler.Instance.isPowerUPEnabled(POWERUP_TYPE.TYPE_SKATE))
							{
								this.timeRequire = speedUpTime;
								shelf.ShelfView.ProgressBar.fillAmount += 1.33333337f * Time.deltaTime;
							}
							else
							{
								shelf.ShelfView.ProgressBar.fillAmount += 0.666666687f * Time.deltaTime;
							}
							yield return null;
						}
						SoundManager.Stop(SOUND.SHELF_FILLING);
						SoundManager.Play(SOUND.SHELF_FILLED);
						// The first element returned by RemoveCount is passed to
						// addOrganicProductCount, and the shelf count grows by the amount taken
						// from the trolley.
						int[] productsAdded = product.RemoveCount(removeCount);
						shelf.AddCurrentItemsCount(removeCount);
						shelf.addOrganicProductCount(productsAdded[0]);
						this.particle.transform.position = new Vector3(shelf.ShelfView.transform.position.x, shelf.ShelfView.transform.position.y + 0.5f, shelf.ShelfView.transform.position.z);
						Trolley.getInstance().RemoveFromTrolley(removeCount);
						float fillvalue = (float)Trolley.getInstance().CurrentItemsCount / (float)Trolley.getInstance().TrolleyLimit;
						this.TrollyFill.fillAmount = fillvalue;
						this.particle.Play();
						// A one-hundredth-second pause, after which the bar is reset and the count
						// label refreshed.
						yield return new WaitForSeconds(0.01f);
						shelf.ShelfView.ProgressBar.fillAmount = 0f;
						shelf.ShelfView.Count.text = shelf.CurrentItemsCount.ToString();
						shelf.ShelfView.Count.font = Localise.getFont();
						shelf.ShelfView.SetShelfProduct(false);
					}
					else
					{
						this.timeRequire = Time.time + 1.5f;
						float speedUpTime = Time.time + 0.75f;
						SoundManager.Play(SOUND.SHELF_FILLING);
						while (Time.time < this.timeRequire)
						{
							if (PowerUpHandler.Instance.isPowerUPEnabled(POWERUP_TYPE.TYPE_SKATE))
							{
								this.timeRequire = speedUpTime;
								shelf.ShelfView.ProgressBar.fillAmount += 1.33333337f * Time.deltaTime;
							}
							else
							{
								shelf.ShelfView.ProgressBar.fillAmount += 0.666666687f * Time.deltaTime;
							}
							yield return null;
						}
						SoundManager.Stop(SOUND.SHELF_FILLING);
						SoundManager.Play(SOUND.SHELF_FILLED);
						int[] productsAdded = product.RemoveCount(removeCount);
						shelf.AddCurrentItemsCount(removeCount);
						shelf.addOrganicProductCount(productsAdded[0]);
						this.particle.transform.position = new Vector3(shelf.ShelfView.transform.position.x, shelf.ShelfView.transform.position.y + 0.5f, shelf.ShelfView.transform.position.z);
						Trolley.getInstance().RemoveFromTrolley(removeCount);
						float fillvalue = (float)Trolley.getInstance().CurrentItemsCount / (float)Trolley.getInstance().TrolleyLimit;
						this.TrollyFill.fillAmount = fillvalue;
						this.particle.Play();
						yield return new WaitForSeconds(0.01f);
						shelf.ShelfView.ProgressBar.fillAmount = 0f;
						shelf.ShelfView.Count.text = shelf.CurrentItemsCount.ToString();
						shelf.ShelfView.Count.font = Localise.getFont();
						shelf.ShelfView.SetShelfProduct(false);
						// While the stock-all tutorial is unfinished, each filled shelf loses its
						// arrow. An empty trolley completes the step. Otherwise, after filling
						// shelf 1, up to two other empty shelves not holding item 25 get arrows:
						// the first with no text, the second with restShelvesHelp. After the
						// second arrow, disableWalk stops dispatch until they are tapped.
						if (!Singleton<FtueManager>.Instance.Is_Show_StockAll)
						{
							Singleton<FtueManager>.Instance.destroyArrowObject(shelf.ShelfView.name);
							if (Trolley.getInstance().CurrentItemsCount <= 0)
							{
								Singleton<FtueManager>.Instance.Is_Show_StockAll = true;
							}
							else if (!this.disableWalk && shelf.ShelfID == 1)
							{
								int helpThree = 0;
								for (int i = 0; i < Singleton<SupermallEngine>.Instance.Shelves.Length; i++)
								{
									if (Singleton<SupermallEngine>.Instance.Shelves[i].gameObject.activeSelf && Singleton<SupermallEngine>.Instance.Shelves[i].Shelf != null && Singleton<SupermallEngine>.Instance.Shelves[i].Shelf.CurrentItemsCount == 0 && Singleton<SupermallEngine>.Instance.Shelves[i].Shelf.CurrentItemId != -1 && Singleton<SupermallEngine>.Instance.Shelves[i].Shelf.CurrentItemId != 25 && Singleton<FtueManager>.Instance.Is_Show_StockAppleHelp && !Singleton<FtueManager>.Instance.Is_Show_StockAll && !Singleton<FtueManager>.Instance.isHelpShowingFor(Singleton<SupermallEngine>.Instance.Shelves[i].transform.name))
									{
										if (helpThree == 1)
										{
											Singleton<FtueManager>.Instance.ShowArrowCloneHelp(Singleton<SupermallEngine>.Instance.Shelves[i].transform, SupermallConstants.restShelvesHelp, false, 0f, 0f, 0f, true);
										}
										else
										{
											Singleton<FtueManager>.Instance.ShowArrowCloneHelp(Singleton<SupermallEngine>.Instance.Shelves[i].transform, string.Empty, false, 0f, 0f, 0f, true);
										}
										helpThree++;
									}
									if (helpThree == 2)
									{
										this.disableWalk = true;
										break;
									}
								}
							}
						}
						else if (Trolley.getInstance().CurrentItemsCount <= 0 && SupermallEngine.NumberOfCustomerServed + Singleton<SupermallEngine>.Instance.Customers.Count < CustomerGenerationLogic.maxCustomers && Singleton<SupermallEngine>.Instance.isCustomerAvailableForOrder())
						{
							Singleton<InvetoryView>.Instance.highlight();
						}
					}
				}
				// The hero returns to STANDING whatever the fill result was, so the next queued
				// target can be dispatched.
				this.State = HeroController.STATE.STANDING;
			}
			else if (this.currentNode.Equals(Grid.GetNodeFromId(SupermallConstants.GROUND_FLOOR_LIFT_HERO)) || this.currentNode.Equals(Grid.GetNodeFromId(SupermallConstants.FIRST_FLOOR_LIFT_HERO)))
			{
				// At either lift node the hero hands itself to LiftSystem with the floor it is on.
				this.State = HeroController.STATE.IN_LIFT;
				LiftSystem.RequestToGoInLift(this, this.currentNode.floor);
			}
			else if (this.type1DirtCollected)
			{
				// On the dirt tile, the dirt is marked collected and hidden rather than destroyed.
				// It is destroyed later in the carried-dirt branch at the next node.
				if (this.dirts.ContainsKey(this.currentNode) && this.type1DirtCollected)
				{
					Singleton<TickManager>.Instance.RemoveTick();
					this.handsFullWithItem = true;
					this.dirts[this.currentNode].transform.parent.GetComponent<DirtInfo>().collected = true;
					this.dirts[this.currentNode].transform.parent.gameObject.SetActive(false);
				}
			}
			else if (this.powerUpCollectClicked && PowerUpHandler.Instance.PowerUPGenerated != null && !PowerUpHandler.Instance.PowerUPGenerated.hasAlreadyMOved && PowerUpHandler.Instance.PowerUPGenerated.tile.node.Equals(this.currentNode))
			{
				Singleton<TickManager>.Instance.RemoveTick();
				this.powerUpCollectClicked = false;
				PowerUpHandler.Instance.PowerUPGenerated.MoveToCenter();
			}
		}
		// Clearing doingJob here re-enables dispatch in the STANDING case, for every branch above.
		this.doingJob = false;
		yield break;
	}

	/// <summary>
	/// GetShlef is called with canRemove false so the pairing stays for the real job. The result is
	/// false when there is no tick, no pairing, or a first tick that is not a shelf.
	/// </summary>
	private bool isReachedAtShelf()
	{
		ANode aNode = this.GetShlef(this.currentNode, false);
		Ticker firstTick = Singleton<TickManager>.Instance.FirstTick;
		if (firstTick == null || aNode == null)
		{
			return false;
		}
		GameObject tickParent = firstTick.TickParent;
		ShelfView component = tickParent.transform.GetComponent<ShelfView>();
		if (component)
		{
			if (component.tile.node.Equals(aNode))
			{
				return true;
			}
		}
		else
		{
			return false;
		}
		return false;
	}

	/// <summary>
	/// Runs every frame the state switch runs. It refreshes the trolley "count/limit" label, for
	/// example "4/10", and scales the two count texts to match the avatar's back and front objects.
	/// </summary>
	private void TextChange()
	{
		this.trolleyCount.text = Util.AppendString(new string[]
		{
			Trolley.getInstance().CurrentItemsCount.ToString(),
			"/",
			Trolley.getInstance().TrolleyLimit.ToString()
		});
		this.ProductCount[0].text = Trolley.getInstance().CurrentItemsCount.ToString();
		this.ProductCount[1].text = Trolley.getInstance().CurrentItemsCount.ToString();
		this.ProductCount[0].font = Localise.getFont();
		this.ProductCount[1].font = Localise.getFont();
		this.ProductCount[0].transform.localScale = this.getbackOBjectScale();
		this.ProductCount[1].transform.localScale = this.getFrontOBjectScale();
		// The trolley indicators use three bands: empty is red with no fill, up to half the limit
		// is yellow with half fill, and above half is yellow with full fill. With an integer
		// limit/2 and a limit of 10, 5 items shows half and 6 shows full.
		if (Trolley.getInstance().CurrentItemsCount <= 0)
		{
			this.ProductCountCirlce[0].color = this.Red;
			this.ProductCountCirlce[1].color = this.Red;
			this.HalfFill[0].SetActive(false);
			this.HalfFill[1].SetActive(false);
			this.FullFill[0].SetActive(false);
			this.FullFill[1].SetActive(false);
			this.HalfFill[2].SetActive(false);
			this.HalfFill[3].SetActive(false);
			this.FullFill[2].SetActive(false);
			this.FullFill[3].SetActive(false);
		}
		else if (Trolley.getInstance().CurrentItemsCount <= Trolley.getInstance().TrolleyLimit / 2)
		{
			this.ProductCountCirlce[0].color = this.Yellow;
			this.ProductCountCirlce[1].color = this.Yellow;
			this.HalfFill[0].SetActive(true);
			this.HalfFill[1].SetActive(true);
			this.FullFill[0].SetActive(false);
			this.FullFill[1].SetActive(false);
			this.HalfFill[2].SetActive(true);
			this.HalfFill[3].SetActive(true);
			this.FullFill[2].SetActive(false);
			this.FullFill[3].SetActive(false);
		}
		else
		{
			this.ProductCountCirlce[0].color = this.Yellow;
			this.ProductCountCirlce[1].color = this.Yellow;
			this.HalfFill[0].SetActive(false);
			this.HalfFill[1].SetActive(false);
			this.FullFill[0].SetActive(true);
			this.FullFill[1].SetActive(true);
			this.HalfFill[2].SetActive(false);
			this.HalfFill[3].SetActive(false);
			this.FullFill[2].SetActive(true);
			this.FullFill[3].SetActive(true);
		}
		// The trail particles emit only while walking under skate or game boost. Facing 0 sets
		// 210°, 1 sets 135°, 2 sets 20° and 3 sets 320°. The rotation is also kept up when not
		// walking, so emission restarts already facing the right way.
		if (this.particleSystem != null)
		{
			if (this.State == HeroController.STATE.WALKING)
			{
				if (PowerUpHandler.Instance.isPowerUPEnabled(POWERUP_TYPE.TYPE_SKATE) || PowerUpHandler.Instance.isPowerUPEnabled(POWERUP_TYPE.TYPE_GAME_BOOST))
				{
					this.particleSystem.enableEmission = true;
					int heroRealDirection = this.getHeroRealDirection();
					if (heroRealDirection == 0)
					{
						this.particleSystem.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 210f));
					}
					else if (heroRealDirection == 1)
					{
						this.particleSystem.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 135f));
					}
					else if (heroRealDirection == 2)
					{
						this.particleSystem.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 20f));
					}
					else if (heroRealDirection == 3)
					{
						this.particleSystem.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 320f));
					}
				}
				else
				{
					this.particleSystem.enableEmission = false;
				}
			}
			else
			{
				this.particleSystem.enableEmission = false;
				int heroRealDirection2 = this.getHeroRealDirection();
				if (heroRealDirection2 == 0)
				{
					this.particleSystem.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 210f));
				}
				else if (heroRealDirection2 == 1)
				{
					this.particleSystem.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 135f));
				}
				else if (heroRealDirection2 == 2)
				{
					this.particleSystem.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 20f));
				}
				else if (heroRealDirection2 == 3)
				{
					this.particleSystem.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 320f));
				}
			}
		}
	}

	/// <summary>
	/// Finds the first pair whose standing node matches by ==. When none matches, List.Find returns
	/// a default struct whose Key is null, which callers treat as "no pairing". With canRemove the
	/// pair is consumed, so each trip uses one pairing.
	/// </summary>
	public ANode GetShlef(ANode standingNode, bool canRemove = true)
	{
		HeroController.ShelvesNodes shelvesNodes = this.ShelvesNodesInfo.Find((HeroController.ShelvesNodes x) => x.Value == standingNode);
		if (canRemove)
		{
			this.ShelvesNodesInfo.Remove(shelvesNodes);
		}
		return shelvesNodes.Key;
	}

	/// <summary>
	/// When set from outside, it holds back dispatch for a single STANDING frame, after which it is
	/// cleared.
	/// </summary>
	public bool donotRemoveNode;

	public HeroSpriteSorting spriteSorting;

	/// <summary>
	/// The trolley shown at the billing counter. It is visible at the billing node and hidden when
	/// a walk heads elsewhere.
	/// </summary>
	public GameObject billingCounterTrolly;

	private Shelf fillingShelfView;

	private HeroController.STATE state = HeroController.STATE.STANDING;

	/// <summary>
	/// The last grid node the hero fully reached. doCorrespondingJob picks its branch by comparing
	/// this node with the fixed ids.
	/// </summary>
	public ANode currentNode;

	/// <summary>
	/// The head target of the current walk. It only selects the walking animation.
	/// </summary>
	public ANode nodeForWalk;

	public UnityEngine.UI.Text[] ProductCount;

	public UnityEngine.UI.Text trolleyCount;

	public Animator TrollyAnimator;

	public UnityEngine.UI.Image[] ProductCountCirlce;

	public Color Red;

	public Color Yellow;

	public GameObject[] HalfFill;

	public GameObject[] FullFill;

	/// <summary>
	/// Pairs of a node acted on (Key) and the node stood on (Value). Billing and inventory pair a
	/// node with itself.
	/// </summary>
	public List<HeroController.ShelvesNodes> ShelvesNodesInfo;

	public List<Tile> CleaningNodes = new List<Tile>();

	/// <summary>
	/// Pending cleaning destinations. The head is removed when its path is requested, and the list
	/// is refilled from CleaningNodes when empty.
	/// </summary>
	public List<ANode> CleaingActualNOdes = new List<ANode>();

	/// <summary>
	/// Destinations queued by taps and jobs. The STANDING case removes the head when it requests
	/// that path.
	/// </summary>
	public List<ANode> PathToFollow = new List<ANode>();

	private const float HERO_WALK_SPEED = 5.5f;

	public Animator HeroAnim;

	public Animator HeroBuyAnim;

	/// <summary>
	/// Four animators: 0 and 1 are the boy's back and front, 2 and 3 the other avatar's.
	/// </summary>
	public Animator[] HeroAnimController;

	public Tile StartNode;

	public UnityEngine.UI.Image[] ProgressBar;

	/// <summary>
	/// The shared end time for the timed loops in doCorrespondingJob. Each loop sets it again
	/// before use.
	/// </summary>
	public float timeRequire;

	public UnityEngine.UI.Image TrollyFill;

	public ParticleSystem particle;

	public Animator billingDone;

	/// <summary>
	/// The most recent tap's raycast hit. The inventory job reads its name when it runs.
	/// </summary>
	private RaycastHit2D hit;

	/// <summary>
	/// The direction from the standing node to the shelf, 0 to 3, chosen by the shelf job.
	/// </summary>
	private int StandingDirection;

	private int dir;

	private bool called;

	public bool handsFullWithItem;

	public bool type1DirtCollected;

	public ParticleSystem particleSystem;

	/// <summary>
	/// While true, the STANDING case does not dispatch. It is not set anywhere in this class.
	/// </summary>
	public bool isInLift;

	private bool findingPath;

	/// <summary>
	/// Buckets carried from the out stand, waiting to be added to the in stand.
	/// </summary>
	private int OutGateBucketCount;

	private bool jobDone;

	private bool doingJob;

	/// <summary>
	/// Set by the shelf-fill tutorial after two arrows are shown. It blocks dispatch until the
	/// arrowed shelves are tapped and no help is left.
	/// </summary>
	private bool disableWalk;

	public bool powerUpCollectClicked;

	/// <summary>
	/// The nodes of the current walk. The head is removed when reached, and OnPathFound replaces
	/// the whole list.
	/// </summary>
	public List<ANode> nodesToWalk = new List<ANode>();

	private Dictionary<ANode, int> possiblePath = new Dictionary<ANode, int>();

	/// <summary>
	/// A fixed world pose at the billing counter that lies off the grid. Searches from here start
	/// at node (11,12).
	/// </summary>
	private Vector3 billingPosition = new Vector3(-1.2f, 9.1f, 0f);

	/// <summary>
	/// Dirt objects keyed by their tile node. An entry is added on tap and removed once the dirt is
	/// destroyed.
	/// </summary>
	private Dictionary<ANode, GameObject> dirts = new Dictionary<ANode, GameObject>();

	public enum STATE
	{
		/// <summary>
		/// NONE is the waiting state between a path request and its callback, and the state after
		/// the day ends.
		/// </summary>
		NONE,
		STANDING,
		IN_LIFT,
		WAITING_FOR_LIFT,
		WALKING,
		FILLING_SHELF,
		FILLING_TROLLEY,
		BILLING,
		FINISH,
		COLLECT_ITEM,
		CLEANING_FLOOR
	}

	/// <summary>
	/// An immutable pair holding the node acted on (Key) and the node the hero stands on to do it
	/// (Value).
	/// </summary>
	public struct ShelvesNodes
	{
		public ANode Key
		{
			get
			{
				return this.key;
			}
		}

		public ANode Value
		{
			get
			{
				return this.value;
			}
		}

		public ShelvesNodes(ANode _key, ANode _value)
		{
			this.key = _key;
			this.value = _value;
		}

		private ANode key;

		private ANode value;
	}
}
