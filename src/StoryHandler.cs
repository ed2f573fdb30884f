/*
 * Runs the first-run intro. CustomStart fills the two typed dialogues, then uses a launch counter
 * in PlayerPrefs to either play the story or jump straight to storyCompleted, which sends the
 * welcome request to the server. The story moves through STORY_STATE by calls into
 * dialogueCompleted, which set the Animator's State integer to 1, 2 and 3 as each dialogue and
 * then the avatar pick finish. The language step then ends the story. Taps on the collider skip
 * the current typing, and the back key is forwarded to the language picker.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Assets.SimpleLocalization;

public class StoryHandler : MonoBehaviour {

    public BlockedUiPopup blockedPopup;
    public ForceUpdatePopUp forceUpdatePopup;
    public Text loadingText;
    public GameObject modApkUI;
    /// <summary>
    /// Set in Awake to the latest instance, so other scripts reach this handler through the static
    /// field.
    /// </summary>
    public static StoryHandler Instance;
    public Animator StoryAnimator;
    public AutoType firstDialgue;
    public AutoType secondDialogue;

    public GameObject loadingObject;
    public STORY_STATE state;
    public ConnectionErrorPopup connectionerrorPopup;
    public Animator boySelectionEffect;
    public Animator girlSelectionEffect;
    public GameObject languageSelect;
    public Text avtarTitle;
    public Text avtarMessege;
    public KeyCode toggleKey = KeyCode.Escape;
    /// <summary>
    /// Stays false until CustomStart runs, so taps that arrive earlier are ignored.
    /// </summary>
    private bool started = false;
    /// <summary>
    /// Guards SelectAvtar so only the first pick counts; nothing on this object resets it.
    /// </summary>
    private bool avatarSelected = false;

    public void playSelectedAvtarEffect(AVTAR_ID avtarID)
    {
        // An ID other than BOY or GIRL plays no effect but still plays the sound below.
        switch(avtarID)
        {
            case AVTAR_ID.BOY:
                boySelectionEffect.gameObject.SetActive(true);
                boySelectionEffect.SetInteger(SupermallConstants.State, 1);
                break;
            case AVTAR_ID.GIRL:
                girlSelectionEffect.gameObject.SetActive(true);
                girlSelectionEffect.SetInteger(SupermallConstants.State, 1);
                break;
        } 
        SoundManager.Play(SOUND.ITEM_READY);
    }
    void Awake()
    {
        Util.Crc32();
        Instance = this;
        Localise.Instance.CustomAwake();
    }

    /// <summary>
    /// This is not a Unity message, so it runs only when another script calls it. It sets the
    /// texts, fonts and sound, then picks between playing the story and going to the server.
    /// </summary>
    public void CustomStart()
    {
        started = true;
        SoundManager.Play(SOUND.MAP_BG);
        StoryAnimator.enabled = true;
        avtarTitle.text = SupermallConstants.Select_Avatar;
        avtarMessege.text = SupermallConstants.Select_Avatar_msg;
        avtarTitle.font = Localise.getFont();
        avtarMessege.font = Localise.getFont();

       
        firstDialgue.setText(SupermallConstants.story_1_1 + "\n" + SupermallConstants.story_1_2+"\n" + SupermallConstants.story_1_3);
        secondDialogue.setText(SupermallConstants.story_2_1 + "\n" + SupermallConstants.story_2_2 + "\n" + SupermallConstants.story_2_3);
        loadingText.text = SupermallConstants.Connecting + LocalizationManager.getKritidevString("...");
        loadingText.font = Localise.getFont();
        int launch = 0;
        // When this is the storyboard scene and the background loop is not playing, all sounds
        // stop and the loop restarts together with the bird sound.
        if (Util.getCurrentSceneName().Equals(SupermallConstants.StoryBoard_SCENE_NAME) && !SoundManager.isplaying(SOUND.MAP_BG))
        {
             SoundManager.StopAllSound();          
             SoundManager.Play(SOUND.MAP_BG);
             SoundManager.Play(SOUND.BIRD);
        }       
        // Example: on the first run the counter reads 0, so the story plays and 1 is stored; later
        // runs read 1 or more and call storyCompleted at once. If disableHud is set, the counter
        // is forced to 0 and the story plays every time.
        launch = PlayerPrefs.GetInt("launchCount", launch);
        if (UIManager.disableHud)
            launch = 0;
        if (launch > 0)
            storyCompleted();
        else
        {
            CustomAnalytics.Instance.AppOpened();
                              
            loadingObject.SetActive(false);
        }

        // The counter is bumped and saved on every call, whichever branch ran.
        launch++;
        PlayerPrefs.SetInt("launchCount", launch);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Whatever number arrives, the call is handled as the end of the second dialogue.
    /// </summary>
    public void dialogueCompleted(int _id)
    {       
        dialogueCompleted(STORY_STATE.SECOND_DIALOGUE);
    }

    /// <summary>
    /// Each finished step advances the Animator and the state. FIRST_DIALOGUE goes to 1,
    /// SECOND_DIALOGUE goes to 2 and waits for the avatar, SELECT_AVTAR goes to 3 and waits for the
    /// language, and SelectLanguage ends the story after half a second.
    /// </summary>
    public void dialogueCompleted(STORY_STATE id)
    {        
        switch (id)
        {
            case STORY_STATE.FIRST_DIALOGUE:
                StoryAnimator.SetInteger(SupermallConstants.State, 1);
                break;
            case STORY_STATE.SECOND_DIALOGUE:
                StoryAnimator.SetInteger(SupermallConstants.State, 2);
                state = STORY_STATE.SELECT_AVTAR;
                break;
            case STORY_STATE.SelectLanguage:
                // Invoke looks the method up by its name string, so renaming storyCompleted breaks
                // this step without a compile error.
                Invoke("storyCompleted", 0.5f);                
                break;
            case STORY_STATE.SELECT_AVTAR:
                state = STORY_STATE.SelectLanguage;
               StoryAnimator.SetInteger(SupermallConstants.State, 3);

                break;
        }
    }

    public void startFirstDialgue()
    {
        state = STORY_STATE.FIRST_DIALOGUE;
        firstDialgue.startPlayText();
    }

    public void startSecondDialgue()
    {
        state = STORY_STATE.SECOND_DIALOGUE;
        secondDialogue.startPlayText();
    }

    public void changeBirdAnim()
    {
    }
    
    /// <summary>
    /// Also reached directly from CustomStart on repeat launches, skipping every story state.
    /// </summary>
    public void storyCompleted()
    {
        Debug.Log("StoryHandler: SoundManager : " + SoundManager.Instance);
        Debug.Log("StoryHandler: GameObjectPooling : " + GameObjectPooling.Instance);
        // The avatar comes back from PlayerPrefs and defaults to 0 when none was chosen, so
        // launches that skip the story still restore it.
        Game.GameData.AvtarID = (AVTAR_ID)PlayerPrefs.GetInt("avtarID", 0);
        setConnectingText();
        // The loading view shows and the welcome request goes out only when the mod check passes.
        // Otherwise the mod UI is shown and no request is sent, so the game does not move on from
        // this screen.
        if (!AntiHack.isModApk())
        {
            loadingObject.SetActive(true);
            Debug.Log("StoryHandler: normal apk");
            HttpRequestHandler.Instance.addHttpRequest(HTTP_STATE.WELCOME_API, null, null, null);
        }
        else
        {
            Debug.Log("StoryHandler: hacked apk");
            modApkUI.SetActive(true);
        }
    }

    public void EnableConnectionErrorPopUP(bool enable, bool fromInternetConnectionError = false)
    {
        // The flag is stored before activation so that the popup sees it once it is enabled.
        connectionerrorPopup.InternetLost = fromInternetConnectionError;
        connectionerrorPopup.gameObject.SetActive(enable);
    }

    public void EnableForceUpdatePopUP(bool enable)
    {
        forceUpdatePopup.gameObject.SetActive(enable);
    }

    public void EnableBlockedPopUP(bool enable)
    {
        blockedPopup.gameObject.SetActive(enable);
    }

    public void setLoadingText()
    {
        loadingText.text = SupermallConstants.Loading + LocalizationManager.getKritidevString("...");
        loadingText.font = Localise.getFont();
    }

    public void setConnectingText()
    {
        loadingText.text = SupermallConstants.Connecting + LocalizationManager.getKritidevString("...");
        loadingText.font = Localise.getFont();
    }

    /// <summary>
    /// Saves the pick at once, plays its effect, and after 2 seconds moves the story on to the
    /// language step.
    /// </summary>
    public void SelectAvtar(int avtarID)
    {
        if (!avatarSelected)
        {
            avatarSelected = true;
            PlayerPrefs.SetInt("avtarID", avtarID);
            PlayerPrefs.Save();
            Game.GameData.AvtarID = (AVTAR_ID)avtarID;
            PlayerProfile.getInstance().AvtarId = Game.GameData.AvtarID;
            playSelectedAvtarEffect(Game.GameData.AvtarID);
            // The method name is passed as a string, so it must match selectAvatarComplet exactly.
            Invoke("selectAvatarComplet", 2f);
        }
    }

    private void selectAvatarComplet()
    {
        dialogueCompleted(STORY_STATE.SELECT_AVTAR);
    }

    /// <summary>
    /// Unity calls this when a click or touch is released over this object's collider. Setting
    /// completeStory on the active AutoType skips the rest of its typing; taps in other states do
    /// nothing.
    /// </summary>
    void OnMouseUpAsButton()
    {
        if (modApkUI.activeSelf || connectionerrorPopup.gameObject.activeSelf || !started)
            return;
        switch (state)
        {
            case STORY_STATE.FIRST_DIALOGUE:
                firstDialgue.completeStory = true;
                break;
            case STORY_STATE.SECOND_DIALOGUE:
                secondDialogue.completeStory = true;
                break;
        }
    }

    void Update()
    {
        // toggleKey defaults to Escape, which Unity also reports for the Android back button.
        if (Input.GetKeyDown(toggleKey))
        {
            OnBackPressed();
        }

    }
    /// <summary>
    /// Back has an effect only while the language picker is open, and it forwards to that picker's
    /// handler.
    /// </summary>
    void OnBackPressed()
    {
        if (languageSelect.gameObject.activeSelf)
            languageSelect.GetComponent<LanguageSelectionHandler>().OnBackPressed();

    }

}
