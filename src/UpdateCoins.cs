/*
 * The HUD's coin count: SetCoins and UpdateHud show XP.Coins on the HUD text of the loaded scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpdateCoins : MonoBehaviour
{
    public Text coinsText;

    private static UpdateCoins instance;

    void Awake()
    {
        instance = this;
    }

    void OnEnable()
    {
        SetCoins();
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    public static void SetCoins()
    {
        if (instance != null)
        {
            instance.coinsText.text = ((int)XP.Coins).ToString();
        }
    }

    // Called when coins are spent, so the HUD drops at once.
    public static void UpdateHud()
    {
        SetCoins();
    }
}
