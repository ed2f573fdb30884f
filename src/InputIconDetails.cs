/*
 * Drives one ingredient icon in the input list. One of three SetData overloads fills it from a
 * collect item, a product id or a ProductInfo, and SelectIcon, DragIcon and DeselectIcon then
 * handle a tap or a drag of it. SetData writes rect, so OnEnable must have cached it first. The
 * selection is shared through ShowInputUI's static fields and its CollectItemType, product and
 * doNotDisable, and the ProductInputDetails panel is moved to follow the icon. DragIcon sets
 * draghappened and SelectIcon clears it, and DeselectIcon uses it to choose between tap cleanup
 * and drop cleanup, which includes stepping FtueManager help.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class InputIconDetails : MonoBehaviour
{
	public GameObject ObjCount;
	public Text Count;
	public Image Icon;
	public Image OutlineIcon;
	/// <summary>
	/// Null for every collect item except Blade. SelectIcon copies it into
	/// ShowInputUI.Instance.product.
	/// </summary>
	private ProductInfo productInfo;
	public Animator Anim;
	private RectTransform rect;
	/// <summary>
	/// Local position restored by each SetData and by DeselectIcon, which undoes the movement
	/// DragIcon applies.
	/// </summary>
	public Vector3 rectOrignal;
	/// <summary>
	/// Re-activated on every SetData and on the deselect paths that reset the icon.
	/// </summary>
	public GameObject[] Disable;
	/// <summary>
	/// When false, the icons draw with disableMaterial, SelectIcon turns drag back off, and
	/// DragIcon returns after recording the drag.
	/// </summary>
	private bool Enable;
	/// <summary>
	/// NONE for collect-item icons. SelectIcon compares it with productInfo.Id to choose which
	/// product the details panel shows.
	/// </summary>
	public PRODUCT_IDS productToCreate;
	/// <summary>
	/// True once DragIcon has run since the last SelectIcon, so DeselectIcon can tell a drop from a
	/// plain tap.
	/// </summary>
	private bool draghappened = false;

	public ProductInfo PRODUCT {
		get { return productInfo; }
	}

	/// <summary>
	/// rect is cached here, so every SetData overload depends on the object having been enabled
	/// before it is called.
	/// </summary>
	void OnEnable(){
		rect = GetComponent<RectTransform>();
	}

	/// <summary>
	/// Collect-item variant: the sprite is looked up by the enum's name, and only Blade gets a
	/// ProductInfo, so a count can appear only for Blade.
	/// </summary>
	public void SetData(COLLECT_ITEM iconName, bool enable, bool enableCount = false)
	{
		productToCreate = PRODUCT_IDS.NONE;
		rect.localPosition = rectOrignal;
		ObjCount.SetActive(enableCount);
		Icon.sprite = MapAssets.GetIcon(iconName.ToString());
		OutlineIcon.sprite = Icon.sprite;
		if(iconName == COLLECT_ITEM.Blade){
			productInfo = Inventory.getProduct(PRODUCT_IDS.Blade);
		}else {
			productInfo = null;
		}

		// DeselectIcon later reads this to decide whether to restore the count badge and whether
		// to close ShowInputUI.
		ShowInputUI.Instance.CollectItemType = iconName;
		Enable = enable;

		if (!Enable) {
			Icon.material = ShowInputUI.Instance.disableMaterial;
			OutlineIcon.material = ShowInputUI.Instance.disableMaterial;
		} else {
			Icon.material = null;
			OutlineIcon.material = null;
		}

		for (int i = 0; i < Disable.Length; i++) {
			Disable[i].SetActive (true);
		}
		Count.font=Assets.SimpleLocalization.Localise.getFont();
		// The count shows only when enableCount is set and productInfo was resolved, which here
		// means Blade. Every other case hides its parent.
		if (enableCount && productInfo !=null) {
			Count.text = productInfo.Qty.ToString ();
			if (Count != null) {
				Count.transform.parent.gameObject.SetActive (true);
			}
			Anim.SetInteger (SupermallConstants.State, 0);
		} else {
			if (Count != null) {
				Count.transform.parent.gameObject.SetActive (false);
			}
			Anim.SetInteger (SupermallConstants.State, 0);

		} 
	}

	/// <summary>
	/// Product-id variant: the icon shows id, while _ProductToCreate is what SelectIcon and the
	/// FTUE check put in the details panel.
	/// </summary>
	public void SetData(PRODUCT_IDS id, bool enable,PRODUCT_IDS _ProductToCreate)
	{
		productToCreate = _ProductToCreate;
		rect.localPosition = rectOrignal;
		ObjCount.SetActive(true);
		Icon.sprite = LoadAllAssets.GetProductIcon (id);
		// Fallback: when no product icon is registered for id, the sprite is resolved through the
		// inventory entry's OrganincProductIconName.
		if (Icon.sprite == null) {
			ProductInfo info = Inventory.getProduct (id);
			Icon.sprite = LoadAllAssets.GetProductIconO (info.OrganincProductIconName);
		}
		OutlineIcon.sprite = Icon.sprite ;
		productInfo = Inventory.GetProduct(id);
		Count.text = productInfo.Qty.ToString();
		Count.font=Assets.SimpleLocalization.Localise.getFont();
		Enable = enable;

		if (!Enable) {
			Icon.material = ShowInputUI.Instance.disableMaterial;
			OutlineIcon.material = ShowInputUI.Instance.disableMaterial;
		} else {
			Icon.material = null;
			OutlineIcon.material = null;
		}

		for (int i = 0; i < Disable.Length; i++) {
			Disable[i].SetActive (true);
		}
		Anim.SetInteger(SupermallConstants.State, 0);

		// The product to create is loaded up front and shown only when the next FTUE help is a
		// drag from the feed-cow tag onto the cow-shed tag.
		ProductInfo info1 = Inventory.getProduct (productToCreate);
		// actionObjectTag is null-checked before Equals is called on it, and getNextHelp is
		// queried once for each condition.
		if (Singleton<FtueManager>.Instance.getNextHelp ().actionObjectTag != null && Singleton<FtueManager>.Instance.getNextHelp ().action == ACTION_TO_DO.DRAG && Singleton<FtueManager>.Instance.getNextHelp ().actionObjectTag.Equals (SupermallConstants.TAG_CowShed) && Singleton<FtueManager>.Instance.getNextHelp ().srcActionTagForDrag.Equals (SupermallConstants.TAG_FeedCow)) {
			Singleton<ProductInputDetails>.Instance.SetData (info1);
			Singleton<ProductInputDetails>.Instance.changePostion (ShowInputUI.Instance.transform.position, Util.getScaleValueConsiderHeight (60));
		}
		if (Count != null) {
			Count.transform.parent.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// ProductInfo variant: productToCreate becomes the info's own id, so SelectIcon takes the
	/// equal-id branch and shows this same product.
	/// </summary>
	public void SetData(ProductInfo info, bool enable, bool enableCount = false)
	{
		productToCreate = (PRODUCT_IDS)info.Id;
		rect.localPosition = rectOrignal;
		productInfo = info;
		ObjCount.SetActive(enableCount);
		Icon.sprite = LoadAllAssets.GetProductIconO(info.OrganincProductIconName);
		OutlineIcon.sprite = Icon.sprite ;
		Count.text = info.Qty.ToString();
		Count.font=Assets.SimpleLocalization.Localise.getFont();
		Enable = enable;

		if (!Enable) {
			Icon.material = ShowInputUI.Instance.disableMaterial;
			OutlineIcon.material = ShowInputUI.Instance.disableMaterial;
		} else {
			Icon.material = null;
			OutlineIcon.material = null;

			//Drag animation 
			if (info.Id == 43 && Singleton<FtueManager>.Instance.dragObject.activeSelf) {
				Singleton<FtueManager>.Instance.dragObject.SetActive (false);
			}
			if (!Singleton<FtueManager>.Instance.CreateItemHelpShown && info.Id == 43) {
				Dictionary<string,MapItemView> result = new Dictionary<string, MapItemView>();
				// Looks up the map items for the factory type that produces this product, and b is
				// false when none are placed.
				bool b = MapEngine.Instance.MapItemsOnMap.TryGetValue((int)Factory.GetFactoryThatProduces(info.Id).TYPE,out result);

				if (b) {
					MapItemView firstMapItemView = null;
					// Takes only the first entry in dictionary enumeration order, then leaves the
					// loop.
					foreach (KeyValuePair<string,MapItemView> pair in result) {
						firstMapItemView = pair.Value;
						break;
					}
					// The drag hint runs from this icon to a point offset by (0.1, 1.5, 0.5) from
					// that map item.
					Singleton<FtueManager>.Instance.dragObject.GetComponent<DragEffect> ().setData (Icon.gameObject, firstMapItemView.transform.position + new Vector3 (0.1f, 1.5f, 0.5f), Icon.sprite);

					Singleton<FtueManager>.Instance.dragObject.SetActive (true);
					// Setting the flag means later SetData calls do not replay the hint, and
					// DeselectIcon also reads it.
					Singleton<FtueManager>.Instance.CreateItemHelpShown = true;
					Singleton<ProductInputDetails>.Instance.SetData (info);
					Singleton<ProductInputDetails>.Instance.changePostion (ShowInputUI.Instance.transform.position, Util.getScaleValueConsiderHeight (60));
				}
			}
		}

		for (int i = 0; i < Disable.Length; i++) {
			Disable [i].SetActive (true);
		}

		// Both branches reset the animator to state 0, and only the visibility of the count badge
		// differs.
		if (enableCount) {
			if (Count != null) {
				Count.transform.parent.gameObject.SetActive (true);
			}
			Anim.SetInteger (SupermallConstants.State, 0);
		} else {
			if (Count != null) {
				Count.transform.parent.gameObject.SetActive (false);
			}
			Anim.SetInteger (SupermallConstants.State, 0);
		}

	}

	/// <summary>
	/// Records the selection through the sibling index and enables drag before checking Enable, so
	/// a disabled icon is still selected but cannot be dragged.
	/// </summary>
	public void SelectIcon()
	{
		if (Count != null) {
			Count.transform.parent.gameObject.SetActive (false);
		}
		draghappened = false;
		ShowInputUI.SELETED_INDEX = transform.GetSiblingIndex();
		ShowInputUI.enableDrag = true;	
		ShowInputUI.selectedItemEnabled = true;
		SoundManager.Play(SOUND.ITEM_CLICK);
		if (!Enable) {
			ShowInputUI.enableDrag = false;
			return;
		}
		ShowInputUI.Instance.product = productInfo;
		// The details panel opens only when this icon names a product to create and the current
		// map item id is neither 20 nor 21. For example, SetData(id 5, true, 43) shows product 43
		// here.
		if(productToCreate != PRODUCT_IDS.NONE &&
			ShowInputUI.Instance.GMapItem.ItemId !=20 && ShowInputUI.Instance.GMapItem.ItemId !=21){
			if(productInfo.Id == (int)productToCreate){
				Singleton<ProductInputDetails>.Instance.changePostion (transform.position,Util.getScaleValueConsiderHeight(60));
				Singleton<ProductInputDetails>.Instance.SetData (productInfo);
			}else{
				Singleton<ProductInputDetails>.Instance.changePostion (transform.position,Util.getScaleValueConsiderHeight(60));
				Singleton<ProductInputDetails>.Instance.SetData (Inventory.GetProduct(productToCreate));
			}
		}

		Anim.SetInteger(SupermallConstants.State, 0);
	}



	/// <summary>
	/// Deselect handler for a tap or for a drop at the end of a drag.
	/// </summary>
	public void DeselectIcon()
	{
		// While the cream-creation FTUE is active and the to-do list holds the create task for
		// product 43, the drag is treated as a tap and the icon snaps back. doNotDisable stays
		// true for a later deselect.
		if(Singleton<FtueManager>.Instance.CreateItemHelpShown && MapEngine.isCreateCreamFtueShow && 
			ToDoHandler.getInstance().Contains(43,TaskType.Create_Product)){
			draghappened = false;
			ShowInputUI.Instance.doNotDisable = true;
			rect.localPosition = rectOrignal;
		}
		// Tap path: the count badge returns for Blade, or for a Product on a farm-type map item,
		// and the details panel is closed and re-homed.
		if (draghappened == false) {
			if (ShowInputUI.Instance.CollectItemType == COLLECT_ITEM.Blade ||  (ShowInputUI.Instance.CollectItemType == COLLECT_ITEM.Product	&& Count!=null	&& ShowInputUI.Instance.GMapItem != null && ShowInputUI.Instance.GMapItem.FactoryDetails.TYPE == FACTORY_TYPE.FARM)) {
				Count.transform.parent.gameObject.SetActive (true);
			}
			Anim.SetInteger(SupermallConstants.State, 0);
			Singleton<ProductInputDetails>.Instance.resetPostion();
			Singleton<ProductInputDetails>.Instance.disableUi();
		} else {
			// One-shot flag: the flag is consumed, the selection and details panel are cleared and
			// CollectItemType is reset, and the method returns before the generic drop cleanup, so
			// ShowInputUI itself stays open.
			if (ShowInputUI.Instance.doNotDisable) {
				//Special Case where we show both Fence UI & Ingredient UI
				ShowInputUI.Instance.doNotDisable = false;
				ShowInputUI.SELETED_INDEX = -1;
				ShowInputUI.Instance.product = null;
				Singleton<ProductInputDetails> .Instance.disableUi ();

				//Reset the Icons shows in the ingredients table
				for (int i = 0; i < Disable.Length; i++) {
					Disable [i].SetActive (true);
				}

				rect.localPosition = rectOrignal;
				Anim.SetInteger (SupermallConstants.State, 0);
				if (ShowInputUI.Instance.CollectItemType == COLLECT_ITEM.Product && (Count != null) && ShowInputUI.Instance.GMapItem != null && ShowInputUI.Instance.GMapItem.FactoryDetails.TYPE == FACTORY_TYPE.FARM) {
					Count.transform.parent.gameObject.SetActive (true);
				}
				ShowInputUI.Instance.CollectItemType = COLLECT_ITEM.NONE;
				Singleton<ProductInputDetails>.Instance.resetPostion ();
				return;
			
			} else if (Singleton<FtueManager> .Instance.getActualCurrentHelp ().actionObjectTag != null && Singleton<FtueManager>.Instance.getActualCurrentHelp ().action == ACTION_TO_DO.DRAG && Singleton<FtueManager>.Instance.getActualCurrentHelp ().actionObjectTag.Equals (SupermallConstants.TAG_Farm)) {
				MapItemView[] views = Enumerable.ToArray<MapItemView> (MapEngine.Instance.getItemsOfType (1).Values);
				GameObject[] arr = new GameObject[views.Length];
				for (int i = 0; i < views.Length; i++) {
					arr [i] = views [i].gameObject;
				}

				GameObject objectTobeHighlighted = null;

				// Two passes: the first view whose Item.State is 4 wins, and only if there is none
				// does the first view with State 3 get picked.
				bool isReady = false;
				for (int i = 0; i < arr.Length; i++) {
					GameObject go = arr [i];
					if (go.GetComponent<MapItemView> ().Item.State == 4) {
						isReady = true;
						break;
					}
				}

				if (isReady) {
					for (int i = 0; i < arr.Length; i++) {
						GameObject go = arr [i];
						if (go.GetComponent<MapItemView> ().Item.State == 4) {
							objectTobeHighlighted = go;
							break;
						}
					}
				} else {
					for (int i = 0; i < arr.Length; i++) {
						GameObject go = arr [i];
						if (go.GetComponent<MapItemView> ().Item.State == 3) {
							objectTobeHighlighted = go;
							break;
						}
					}
				}
					
				if (objectTobeHighlighted == null) {
					//hide the help arrow
					Singleton<FtueManager> .Instance. Hand.SetActive (false);
					//call the ftue action done		
					FtueManager.callHelpActionDone ();
				} else {
					Singleton<FtueManager>.Instance.disableCurrentHelp ();
					Singleton<FtueManager>.Instance.Hand.SetActive (false);
					Vector3 v = objectTobeHighlighted.transform.position;
					// The hand is placed 0.6 world units above the chosen object.
					v.y += 0.6f;
					Singleton<FtueManager>.Instance.ShowHandAtPostion (v, false, 0);
				
					objectTobeHighlighted.GetComponent<MapItemView> ().highlighTheObject (true);
				}


			}

			// Disabled icons stop here, after the FTUE handling, without clearing the selection or
			// position.
			if (!Enable) {
				return;
			}
			// Generic drop cleanup: the selection is cleared, the icon and panel are re-homed, and
			// drag is re-armed for the next icon.
			ShowInputUI.SELETED_INDEX = -1;
			ShowInputUI.Instance.product = null;

			Singleton<ProductInputDetails>.Instance.disableUi();
			if (ShowInputUI.Instance.CollectItemType == COLLECT_ITEM.Product	&&	(Count != null) && ShowInputUI.Instance.GMapItem != null && ShowInputUI.Instance.GMapItem.FactoryDetails.TYPE == FACTORY_TYPE.FARM) {
				Count.transform.parent.gameObject.SetActive (true);
			}
			rect.localPosition = rectOrignal;
			Singleton<ProductInputDetails>.Instance.resetPostion ();
			ShowInputUI.enableDrag = true;
			ShowInputUI.selectedItemEnabled = true;
			Anim.SetInteger(SupermallConstants.State, 0);
			for (int i = 0; i < Disable.Length; i++) {
				Disable[i].SetActive(true);
			}

			// ShowInputUI and ShowTimeUI close unless all three hold: the icon is a Product, FTUE
			// help is complete, and the map item is not a farm.
			if (ShowInputUI.Instance.CollectItemType != COLLECT_ITEM.Product
				|| !Singleton<FtueManager> .Instance.isHelpComplete () || (ShowInputUI.Instance.GMapItem != null && ShowInputUI.Instance.GMapItem.FactoryDetails.TYPE == FACTORY_TYPE.FARM)) {
				ShowInputUI.Instance.DisableObject (true);
				ShowInputUI.Instance.CollectItemType = COLLECT_ITEM.NONE;
				ShowTimeUI.Instance.DisableObject();
			}

			//IF ACTUAL TASK HAVE BEEN DRAGGED  THEN
			Help currentHelp = Singleton<FtueManager>.Instance.getActualCurrentHelp ();
			// For a drag step onto the apple tree or the cow shed, the help is hidden, FTUE_INDEX
			// is stepped back by one and the help is shown again.
			if (currentHelp.actionObjectTag != null && currentHelp.action == ACTION_TO_DO.DRAG && currentHelp.actionObjectTag == SupermallConstants.TAG_AppleTree) {
				Singleton<FtueManager>.Instance.disableCurrentHelp ();
				Singleton<FtueManager>.Instance.FTUE_INDEX -= 1;
				Singleton<FtueManager>.Instance.showCurrentHelp ();
			} else if (currentHelp.actionObjectTag != null && currentHelp.action == ACTION_TO_DO.DRAG && currentHelp.actionObjectTag == SupermallConstants.TAG_CowShed) {
				Singleton<FtueManager>.Instance.disableCurrentHelp ();
				Singleton<FtueManager>.Instance.FTUE_INDEX -= 1;
				Singleton<FtueManager>.Instance.showCurrentHelp ();
			}
		}
	}
		
	/// <summary>
	/// draghappened is set before the Enable check, so a drag on a disabled icon still sends
	/// DeselectIcon down its drop path.
	/// </summary>
	public void DragIcon (BaseEventData eventData)
	{
		PointerEventData data = eventData as PointerEventData;
		draghappened = true;

		if (!Enable) {
			return;
		}

		// display qty
		if (productInfo != null) {
			Count.text = productInfo.Qty.ToString();
		}
		Count.font=Assets.SimpleLocalization.Localise.getFont();

		if (data == null) {
			return;
		}

		if(ShowInputUI.Instance.GMapItem != null && ShowInputUI.Instance.GMapItem.ItemId == 1){//1 for cowshed
			
			// Probe radius scaled from 30, with a floor of 2.
			float rectRadius = Util.getScaleValueConsiderHeight(30);
			if(rectRadius<2)
				rectRadius=2;
			// There are four probes above the icon centre, shifted by this frame's delta. With r =
			// 40 they sit at offsets (40,40), (-40,40), (-20,20) and (20,20).
			Vector3 outer1 = rect.position + new Vector3(rectRadius, rectRadius, 0f);
			outer1.x += data.delta.x;
			outer1.y += data.delta.y;

			Vector3 outer2 = rect.position + new Vector3(-rectRadius, rectRadius, 0f);
			outer2.x += data.delta.x;
			outer2.y += data.delta.y;

			Vector3 inner1 = rect.position + new Vector3(-rectRadius/2, rectRadius/2, 0f);
			inner1.x += data.delta.x;
			inner1.y += data.delta.y;

			Vector3 inner2 = rect.position + new Vector3(rectRadius/2, rectRadius/2, 0f);
			inner2.x += data.delta.x;
			inner2.y += data.delta.y;

			Vector2 v2 = new Vector2 (CameraController.mainCamera.ScreenToWorldPoint (outer1).x, CameraController.mainCamera.ScreenToWorldPoint (outer1).y);	
			// A zero-length raycast with a zero direction acts as a point test. Every farm-tagged
			// hit gets CustomMouseOver, so one farm can be notified by several probes in the same
			// frame.
			RaycastHit2D hit = Physics2D.Raycast(v2, Vector2.zero, 0f);
			if (hit && hit.collider.gameObject.CompareTag (SupermallConstants.TAG_Farm)) {
				hit.collider.gameObject.GetComponent<MapItemView> ().CustomMouseOver ();
			}
			v2 = new Vector2 (CameraController.mainCamera.ScreenToWorldPoint (outer2).x, CameraController.mainCamera.ScreenToWorldPoint (outer2).y);	
			 hit = Physics2D.Raycast(v2, Vector2.zero, 0f);
			if (hit && hit.collider.gameObject.CompareTag (SupermallConstants.TAG_Farm)) {
				hit.collider.gameObject.GetComponent<MapItemView> ().CustomMouseOver ();
			}
			v2 = new Vector2 (CameraController.mainCamera.ScreenToWorldPoint (inner1).x, CameraController.mainCamera.ScreenToWorldPoint (inner1).y);	
			hit = Physics2D.Raycast(v2, Vector2.zero, 0f);
			if (hit && hit.collider.gameObject.CompareTag (SupermallConstants.TAG_Farm)) {
				hit.collider.gameObject.GetComponent<MapItemView> ().CustomMouseOver ();
			}
			v2 = new Vector2 (CameraController.mainCamera.ScreenToWorldPoint (inner2).x, CameraController.mainCamera.ScreenToWorldPoint (inner2).y);	
			hit = Physics2D.Raycast(v2, Vector2.zero, 0f);
			if (hit && hit.collider.gameObject.CompareTag (SupermallConstants.TAG_Farm)) {
				hit.collider.gameObject.GetComponent<MapItemView> ().CustomMouseOver ();
			}
		
		}
		// The icon moves by the raw pointer delta in the same coordinates that the probes pass to
		// ScreenToWorldPoint.
		Vector3 worldpos = rect.position;
		worldpos.x += data.delta.x;
		worldpos.y += data.delta.y;


		rect.position = worldpos;

		Vector2 touchVector2 = worldpos;
		// With a null camera the rectangle test uses plain screen coordinates. pointerEntered
		// fires on every drag frame while the icon is inside the slots rect.
		if (RectTransformUtility.RectangleContainsScreenPoint (ShowTimeUI.Instance.slotsRect, touchVector2, null)) {
			ShowTimeUI.Instance.pointerEntered();
		}

		// The details panel follows the icon's new position.
		Singleton<ProductInputDetails>.Instance.changePostion (rect.position,Util.getScaleValueConsiderHeight(60));
	}
}
