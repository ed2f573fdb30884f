/*
 * The art and colours the UI asks for: product, factory, decorative, booster and avatar icons,
 * shelf sprites, medals and tabs, loaded from Resources by name (the same asset for the same name),
 * and the scene's text and bar colours.
 */
using UnityEngine;

public class LoadAllAssets : Singleton<LoadAllAssets>
{
    public Color greenLite = new Color(0.58f, 0.93f, 0.36f);
    public Color greenDark = new Color(0.16f, 0.55f, 0.11f);
    public Color RedLite = new Color(1f, 0.45f, 0.42f);
    public Color RedDark = new Color(0.78f, 0.1f, 0.08f);
    public Color BlueLight = new Color(0.38f, 0.75f, 1f);
    // The customer's waiting bar and order bubble: red when out of patience, orange while waiting.
    public Color WAITING_RED = new Color(0.93f, 0.2f, 0.16f);
    public Color FILL_WAITING_RED = new Color(1f, 0.6f, 0.56f);
    public Color FILL_WAITING_ORANGE = new Color(1f, 0.78f, 0.4f);
    public Color FILLING_ORDER = new Color(0.3f, 0.85f, 0.25f);

    public Sprite dollarIcon
    {
        get { return Resources.Load<Sprite>("Icons/Dollar"); }
    }

    public Sprite BucketIcon
    {
        get { return Resources.Load<Sprite>("Icons/Bucket"); }
    }

    public static Sprite Coins
    {
        get { return Resources.Load<Sprite>("Icons/Coins"); }
    }

    public static Sprite Gems
    {
        get { return Resources.Load<Sprite>("Icons/Gems"); }
    }

    public static Sprite XP
    {
        get { return Resources.Load<Sprite>("Icons/XP"); }
    }

    public static Sprite Star
    {
        get { return Resources.Load<Sprite>("Icons/Star"); }
    }

    public static Sprite Replay
    {
        get { return Resources.Load<Sprite>("Icons/Replay"); }
    }

    public static Sprite TransparantImage
    {
        get { return Resources.Load<Sprite>("Icons/Transparant"); }
    }

    public static Sprite DefaultProfileImageBoy
    {
        get { return Resources.Load<Sprite>("Avatars/DefaultProfileBoy"); }
    }

    public static Sprite DefaultProfileImageGirl
    {
        get { return Resources.Load<Sprite>("Avatars/DefaultProfileGirl"); }
    }

    public static Sprite NormalMedal
    {
        get { return Resources.Load<Sprite>("Medals/NormalMedal"); }
    }

    public static Sprite BronzeMedal
    {
        get { return Resources.Load<Sprite>("Medals/BronzeMedal"); }
    }

    public static Sprite SilverMedal
    {
        get { return Resources.Load<Sprite>("Medals/SilverMedal"); }
    }

    public static Sprite GoldMedal
    {
        get { return Resources.Load<Sprite>("Medals/GoldMedal"); }
    }

    public static Sprite NormalTab
    {
        get { return Resources.Load<Sprite>("Tabs/NormalTab"); }
    }

    public static Sprite SelectedTab
    {
        get { return Resources.Load<Sprite>("Tabs/SelectedTab"); }
    }

    public static Material DefaultMaterial
    {
        get { return Resources.Load<Material>("Materials/Default"); }
    }

    // A product's icon by its name: the plain one, or the organic one (name_o) when plain is false.
    public static Sprite GetProductIcon(string name, bool plain)
    {
        if (!plain)
        {
            return GetProductIconO(name + "_o");
        }
        return Resources.Load<Sprite>("Products/" + name);
    }

    public static Sprite GetProductIcon(PRODUCT_IDS id)
    {
        return GetProductIcon(Inventory.getProduct(id).Name, true);
    }

    // An organic product's icon by its icon name (ProductInfo.OrganincProductIconName).
    public static Sprite GetProductIconO(string iconName)
    {
        return Resources.Load<Sprite>("Products/" + iconName);
    }

    public static Sprite GetFactoryIcon(FACTORY_TYPE type)
    {
        return Resources.Load<Sprite>("Factories/" + type.ToString());
    }

    public static Sprite GetDecorativeIcon(Decorative_type type)
    {
        return Resources.Load<Sprite>("Decoratives/" + type.ToString());
    }

    public static Sprite getPowerIcon(POWERUP_TYPE type)
    {
        return Resources.Load<Sprite>("PowerUps/" + type.ToString());
    }

    // The shelf's top [0] and bottom [1] sprites for a shelf type.
    public static Sprite[] GetShelfByType(int shelfType)
    {
        return new Sprite[]
        {
            Resources.Load<Sprite>("Shelves/Shelf" + shelfType + "_Up"),
            Resources.Load<Sprite>("Shelves/Shelf" + shelfType + "_Bottom")
        };
    }

    // The player's own avatar picture.
    public static Sprite getAvatarImage(Game_Avatar avatar)
    {
        return getAvatarImage(avatar, PlayerProfile.getInstance().AvtarId);
    }

    // An avatar's picture; with no avatar chosen, the default picture of the player's gender.
    public static Sprite getAvatarImage(Game_Avatar avatar, AVTAR_ID avtarId)
    {
        if (avatar == Game_Avatar.NONE)
        {
            return avtarId == AVTAR_ID.BOY ? DefaultProfileImageBoy : DefaultProfileImageGirl;
        }
        return Resources.Load<Sprite>("Avatars/" + avatar.ToString());
    }
}
