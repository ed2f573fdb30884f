/*
 * Sends one analytics call to a URL and acts on the server's reply according to the kind of call
 * it was. request stores the call kind and starts the apiRequest coroutine, which POSTs the JSON
 * text or, when that text is empty, sends a GET. Both paths share the static session cookie.
 * Replies go to responce, which checks a "Result" field and updates CustomAnalytics flags, the
 * saved user id or the cookie. When the coroutine ends, the component hands itself back to the
 * CustomAnalytics pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Networking;
using SimpleJSON;
using System.Text;
using UnityEngine;
using System;

public class AnalyticsRequest : MonoBehaviour
{
    /// <summary>
    /// Kind of call in progress. It is read again after the reply arrives, so it must not change
    /// before the coroutine returns this object to the pool.
    /// </summary>
    ANALYTICS_STATE state;
    /// <summary>
    /// Cookie text shared by every request instance, for example "PHPSESSID=abc". It is null until
    /// a successful reply sets it, and it is cleared when a session is closed.
    /// </summary>
    public static string sessionID;

    public void request(string url, ANALYTICS_STATE _state, JSONObject jc)
    {
        state = _state;

        // The JSON is turned into text here, before the coroutine runs, so later edits to the
        // object do not change what is sent.
        StartCoroutine(apiRequest(jc.ToString(), url));
        jc = null;
    }

    IEnumerator apiRequest(string jsonString, string url)
    {
        // Null or empty text selects the GET branch below. Any other text is posted as a UTF-8
        // body with a 15-second timeout.
        if (jsonString != null && !jsonString.Equals(""))
        {
            UnityWebRequest www = new UnityWebRequest(url);

            UploadHandler customUploadHandler = new UploadHandlerRaw(System.Text.Encoding.UTF8.GetBytes(jsonString));
            customUploadHandler.contentType = "application/json";
            www.uploadHandler = customUploadHandler;
            www.downloadHandler = new DownloadHandlerBuffer();

            www.method = "POST";
            www.timeout = 15;
            // Every call after the cookie is captured sends it back, so the server can tie the
            // calls to one session.
            if (sessionID != null)
            {
                www.SetRequestHeader("Cookie", sessionID);
            }

            AsyncOperation op = www.Send();
            op.priority = 4;
            yield return op;

            // On a failed request the reply is not parsed. A failed profile creation marks
            // analytics as not started, and a failed POST close keeps the cookie.
            if (www.isError)
            {
                switch ((ANALYTICS_STATE)state)
                {
                    case ANALYTICS_STATE.CLOSE_SESSION:
                        break;
                    case ANALYTICS_STATE.CREATE_ANALYTICS_PROFILE:
                        CustomAnalytics.isStarted = false;
                        break;
                }
            }
            else
            {
                try
                {
                    // Only the first successful reply captures the cookie. The text runs from the
                    // last "PHPSESSID" to the next ';', so "a=1; PHPSESSID=abc; path=/" gives
                    // "PHPSESSID=abc". A missing header or token throws here and is only logged,
                    // and the cookie stays null so the next reply tries again.
                    if (sessionID == null)
                    {
                        string responseHeaders = www.GetResponseHeader("Set-Cookie");
                        sessionID = responseHeaders.Substring(responseHeaders.LastIndexOf("PHPSESSID")).Split(';')[0];
                    }
                }
                catch (Exception e)
                {
                    Debug.Log("sessionId : Exception ");
                }
                responce(www.downloadHandler.text);
            }
            // Disposing here releases the request and its handlers. The GET branch does the same
            // through its using block.
            www.Dispose();
            // The object goes back to the pool only after responce has run, because responce still
            // reads state.
            Singleton<CustomAnalytics>.Instance.addHttpRequestbackToPool(this);
        }
        else
        {
            using (UnityWebRequest www = UnityWebRequest.Get(url))
            {
                www.timeout = 15;
                if (sessionID != null)
                {
                    www.SetRequestHeader("Cookie", sessionID);
                }
                yield return www.Send();

                if (www.isError)
                {
                    // Here a failed close also drops the cookie, so the next call starts a new
                    // session.
                    switch ((ANALYTICS_STATE)state)
                    {
                        case ANALYTICS_STATE.CLOSE_SESSION:
                            sessionID = null;
                            break;
                        case ANALYTICS_STATE.CREATE_ANALYTICS_PROFILE:
                            CustomAnalytics.isStarted = false;
                            break;
                    }
                }
                else
                {
                    try
                    {
                        if (sessionID == null)
                        {
                            string responseHeaders = www.GetResponseHeader("Set-Cookie");
                            sessionID = responseHeaders.Substring(responseHeaders.LastIndexOf("PHPSESSID")).Split(';')[0];
                        }
                    }
                    catch (Exception e)
                    {
                        Debug.Log("sessionId : Exception ");
                    }
                    responce(www.downloadHandler.text);
                }
            }
            Singleton<CustomAnalytics>.Instance.addHttpRequestbackToPool(this);
        }
    }

    public void responce(string json)
    {
        // A reply that is not JSON, or that lacks "Result" equal to "OK", falls to the else branch
        // and is logged with its text.
        JSONNode jsonNode = JSON.Parse(json);
        string status = jsonNode != null ? (string)jsonNode["Result"] : null;
        if (status != null && status.Equals("OK"))
        {
            switch ((ANALYTICS_STATE)state)
            {
                case ANALYTICS_STATE.CREATE_ANALYTICS_PROFILE:
                    // The server's user id is written to PlayerPrefs under "gameAliveUserID" and
                    // saved right away.
                    CustomAnalytics.gameAliveUserID = (int)jsonNode[MiveRiaConstants.ATTRIBUTE_USER_ID];
                    PlayerPrefs.SetInt("gameAliveUserID", CustomAnalytics.gameAliveUserID);
                    PlayerPrefs.Save();
                    // Analytics counts as started on both paths. A follow-up profile update is
                    // queued through the pool only if the required info has already been gathered.
                    if (CustomAnalytics.gotRequiredInfo)
                    {
                        CustomAnalytics.isStarted = true;
                        Singleton<CustomAnalytics>.Instance.addHttpRequest(ANALYTICS_STATE.UPDATE_OR_GET_ANALYTICS_PROFILE, new JSONObject());
                    }
                    else
                    {
                        CustomAnalytics.isStarted = true;
                    }

                    // Once the profile exists, the current avatar id and game language are
                    // reported through CustomAnalytics.
                    Singleton<CustomAnalytics>.Instance.AvatarSelected(Game.GameData.AvtarID.ToString());
                    Singleton<CustomAnalytics>.Instance.GameLanguageSelected(Assets.SimpleLocalization.LocalizationManager.Language);

                    break;
                case ANALYTICS_STATE.UPDATE_OR_GET_ANALYTICS_PROFILE:
                    CustomAnalytics.isStarted = true;
                    break;
                case ANALYTICS_STATE.CLOSE_SESSION:
                    // A confirmed close drops the cookie, so the next successful reply stores a
                    // fresh one.
                    sessionID = null;
                    break;
                case ANALYTICS_STATE.UPDATE_GENERAL_PARAMETERS:
                    break;
                case ANALYTICS_STATE.FIRE_EVENT:
                    break;
            }

        }
        else
        {
            Debug.Log("Analytics not reported " + json);

            switch ((ANALYTICS_STATE)state)
            {
                case ANALYTICS_STATE.CLOSE_SESSION:
                    sessionID = null;
                    break;
                case ANALYTICS_STATE.CREATE_ANALYTICS_PROFILE:
                    CustomAnalytics.isStarted = false;
                    break;
            }
        }
    }
}
