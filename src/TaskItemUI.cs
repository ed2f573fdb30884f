/*
 * Fills one to-do task row with an icon, a localized title and message, and a "do it" button, then
 * uses that button to take the player to where the task can be done. setData stores the task type
 * and item id, builds the message in a shared StringBuilder according to task type, applies the
 * current language's font to every text, and decides whether to show a pointing hand. Doit reads
 * the stored type and id, so setData must run first. Doit either instantiates a factory or
 * decorative and moves the camera to a free tile, or finds a placed factory and points the hand at
 * it.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using IsoTools;

public class TaskItemUI : MonoBehaviour
{
    /// <summary>
    /// Set by setData and read by Doit to choose which action the button performs.
    /// </summary>
    TaskType tasktype;
    /// <summary>
    /// Item id whose meaning depends on tasktype: it is cast to a factory type for Create_Factory,
    /// used as a product id for the product tasks, and cast to a decorative type for
    /// Create_DeCoratve.
    /// </summary>
    int itemId;
    public Image iconImage;
    public Text title;
    public Text msg;
    public Text dotItButtonText;
    public GameObject handObject;
    public Image bg;
    /// <summary>
    /// One buffer shared by every row; each setData call clears it before appending, so text from a
    /// previous row is never carried into the next.
    /// </summary>
    private static StringBuilder sb = new StringBuilder();
    /// <summary>
    /// _title and _msg are defaults that each task branch may replace. For Create_DeCoratve the
    /// passed message survives when no decorative details are found, and any other task type keeps
    /// both as given. count only affects farm messages.
    /// </summary>
    public void setData(Sprite sp, string _title, string _msg, TaskType _taskType, int _itemid, int count)
    {
        itemId = _itemid;
        tasktype = _taskType;

        // Length is cleared before Capacity so that shrinking the capacity to zero never falls
        // below the current length, which StringBuilder would reject.
        sb.Length = 0;
        sb.Capacity = 0;
        if (tasktype == TaskType.Create_Factory)
        {
            FactoryDetails details = Factory.GetFactory(_itemid);
            _title = Factory.getTitleForTask(tasktype,details);
            int ct = count;

            // Non-farm factories take their message straight from the dictionary; only farms get a
            // count-dependent sentence built here.
            if(details.TYPE != FACTORY_TYPE.FARM)
            {
                if (ct == 0)
                {
                    ct = 1;
                }
                
                _msg = Factory.getCreateMessegeForTaskFromDictionary(details);

            }
            else
            {
                // Count 0 and count 1 both yield "<Place> 1 <farm name> <message>". Any count
                // above 1 still says 1 but uses a possessive: count 3 gives "<Place> 1 <farm
                // name>'s <message>" outside Hindi. A negative count falls to the final branch and
                // is printed as is.
                if (ct == 0)
                {
                    ct = 1;
                    sb.Append(SupermallConstants.Place);
                    sb.Append(" 1 ");
                    sb.Append(Factory.getFactoryName(details.TYPE));
                    sb.Append(" ");
                    sb.Append(Factory.getCreateMessegeForTaskFromDictionary(details));
                    _msg = sb.ToString(); ;
                }
                else if (ct > 1)
                {
                    sb.Append(SupermallConstants.Place);
                    sb.Append(" 1 ");
                    sb.Append(Factory.getFactoryName(details.TYPE));
                    // Hindi text uses a plain space where other languages get the possessive
                    // suffix.
                    if (!Assets.SimpleLocalization.LocalizationManager.Language.Equals("Hindi"))
                        sb.Append("'s ");
                    else
                        sb.Append(" ");
                    sb.Append(Factory.getCreateMessegeForTaskFromDictionary(details));
                    _msg = sb.ToString();
                }
                else
                {
                    sb.Append(SupermallConstants.Place);
                    sb.Append(" ");
                    sb.Append(ct.ToString());
                    sb.Append(" ");
                    sb.Append(Factory.getFactoryName(details.TYPE));
                    sb.Append(" ");
                    sb.Append(Factory.getCreateMessegeForTaskFromDictionary(details));
                    _msg = sb.ToString();
                }
            }
        }

        else if (tasktype == TaskType.Create_Product)
        {
            _title = Factory.getTitleForTask(tasktype, null);
            ProductInfo product = Inventory.GetProduct(itemId);
            FactoryDetails factory = Factory.GetFactoryThatProduces(product.Id);
            // Product icons are drawn at half scale; other task types leave the icon's scale as it
            // is.
            iconImage.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);

            if (factory != null)
            {  
                // Hindi puts the factory name first and the verb last, the reverse of the
                // "<Create> <product> <from> <factory>" order used below.
                if(Assets.SimpleLocalization.LocalizationManager.Language.Equals("Hindi"))
                    {
                    sb.Append(Factory.getFactoryName(factory.TYPE));
                    sb.Append(" ");
                    sb.Append(SupermallConstants.from);
                    sb.Append(" ");
                    sb.Append(Inventory.getProductNameLocalised(product.Id));
                    sb.Append(" ");
                    sb.Append(SupermallConstants.Create);
                    _msg = sb.ToString();
                }
                else
                {
                    sb.Append(SupermallConstants.Create);
                    sb.Append(" ");
                    sb.Append(Inventory.getProductNameLocalised(product.Id));
                    sb.Append(" ");
                    sb.Append(SupermallConstants.from);
                    sb.Append(" ");
                    sb.Append(Factory.getFactoryName(factory.TYPE));
                    _msg = sb.ToString();
                }
                
            }
            else
            {
                // Without a known producing factory, the message leaves out the "from" part.
                sb.Append(SupermallConstants.Create);
                sb.Append(" ");
                sb.Append(Inventory.getProductNameLocalised(product.Id));
                _msg = sb.ToString();
            }
        }

        else if (tasktype == TaskType.Collect_Product)
        {
            _title = Factory.getTitleForTask(tasktype, null);
            // Collect tasks always ask for one unit, whatever count was passed.
            int ct = 1;
            ProductInfo product = Inventory.GetProduct(itemId);
            FactoryDetails factory = Factory.GetFactoryThatProduces(product.Id);
            iconImage.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            if (factory != null)
            {
                sb.Append(SupermallConstants.Collect);
                sb.Append(" ");
                sb.Append(ct.ToString());
                sb.Append(" ");
                sb.Append(Inventory.getProductNameLocalised(product.Id));
                sb.Append(" ");
                sb.Append(SupermallConstants.from);
                sb.Append(" ");
                sb.Append(Factory.getFactoryName(factory.TYPE));
                _msg = sb.ToString();
            }
            else
            {
                _msg = string.Empty;
                sb.Append(SupermallConstants.Collect);
                sb.Append(" ");
                sb.Append(ct.ToString());
                sb.Append(" ");
                sb.Append(Inventory.getProductNameLocalised(product.Id));
                _msg = sb.ToString();
            }
        }
        else if (tasktype == TaskType.Create_DeCoratve)
        {
            _title = Factory.getTitleForTask(tasktype, null);
            // The item id is cast to a decorative type, and the fixed visit message is only set
            // when that type resolves to details.
            DecorativeDetails decorativeDetails = Decoratives.GetDecorative((Decorative_type)itemId);
            if (decorativeDetails != null)
            {
                _msg = SupermallConstants.Visit_the_decoratives;
            }
        }

        iconImage.sprite = sp;
        title.text = _title;
        // Each text gets the current language's font after its content is set.
        title.font = Assets.SimpleLocalization.Localise.getFont();
        msg.text = _msg;
        msg.font = Assets.SimpleLocalization.Localise.getFont();

        dotItButtonText.text = SupermallConstants.DO_IT;
        dotItButtonText.font = Assets.SimpleLocalization.Localise.getFont();

        Dictionary<string, MapItemView> tempItems = new Dictionary<string, MapItemView>();
        // TryGetValue sets tempItems to null when key 1 is absent. The check below tests
        // ContainsKey(1) before tempItems.Count, so the count is only read when the lookup
        // succeeded.
        MapEngine.Instance.MapItemsOnMap.TryGetValue(1, out tempItems);

        // The hand appears only when the map has no entry under key 5, has at most four entries
        // under key 1, and this row is a Create_Factory task for item 5. Every other case hides
        // it, so a reused row never keeps a stale hand.
        if (!MapEngine.Instance.MapItemsOnMap.ContainsKey(5) && MapEngine.Instance.MapItemsOnMap.ContainsKey(1) && tempItems.Count <= 4)
        {
            if (tasktype == TaskType.Create_Factory && itemId == 5)
            {
                // Doit's Create_Factory branch reads this flag and, when it is set, disables the
                // social UI count before placing.
                SocialManager.isTodoTaskHelpActivated = true;
                handObject.SetActive(true);
            }
            else
            {
                handObject.SetActive(false);
            }
        }else
        {
            handObject.SetActive(false);
        }
    }

    public void Doit()
    {
        SoundManager.Stop(SOUND.BTN_CLICK);
        SoundManager.Play(SOUND.BTN_CLICK);

        if (tasktype == TaskType.Create_DeCoratve)
        {
            MapEngine.Instance.disableSocialUiCount(0);
            ToDoHandler.itemToBuild = Instantiate(MapEngine.Instance.GetFactoryObject(FACTORY_TYPE.DECORATIVE, (Decorative_type)itemId).gameObject).GetComponent<MapItemView>();
            ToDoHandler.itemToBuild.Item.ItemId = itemId;

            // The item's footprint is passed to the map so that the chosen location fits it.
            int xcount = (int)ToDoHandler.itemToBuild.size.x;
            int ycount = (int)ToDoHandler.itemToBuild.size.y;

            int[] posi = MapEngine.Instance.getNewLocationForPlantingFactory((int)ToDoHandler.itemToBuild.FactoryType, (int)ToDoHandler.itemToBuild.decorative_type, xcount, ycount);
            // The decorative path continues when either coordinate differs from -1, whereas the
            // factory path below returns only when both are -1.
            if (posi[0] != -1 || posi[1] != -1)
            {
                GameObject[] gos = GameObject.FindGameObjectsWithTag(SupermallConstants.TAG_Tiles);

                GameObject go = null;
                for (var i = 0; i < gos.Length; i++)
                {
                    // Tiles are matched by name, so a location {3, 7} selects the tile named
                    // "[3,7]"; the first match wins.
                    if (gos[i].name.Equals(Util.AppendString("[", posi[0].ToString(), ",", posi[1].ToString(), "]")))
                    {
                        go = gos[i];
                        break;
                    }
                }

                if (go != null)
                {
                    ToDoHandler.itemToBuild.positionX = go.GetComponent<IsoObject>().positionX;
                    ToDoHandler.itemToBuild.positionY = go.GetComponent<IsoObject>().positionY;
                    ToDoHandler.itemToBuild.positionZ = 0;

                    // The new item takes the tile's iso position but is kept inactive while the
                    // camera moves there and the social page is hidden.
                    ToDoHandler.itemToBuild.gameObject.SetActive(false);

                    CameraController.moveCameraToDest(go, true);

                    UIManager.HidePage(UI_PAGES_ID.SocialUi);
                }
            }

            // The decorative task is credited with one unit whether or not a tile was found.
            ToDoHandler.getInstance().updateTask(ToDoHandler.itemToBuild.Item.ItemId, TaskType.Create_DeCoratve, 1);
        }

        else if (tasktype == TaskType.Create_Factory)
        {
            ToDoHandler.itemToBuild = Instantiate(MapEngine.Instance.GetFactoryObject((FACTORY_TYPE)itemId, Decorative_type.NONE).gameObject).GetComponent<MapItemView>();
            ToDoHandler.itemToBuild.Item.ItemId = itemId;

            int xcount = (int)ToDoHandler.itemToBuild.size.x;
            int ycount = (int)ToDoHandler.itemToBuild.size.y;

            int[] posi = MapEngine.Instance.getNewLocationForPlantingFactory((int)ToDoHandler.itemToBuild.FactoryType, (int)ToDoHandler.itemToBuild.decorative_type, xcount, ycount);
            // Without a free location the method leaves before touching tiles, camera or UI.
            if (posi[0] == -1 && posi[1] == -1)
            {
                return;
            }

            GameObject[] gos = GameObject.FindGameObjectsWithTag(SupermallConstants.TAG_Tiles);

            GameObject go = null;
            for (var i = 0; i < gos.Length; i++)
            {
                if (gos[i].name.Equals(Util.AppendString("[", posi[0].ToString(), ",", posi[1].ToString(), "]")))
                {
                    go = gos[i];
                    break;
                }
            }

            if (go != null)
            {
                // The social UI count is disabled here only when setData showed the help hand for
                // this row.
                if (SocialManager.isTodoTaskHelpActivated)
                {
                    MapEngine.Instance.disableSocialUiCount(0);
                }

                ToDoHandler.itemToBuild.positionX = go.GetComponent<IsoObject>().positionX;
                ToDoHandler.itemToBuild.positionY = go.GetComponent<IsoObject>().positionY;
                ToDoHandler.itemToBuild.positionZ = 0;

                ToDoHandler.itemToBuild.gameObject.SetActive(false);

                CameraController.moveCameraToDest(go, true);

                UIManager.HidePage(UI_PAGES_ID.SocialUi);
            }
        }

        else if (tasktype == TaskType.Create_Product)
        {
            Dictionary<string, MapItemView> factories = null;

            // Here itemId is a product id. The producing factory's type is the key for the list of
            // placed factories of that kind.
            FactoryDetails factory = Factory.GetFactoryThatProduces(itemId);

            if (factory != null)
                MapEngine.Instance.MapItemsOnMap.TryGetValue((int)factory.TYPE, out factories);

            if (factories != null && factories.Count > 0)
            {
                MapItemView item = null;
                // The loop stops at the first factory that is idle, ready, or working with room
                // left in its production queue. If none qualifies, item is left as the last one
                // iterated.
                foreach (KeyValuePair<string, MapItemView> entry in factories)
                {
                    MapItemView tempItem = entry.Value;
                    item = tempItem;
                    if (
                        tempItem.Item.State == (int)FACTORY_STATES.IDLE ||
                        tempItem.Item.State == (int)FACTORY_STATES.READY ||
                        (tempItem.Item.QueueForProduction != null && 
                        tempItem.Item.State == (int)FACTORY_STATES.WORKING && 
                        tempItem.Item.QueueForProduction.Count < tempItem.Item.CurrentQueCount)
                        )
                    {
                        break;
                    }
                }

                // The hand is raised above the factory's position by an offset that depends on the
                // factory: 0.5 for farms, 1.3 for forests and 2 for everything else.
                Vector3 ftuePos = item.transform.position;
                if (item.Item.ItemId == (int)FACTORY_TYPE.FARM)
                {
                    ftuePos.y += 0.5f;
                }
                else if (item.Item.ItemId == (int)FACTORY_TYPE.FOREST)
                {
                    ftuePos.y += 1.3f;
                }
                else
                {
                    ftuePos.y += 2f;
                }
                Singleton<FtueManager>.Instance.ShowHandAtPostion(ftuePos, false, 0);
                CameraController.moveCameraToDest(item.gameObject, true);
                UIManager.HidePage(UI_PAGES_ID.SocialUi);

                // The product is flagged as created and the task is credited by one only when a
                // placed factory was found; otherwise the button does nothing.
                ProductInfo product = Inventory.GetProduct(itemId);
                product.OrganicCreated = true;
                ToDoHandler.getInstance().updateTask(product.Id, TaskType.Create_Product, 1);
            }
        }

        else if (tasktype == TaskType.Collect_Product)
        {
            Dictionary<string, MapItemView> factories = null;

            // Same lookup as for product creation, but this branch only points at a factory and
            // credits no task.
            FactoryDetails factory = Factory.GetFactoryThatProduces(itemId);

            if (factory != null)
                MapEngine.Instance.MapItemsOnMap.TryGetValue((int)factory.TYPE, out factories);

            if (factories != null && factories.Count > 0)
            {
                MapItemView item = null;
                foreach (KeyValuePair<string, MapItemView> entry in factories)
                {
                    MapItemView tempItem = entry.Value;
                    item = tempItem;
                    // Prefers the first finished or ready factory and falls back to the last one
                    // iterated.
                    if (tempItem.Item.State == (int)FACTORY_STATES.FINISHED || tempItem.Item.State == (int)FACTORY_STATES.READY)
                    {
                        break;
                    }
                }

                Vector3 ftuePos = item.transform.position;
                if (item.Item.ItemId == (int)FACTORY_TYPE.FARM)
                {
                    ftuePos.y += 0.5f;
                }
                else if (item.Item.ItemId == (int)FACTORY_TYPE.FOREST)
                {
                    ftuePos.y += 1.3f;
                }
                else
                {
                    ftuePos.y += 2f;
                }
                Singleton<FtueManager>.Instance.ShowHandAtPostion(ftuePos, false, 0);
                CameraController.moveCameraToDest(item.gameObject, true);
                UIManager.HidePage(UI_PAGES_ID.SocialUi);
            }
        }
    }
}
