/*
 * Drives the settings page. It fills each label with localized text and font, shows the Facebook
 * and Google Play Games connection state, and picks the music, sound and notification icons.
 * OnEnable does the full refresh, and the toggle handlers also call it directly after changing a
 * setting, so the page redraws without being re-enabled. Other code can run updateActualUI through
 * the static callUpdateUI while the page is enabled, because OnEnable subscribes it to updateUI
 * and OnDisable removes it. The remaining handlers play a click sound and hand off to managers or
 * open store pages, and clicked runs a short scale pulse on a button.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;
using Facebook.Unity;
using GooglePlayGames;

public class SettingsHandler : MonoBehaviour
{

    public Text userId;
    public Text title;
    public Text facebookText;
    public Text googleText;
    public Text rateUsText;
    public Text moreGames;
    public Text chooseLanguage;
    public Text hint;
    public Image sound;
    public Image music;
    public Sprite soundOn;
    public Sprite soundOff;
    public Sprite musicOn;
    public Sprite musicOff;
    public Sprite notificationOn;
    public Sprite notificationOff;
    public Image notificationImage;
    public Animator notificationHover;
    public Text notificationHoverText;
    /// <summary>
    /// Set only by toggleNotification so the hover label plays once on the next refresh; OnEnable
    /// clears it afterwards.
    /// </summary>
    bool showHOver;

    									
	public static void callUpdateUI()
    {
        // The static event is null when no enabled page has subscribed, and then the call is
        // skipped.
        if (updateUI != null)
        {
            updateUI();
        }
    }
    public static event Action updateUI;

    /// <summary>
    /// Same refresh as OnEnable, except it does not set the user id or the notification hover text
    /// and does not play the hover animation.
    /// </summary>
    public void updateActualUI()
    {
        title.text = SupermallConstants.Settings;
        title.font = Assets.SimpleLocalization.Localise.getFont();

        facebookText.text = SupermallConstants.Facebook_Connect;
        facebookText.font = Assets.SimpleLocalization.Localise.getFont();
        if (FB.IsLoggedIn)
        {
            facebookText.text = SupermallConstants.Connected;
        }
        else
        {
            facebookText.text = SupermallConstants.Facebook_Connect;
        }

        if (!PlayGamesPlatform.Instance.IsAuthenticated())
        {
            googleText.text = SupermallConstants.Google_Play;
        }
        else
        {
            googleText.text = SupermallConstants.Connected;
        }
        googleText.font = Assets.SimpleLocalization.Localise.getFont();
        rateUsText.text = SupermallConstants.RateUs;
        rateUsText.font = Assets.SimpleLocalization.Localise.getFont();
        moreGames.text = SupermallConstants.More_Games;
        moreGames.font = Assets.SimpleLocalization.Localise.getFont();
        chooseLanguage.text = SupermallConstants.Choose_Language;
        chooseLanguage.font = Assets.SimpleLocalization.Localise.getFont();

        hint.text = SupermallConstants.settings_Hint;
        hint.font = Assets.SimpleLocalization.Localise.getFont();
        if (SoundManager.MusicOn)
        {
            music.sprite = musicOn;
        }
        else
        {
            music.sprite = musicOff;
        }

        if (SoundManager.SoundOn)
        {
            sound.sprite = soundOn;
        }
        else
        {
            sound.sprite = soundOff;
        }
        if (LocalNotificationManager.Instance.Notification)
        {
            notificationImage.sprite = notificationOn;
        }
        else
        {
            notificationImage.sprite = notificationOff;
        }
    }
    void OnEnable()
    {
        userId.text = "UserId-" + PlayerProfile.getInstance().UserID;
        // Removing before adding keeps a single subscription, even though the toggle handlers call
        // OnEnable again while the page is already enabled.
        updateUI -= updateActualUI;
        updateUI += updateActualUI;



        title.text = SupermallConstants.Settings;
        title.font = Assets.SimpleLocalization.Localise.getFont();

        facebookText.text = SupermallConstants.Facebook_Connect;
        facebookText.font = Assets.SimpleLocalization.Localise.getFont();
        if (FB.IsLoggedIn)
        {
            facebookText.text = SupermallConstants.Connected;
        }
        else
        {
            facebookText.text = SupermallConstants.Facebook_Connect;
        }

        if (!PlayGamesPlatform.Instance.IsAuthenticated())
        {
            googleText.text = SupermallConstants.Google_Play;
        }
        else
        {
            googleText.text = SupermallConstants.Connected;
        }
        googleText.font = Assets.SimpleLocalization.Localise.getFont();
        rateUsText.text = SupermallConstants.RateUs;
        rateUsText.font = Assets.SimpleLocalization.Localise.getFont();
        moreGames.text = SupermallConstants.More_Games;
        moreGames.font = Assets.SimpleLocalization.Localise.getFont();
        chooseLanguage.text = SupermallConstants.Choose_Language;
        chooseLanguage.font = Assets.SimpleLocalization.Localise.getFont();

        hint.text = SupermallConstants.settings_Hint;
        hint.font = Assets.SimpleLocalization.Localise.getFont();
        if (SoundManager.MusicOn)
        {
            music.sprite = musicOn;
        }
        else
        {
            music.sprite = musicOff;
        }

        if (SoundManager.SoundOn)
        {
            sound.sprite = soundOn;
        }
        else
        {
            sound.sprite = soundOff;
        }
        if (LocalNotificationManager.Instance.Notification)
        {
            notificationImage.sprite = notificationOn;
            notificationHoverText.text = SupermallConstants.Notification_On;
        }
        else
        {
            notificationImage.sprite = notificationOff;
            notificationHoverText.text = SupermallConstants.Notification_Off;
        }


        // True only right after toggleNotification. The hover shows with the new On/Off text, and
        // disableHOver turns it off after one second.
        if (showHOver)
        {
           
            notificationHover.SetBool("Hover", true);
            Invoke("disableHOver", 1);
        }
        showHOver = false;
    }

    void disableHOver()
    {
        notificationHover.SetBool("Hover", false);
    }
    /// <summary>
    /// Duration and speed of each half of the click pulse; see reapeatLearp for how they combine.
    /// </summary>
    float duration = .2f;
    float speed = 1f;

    public void facebookClicked()
    {
        SoundManager.Play(SOUND.BTN_CLICK);
        if (FB.IsLoggedIn)
        {
            // On logout the label is reset here at once; after a login request it is left for a
            // later refresh to update.
            facebookText.font = Assets.SimpleLocalization.Localise.getFont();
            facebookText.text = SupermallConstants.Facebook_Connect;
            FacebookManager.Instance.CallFBLogout();
        }
        else
        {
            FacebookManager.Instance.CallFBLogin();
        }
    }

    public void googlePlayClicked()
    {
        SoundManager.Play(SOUND.BTN_CLICK);
        GooglePlaySericesHandler.Instance.login(true);
    }

    public void rateUsClicked()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.fenvotro.supermarket");
        SoundManager.Play(SOUND.BTN_CLICK);
    }

    public void moreGamesClicked()
    {
        Application.OpenURL("https://play.google.com/store/apps/dev?id=0000000000000000000&hl=en");
        SoundManager.Play(SOUND.BTN_CLICK);
    }

    public void chooselanguageClicked()
    {
        SoundManager.Play(SOUND.BTN_CLICK);
        UIManager.HidePage(UI_PAGES_ID.settings);
        UIManager.ShowPage(UI_PAGES_ID.LanguageSelect);
    }

    public void close()
    {
        SoundManager.Play(SOUND.BTN_CLICK);
        UIManager.HidePage(UI_PAGES_ID.settings);
    }

    public void musicToggle()
    {
        SoundManager.Play(SOUND.BTN_CLICK);
        SoundManager.MusicOn = !SoundManager.MusicOn;
        // Stored as 1 or 0 under "musicOn" and saved at once so the choice survives a restart.
        PlayerPrefs.SetInt("musicOn", SoundManager.MusicOn ? 1 : 0);
        PlayerPrefs.Save();

        // Applies the new flags to the sound system; the water audio is then passed the new music
        // state.
        Singleton<SoundManager>.Instance.ResotreSoundSettings();
        CameraController.Instance.muteWaterAudio(SoundManager.MusicOn);
        // Redraws the icons and labels from the new flag values.
        OnEnable();

    }
    public void soundToggle()
    {
        SoundManager.Play(SOUND.BTN_CLICK);
        SoundManager.SoundOn = !SoundManager.SoundOn;
        PlayerPrefs.SetInt("soundOn", SoundManager.SoundOn ? 1 : 0);
        PlayerPrefs.Save();
        Singleton<SoundManager>.Instance.ResotreSoundSettings();
        OnEnable();

    }

    public void clicked(Transform transoform)
    {
        StartCoroutine(ClickedRoutine(transoform));
    }

    private IEnumerator ClickedRoutine(Transform transorm)
    {
        Vector3 startScale = Vector3.one;
        // Scales from exactly one to 1.02 and back, so it assumes the button rests at unit scale.
        Vector3 endScale = startScale * 1.02f;
        yield return reapeatLearp(startScale, endScale, duration, transorm, 2);
        yield return reapeatLearp(endScale, startScale, duration, transorm, 2);
    }

    private IEnumerator reapeatLearp(Vector3 a, Vector3 b, float duration, Transform t, int speedMultiplier = 1)
    {
        float i = 0.0f;
        // With duration 0.2, speed 1 and multiplier 2, rate is 1 / 0.2 × 2 = 10 per second. Each
        // leg therefore takes about 0.1 s, and the whole pulse about 0.2 s.
        float rate = 1.0f / duration * (speed * speedMultiplier);
        while (i < 1.0f)
        {
            // i can pass 1 on the last frame; Vector3.Lerp clamps it, so the final scale equals b.
            i += Time.deltaTime * rate;
            t.localScale = Vector3.Lerp(a, b, i);
            yield return null;
        }
    }

   public void toggleNotification()
    {
        SoundManager.Play(SOUND.BTN_CLICK);
        Singleton<LocalNotificationManager>.Instance.toggleNotification();
        showHOver = true;
        // The flag is set before OnEnable runs so this refresh plays the hover with the updated
        // text.
        OnEnable();
    }

    void OnDisable()
    {
        // Without this the static event would keep calling into a disabled page.
        updateUI -= updateActualUI;
    }
    private void LateUpdate()
    {
        // Checked every frame so the label follows the Play Games sign-in state whenever it
        // changes, not only on a refresh.
        if (!PlayGamesPlatform.Instance.IsAuthenticated())
        {
            googleText.text = SupermallConstants.Google_Play;
        }
        else
        {
            googleText.text = SupermallConstants.Connected;
        }
    }
}
