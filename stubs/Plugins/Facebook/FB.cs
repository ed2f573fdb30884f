// Stands in for the Facebook SDK for Unity: FB and its Mobile and Canvas parts. Facebook cannot be reached here:
// a sign-in signs in a user of the stand-in's own (id and token made here, kept in the data folder as the SDK
// keeps its token, found by Init, dropped by LogOut); the other calls that need Facebook answer with an error.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod
    {
        GET,
        POST
    }

    public static class Constants
    {
        public static bool IsMobile
        {
            get
            {
                return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
            }
        }
    }

    public static class FB
    {
        private const string NotSignedIn = "Not signed in to Facebook";

        private static string TokenFile
        {
            get { return System.IO.Path.Combine(Application.persistentDataPath, "FacebookAccessToken.txt"); }
        }

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            get
            {
                return AccessToken.CurrentAccessToken != null;
            }
        }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null)
        {
            IsInitialized = true;
            if (File.Exists(TokenFile))
            {
                string[] kept = File.ReadAllLines(TokenFile);
                AccessToken.CurrentAccessToken = new AccessToken(kept[0], kept[1]);
            }
            if (onInitComplete != null)
            {
                onInitComplete();
            }
        }

        public static void ActivateApp()
        {
            Debug.Log("Facebook: app activated");
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            LogIn(callback);
        }

        public static void LogInWithPublishPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            LogIn(callback);
        }

        private static void LogIn(FacebookDelegate<ILoginResult> callback)
        {
            if (AccessToken.CurrentAccessToken == null)
            {
                string userId = (BitConverter.ToUInt64(Guid.NewGuid().ToByteArray(), 0) % 1000000000000000UL).ToString();
                AccessToken.CurrentAccessToken = new AccessToken(Guid.NewGuid().ToString("N"), userId);
                File.WriteAllLines(TokenFile, new[] { AccessToken.CurrentAccessToken.TokenString, userId });
            }
            Debug.Log("Facebook: signed in as " + AccessToken.CurrentAccessToken.UserId);
            if (callback != null)
            {
                callback(new Result(null) { AccessToken = AccessToken.CurrentAccessToken });
            }
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
            File.Delete(TokenFile);
            Debug.Log("Facebook: signed out");
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            if (callback != null)
            {
                callback(new Result(NotSignedIn));
            }
        }

        // The app was not opened from an app link: the answer holds no link.
        public static void GetAppLink(FacebookDelegate<IAppLinkResult> callback)
        {
            if (callback != null)
            {
                callback(new Result(null));
            }
        }

        public static class Mobile
        {
            public static void RefreshCurrentAccessToken(FacebookDelegate<IAccessTokenRefreshResult> callback = null)
            {
                if (callback != null)
                {
                    callback(new Result(NotSignedIn));
                }
            }

            // No deferred app link was recorded for this install.
            public static void FetchDeferredAppLinkData(FacebookDelegate<IAppLinkResult> callback = null)
            {
                if (callback != null)
                {
                    callback(new Result(null));
                }
            }
        }

        public static class Canvas
        {
            // Nothing is paid: a payment needs a signed-in user on Facebook.
            public static void Pay(string product, string action = "purchaseitem", int quantity = 1, int? quantityMin = null,
                int? quantityMax = null, string requestId = null, string pricepointId = null, string testCurrency = null,
                FacebookDelegate<IPayResult> callback = null)
            {
                Debug.Log("Facebook: payment for " + product + " not made, not signed in");
                if (callback != null)
                {
                    callback(new Result(NotSignedIn));
                }
            }
        }
    }
}
