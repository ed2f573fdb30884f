/*
 * Sets up Google Play Games when the component starts, signs the player in, reads the player's
 * spending stats and unlocks achievements by key. Achievement entries are looked up by id in the
 * serialized achivements list, and each entry holds up to three keys picked by a step index. login
 * uses the PlayerPrefs flag "isUserLoginCanceled": automatic sign-in runs only while the flag is
 * unset (-1), and every sign-in callback writes 1, so later non-menu calls skip the prompt. A
 * successful sign-in calls getUserStats, which fills the static purchase fields. Start, login and
 * IncreamentAchivement all swallow UnityException.
 */
using GooglePlayGames.BasicApi;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System.Collections.Generic;

[System.Serializable]
public class GooglePlaySericesHandler : Singleton<GooglePlaySericesHandler> {
	public List<ACHIVEMENT_DATA>achivements;
	/// <summary>
	/// -1 means no stored decision yet and 1 means sign-in was attempted. It mirrors the
	/// PlayerPrefs key of the same name.
	/// </summary>
	public static int isUserLoginCanceled = -1;
	/// <summary>
	/// Scans the whole list without stopping early, so if ids repeat, the last match wins. With no
	/// match, or a null or empty list, a freshly constructed ACHIVEMENT_DATA is returned instead of
	/// null.
	/// </summary>
	public ACHIVEMENT_DATA getAchivement( ACHIVEMENT_ID id) {
		ACHIVEMENT_DATA re = new ACHIVEMENT_DATA ();
		if (achivements != null && achivements.Count > 0) {
			for (int i = 0; i < achivements.Count; i++) {
				if (achivements[i].id == id) {
					re = achivements [i];
				}
			}
		}
		return re;
	}

    /// <summary>
    /// Both fields stay at -1 until getUserStats receives valid stats.
    /// </summary>
    public static int numberOfPurchases = -1;
    public static float spendPercentile = -1f;

    void Start () {
        try
        {
            // The configuration must be initialized before Activate, which makes Play Games the
            // Social.Active platform that login casts to.
            var config = new PlayGamesClientConfiguration
                .Builder()
                .RequestServerAuthCode(false)
			.Build();
			
				PlayGamesPlatform.InitializeInstance (config);
				// recommended for debugging:
				PlayGamesPlatform.DebugLogEnabled = true;
				// Activate the Google Play Games platform
				PlayGamesPlatform.Activate ();
		} catch (UnityEngine.UnityException)
		{
		
		}
    }

    public void login (bool fromMenu = false) {
        try
        {
            if (!PlayGamesPlatform.Instance.IsAuthenticated())
            {
                if (!fromMenu)
                {
                    // Reloads the flag from PlayerPrefs, so an attempt made in an earlier session
                    // suppresses the automatic prompt.
                    isUserLoginCanceled = PlayerPrefs.GetInt("isUserLoginCanceled", -1);

                    if (isUserLoginCanceled == -1)
                    {
                        // Sign in with Play Game Services, showing the consent dialog
                        // by setting the second parameter to isSilent=false.
                        PlayGamesPlatform.Instance.Authenticate((bool success) => {
                                if (success)
                                {
                                    ((PlayGamesPlatform)Social.Active).SetGravityForPopups(Gravity.TOP);
                                    Debug.Log ("Achivements user autnenticated");
                                    SettingsHandler.callUpdateUI();
                                    if (fromMenu)
                                    {
                                        PlayGamesPlatform.Instance.ShowAchievementsUI();
                                    }
                                    getUserStats ();
                                    isUserLoginCanceled = 1;
                                    PlayerPrefs.SetInt("isUserLoginCanceled", 1);
                                    PlayerPrefs.Save();
                                }
                                else
                                {
                                    Debug.Log ("Achivements user not autnenticated");
                                    PlayerPrefs.SetInt("isUserLoginCanceled", 1);
                                    PlayerPrefs.Save();
                                }
                            }
                        );
                    }
                }
                else
                {
                    // Sign in with Play Game Services, showing the consent dialog
                    // by setting the second parameter to isSilent=false.
                    PlayGamesPlatform.Instance.Authenticate((bool success) => {
                            if (success)
                            {
                                ((PlayGamesPlatform)Social.Active).SetGravityForPopups(Gravity.TOP);
                                Debug.Log ("Achivements user autnenticated");
                                SettingsHandler.callUpdateUI();
                                if (fromMenu)
                                {
                                    PlayGamesPlatform.Instance.ShowAchievementsUI();
                                    PlayerPrefs.SetInt("isUserLoginCanceled", 1);
                                    PlayerPrefs.Save();
                                }
                                getUserStats ();
                            }
                            else
                            {
                                Debug.Log ("Achivements user not autnenticated");
                                PlayerPrefs.SetInt("isUserLoginCanceled", 1);
                                PlayerPrefs.Save();
                            }
                        }
                    );
                }
            }
            else
            {
                // When the player is already signed in, only menu calls do anything: they open the
                // achievements UI.
                if (fromMenu)
                {
                    PlayGamesPlatform.Instance.ShowAchievementsUI();
                    PlayerPrefs.SetInt("isUserLoginCanceled", 1);
                    PlayerPrefs.Save();
                }
            }
        }
        catch (UnityEngine.UnityException)
        {

        }
    }

    public void getUserStats() {
		// The callback copies values only when stats is non-null and Valid. Otherwise it logs and
		// the previous values remain.
		PlayGamesPlatform.Instance.GetPlayerStats((status,stats)=>{
			if(stats!=null && stats.Valid) {
				numberOfPurchases = stats.NumberOfPurchases;
				spendPercentile = stats.SpendPercentile;
			} else if(stats==null){
				Debug.Log ("stats is null:"+stats);
			} else {
				Debug.Log ("stats is null:"+stats.Valid);
			}
		});
	}

	/// <summary>
	/// Increaments the achivement, call it when the task is complete
	/// </summary>
    /// <param name="id">Identifier.</param>
    /// <param name="keyStep">Step.</param>
    public void IncreamentAchivement( ACHIVEMENT_ID id,int keyStep) {
		try {
			ACHIVEMENT_DATA entry = getAchivement (id);
			string key = entry.achivementKey;
			// A keyStep of 0 selects achivementKey and 1 selects achivementKey_1. Any other value,
			// for example 2 or -1, selects achivementKey_2.
			if (keyStep == 0) {
				key = entry.achivementKey;
			} else if (keyStep == 1) {
				key = entry.achivementKey_1;
			} else {
				key = entry.achivementKey_2;
			}
            // The counter is incremented before the key and authentication checks, so it still
            // rises when nothing is unlocked.
            Game.GameData.AchivementsUnlockedPerXpLevel++;
			// A null or empty key ends the call here without contacting Play Games.
			if (key == null || (key!=null && key.Equals(string.Empty))) {
				Debug.Log ("key not available for " + id);
				return;
			} else if(PlayGamesPlatform.Instance.IsAuthenticated()) {
				// The unlock result is only logged on failure and is not retried.
				PlayGamesPlatform.Instance.UnlockAchievement(key,	(bool success) => {
				if(!success) {
					Debug.Log("Achivements not submitted");
				}
			});
			}
			else {
				Debug.Log ("Achivements not authenticated: ");
			}
		}
		catch (UnityEngine.UnityException)
		{
			
		}
	}
}
