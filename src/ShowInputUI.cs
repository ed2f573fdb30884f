/*
 * Shows a popup of action icons next to a tapped map object and keeps it pinned to that object's
 * position on screen. SetData hides every layout in Object, picks one layout, fills its children
 * named "1", "2", … through InputIconDetails, and moves this transform to the screen point above
 * the object. DisableObject hides all layouts and the edit button and clears the map engine's
 * selection, unless a tutorial step holds the popup open. While the pointer is over the popup,
 * insideRect makes a close that is not forced do nothing. Awake stores the component in Instance
 * so other code can reach the popup statically.
 */
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class ShowInputUI : MonoBehaviour
{
	public GameObject EditButton;
	public static ShowInputUI Instance;
	public bool doNotDisable;
	public Material disableMaterial;
	/// <summary>
	/// Popup layouts. For product lists, the index equals the number of unlocked products, so 3
	/// products show Object[3] with icons "1".."3". The single-icon cases use Object[0] and the
	/// barn cases use Object[2], so the array must be long enough for the largest list.
	/// </summary>
	public GameObject[] Object;
	GameObject Selected;
	/// <summary>
	/// True while the pointer is over the popup. InSideRect sets it and OutSideRect, DisableOther
	/// and DisableObject clear it. While it is true, DisableObject ignores a close that is not
	/// forced.
	/// </summary>
	private bool insideRect = false;
	public static bool dragObject = false;
	public GameObject obj;
	public static bool enableDrag = false;
	public static bool selectedItemEnabled = false;

	public bool IsInsideRect {
		get {
			return insideRect;
		}
	}

	public bool isTouchInside {
		get {
			return insideRect;
		}
	}

	MapItem mapItem;

	public MapItem GMapItem {
		get {
			return mapItem; 
		}
		set { 
			mapItem = value; 
		} 
	}

	public Seeds Seeds;
	public CutCrops CutCrops;
	public CutCrops cuttingUIEffect;
	public Transform Destination;

	public Transform effectParent;
	public Animator BarnEffect;

	public float EffectSpeed = 10.0f;

	public ProductInfo product;
	public FACTORY_TYPE SelectedItem;
	public  string SelectedUniqueId;
	/// <summary>
	/// DisableOther leaves active only the child of Selected at this index. A value of -1 hides
	/// every child.
	/// </summary>
	public static int SELETED_INDEX = -1;

	public COLLECT_ITEM CollectItemType;
	public static int cropsCount = 0;

	public UnityEngine.UI.Image img;

	void Awake ()
	{
		Instance = this;
	}
	// Use this for initialization
	void Start ()
	{
		for (int i = 0; i < Object.Length; i++) {
			Object [i].SetActive (false);
		}
		EditButton.SetActive (false);
	}

	/// <summary>
	/// Shows the one-icon layout with the Blade tool for an object known only by its id, and clears
	/// mapItem. A yOffset of 2 at 0.5 per unit raises the popup one world unit above the object.
	/// When UIManager.isUIActive, it returns after hiding the edit button but before touching the
	/// layouts.
	/// </summary>
	public void SetData (Transform position, string uniqueID)
	{
		EditButton.SetActive (false);
		if (UIManager.isUIActive) {
			return;
		}
        int xOffset = 0;
        int yOffset = 0;

        for (int i = 0; i < Object.Length; i++) {
			Object [i].SetActive (false);
		}
        mapItem = null;
        SelectedUniqueId = uniqueID;
		SelectedItem = FACTORY_TYPE.NONE;
        xOffset = 0;
        yOffset = 2;
        Selected = Object[0];
        Selected.gameObject.SetActive(true);
        Selected.transform.Find("1").GetComponent<InputIconDetails>().SetData(COLLECT_ITEM.Blade, true, true);

        Vector3 pos = position.position;
        pos.x -= xOffset * 1.1f;
        pos.y += yOffset * 0.5f;
        transform.position = CameraController.mainCamera.WorldToScreenPoint(pos);


    }

	public void SetData (Transform position, MapItem mapitem, FACTORY_TYPE input)
	{
		// The edit button appears only when no help or tutorial flag is set and the main help is
		// complete.
		if (MapDemandGenerationUnit.isMapDemandHelpActive || MapDemandGenerationUnit.isMikeHelpActive || MapEngine.isCreateCreamFtueShow || SellerManagement.isShowingSellerHelp || MallUpgrader.isShowingHelp || !Singleton<FtueManager>.Instance.isHelpComplete () || (DavidPopupHandler.isActive && Singleton<FtueManager>.Instance.IsDavidHelpShown)) {
			EditButton.SetActive (false);
		} else {
			EditButton.SetActive (true);
		}

		if (UIManager.isUIActive) {
			EditButton.SetActive (false);
			return;
		}
		// The offsets start at 0. The factory and FARM cases never change them, so those popups
		// sit at the object's own position.
		int xOffset = 0;
		int yOffset = 0;
		for (int i = 0; i < Object.Length; i++) {
			Object [i].SetActive (false);
		}
		mapItem = mapitem;
		SelectedUniqueId = mapitem.UniqueId;
		SelectedItem = input;
		switch (input) {

		case FACTORY_TYPE.DOG_HOUSE:
		case FACTORY_TYPE.CAT_HOUSE:
			xOffset = 0;
			yOffset = 2;
			List<ProductInfo> list = new List<ProductInfo> ();
			ProductInfo product = Inventory.GetProduct (PRODUCT_IDS.MILK);
			// Only milk that is already unlocked is added, so the list holds 0 or 1 entries and
			// Object[0] or Object[1] is shown.
			if (product.LevelForUnlock <= XP.CurrentXP) {
				list.Add (product);
			}

			 Selected = Object[list.Count];
			Selected.gameObject.SetActive (true);
            // Icons are filled only for lists under 10, one child per product, named from "1".
            if (list.Count < 10)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    if (XP.CurrentXP >= list[i].LevelForUnlock)
                        Selected.transform.Find((i + 1).ToString()).GetComponent<InputIconDetails>().SetData(list[i], true);
                    else
                        Selected.transform.Find((i + 1).ToString()).GetComponent<InputIconDetails>().SetData(list[i], false);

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
			FactoryDetails factory = Factory.GetFactory (input);
			List<ProductInfo> lisItem = new List<ProductInfo> ();
			
			// Keeps only products unlocked at the current XP. Example: a factory with 4 items of
			// which 2 are unlocked shows Object[2] and fills "1" and "2".
			for (int i = 0; i < factory.FactoryItems.Length; i++) {
				ProductInfo product1 = Inventory.GetProduct (factory.FactoryItems [i]);
				if (product1.LevelForUnlock <= XP.CurrentXP) {
					lisItem.Add (product1);
				}
			}

		    Selected = Object[lisItem.Count];
			Selected.gameObject.SetActive (true);
            if (lisItem.Count < 10){
				for (int i = 0; i < lisItem.Count; i++) {
                    if (XP.CurrentXP >= lisItem[i].LevelForUnlock)
                        Selected.transform.Find((i + 1).ToString()).GetComponent<InputIconDetails>().SetData(lisItem[i], true);
                    else
                        Selected.transform.Find((i + 1).ToString()).GetComponent<InputIconDetails>().SetData(lisItem[i], false);

                }
			}
			break;

		case FACTORY_TYPE.DECORATIVE:
			xOffset = 0;
			yOffset = 2;
			Selected = Object[0];
			Selected.gameObject.SetActive (true);
			Selected.transform.Find ("1").GetComponent<InputIconDetails> ().SetData (COLLECT_ITEM.BuildMenu, true);
			break;

		case FACTORY_TYPE.APPLE_TREE:
			xOffset = 0;
			yOffset = 2;
			Selected = Object[0];
			Selected.gameObject.SetActive (true);
			Selected.transform.Find ("1").GetComponent<InputIconDetails> ().SetData (COLLECT_ITEM.EGG_BASKET, true);
			break;

		case FACTORY_TYPE.FARM:
			// State 3 lists every field product in the layout matching its count. State 4 offers
			// the cutting tool. In any other state all layouts stay hidden and Selected keeps its
			// earlier value.
			if (mapItem.State == 3) {
				xOffset = 0;
				yOffset = 0;
				List<ProductInfo> listFarmProduct = Inventory.GetFieldProduct ();
				Selected = Object[listFarmProduct.Count];
				Selected.SetActive (true);
				for (int i = 0; i < listFarmProduct.Count; i++) {
					Selected.transform.Find ((i + 1).ToString ()).GetComponent<InputIconDetails> ().SetData (listFarmProduct [i], true, true);
				}
			} else if (mapItem.State == 4) {
				Object[0].SetActive (true);
				Selected = Object[0];
				Selected.transform.Find ("1").GetComponent<InputIconDetails> ().SetData (COLLECT_ITEM.CUTTING_TOOL, true, true);
			}
			break;

		case FACTORY_TYPE.COWSHED:
			xOffset = 0;
			yOffset = 2;
			Selected = Object[2];
			Selected.SetActive (true);

			// Any slot in state 1 sets the busy flag and any slot in state 2 sets the content
			// flag. Busy wins, so slots {2,0} enable the feed icon but {2,1} do not.
			bool productionSlotBusy = false;
			bool checkContent_CowContent = false;
			for (int x = 0; x < mapitem.ProductionItems.Length; x++) {
				if (mapitem.ProductionItems [x].State == 2) {
					checkContent_CowContent = true;
				}
				if (mapitem.ProductionItems [x].State == 1) {
					productionSlotBusy = true;
				}
			}

			if (productionSlotBusy) {
				checkContent_CowContent = false;
			}
			
			// The collect icon is enabled exactly when some slot is in state 1. The second icon
			// offers wheat for milk and is enabled only under the rule above.
			Selected.transform.Find ("1").GetComponent<InputIconDetails> ().SetData (COLLECT_ITEM.MILK_POT, productionSlotBusy);
			Selected.transform.Find ("2").GetComponent<InputIconDetails> ().SetData (PRODUCT_IDS.WHEAT, checkContent_CowContent, PRODUCT_IDS.MILK);
			break;
			
		case FACTORY_TYPE.HENCOOP:
			xOffset = 0;
			yOffset = 2;
			Selected = Object[2];
			Selected.SetActive (true);
			
			// Same slot scan as the cowshed, but the icons are the egg basket and corn for eggs.
			bool productionSlotBusy2 = false;
			bool checkContent_ChickenContent = false;
			for (int x = 0; x < mapitem.ProductionItems.Length; x++) {
				if (mapitem.ProductionItems [x].State == 2) {
					checkContent_ChickenContent = true;
				}
				if (mapitem.ProductionItems [x].State == 1) {
					productionSlotBusy2 = true;
				}
			}
			
			if (productionSlotBusy2) {
				checkContent_ChickenContent = false;
			}
			
			Selected.transform.Find ("1").GetComponent<InputIconDetails> ().SetData (COLLECT_ITEM.EGG_BASKET, productionSlotBusy2);
			Selected.transform.Find ("2").GetComponent<InputIconDetails> ().SetData (PRODUCT_IDS.CORN, checkContent_ChickenContent, PRODUCT_IDS.EGG);
			break;

		}

		// Main Set 
		Vector3 popUpPosition = Vector3.zero;

        // Turns the offsets into a world shift, then into screen pixels. Factories and the default
        // case use 0.5 per y unit; the pet houses and the apple tree use 1. So yOffset 2 lifts a
        // cowshed popup one unit and an apple tree popup two units.
        switch (input) {

		case FACTORY_TYPE.BAKERY:
		case FACTORY_TYPE.DAIRY:
		case FACTORY_TYPE.TEXTILE:
		case FACTORY_TYPE.TAILOR:
		case FACTORY_TYPE.SNACK:
		case FACTORY_TYPE.ICECREAM:
		case FACTORY_TYPE.PASTRY:
			
			popUpPosition = position.position;
			popUpPosition.x -= xOffset * 1.1f;
			popUpPosition.y += yOffset * 0.5f;

			transform.position = CameraController.mainCamera.WorldToScreenPoint (popUpPosition);
			break;

		case FACTORY_TYPE.DOG_HOUSE:
		case FACTORY_TYPE.CAT_HOUSE:
			popUpPosition = position.position;
			popUpPosition.x -= xOffset * 1.1f;
			popUpPosition.y += yOffset * 1;
			transform.position = CameraController.mainCamera.WorldToScreenPoint (popUpPosition);
			break;

		case FACTORY_TYPE.APPLE_TREE:
			popUpPosition = position.position;
			popUpPosition.x -= xOffset * 1.1f;
			popUpPosition.y += yOffset * 1;
			transform.position = CameraController.mainCamera.WorldToScreenPoint (popUpPosition);
			break;

		default:
			popUpPosition = position.position;
			popUpPosition.x -= xOffset * 1.1f;
			popUpPosition.y += yOffset * 0.5f;
			transform.position = CameraController.mainCamera.WorldToScreenPoint (popUpPosition);
			break;
		}
	}

	/// <summary>
	/// Clears insideRect, then shows only the child of Selected at SELETED_INDEX and hides the
	/// rest. Child 0 is hidden first and the loop sets it again. Example: with an index of 1, only
	/// child 1 stays visible.
	/// </summary>
	public void DisableOther (bool forceToClose = false)
	{
		if (insideRect) {
			insideRect = false;
		}

		if (Selected != null) {
			Selected.transform.GetChild (0).gameObject.SetActive (false);
			for (int i = 0; i < Selected.transform.childCount; i++) {
				if (SELETED_INDEX == i) {
					Selected.transform.GetChild (i).gameObject.SetActive (true);
				} else {
					Selected.transform.GetChild (i).gameObject.SetActive (false);
				}
			}
		}
	}

	public void DisableObject (bool forceToClose = false)
	{
		// While the create-product tutorial for task 43 is pending, the popup stays open and
		// doNotDisable records that the close was refused.
		if (Singleton<FtueManager>.Instance.CreateItemHelpShown && MapEngine.isCreateCreamFtueShow && ToDoHandler.getInstance ().Contains (43, TaskType.Create_Product)) {
			doNotDisable = true;
			return;
		} else {
			doNotDisable = false;
		}
		if (insideRect && !forceToClose)
			return;
		if (insideRect) {
			insideRect = false;
		}
		// A real close hides every layout, the edit button and the tutorial drag hint, turns off
		// enableDrag and clears the engine's selected view.
		for (int i = 0; i < Object.Length; i++) {
			Object [i].SetActive (false);
		}
        EditButton.SetActive (false);
        enableDrag = false;


        if (Singleton<FtueManager>.Instance.dragObject.activeSelf)
        {
            Singleton<FtueManager>.Instance.dragObject.SetActive(false);
        }
        MapEngine.Instance.SelectedMapItemView = null;
    }

	public void InSideRect ()
	{
		// Only an active popup records that the pointer entered it.
		if (this.gameObject.activeSelf) {
			insideRect = true;
		}
	}

	public void OutSideRect ()
	{
		insideRect = false;
	}

	public void DragObject ()
	{
	}
	// Update is called once per frame
	void Update ()
	{
		if (!this.gameObject.activeSelf) {
			insideRect = false;
		}
	}

	//User_expansions_Update Start
	public bool isActive() {
        // Reports whether any layout is currently shown.
        for (int i = 0; i < Object.Length; i++)
        {
            if (Object[i].activeSelf)
            {
                return true;
            }
        }
        return false;
    }

    public void CreateClone()
    {
    }

    public void editClicked() {
        // Finds the view by the stored item's type id and unique id and, if one is found, puts it
        // into edit mode.
        MapItemView itemView = MapEngine.Instance.getItemViewWithUniqueId(mapItem.ItemId, mapItem.UniqueId);
        if (itemView != null)
        {
            MapEngine.Instance.goForEditForThisItem(itemView);
        }
    }
    //User_expansions_Update End
}
