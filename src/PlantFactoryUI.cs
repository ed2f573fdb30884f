/*
 * Drives a build menu with two tabs, one listing factories and one listing decoratives, and turns
 * a tap or drag on a card into a new item placed on the isometric map in buy mode. OnEnable and
 * changeTab pick the visible tab, and CheckAvailableFactory then rebuilds every card of that tab
 * from planted counts, unlock levels, stored copies and tutorial state, and scrolls that tab's
 * ButtonSelectionController to one card. OnClick_PlantFactory opens or closes the page, while
 * CreateFacory and CreateDecorative spawn the map item, choose its tile and hide the page. The
 * drag handlers share Selected, selectedId, rect, tempRect and Anim, so GetRect and SelectFactory
 * must run before DragIcon, and OutSide builds only after a drag.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

public class PlantFactoryUI : Singleton<PlantFactoryUI>
{
    public static bool openedOnce = false;
    /// <summary>
    /// Static, so the last chosen tab survives disabling this object and is restored by OnEnable;
    /// getCurrentController and CheckAvailableFactory both branch on it.
    /// </summary>
    private static TAB_SELECTED selectedTab = TAB_SELECTED.FACTORIES;//the current tab selected
    #region Objects Structures
    /// <summary>
    /// One card in the decoratives list. CheckAvailableFactory rewrites the text, colour or active
    /// state of these fields on each refresh, so inspector values are only the starting look.
    /// </summary>
    [System.Serializable]//we need this attribute to expose this struct
    public struct DecorativeObj
    {
        public Decorative_type type;
        public Button btn;
        /// <summary>
        /// Shown over cards that cannot be bought right now.
        /// </summary>
        public GameObject Lock;
        public Image icon;
        /// <summary>
        /// Holds the New label; for decoratives at their limit it holds the Max label instead.
        /// </summary>
        public Text newText;
        public Text limitText;
        public Text coinsText;
        /// <summary>
        /// Shared status line that shows the unlock level, max reached, next level or stored count,
        /// depending on which rule in CheckAvailableFactory wrote it last.
        /// </summary>
        public Text unlockedAt;
        public Text nameText;
        /// <summary>
        /// Badge behind newText; it turns half-transparent black when the item is at its limit.
        /// </summary>
        public Image newParent;
        public Image buyIcon;
        /// <summary>
        /// Optional; when assigned it is played on every decorative refresh.
        /// </summary>
        public UIParticleSystem particles;
    }

    /// <summary>
    /// Same card layout as DecorativeObj without the buy icon and particles; factory prices are
    /// checked against coins only, in CreateFacory.
    /// </summary>
    [System.Serializable]//we need this attribute to expose this struct
    public struct FactoryObj
    {
        public FACTORY_TYPE type;
        public Button btn;
        public GameObject Lock;
        public Image icon;
        public Text newText;
        public Text limitText;
        public Text coinsText;
        public Text unlockedAt;
        public Text nameText;
        public Image newParent;

    }
    #endregion

    #region UI Objects
    [HideInInspector]
    public Text factoriesText, decorativesText;
    /// <summary>
    /// Swapped onto FactoriesImage and DecorativesImage by changeTab to mark the active tab.
    /// </summary>
    public Sprite SelectedSprite, DeSelectedSprite;
    public Image FactoriesImage, DecorativesImage;
    public DecorativeObj[] decorative;
    public FactoryObj[] factory;
    /// <summary>
    /// UIRect is shown while a card is dragged; each scrollbar is toggled together with its content
    /// object.
    /// </summary>
    public GameObject UIRect, decorativeSCrollBar, factoriesSCrollBar;
    /// <summary>
    /// Holds a Decorative_type as an int. CheckAvailableFactory scrolls to the decorative card with
    /// a matching type and sets it to FENCE when the map holds at most one decorative. The starting
    /// value of -1 matches no card.
    /// </summary>
    int prevPlantedFactory = -1;
    #endregion

    #region Private Variables
    /// <summary>
    /// Set by DragIcon and cleared by SelectFactoryId and DeselectFactory; OutSide builds only
    /// while it is true.
    /// </summary>
    bool Selected = false;
    /// <summary>
    /// Runtime copy of tempRect that follows the pointer during a drag; it stays null until
    /// DragIcon runs with no map menu item.
    /// </summary>
    RectTransform rect;
    /// <summary>
    /// Item id from SelectFactoryId, passed to CreateFacory by OutSide; DeselectFactory resets it
    /// to -1.
    /// </summary>
    int selectedId;
    public ButtonSelectionController factoriesController;
    public ButtonSelectionController decorativesController;
    /// <summary>
    /// Tutorial hand objects that point at the card each controller scrolls to.
    /// </summary>
    public GameObject uiHand, uiHandDecoratives;
    public GameObject factoriesContentObject, decorativesContentObject;
    #endregion
    #region Private References
    /// <summary>
    /// Animator of the card last passed to SelectFactory. DragIcon and DeselectFactory set its
    /// State back to 0, so SelectFactory must have run first.
    /// </summary>
    Animator Anim;
    /// <summary>
    /// Card rect set through GetRect; DragIcon clones it as the drag image.
    /// </summary>
    RectTransform tempRect;
    #endregion
    #region Unity Methods
    /// <summary>
    /// Localises both tab labels, then runs changeTab with the stored tab, so the list is rebuilt
    /// every time the page becomes active.
    /// </summary>
    void OnEnable()
    {//fill up the coints for the factories and decoratives
        factoriesText.text = SupermallConstants.Factories;
        decorativesText.text = SupermallConstants.Decoratives;
        factoriesText.font = Assets.SimpleLocalization.Localise.getFont();
        decorativesText.font = Assets.SimpleLocalization.Localise.getFont();
        changeTab((int)selectedTab);
    }
    #endregion

    #region Common functions
    /// <summary>
    /// Static access to the tab choice; OnClick_PlantFactory writes it when closing so the next
    /// opening lands on that tab.
    /// </summary>
    public static TAB_SELECTED SelectedTab {
        get {
            return PlantFactoryUI.selectedTab;
        }
        set {
            PlantFactoryUI.selectedTab = value;
        }
    }
    /// <summary>
    /// tabID is cast to TAB_SELECTED, but it is applied only after the tutorial help is complete.
    /// Until then a tab press just redraws the tab already stored.
    /// </summary>
    public void changeTab(int tabID)
    {
        // Only tab id 1 makes this MapEngine call, and it runs even when the tutorial check below
        // refuses the switch.
        if(tabID == 1)
        {
            MapEngine.Instance.setFactoryCount(0, false, 1);
        }
        if (Singleton<FtueManager>.Instance.isHelpComplete())
        {
            selectedTab = (TAB_SELECTED)tabID;
        }
       
        //deactivate contents and scrollbars
        if (factoriesContentObject)
        {
            factoriesContentObject.SetActive(false);
            factoriesSCrollBar.SetActive(false);
        }

        if (decorativesContentObject)
        {
            decorativesContentObject.SetActive(false);
            decorativeSCrollBar.SetActive(false);
        }
        // Each case records the visit on FtueManager and swaps the selected and deselected
        // sprites; a sprite swap is skipped when its image or sprite is unassigned.
        switch (selectedTab)
        {

            case TAB_SELECTED.DECORATIVES:
                Singleton<FtueManager>.Instance.AlreadyVisitedDecotratives = true;
                if (decorativesContentObject)
                {
                    decorativesContentObject.SetActive(true);
                    decorativeSCrollBar.SetActive(true);
                }
                if (FactoriesImage != null && DeSelectedSprite != null)
                {
                    FactoriesImage.sprite = DeSelectedSprite;
                }
                if (DecorativesImage != null && SelectedSprite != null) 
                {
                    DecorativesImage.sprite = SelectedSprite;
                }
                break;
            case TAB_SELECTED.FACTORIES:
                Singleton<FtueManager>.Instance.AlreadyVisitedFactories = true;
                if (factoriesContentObject)
                {
                    factoriesContentObject.SetActive(true);
                    factoriesSCrollBar.SetActive(true);
                }
                if (FactoriesImage != null && SelectedSprite != null) 
                {
                    FactoriesImage.sprite = SelectedSprite;
                }
                if (DecorativesImage != null && DeSelectedSprite != null) 
                {
                    DecorativesImage.sprite = DeSelectedSprite;
                }
                break;
        }
        // The refresh runs after the switch because it only rebuilds the tab named by selectedTab.
        CheckAvailableFactory();
    }

    /// <summary>
    /// Read and written by CheckAvailableFactory.
    /// </summary>
    public int PrevPlantedFactory {
        get {
            return this.prevPlantedFactory;
        }
        set {
            prevPlantedFactory = value;
        }
    }

    /// <summary>
    /// call when a factory is planted or changed to unlock other factory
    /// </summary>
	public void CheckAvailableFactory()
    {
        // Card to scroll to, or -1 for none. With none, the list resets and the hand is hidden.
        // The first-available rule only fills an empty slot, but a to-do item match, or a
        // decorative matching PrevPlantedFactory, can replace an earlier choice.
        int index = -1;
        FactoryDetails factory_;
        if (selectedTab == TAB_SELECTED.FACTORIES)
        {//check for all the factories
            // The current tutorial step is read once and checked against every card, so the hand
            // can point at the factory that step asks for.
            Help now = Singleton<FtueManager>.Instance.getActualCurrentHelp();
            if (factory != null)
            {
                for (int i = 0; i < factory.Length; i++)
                {
                    factory_ = Factory.GetFactory(factory[i].type);

                    #region Default Factory View
                    // Every card is first reset to an open, buyable look because the same card
                    // objects are reused. Without this reset, lock icons and dimmed badges from an
                    // earlier refresh would stay on cards that are now available.
                    factory[i].nameText.text = Factory.getFactoryName(factory[i].type);
                    factory[i].nameText.font = Assets.SimpleLocalization.Localise.getFont();
                    factory[i].btn.interactable = true;
                    factory[i].Lock.SetActive(false);
                    factory[i].icon.color = new Color(1f, 1f, 1f, 1f);
                    factory[i].icon.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
                    factory[i].coinsText.text = factory_.getFactoryPrice().ToString();
                    factory[i].coinsText.font = Assets.SimpleLocalization.Localise.getFont();
                    factory[i].limitText.text = Util.AppendString(Assets.SimpleLocalization.LocalizationManager.getKritidevString("0/"), factory_.MaxFactories.ToString());
                    factory[i].limitText.font = Assets.SimpleLocalization.Localise.getFont();
                    factory[i].newText.text = SupermallConstants.New;
                    factory[i].newText.font = Assets.SimpleLocalization.Localise.getFont();
                    factory[i].newParent.color = new Color(1f, 1f, 1f, 1f);
                    // The New badge shows only for a factory that is in the unlocked list and has
                    // none planted yet.
                    if (!Inventory.Instance.alreadyPlantedFactories.ContainsKey(factory[i].type))
                    {
                        if (Inventory.Instance.unlockedFactoryList.Contains(factory[i].type))
                        {
                            factory[i].newParent.gameObject.SetActive(true);
                        }
                        else
                        {
                            factory[i].newParent.gameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        factory[i].newParent.gameObject.SetActive(false);
                    }
                    #endregion

                    #region validation for the locked and count factories									
                    // Two flags give three states. A limit of 3 with 3 planted sets
                    // maxValueReached. A limit of 3 with 1 planted clears both flags, so the card
                    // is buyable. A limit of 0 with 0 planted passes neither test, so
                    // maxValueForLock stays true and a zero limit marks the factory as still
                    // locked.
                    bool maxValueForLock = true;
                    bool maxValueReached = false;
                    int val = 0;
                    bool hasValue = Inventory.Instance.alreadyPlantedFactories.TryGetValue(factory[i].type, out val);
                    // Planted count over limit, for example 1 planted of 3 shows 1, the localised
                    // slash, then 3.
                    factory[i].limitText.text = Util.AppendString(val.ToString(), Assets.SimpleLocalization.LocalizationManager.getKritidevString("/"), factory_.MaxFactories.ToString());
                    if (val >= factory_.MaxFactories && factory_.MaxFactories > 0)
                    {
                        maxValueReached = true;
                        maxValueForLock = false;
                    }
                    if (!maxValueReached && val < factory_.MaxFactories) maxValueForLock = false;
                    // Locked and at-limit cards both disable the button and show Lock; only the
                    // at-limit case dims the badge.
                    if (maxValueForLock)
                    {//if we reached the max value for locked the show the factory
                        factory[i].btn.interactable = false;
                        factory[i].Lock.SetActive(true);
                        factory[i].icon.color = new Color(1f, 1f, 1f, 1f);
                    }
                    else if (maxValueReached)
                    { //if the max value is reached then show the other UI
                        factory[i].btn.interactable = false;
                        factory[i].Lock.SetActive(true);
                        factory[i].icon.color = new Color(1f, 1f, 1f, 1f);
                        factory[i].newParent.color = new Color(0f, 0f, 0f, 0.5f);
                    }
                    #endregion

                    #region validation individual helps
                    // A tutorial step asking for this exact factory shows the hand and drag effect
                    // on its icon. Otherwise a pending to-do item of this type scrolls the list to
                    // the card and claims index.
                    if (now.action == ACTION_TO_DO.CREATE_FACTORY && now.factoryToBuild == factory_.TYPE)
                    {
                        uiHand.SetActive(true);
                        Singleton<FtueManager>.Instance.showDragEffect(factory[i].icon.gameObject);
                    }
                    else if ((ToDoHandler.itemToBuild != null) && (ToDoHandler.itemToBuild.Item.ItemId == (int)factory[i].type))
                    {
                        factoriesController.startScrolling(i, factory[i].icon.transform, uiHand);
                        index = i;
                    }
                    #endregion

                    #region adding new details for the factory					
                    // The first card that is buyable and still has a later unlock level becomes
                    // the scroll target, unless an earlier card already took index.
                    if (!maxValueReached && !maxValueForLock && index == -1 && factory_.getNextUnlockXpLevel() > 0)
                    {
                        index = i;
                    }
                    #endregion

                    // The defaults are price visible and status grey; the branches below hide the
                    // price when the card cannot be bought.
                    factory[i].coinsText.transform.parent.gameObject.SetActive(true);
                    factory[i].unlockedAt.color = Color.gray;
                    // Locked card: the status reads the unlock level, so a next level of 7 gives
                    // the Unlocks-at label, a space, then 7. The button is renamed to the
                    // two-digit level plus the factory name. A level of -1 uses "99" and the
                    // max-reached text instead.
                    if (maxValueForLock)
                    {
                        factory[i].coinsText.transform.parent.gameObject.SetActive(false);
                        int nextUnlockXP = factory_.getNextUnlockXpLevel();
                        if (nextUnlockXP != -1)
                        {
                            factory[i].btn.name = Util.AppendString(Util.getdubbleDigitNumber(nextUnlockXP), factory_.FactoryName);
                            factory[i].unlockedAt.transform.parent.gameObject.SetActive(true);
                            factory[i].unlockedAt.text = Util.AppendString(SupermallConstants.Unlocks_at_Lvl, " ", nextUnlockXP.ToString());
                            // The languages in the second group get the smaller 24 point size for
                            // the unlock line; the first group and any unlisted language get 30.
                            switch (Assets.SimpleLocalization.LocalizationManager.Language)
                            {
                                case "Bhasha":
                                case "English":
                                case "Hindi":
                                    factory[i].unlockedAt.fontSize = 30;
                                    break;
                                case "Germany":
                                case "Russian":
                                case "French":
                                case "Spanish":
                                case "Portuguese":
                                    factory[i].unlockedAt.fontSize = 24;
                                    break;
                                default:
                                    factory[i].unlockedAt.fontSize = 30;
                                    break;
                            }
                            factory[i].unlockedAt.font = Assets.SimpleLocalization.Localise.getFont();


                        }
                        else
                        {
                            factory[i].btn.name = Util.AppendString("99", factory_.FactoryName);
                            factory[i].unlockedAt.text = SupermallConstants.Max_Reached;
                            factory[i].unlockedAt.font = Assets.SimpleLocalization.Localise.getFont();
                        }
                    }
                    else if (maxValueReached)
                    {
                        // At the limit: the price is hidden and the status shows the level where
                        // more copies unlock. When there is no further level (-1), it shows max
                        // reached with Lock.
                        factory[i].coinsText.transform.parent.gameObject.SetActive(false);
                        int nextUnlockXP = factory_.getNextUnlockXpLevel();
                        if (nextUnlockXP != -1)
                        {
                            factory[i].btn.name = Util.AppendString(Util.getdubbleDigitNumber(nextUnlockXP), factory_.FactoryName);
                            factory[i].unlockedAt.transform.parent.gameObject.SetActive(true);
                            factory[i].unlockedAt.text = Util.AppendString(SupermallConstants.Unlocks_at_Lvl, " ", nextUnlockXP.ToString());
                            factory[i].unlockedAt.font = Assets.SimpleLocalization.Localise.getFont();

                        }
                        else
                        {
                            factory[i].unlockedAt.transform.parent.gameObject.SetActive(true);
                            factory[i].unlockedAt.text = SupermallConstants.Max_Reached;
                            factory[i].unlockedAt.font = Assets.SimpleLocalization.Localise.getFont();
                            factory[i].Lock.SetActive(true);
                            factory[i].btn.name = Util.AppendString("99", factory_.FactoryName);
                        }
                    }
                    else
                    {
                        // Buyable cards hide the status line and keep the price.
                        factory[i].unlockedAt.transform.parent.gameObject.SetActive(false);
                    }


                    #region handling the stored item

                    // Stored copies override everything above: the price is hidden and the status
                    // turns dark green, so 2 stored shows the Stored label, a space and 2.
                    // CreateFacory also skips its coin check when copies are stored.
                    StoredItem item_ = MapInfo.Instance.getStoredItem(factory[i].type, Decorative_type.NONE);
                    if (item_ != null && item_.count > 0)
                    {
                        factory[i].coinsText.transform.parent.gameObject.SetActive(false);
                        factory[i].unlockedAt.transform.parent.gameObject.SetActive(true);
                        factory[i].unlockedAt.text = Util.AppendString(SupermallConstants.Stored, " ", item_.count.ToString());
                        factory[i].unlockedAt.font = Assets.SimpleLocalization.Localise.getFont();
                        factory[i].unlockedAt.color = LoadAllAssets.Instance.greenDark;
                    }

                    #endregion
                }
                // One scroll per refresh: to the chosen card with the hand visible, or back to
                // position 0 with no target and the hand hidden.
                if (index != -1)
                {
                    uiHand.SetActive(true);
                    factoriesController.startScrolling(index, factory[index].icon.transform, uiHand);
                }
                else
                {
                    factoriesController.startScrolling(0, null, uiHand);
                    uiHand.SetActive(false);
                }
            }
        }
        else if (selectedTab == TAB_SELECTED.DECORATIVES)
        {//handling decoratives

        	//fill up the decoratives
			if(decorative != null) {
				for (int i = 0; i < decorative.Length; i++) {
					// Same reset-then-override flow as for factories, but the buy icon shows gems
					// or coins by PriceType, which matches the currency CreateDecorative checks.
					DecorativeDetails details = Decoratives.GetDecorative(decorative[i].type);
					decorative [i].nameText.text = Decoratives.getDecorativeName (decorative [i].type);
					decorative [i].nameText.font = Assets.SimpleLocalization.Localise.getFont ();
					if (details.PriceType == PRICE_TYPE.GEMS) {
						decorative [i].buyIcon.sprite = LoadAllAssets.Gems;
					} else {
						decorative [i].buyIcon.sprite = LoadAllAssets.Coins;
					}
					decorative[i].btn.interactable = true;
					decorative[i].Lock.SetActive(false);
					decorative[i].icon.color = new Color(1f, 1f, 1f, 1f);
					decorative[i].coinsText.text = details.PricePerDecorative.ToString();
					decorative[i].coinsText.font = Assets.SimpleLocalization.Localise.getFont();
					decorative[i].newText.text = SupermallConstants.New;
					decorative[i].newText.font = Assets.SimpleLocalization.Localise.getFont();
                    decorative[i].newParent.color = new Color(1f, 1f, 1f, 1f);
                    // Particles are optional per card; each refresh replays them.
                    if (decorative[i].particles != null) {
                        decorative[i].particles.Play();
                    }
					// Same New badge rule as for factories: unlocked and none planted.
					if (!Inventory.Instance.alreadyPlantedDecoratives.ContainsKey(decorative[i].type))
					{
						if(Inventory.Instance.unlockedDecorativeList.Contains(decorative[i].type))
						{
							decorative[i].newParent.gameObject.SetActive (true);
						}
						else 
						{
							decorative[i].newParent.gameObject.SetActive (false);
						}
					}
					else 
					{
						decorative[i].newParent.gameObject.SetActive (false);
					}

					//validation for the locked and count factories									
					bool maxValueForLock = true;
					bool maxValueReached = false;
					// The out argument always overwrites this -1, so the shown count never comes
					// from this initial value.
					int  val = -1;
					bool hasValue = Inventory.Instance.alreadyPlantedDecoratives.TryGetValue(details.TYPE, out val);
					// Same three-way flag logic as the factory loop; a limit of 0 keeps
					// maxValueForLock set.
					if(val >= details.MaxDecoratives && details.MaxDecoratives > 0)
					{
						maxValueReached = true;
						maxValueForLock = false;
					}
					decorative[i].limitText.text = Util.AppendString(val.ToString(),Assets.SimpleLocalization.LocalizationManager.getKritidevString("/"),details.MaxDecoratives.ToString());
					decorative[i].limitText.font = Assets.SimpleLocalization.Localise.getFont();
					// The count text is filled in and then hidden, so decorative cards show no
					// limit.
					decorative[i].limitText.gameObject.SetActive(false);
					if(!maxValueReached && val < details.MaxDecoratives) maxValueForLock = false;
					if(maxValueForLock)
					{//if we reached the max value for locked the show the factory
						decorative[i].btn.interactable = false;
						decorative[i].Lock.SetActive(true);
						decorative[i].icon.color = new Color(1f, 1f, 1f, 1f);
					}
					else if(maxValueReached)
					{
                        // At the limit the Lock stays hidden. Instead the New badge is reused,
                        // relabelled with the Max text and dimmed to half-transparent black.
                        decorative [i].btn.interactable = false;
                        decorative [i].Lock.SetActive (false);
                        decorative [i].newParent.gameObject.SetActive (true);
                        decorative [i].newText.text = SupermallConstants.Max;
                        decorative [i].newText.font = Assets.SimpleLocalization.Localise.getFont ();
                        decorative [i].icon.color = new Color (1f, 1f, 1f, 1f);
                        decorative [i].newParent.color = new Color (0f, 0f, 0f, 0.5f);
					}



                    #region validation individual helps
                    // A pending to-do decorative of this type takes index; a later card matching
                    // PrevPlantedFactory can still replace it.
                    if (ToDoHandler.itemToBuild != null && ToDoHandler.itemToBuild.Item.DecorativeID == details.TYPE)
                    {
                        index = i;
                    }

                    
                    #endregion

                    #region adding new details for the factory					
						// The first available card with a later unlock level becomes the target.
						// Otherwise, a card whose type equals PrevPlantedFactory takes index even
						// when it is already set.
						if(!maxValueReached && !maxValueForLock && index == -1 && details.getNextUnlockXpLevel() > 0)
						{
							index = i;
						}
						else if((int)details.TYPE == PrevPlantedFactory)
						{
							index = i;
						}
						// The status line starts hidden and grey with the price shown; unlike the
						// factory loop, the hide happens before the branches.
						decorative[i].coinsText.transform.parent.gameObject.SetActive(true);
						decorative[i].unlockedAt.transform.parent.gameObject.SetActive(false);
						decorative[i].unlockedAt.color = Color.gray;
						// Locked card: the price is hidden and the status shows the unlock level.
						// The button is renamed to the two-digit level plus the decorative name,
						// which is the name the decorative controller is scrolled by at the end of
						// this method. With no further level, it shows max reached and Lock.
						if(maxValueForLock && !maxValueReached)
						{
							decorative[i].coinsText.transform.parent.gameObject.SetActive(false);
						int nextUnlockXP = details.getNextUnlockXpLevel();
						if(nextUnlockXP != -1)
						{
							decorative[i].unlockedAt.transform.parent.gameObject.SetActive(true);
							decorative[i].unlockedAt.text = Util.AppendString(SupermallConstants.Unlocks_at_Lvl," ",nextUnlockXP.ToString());
							decorative[i].btn.name = Util.AppendString(Util.getdubbleDigitNumber(nextUnlockXP),details.DecorativeName);
							decorative[i].unlockedAt.font = Assets.SimpleLocalization.Localise.getFont();
						}
						else
						{
							decorative[i].unlockedAt.transform.parent.gameObject.SetActive(true);
							decorative[i].unlockedAt.text = SupermallConstants.Max_Reached;
							decorative[i].Lock.SetActive(true);
							decorative[i].unlockedAt.font = Assets.SimpleLocalization.Localise.getFont();

						}
						}
						else if(maxValueReached)
						{
							// At the limit the status uses the Next-at label with the level, so 12
							// gives that label, a space and 12. With no further level it shows max
							// reached and Lock.
							decorative[i].coinsText.transform.parent.gameObject.SetActive(false);
							int nextUnlockXP = details.getNextUnlockXpLevel();
							if(nextUnlockXP != -1)
							{
								decorative[i].unlockedAt.transform.parent.gameObject.SetActive(true);
								decorative[i].unlockedAt.text = Util.AppendString(SupermallConstants.Next_at_Lvl," ",nextUnlockXP.ToString());
								decorative[i].unlockedAt.font = Assets.SimpleLocalization.Localise.getFont();
							}
							else
							{
								decorative[i].unlockedAt.transform.parent.gameObject.SetActive(true);
							decorative[i].unlockedAt.text = SupermallConstants.Max_Reached;
								decorative[i].Lock.SetActive(true);
								decorative[i].unlockedAt.font = Assets.SimpleLocalization.Localise.getFont();
							}
						}
						else
						{
							decorative[i].unlockedAt.transform.parent.gameObject.SetActive(false);
						}
							// Decorative stock is looked up under the DECORATIVE factory type plus
							// this card's type; stored copies replace the price with a green
							// stored count.
							StoredItem item_ = MapInfo.Instance.getStoredItem (FACTORY_TYPE.DECORATIVE, decorative [i].type);
							if (item_ != null && item_.count > 0) {
								decorative [i].coinsText.transform.parent.gameObject.SetActive (false);
								decorative [i].unlockedAt.transform.parent.gameObject.SetActive (true);
								decorative [i].unlockedAt.font = Assets.SimpleLocalization.Localise.getFont ();
								decorative [i].unlockedAt.text = Util.AppendString (SupermallConstants.Stored, " ", item_.count.ToString ());
								decorative [i].unlockedAt.color = LoadAllAssets.Instance.greenDark;
							}
                    #endregion
				}

				Dictionary< string, MapItemView> tempdict = null;
				// Decoratives already on the map are fetched under the int key of the DECORATIVE
				// factory type.
				MapEngine.Instance.MapItemsOnMap.TryGetValue((int)FACTORY_TYPE.DECORATIVE, out tempdict);
	            bool changeFenceType = false;
				// A missing, empty or single-entry list forces the target to the fence card and
				// marks the fence path, so with at most one decorative on the map the hand points
				// at the fence. Setting PrevPlantedFactory to FENCE also makes later refreshes
				// match the fence card.
				if (tempdict == null || (tempdict != null && tempdict.Count == 0) || (tempdict != null && tempdict.Count == 1)) {
	                index = getFenceDecorativeIndex(Decorative_type.FENCE);
	                PrevPlantedFactory = (int)Decorative_type.FENCE;
	                changeFenceType = true;
				}
				// The fence path scrolls by index with the hand shown. Otherwise the controller
				// scrolls by the target card's button name with the hand hidden; with no target it
				// is called with no arguments.
				if (index != -1)
	            {
	                if (changeFenceType)
	                {
	                    uiHandDecoratives.SetActive(true);
	                    decorativesController.startScrolling(index, decorative[index].icon.transform, uiHandDecoratives, changeFenceType);
	                }
	                else
	                {
	                    uiHandDecoratives.SetActive(false);
	                    decorativesController.startScrolling(decorative[index].btn.name);
	                }
	            }
				else
	            {
	                uiHandDecoratives.SetActive(false);
	                decorativesController.startScrolling();
	            }
			}

		}
	}

    #endregion
    #region Dynamic UI
    /// <summary>
    /// Linear search of the decorative cards by type. A type that is not found returns 0, the first
    /// card, rather than -1.
    /// </summary>
    public int getFenceDecorativeIndex(Decorative_type type) {
        for (int i = 0; i < decorative.Length; i++) {
            if (type == decorative[i].type) {
                return i;
            }
        }
        return 0;
    }
    /// <summary>
    /// Toggles the page. With closeHandling true, the camera and map-mode check at the top is
    /// skipped, but during an unfinished tutorial the method returns at once.
    /// </summary>
    public void OnClick_PlantFactory(bool closeHandling = false)
    {
        if (!closeHandling) {
            if (CameraController.moveCamera || MapEngine.Instance.MapMode != MapEngine.MAP_MODE.NORMAL)
                return;
        }
        
        // Blocked while a to-do help is running.
        if (SocialManager.isTodoTaskHelpActivated) 
        {
            return;
        }
        if (!Singleton<FtueManager>.Instance.isHelpComplete())
        {
            // During the tutorial the button responds only on a create-factory step, and only
            // while the hand is not already showing on this active page.
            Help now = Singleton<FtueManager>.Instance.getActualCurrentHelp();
            if (now.action != ACTION_TO_DO.CREATE_FACTORY) {
                return;
            }
            if ((uiHand.activeSelf && base.gameObject.activeSelf) || closeHandling) {         
                return;
            }
        }
        //a check done on the starter help when anim is going
        if(MapEngine.Instance.isShowingHelpForToDo () || MapDemandGenerationUnit.isMapDemandHelpActive || MapDemandGenerationUnit.isMikeHelpActive || MapEngine.isCreateCreamFtueShow
			|| SellerManagement.isShowingSellerHelp || MallUpgrader.isShowingHelp ||
			(DavidPopupHandler.isActive && Singleton<FtueManager>.Instance.IsDavidHelpShown)||DemandGenerationDetails.getInstance().StartedSingleDemand)
        {
            // Any of these help flows, or a single demand in progress, stops the press before the
            // click sound plays.
            return;
        }
        // Stops any click already playing before starting it again.
        SoundManager.Stop(SOUND.BTN_CLICK);
        SoundManager.Play(SOUND.BTN_CLICK);
        //do nothing in view mode
        if(MapEngine.Instance.MapMode != MapEngine.MAP_MODE.NORMAL){
            return;
        }
        //Edit mode check is over
        ShowInputUI.Instance.DisableObject(false);
        // The input and time overlays are turned off before any page change.
        ShowTimeUI.Instance.DisableObject();
        //Activate the Plant Factory UI
        if (!UIManager.isUIActive)
        {
            // No page is open: make the MapEngine count call, set the UI flag and show this page.
            MapEngine.Instance.setFactoryCount(0,false);
            UIManager.isUIActive = true;
            UIManager.ShowPage(UI_PAGES_ID.PLANT_FACTORY);
		}
        //Deactivate the Plant Factory UI
        else if(UIManager.CurrentPage == UI_PAGES_ID.PLANT_FACTORY)
		{
            // Closing: a pending to-do item is destroyed, so the next opening starts without that
            // target.
            if (ToDoHandler.itemToBuild != null) {
                Destroy(ToDoHandler.itemToBuild.gameObject);
                ToDoHandler.itemToBuild = null;
            }
            // Picks the tab for the next opening: factories only when there are no new decoratives
            // and at least one new factory. Every other mix, including nothing new, selects
            // decoratives.
            if (Decoratives.Instance.getNewUnlockedFacotryCount(true) == 0 && Factory.Instance.getNewUnlockedFacotryCount(false) > 0)
            {
                PlantFactoryUI.SelectedTab = TAB_SELECTED.FACTORIES;
            }
            else
            {
                PlantFactoryUI.SelectedTab = TAB_SELECTED.DECORATIVES;
            }
            
            // Scrolling to -1 with no target clears the current controller's hand before the page
            // is hidden.
            getCurrentController().startScrolling(-1, null, uiHand);
            UIManager.HidePage(UI_PAGES_ID.PLANT_FACTORY);
            MapEngine.Instance.setFactoryCount(0, false);
        }

        else
        {
            // Another page is open: the controller is reset and this page is shown, leaving
            // isUIActive as it was.
            getCurrentController().startScrolling(-1, null, uiHand);
            UIManager.ShowPage(UI_PAGES_ID.PLANT_FACTORY);
        }
	}
    #endregion
    #region Drag UI
    /// <summary>
    /// Called repeatedly during a drag. When a map menu item exists, it snaps to the iso cell under
    /// the pointer, so iso point (4.6, 2.3) rounds to (5, 2). Otherwise the first call spawns the
    /// drag copy and later calls move it.
    /// </summary>
    public void DragIcon(BaseEventData eventData)
    {
        Selected = true;//flag for the mobile interactions
        if (MapEngine.Instance.menuItem != null)
        {//if a menu item is present on the screen then we can use the menu item as a snapping object
            Vector3 worldPoint = CameraController.mainCamera.ScreenToWorldPoint(Input.mousePosition);
            Vector3 isopt = IsoTools.IsoWorld.Instance.ScreenToIso(worldPoint);
            isopt.x = Mathf.RoundToInt(isopt.x);
            isopt.y = Mathf.RoundToInt(isopt.y);
            MapEngine.Instance.menuItem.position = isopt;
        }
        else
        {
            if (rect == null)
            {//when the rect is not present the display it
                // First call: reset the card animator, show the drag area and clone the card. The
                // clone loses its EventTrigger and Animator, so it has no event handlers or
                // animation of its own. It starts at the card's position, and this call returns
                // without moving it.
                Anim.SetInteger(SupermallConstants.State, 0);
                UIRect.SetActive(true);
                rect = Instantiate(tempRect);
                rect.localScale = Vector3.one;
                rect.transform.parent = this.transform;
                var evTrigger = rect.transform.GetComponent<EventTrigger>();
                Destroy(evTrigger);
                var anim = rect.transform.GetComponent<Animator>();
                Destroy(anim);
                rect.position = tempRect.position;
                return;
            }//else if already present then move the rect across the screen
            // Events that are not pointer events carry no delta and are ignored.
            PointerEventData data = eventData as PointerEventData;
            if (data == null) return;
            // Any id other than 1 doubles the clone's scale.
            if (selectedId != 1)
            {//shrink the image acccordingly not for the new one
                rect.localScale = Vector3.one * 2f;
            }
            Vector3 temp = rect.position;
            temp.x += data.delta.x;//move only through the delta no need to calclulate anything
            temp.y += data.delta.y;
            rect.position = temp;
        }
    }

    /// <summary>
    /// Stores the card animator and sets its State to 1. DeselectFactory later resets this stored
    /// animator, not its own argument.
    /// </summary>
    public void SelectFactory(Animator _rect)
    {//select the anim for the factory
        Anim = _rect;
        _rect.SetInteger(SupermallConstants.State, 1);
    }

    /// <summary>
    /// Clears Selected so that a tap without a drag does not build in OutSide, and records the id
    /// OutSide will build.
    /// </summary>
    public void SelectFactoryId(int id)
    {//select the factory through its id
        SoundManager.Play(SOUND.BTN_CLICK);
        Selected = false;
        selectedId = id;
    }

    /// <summary>
    /// Must be called before the first DragIcon, which clones this rect.
    /// </summary>
    public void GetRect(RectTransform _rect)
    {//set the rect area
        tempRect = _rect;
    }

    /// <summary>
    /// Resets the animator, the flags and the drag area, and destroys the drag copy when one
    /// exists.
    /// </summary>
    public void DeselectFactory(Animator _rect)
    {
        Anim.SetInteger(SupermallConstants.State, 0);
        Selected = false;//reset the flags after the work is done
        selectedId = -1;
        UIRect.SetActive(false);
        if (rect != null)
        {
            Destroy(rect.gameObject);
        }
    
    }
    #endregion
    #region Dynamic UI CallBacks
    /// <summary>
    /// index is the factory type as an int. Every path that gets past the shop and tutorial checks
    /// ends in buy mode, with a dragged menu item and the page hidden.
    /// </summary>
    public void CreateFacory(int index)
    {//create the factory of the specified type
        int decor = -1;
        SoundManager.Stop(SOUND.BTN_CLICK);
        SoundManager.Play(SOUND.BTN_CLICK);

        // The price is checked only when no stored copy exists. Too few coins opens the shop with
        // setData(1) and stops.
        FactoryDetails factoryDetails = Factory.GetFactory((FACTORY_TYPE)index);
        StoredItem storedItem = MapInfo.Instance.getStoredItem(factoryDetails.TYPE, Decorative_type.NONE);
        if ((storedItem == null || (storedItem != null && storedItem.count == 0))) {
            if (factoryDetails.getFactoryPrice() > XP.Coins) {
                UIManager.ShowPage(UI_PAGES_ID.SHOP_SCREEN);
                ShopScreen.Instance.setData(1);
                return;
            }
        }

        // On a create-factory tutorial step, only the requested factory continues and its drag
        // hint is hidden; any other index returns.
        Help now = Singleton<FtueManager>.Instance.getActualCurrentHelp();
        if (now.action == ACTION_TO_DO.CREATE_FACTORY)
        {
            if ((int)now.factoryToBuild == index)
            {
                Singleton<FtueManager>.Instance.dragObject.SetActive(false);
            }else{
                return;
            }
        }

        // check is false during that step, which sends placement to the screen middle when there
        // is no to-do item; otherwise a free tile is searched.
        bool check = false;
        if (now.action == ACTION_TO_DO.CREATE_FACTORY) {
            check = false;
            MapEngine.Instance.editOkhandObject.SetActive(true);
        } else {
            check = true;
            MapEngine.Instance.editOkhandObject.SetActive(false);
        }

        //IMPORTANT
        //if factory is general then create a standard factory
        if (index != 13)
        {
            // Every index except 13 spawns the factory prefab with FlipID 1. 13, the value
            // CreateDecorative forces, takes the second branch with decor.
            MapEngine.Instance.menuItem = Instantiate(MapEngine.Instance.GetFactoryObject((FACTORY_TYPE)index,Decorative_type.NONE).gameObject).GetComponent<MapItemView>();
            MapEngine.Instance.menuItem.transform.parent = MapEngine.Instance.transform;
            MapEngine.Instance.menuItem.transform.localScale = Vector3.one;
            MapEngine.Instance.menuItem.Item.FlipID = 1;
            MapEngine.Instance.menuItem.name = ((FACTORY_TYPE)index).ToString();
            MapEngine.Instance.menuItem.Layer.SetLayerForEdit(new Vector3());
        }
        //if factory is a fence then set it up accordingly
        else
        {
            // decor is never changed in this method, so -1 is passed as the decorative type here.
            MapEngine.Instance.menuItem = Instantiate(MapEngine.Instance.GetFactoryObject((FACTORY_TYPE)index,(Decorative_type)decor).gameObject).GetComponent<MapItemView>();
            MapEngine.Instance.menuItem.transform.parent = MapEngine.Instance.transform;
            MapEngine.Instance.menuItem.transform.localScale = Vector3.one;
            MapEngine.Instance.menuItem.name = ((Decorative_type)decor).ToString();
            MapEngine.Instance.menuItem.Layer.SetLayerForEdit(new Vector3());
        }
        MapEngine.Instance.handlePolyGonCollider(MapEngine.Instance.menuItem);
        // A pending to-do item of another type is replaced: the new factory goes on a free tile
        // and the old item is destroyed. A to-do item of the same type gives its own rounded
        // position.
        if (ToDoHandler.itemToBuild != null) {
            if (ToDoHandler.itemToBuild.FactoryType != factoryDetails.TYPE) {
                int factoryTotalCols = (int)(MapEngine.Instance.menuItem.size.x);
                int factoryTotalRows = (int)(MapEngine.Instance.menuItem.size.y);
                int[] availableLocation = MapEngine.Instance.getNewLocationForPlantingFactory((int)(MapEngine.Instance.menuItem.FactoryType), (int)(MapEngine.Instance.menuItem.decorative_type), factoryTotalCols, factoryTotalRows);
                // When the free-tile search returns [-1,-1], the item goes one cell down-left of
                // the iso point under the camera, so (10.6, 5.2) becomes (9.6, 4.2) and rounds to
                // (10, 4).
                if (availableLocation[0] == -1 && availableLocation[1] == -1) {
                    //if there is not available location for this factory default to the center of the screen
                    var middlePoint = IsoTools.IsoWorld.Instance.ScreenToIso(CameraController.mainCamera.transform.position);
                    middlePoint.x = middlePoint.x - 1;
                    middlePoint.y = middlePoint.y - 1;
                    MapEngine.Instance.menuItem.positionX = Mathf.RoundToInt(middlePoint.x);
                    MapEngine.Instance.menuItem.positionY = Mathf.RoundToInt(middlePoint.y);
                    MapEngine.Instance.menuItem.positionZ = 0;
                }else{
                    // Otherwise the tile is found by its child name, so location {4, 7} matches
                    // "[4,7]". With no such tile, the item keeps its spawned position and the
                    // camera does not move.
                    GameObject go = null;
                    for (int t = 0; t < Singleton<ShowTiles>.Instance.transform.childCount; t++) {
                        GameObject tile = Singleton<ShowTiles>.Instance.transform.GetChild(t).gameObject;
                        if (tile.name.Equals(Util.AppendString("[", availableLocation[0].ToString(), ",", availableLocation[1].ToString(), "]"))) {
                            go = tile.gameObject;
                            break;
                        }
                    }
                    if (go != null) {
                        MapEngine.Instance.menuItem.positionX = go.GetComponent<IsoTools.IsoObject>().positionX;
                        MapEngine.Instance.menuItem.positionY = go.GetComponent<IsoTools.IsoObject>().positionY;
                        MapEngine.Instance.menuItem.positionZ = 0;
                        CameraController.moveCameraToDest(go, true);
                    }
                }
                Destroy (ToDoHandler.itemToBuild.gameObject);
                ToDoHandler.itemToBuild = null;
	                
            } else {
                // Same type: reuse the to-do item's position rounded to whole cells, then drop the
                // to-do item.
                MapEngine.Instance.menuItem.positionX = Mathf.RoundToInt (ToDoHandler.itemToBuild.positionX);
                MapEngine.Instance.menuItem.positionY = Mathf.RoundToInt (ToDoHandler.itemToBuild.positionY);
                MapEngine.Instance.menuItem.positionZ = 0;
                Destroy (ToDoHandler.itemToBuild.gameObject);
                ToDoHandler.itemToBuild = null;
            }
        }else if(!check) {
            //put factory in middle of the screen
            var middlePoint = IsoTools.IsoWorld.Instance.ScreenToIso(CameraController.mainCamera.transform.position);
            // Tutorial step with no to-do item: place at the screen middle without a tile search.
            middlePoint.x = middlePoint.x - 1;
            middlePoint.y = middlePoint.y - 1;
            MapEngine.Instance.menuItem.positionX = Mathf.RoundToInt(middlePoint.x);
            MapEngine.Instance.menuItem.positionY = Mathf.RoundToInt(middlePoint.y);
            MapEngine.Instance.menuItem.positionZ = 0;
        } else {
            // Normal case: a free-tile search with the same screen-middle fallback as above.
            int factoryTotalCols = (int)(MapEngine.Instance.menuItem.size.x);
            int factoryTotalRows = (int)(MapEngine.Instance.menuItem.size.y);
            int[] availableLocation = MapEngine.Instance.getNewLocationForPlantingFactory((int)(MapEngine.Instance.menuItem.FactoryType), (int)(MapEngine.Instance.menuItem.decorative_type), factoryTotalCols, factoryTotalRows);
            if (availableLocation[0] == -1 && availableLocation[1] == -1) {
                //if there is not available location for this factory default to the center of the screen
                var middlePoint = IsoTools.IsoWorld.Instance.ScreenToIso(CameraController.mainCamera.transform.position);
                middlePoint.x = middlePoint.x - 1;
                middlePoint.y = middlePoint.y - 1;
                MapEngine.Instance.menuItem.positionX = Mathf.RoundToInt(middlePoint.x);
                MapEngine.Instance.menuItem.positionY = Mathf.RoundToInt(middlePoint.y);
                MapEngine.Instance.menuItem.positionZ = 0;
            }else{
                GameObject go = null;
                for (int t = 0; t < Singleton<ShowTiles>.Instance.transform.childCount; t++) {
                    GameObject tile = Singleton<ShowTiles>.Instance.transform.GetChild(t).gameObject;
                    if (tile.name.Equals(Util.AppendString("[", availableLocation[0].ToString(), ",", availableLocation[1].ToString(), "]"))) {
                        go = tile.gameObject;
                        break;
                    }
                }
                if (go != null) {
                    MapEngine.Instance.menuItem.positionX = go.GetComponent<IsoTools.IsoObject>().positionX;
                    MapEngine.Instance.menuItem.positionY = go.GetComponent<IsoTools.IsoObject>().positionY;
                    MapEngine.Instance.menuItem.positionZ = 0;
                    CameraController.moveCameraToDest(go, true);
                }
            }
        }
        // Enters buy mode: the edit menu goes up, the edit button is hidden, the flip button is
        // set for this type, dragging is enabled and the buy layer is applied.
        MapEngine.Instance.handleFactoryCreteBUtton(false);
        MapEngine.Instance.MapMode = MapEngine.MAP_MODE.STATE_BUY;
        MapEngine.Instance.editMenuAnimator.SetTrigger(SupermallConstants.up);
        ShowInputUI.Instance.EditButton.SetActive(false);
        MapEngine.Instance.handleFlipButton (MapEngine.Instance.menuItem.FactoryType, MapEngine.Instance.menuItem.decorative_type);
        MapEngine.Instance.dragMenuItem = true;
        MapEngine.Instance.menuItem.gameObject.layer = LayerMask.NameToLayer (SupermallConstants.LAYER_BUY_FOR);
        if (MapEngine.Instance.menuItem.Layer != null) {
            MapEngine.Instance.menuItem.Layer.SetLayerForEdit (new Vector3());
        }

        // Resets the current list's scroll and hand, then hides the page.
        getCurrentController().startScrolling(-1, null, uiHand);
        UIManager.HidePage(UI_PAGES_ID.PLANT_FACTORY);
    }

    public void CreateDecorative(int index)
    {//create the factory of the specified type
        // index arrives as a Decorative_type value and is kept in decor. index is then fixed to
        // 13, so the spawn branch below always runs and the tutorial check compares against 13.
        int decor = index;
        index = 13;
        SoundManager.Stop(SOUND.BTN_CLICK);
        SoundManager.Play(SOUND.BTN_CLICK);
        DecorativeDetails decoratives = Decoratives.GetDecorative((Decorative_type)decor);
        StoredItem storedItem = MapInfo.Instance.getStoredItem(FACTORY_TYPE.DECORATIVE, decoratives.TYPE);
        // Gem-priced decoratives check gems and open the shop with setData(0); coin-priced ones
        // check coins and use setData(1). Stored copies skip both checks.
        if ((storedItem == null || (storedItem != null && storedItem.count == 0))) {
            if (decoratives.PriceType == PRICE_TYPE.GEMS) {
                if (decoratives.PricePerDecorative > XP.Gems) {
                    UIManager.ShowPage(UI_PAGES_ID.SHOP_SCREEN);
                    ShopScreen.Instance.setData(0);
                    return;
                }
            } else {
                if (decoratives.PricePerDecorative > XP.Coins) {
                    UIManager.ShowPage(UI_PAGES_ID.SHOP_SCREEN);
                    ShopScreen.Instance.setData(1);
                    return;
                }
            }
        }

        // Same tutorial gate as CreateFacory, but it passes only when the requested factory equals
        // 13.
        Help now = Singleton<FtueManager>.Instance.getActualCurrentHelp();
        if (now.action == ACTION_TO_DO.CREATE_FACTORY)
        {
            if ((int)now.factoryToBuild == index)
            {
                Singleton<FtueManager>.Instance.dragObject.SetActive(false);
            }else{
                return;
            }
        }
        if (now.action == ACTION_TO_DO.CREATE_FACTORY) {
            MapEngine.Instance.editOkhandObject.SetActive(true);
        } else {
            MapEngine.Instance.editOkhandObject.SetActive(false);
        }

        //IMPORTANT
        //decoratives are created as fence type items
        if (index == 13)
        {
            // Spawns the decorative with ItemId 13, its DecorativeID and FlipID 1, puts it on the
            // buy layer and restarts the fence animation.
            MapEngine.Instance.menuItem = Instantiate(MapEngine.Instance.GetFactoryObject((FACTORY_TYPE)index,(Decorative_type)decor).gameObject).GetComponent<MapItemView>();
            MapEngine.Instance.menuItem.Item.ItemId = index;
            MapEngine.Instance.menuItem.Item.DecorativeID = (Decorative_type)decor;
            MapEngine.Instance.menuItem.Item.FlipID = 1;
            MapEngine.Instance.menuItem.transform.parent = MapEngine.Instance.transform;
            MapEngine.Instance.menuItem.transform.localScale = Vector3.one;
            MapEngine.Instance.menuItem.name = ((Decorative_type)decor).ToString();
            MapEngine.Instance.menuItem.Layer.SetLayerForEdit(new Vector3());
            MapEngine.Instance.menuItem.gameObject.layer = LayerMask.NameToLayer (SupermallConstants.LAYER_BUY_FOR);
            MapEngine.Instance.StartFenceAnimationAgain();
            if (MapEngine.Instance.menuItem.Layer != null) {
                MapEngine.Instance.menuItem.Layer.SetLayerForEdit (new Vector3());
            }
            Dictionary<string,MapItemView> tempList;
            bool hasDecorative = MapEngine.Instance.MapItemsOnMap.TryGetValue(index ,out tempList);
            // hasDecorative becomes false for a missing or empty list, so the first decorative
            // keeps its own FlipID of 1.
            if(tempList == null || (tempList != null && tempList.Values.Count == 0))
            {
            	hasDecorative = false;
            }
            // The new decorative copies the flip of an existing one. If the last entry in
            // Map.ItemsOnMap is a decorative, its view is found by UniqueId; otherwise the last
            // view in the list is used. A previous decorative with FlipID 2 makes the new one
            // start at 2.
            if(hasDecorative && MapEngine.Instance.menuItem.flipAnimation != null)
            {
                List<MapItemView> mapItemViews = tempList.Values.ToList();
                MapItem temp = MapEngine.Instance.Map.ItemsOnMap.Last();
                if(temp.ItemId == (int)FACTORY_TYPE.DECORATIVE)
                {
                    MapItemView topDecorative = null;
                    tempList.TryGetValue(temp.UniqueId, out topDecorative);

                    if (topDecorative.flipAnimation != null) {
                        MapEngine.Instance.menuItem.flipAnimation.SetInteger(SupermallConstants.Flip,topDecorative.Item.FlipID);
                    }
                }
                else
                {
                    MapItemView mapItemView = mapItemViews.Last();
                    if (mapItemView.flipAnimation != null) {
                        MapEngine.Instance.menuItem.flipAnimation.SetInteger(SupermallConstants.Flip,mapItemView.Item.FlipID);
                    }
                }
            } else if (MapEngine.Instance.menuItem.flipAnimation != null) {
                MapEngine.Instance.menuItem.flipAnimation.SetInteger(SupermallConstants.Flip,MapEngine.Instance.menuItem.Item.FlipID);
            }
        }
		MapEngine.Instance.handlePolyGonCollider(MapEngine.Instance.menuItem);
        // A to-do item's position is used whatever its type, unlike in CreateFacory. Otherwise the
        // same free-tile search and screen-middle fallback apply.
        if (ToDoHandler.itemToBuild != null)
        {
            MapEngine.Instance.menuItem.positionX = Mathf.RoundToInt(ToDoHandler.itemToBuild.positionX);
            MapEngine.Instance.menuItem.positionY = Mathf.RoundToInt(ToDoHandler.itemToBuild.positionY);
            MapEngine.Instance.menuItem.positionZ = 0;
            Destroy(ToDoHandler.itemToBuild.gameObject);
            ToDoHandler.itemToBuild = null;
        }
        else {
            int factoryTotalCols = (int)(MapEngine.Instance.menuItem.size.x);
            int factoryTotalRows = (int)(MapEngine.Instance.menuItem.size.y);
            int[] availableLocation = MapEngine.Instance.getNewLocationForPlantingFactory((int)(MapEngine.Instance.menuItem.FactoryType), (int)(MapEngine.Instance.menuItem.decorative_type), factoryTotalCols, factoryTotalRows);
            if (availableLocation[0] == -1 && availableLocation[1] == -1) {
                //if there is not available location for this factory default to the center of the screen
                var middlePoint = IsoTools.IsoWorld.Instance.ScreenToIso(CameraController.mainCamera.transform.position);
                middlePoint.x = middlePoint.x - 1;
                middlePoint.y = middlePoint.y - 1;
                MapEngine.Instance.menuItem.positionX = Mathf.RoundToInt(middlePoint.x);
                MapEngine.Instance.menuItem.positionY = Mathf.RoundToInt(middlePoint.y);
                MapEngine.Instance.menuItem.positionZ = 0;
            }else{
                GameObject go = null;
                for (int t = 0; t < Singleton<ShowTiles>.Instance.transform.childCount; t++) {
                    GameObject tile = Singleton<ShowTiles>.Instance.transform.GetChild(t).gameObject;
                    if (tile.name.Equals(Util.AppendString("[", availableLocation[0].ToString(), ",", availableLocation[1].ToString(), "]"))) {
                        go = tile.gameObject;
                        break;
                    }
                }
                if (go != null) {
                    MapEngine.Instance.menuItem.positionX = go.GetComponent<IsoTools.IsoObject>().positionX;
                    MapEngine.Instance.menuItem.positionY = go.GetComponent<IsoTools.IsoObject>().positionY;
                    MapEngine.Instance.menuItem.positionZ = 0;
                    CameraController.moveCameraToDest(go, true);
                }
            }
        }
		MapEngine.Instance.handleFactoryCreteBUtton (false);
		MapEngine.Instance.MapMode = MapEngine.MAP_MODE.STATE_BUY;
		MapEngine.Instance.editMenuAnimator.SetTrigger (SupermallConstants.up);
		ShowInputUI.Instance.EditButton.SetActive (false);
		MapEngine.Instance.handleFlipButton (MapEngine.Instance.menuItem.FactoryType , MapEngine.Instance.menuItem.decorative_type);
		// PointerDiff is zeroed here, unlike in CreateFacory, so this drag starts without an
		// offset left over from an earlier drag.
		MapEngine.Instance.PointerDiff = Vector3.zero;
		MapEngine.Instance.dragMenuItem = true;

        MapEngine.Instance.menuItem.gameObject.layer = LayerMask.NameToLayer(SupermallConstants.LAYER_BUY_FOR);
        getCurrentController().startScrolling(-1, null, uiHand);
        UIManager.HidePage(UI_PAGES_ID.PLANT_FACTORY);
    }
    /// <summary>
    /// Maps the stored tab to its list controller; any other value falls back to the factories
    /// controller.
    /// </summary>
    public ButtonSelectionController getCurrentController() {
        switch (PlantFactoryUI.SelectedTab) {
        case TAB_SELECTED.FACTORIES:
            return factoriesController;
        case TAB_SELECTED.DECORATIVES:
            return decorativesController;
        }
        return factoriesController;
    }
    #endregion
    #region Outside Script Callbacks
    /// <summary>
    /// Acts only if DragIcon ran since the last select or deselect. It removes the drag copy and
    /// builds selectedId as a factory.
    /// </summary>
    public void OutSide(BaseEventData eventData)
    {
        if (Selected == false) return;
        UIRect.SetActive(false);
        Destroy(rect.gameObject);
        CreateFacory(selectedId);
    }
    #endregion
}
