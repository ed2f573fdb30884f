/*
 * The HUD's level: SetXp shows XP.CurrentXP and fills the bar by the progress inside the level.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpdateXP : MonoBehaviour
{
    public Text xpText;
    public Image fillBar;

    private static UpdateXP instance;

    void Awake()
    {
        instance = this;
    }

    void OnEnable()
    {
        SetXp();
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    public static void SetXp()
    {
        if (instance != null)
        {
            instance.xpText.text = XP.CurrentXP.ToString();
            // The level's row is known once the game has loaded its XP table.
            if (GameEngine.xpDetails != null)
            {
                instance.fillBar.fillAmount = Mathf.Clamp01(XP.CurrentSubXP / GameEngine.xpDetails.SubXp);
            }
        }
    }
}
