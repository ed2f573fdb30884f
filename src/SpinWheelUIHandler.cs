/*
 * Drives the lucky-wheel screen. It starts spins, either free after a cooldown measured from
 * FtueManager.LastSpinnTime or from a rewarded video, and it refreshes labels, shows the cooldown
 * countdown and pays out jackpot coins. updateUI runs on every enable and, depending on
 * spinWheel.JackPotIndex, credits the jackpot reward and pulses the matching star label through
 * ClickRoutine. Update keeps the countdown live each frame and re-enables the spin button once the
 * cooldown has passed and the wheel has stopped. Starting a spin disables the button.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SpinWheelUIHandler : Singleton<SpinWheelUIHandler>
{
    public SpinWheelHandler spinWheel;
    public Text titleText;
    public Text jackpotText;
    public Text currentJackPot;
    public Text star3JackPot;
    public Text star2JackPot;
    public Text star1JackPot;
    public GameObject extraGemUi;
    public Text spinnText;
    public Text buySpin;
    public Button spinButton;

    /// <summary>
    /// Seconds for each half of the star pulse, divided by speed.
    /// </summary>
    private float duration = 0.5f;
    private float speed = 1f;
    /// <summary>
    /// Set while the cooldown runs, so Update re-enables the button only once, on the frame the
    /// cooldown ends.
    /// </summary>
    private bool waitingForFreeSpin;

    private void OnEnable()
    {
        spinWheel.CustomStart();
        updateUI();
    }

    public void spinWheelClicked()
    {
        // A free spin needs the wheel ready and at least SPINNER_HOLD_TIME milliseconds since the
        // last spin; otherwise the tap does nothing.
        if (spinWheel.canSpin() && Util.getCurrentMillis(true) - Singleton<FtueManager>.Instance.LastSpinnTime >= SpinWheelHandler.SPINNER_HOLD_TIME)
        {
            spinWheel.spin(true);
            spinButton.interactable = false;
            Singleton<CustomAnalytics>.Instance.SpinWheelClicked("Free Spin");
		}
	}

    /// <summary>
    /// Starts a non-free spin with no cooldown check, and only if the wheel is not already
    /// spinning. Both references are null-checked first.
    /// </summary>
    public void spinFromRewardedAds()
    {
        if (spinWheel != null && spinButton != null)
        {
            if (!spinWheel.Spinning)
            {
                spinWheel.spin(false);
                spinButton.interactable = false;
                Singleton<CustomAnalytics>.Instance.SpinWheelClicked("UsingAd");
            }
        }
    }

    /// <summary>
    /// Spends no gems. When the wheel can spin, it sets the ad reward to SPIN and shows a rewarded
    /// video; when no ad is loaded, it shows an ads-unavailable toast.
    /// </summary>
    public void spinWheelClickedWithGem()
    {
        if (spinWheel.canSpin())
        {
            if (AdsManager.Instance.isAdLoaded())
            {
                AdsManager.Instance.Reward = ADS_REWARD.SPIN;
                Singleton<CustomAnalytics>.Instance.VideoAdsShown();
                AdsManager.Instance.ShowRewardBasedVideo();
            }
            else
            {
                ToastManager.Instance.addToast(TOST_TYPE.ADS_Not_Available);
            }
        }
    }

    public void close()
    {
        // Finishes the gift animation if the gift view is still visible before the page is hidden.
        if (spinWheel.giftUi.gameObject.activeSelf)
        {
            spinWheel.giftUi.animOver();
        }
        SoundManager.Play(SOUND.BTN_CLICK);
        UIManager.HidePage(UI_PAGES_ID.LuckkyWheelUI);
	}

    /// <summary>
    /// True only when strictly more than the hold time has passed since the last spin.
    /// </summary>
    public static bool isSpinWheelAvaible()
    {
        bool status;
        if (Util.getCurrentMillis(true) - Singleton<FtueManager>.Instance.LastSpinnTime > SpinWheelHandler.SPINNER_HOLD_TIME)
        {
            status = true;
		}
		else
		{
            status = false;
		}

        return status;
    }

    public void updateUI()
    {
        titleText.text = SupermallConstants.LUCKY_WHEEL;
        jackpotText.text = SupermallConstants.JACKPOT;
        buySpin.text = SupermallConstants.FREE_SPIN;

        titleText.font = Assets.SimpleLocalization.Localise.getFont();
        jackpotText.font = Assets.SimpleLocalization.Localise.getFont();
        buySpin.font = Assets.SimpleLocalization.Localise.getFont();

        // Enabled here, then disabled again below while the cooldown runs.
        spinButton.interactable = true;

        if (Util.getCurrentMillis(true) - Singleton<FtueManager>.Instance.LastSpinnTime <= SpinWheelHandler.SPINNER_HOLD_TIME)
        {
            // The remaining wait is the hold time minus the elapsed milliseconds. With a hold of
            // 60,000 and 15,000 elapsed, the label shows the string for 45,000. The digits use the
            // English font.
            spinnText.text = Util.GetTimeStringfromMilliseconnds(SpinWheelHandler.SPINNER_HOLD_TIME - (Util.getCurrentMillis(true) - Singleton<FtueManager>.Instance.LastSpinnTime));
            spinButton.interactable = false;
            spinnText.font = Assets.SimpleLocalization.Localise.getEnglishFont();
        }
        else
        {
            spinnText.text = SupermallConstants.FREE_SPIN;
            spinnText.font = Assets.SimpleLocalization.Localise.getFont();
        }

        star1JackPot.text = SpinWheelHandler.JACKPOT_1.ToString();
        star2JackPot.text = SpinWheelHandler.JACKPOT_2.ToString();
        star3JackPot.text = SpinWheelHandler.JACKPOT_3.ToString();

        star1JackPot.font = Assets.SimpleLocalization.Localise.getFont();
        star2JackPot.font = Assets.SimpleLocalization.Localise.getFont();
        star3JackPot.font = Assets.SimpleLocalization.Localise.getFont();
        currentJackPot.font = Assets.SimpleLocalization.Localise.getFont();
        // Index -1 only shows the first jackpot, with no payout. Indexes 0, 1 and 2 each add the
        // jackpot reward to coins and the coins-made counter, log it, and play the coin effect at
        // the star 1, 2 or 3 label; the current label moves to the next jackpot, capped at
        // JACKPOT_3. Each call in those three states credits coins. Any other index plays the
        // effect at star 3 without adding coins.
        switch (spinWheel.JackPotIndex)
        {
            case -1:
                currentJackPot.text = SpinWheelHandler.JACKPOT_1.ToString();
                break;
            case 0:
                currentJackPot.text = SpinWheelHandler.JACKPOT_2.ToString();
                // Going from world to viewport to screen through the main camera gives the screen
                // point where the coin effects start.
                Vector3 pos = CameraController.mainCamera.WorldToViewportPoint(star1JackPot.transform.position);
                pos = CameraController.mainCamera.ViewportToScreenPoint(pos);
                XP.Coins += SpinWheelHandler.getJackpotReward();
                Game.GameData.CoinsMadeCount += SpinWheelHandler.getJackpotReward();
                Singleton<CustomAnalytics>.Instance.logSourceEvent(CustomAnalytics.Coins_Key, SpinWheelHandler.getJackpotReward(), "Spin wheel Jackpot");
                MapEngine.Instance.showUIEffect(pos, Vector3.one, SupermallConstants.Ui_Effect_CoinCollect);
                HudEffect.Insatnce.Effect(pos, EFFECT_TYPE.COINS, SpinWheelHandler.getJackpotReward().ToString());
                StartCoroutine(ClickRoutine(star1JackPot.transform));
                break;
            case 1:
                currentJackPot.text = SpinWheelHandler.JACKPOT_3.ToString();
                XP.Coins += SpinWheelHandler.getJackpotReward();
                Game.GameData.CoinsMadeCount += SpinWheelHandler.getJackpotReward();
                Singleton<CustomAnalytics>.Instance.logSourceEvent(CustomAnalytics.Coins_Key, SpinWheelHandler.getJackpotReward(), "Spin wheel Jackpot");
                pos = CameraController.mainCamera.WorldToViewportPoint(star2JackPot.transform.position);
                pos = CameraController.mainCamera.ViewportToScreenPoint(pos);
                MapEngine.Instance.showUIEffect(pos, Vector3.one, SupermallConstants.Ui_Effect_CoinCollect);
                HudEffect.Insatnce.Effect(pos, EFFECT_TYPE.COINS, SpinWheelHandler.getJackpotReward().ToString());
                StartCoroutine(ClickRoutine(star2JackPot.transform));
                break;
            case 2:
                XP.Coins += SpinWheelHandler.getJackpotReward();
				Game.GameData.CoinsMadeCount += SpinWheelHandler.getJackpotReward();
                Singleton<CustomAnalytics>.Instance.logSourceEvent(CustomAnalytics.Coins_Key, SpinWheelHandler.getJackpotReward(), "Spin wheel Jackpot");
                pos = CameraController.mainCamera.WorldToViewportPoint(star3JackPot.transform.position);
                pos = CameraController.mainCamera.ViewportToScreenPoint(pos);
                MapEngine.Instance.showUIEffect(pos, Vector3.one, SupermallConstants.Ui_Effect_CoinCollect);
                HudEffect.Insatnce.Effect(pos, EFFECT_TYPE.COINS, SpinWheelHandler.getJackpotReward().ToString());
                currentJackPot.text = SpinWheelHandler.JACKPOT_3.ToString();
                StartCoroutine(ClickRoutine(star3JackPot.transform));
                break;
            default:
                pos = CameraController.mainCamera.WorldToViewportPoint(star3JackPot.transform.position);
                pos = CameraController.mainCamera.ViewportToScreenPoint(pos);
                MapEngine.Instance.showUIEffect(pos, Vector3.one, SupermallConstants.Ui_Effect_CoinCollect);
                HudEffect.Insatnce.Effect(pos, EFFECT_TYPE.COINS, SpinWheelHandler.getJackpotReward().ToString());
                currentJackPot.text = SpinWheelHandler.JACKPOT_3.ToString();
                StartCoroutine(ClickRoutine(star3JackPot.transform));

                break;

        }
    }

    /// <summary>
    /// Pulses the label to 1.02 scale and back, each half taking duration / speed, which is 0.5 s
    /// with the defaults. It starts from Vector3.one whatever the current scale is.
    /// </summary>
    IEnumerator ClickRoutine(Transform obj)
 {
        Vector3 startScale = Vector3.one;
        Vector3 endScale = startScale * 1.02f;
        yield return reapeatLearp(startScale, endScale, duration, obj);
        yield return reapeatLearp(endScale, startScale, duration, obj);
    }

    /// <summary>
    /// rate is progress per second, 2 with the defaults. Vector3.Lerp clamps t to 1, so the last
    /// frame lands exactly on b even when i overshoots.
    /// </summary>
    IEnumerator reapeatLearp(Vector3 a, Vector3 b, float duration, Transform obj)
    {
        float i = 0.0f;
        float rate = (1.0f / duration) * speed;
        while (i < 1.0)
        {
            i += Time.deltaTime * rate;
            obj.localScale = Vector3.Lerp(a, b, i);
            yield return null;
        }
    }

    /// <summary>
    /// Each frame the label shows either the remaining cooldown or the free-spin text.
    /// </summary>
    private void Update()
    {
        if (Util.getCurrentMillis(true) - Singleton<FtueManager>.Instance.LastSpinnTime <= SpinWheelHandler.SPINNER_HOLD_TIME)
        {
            spinnText.text = Util.GetTimeStringfromMilliseconnds(SpinWheelHandler.SPINNER_HOLD_TIME - (Util.getCurrentMillis(true) - Singleton<FtueManager>.Instance.LastSpinnTime));
            spinnText.font = Assets.SimpleLocalization.Localise.getEnglishFont();
            waitingForFreeSpin = true;
        }
        else
        {
            spinnText.text = SupermallConstants.FREE_SPIN;
            spinnText.font = Assets.SimpleLocalization.Localise.getFont();
            // Waits until the wheel stops, so a spin that is still running keeps the button
            // disabled.
            if (waitingForFreeSpin && !spinWheel.Spinning)
            {
                waitingForFreeSpin = false;
                spinButton.interactable = true;
            }
        }
    }

}
