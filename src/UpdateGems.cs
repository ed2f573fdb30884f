/*
 * The HUD's gem count: SetGems and UpdateHud show XP.Gems on the HUD text of the loaded scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpdateGems : MonoBehaviour
{
    public Text gemsText;

    private static UpdateGems instance;

    void Awake()
    {
        instance = this;
    }

    void OnEnable()
    {
        SetGems();
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    public static void SetGems()
    {
        if (instance != null)
        {
            instance.gemsText.text = XP.Gems.ToString();
        }
    }

    // Called when gems are spent, so the HUD drops at once.
    public static void UpdateHud()
    {
        SetGems();
    }
}
