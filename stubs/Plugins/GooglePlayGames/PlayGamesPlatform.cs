// Stands in for Google Play Games for Unity: PlayGamesPlatform. Google Play cannot be reached here: sign-in answers
// false, and the achievements reported are kept in a list and logged.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        private static PlayGamesPlatform instance;
        private PlayGamesClientConfiguration configuration;
        private Gravity popupGravity;

        public static bool DebugLogEnabled { get; set; }

        // Every achievement id reported, in order.
        public readonly List<string> reportedAchievements = new List<string>();

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PlayGamesPlatform();
                }
                return instance;
            }
        }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            Instance.configuration = configuration;
        }

        // Makes Play Games the social platform the engine's Social answers with.
        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public bool IsAuthenticated()
        {
            return false;
        }

        public void Authenticate(Action<bool> callback)
        {
            Log("sign-in is not available, not signed in");
            callback(false);
        }

        public void SetGravityForPopups(Gravity gravity)
        {
            popupGravity = gravity;
        }

        public void ShowAchievementsUI()
        {
            Log("achievements: " + string.Join(", ", reportedAchievements));
        }

        public void UnlockAchievement(string achievementID, Action<bool> callback)
        {
            reportedAchievements.Add(achievementID);
            Log("achievement reported: " + achievementID);
            callback(IsAuthenticated());
        }

        public void GetPlayerStats(Action<CommonStatusCodes, PlayerStats> callback)
        {
            callback(CommonStatusCodes.SignInRequired, new PlayerStats());
        }

        private static void Log(string message)
        {
            if (DebugLogEnabled)
            {
                Debug.Log("Play Games: " + message);
            }
        }
    }
}
