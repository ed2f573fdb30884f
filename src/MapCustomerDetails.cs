/*
 * Holds the state of one customer moving on the map: its path, direction, node index, position,
 * order and type. The full constructor assigns a new ID from a shared counter. The parameterless
 * one leaves the ID at 0 and does not touch the counter.
 */
using System;
using UnityEngine;
[Serializable]
public class MapCustomerDetails  {

	private MAP_CUSTOMER_STATE customerState;
	private bool isFirstCustomer;
	private bool served;
	/// <summary>
	/// Marked so that Unity serializes this private field. The initializer keeps it non-null, so
	/// the CurrentPosition setter works on default-constructed objects.
	/// </summary>
	[SerializeField]
	private Postion currentPosition = new Postion();
	private PATH_ID id;
	private bool isReversePath;
	private int currentNodeID;
	private Order order;
	private CUSTOMER_TYPE type;
	private int customerID;

	public MapCustomerDetails(){}
    public MapCustomerDetails( MAP_CUSTOMER_STATE state ,PATH_ID pathID , bool isReverse ,  int currentLocationIndex , Order order , CUSTOMER_TYPE typee) {
		this.customerState = state;
		this.id = pathID;
		this.currentNodeID = currentLocationIndex;
		this.isReversePath = isReverse;
		this.order = order;
		this.type = typee;
		// Post-increment hands out the current counter value, then advances it. For example, a
		// counter of 5 gives ID 5 and leaves the counter at 6.
		this.customerID = DemandGenerationDetails.getInstance().CustomerIDGenerator++;
	}

	public MAP_CUSTOMER_STATE CustomerState {
		get{
			return this.customerState;
		}
		set{
			this.customerState = value;
		}
	}

	public bool IsFirstCustomer {
		get{ 
			return this.isFirstCustomer;
		}
		set{
			this.isFirstCustomer = value;
		}
	}
	public bool Served {
		get{
			return this.served;
		}
		set{
			this.served = value;
		}
	}
	/// <summary>
	/// The getter builds a new Vector2 on every call. Changing the returned value does not move the
	/// customer, so assign the whole property instead.
	/// </summary>
	public Vector2 CurrentPosition {
		get {
			return new Vector2(this.currentPosition.x,this.currentPosition.y);
		}
		set {
			this.currentPosition.x = value.x;
			this.currentPosition.y = value.y;
		}
	}

	public PATH_ID Path_ID {
		get {
			return this.id;
		}
		set {
			this.id = value;
		}
	}

	public bool IsReversePath {
		get {
			return this.isReversePath;
		}
		set {
			this.isReversePath = value;
		}
	}

	public int CurrentNodeId {
		get {
			return this.currentNodeID;
		}
		set {
			this.currentNodeID = value;
		}
	}

	public Order Order {
		get {
			return this.order;
		}
		set {
			this.order = value;
		}
	}

	public CUSTOMER_TYPE Customer_Type {
		get {
			return type;
		}
		set {
			type = value;
		}
	}

	public int CustomerId {
		get {
			return this.customerID;
		}
		set {
			this.customerID = value;
		}
	}
}
