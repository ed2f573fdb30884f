/*
 * Loading screen: shows the boy or girl figure to match the saved avatar, writes a Connecting or
 * Loading caption, shows the player id, and sizes a progress bar through Percent. Awake resets the
 * static loadingComplete flag and stores the static instance. Clicking the hen plays its sound and
 * Fly animation.
 */
using Assets.SimpleLocalization;
using UnityEngine;
using UnityEngine.UI;

public class LoadingGame : MonoBehaviour
{
    private static LoadingGame instance;

    public Image loadingsprite;
    public Image parentBoundsSprite;
    float widthBound;
    float heightBound;

    public Text profileId;
    public Animator henAnimator;
    public GameObject heroObject;
    public GameObject girlObject;

    public Text loadingText;

    static public bool loadingComplete = false;

    void Awake()
    {
        loadingComplete = false;
        instance = this;
    }

    public static LoadingGame Instance
    {
        get
        {
            return instance;
        }

    }

    public float percent;
    /// <summary>
    /// Setting this resizes the bar's width to that percent of the parent's width, e.g. a parent
    /// 600 wide at 25 gives 150; height is kept.
    /// </summary>
    public float Percent
    {
        get
        {
            return percent;
        }
        set
        {
            percent = value;
            loadingsprite.rectTransform.sizeDelta = new Vector2(parentBoundsSprite.rectTransform.sizeDelta.x * percent / 100f, loadingsprite.rectTransform.sizeDelta.y);
        }
    }

    Vector3 scaleAdder = new Vector3(0.001f, 0.001f, 0.001f);

    void Start()
    {
        if (Game.GameData.AvtarID == AVTAR_ID.BOY)
        {
            heroObject.SetActive(true);
            girlObject.SetActive(false);
        }
        else
        {
            heroObject.SetActive(false);
            girlObject.SetActive(true);
        }
        loadingText.font = Localise.getFont();
        // The storyboard scene says Connecting; every other scene says Loading.
        if (Util.getCurrentSceneName().Equals(SupermallConstants.StoryBoard_SCENE_NAME))
        {
            loadingText.text = Util.AppendString(SupermallConstants.Connecting, LocalizationManager.getKritidevString("..."));
        }
        else
        {
            loadingText.text = Util.AppendString(SupermallConstants.Loading, LocalizationManager.getKritidevString("..."));
        }
        // The id text is optional and is skipped when unassigned.
        if (profileId != null)
        {
            profileId.text = Util.AppendString("Id-", PlayerProfile.getInstance().UserID);
        }

    }
    public void HenClicked()
    {
        SoundManager.AnimalSoundOnClick(FACTORY_TYPE.HENCOOP);
        henAnimator.SetTrigger("Fly");
    }
}
