/*
 * A static entry point that holds one ILocalNotification and forwards every call to it unchanged.
 * Initialize must run first: it creates an AndroidLocalNotification and initializes it. Until then
 * the field is null, and every other method throws NullReferenceException.
 */
using Zenlalio;
using UnityEngine;

/// <summary>
/// Uni local notification.
/// AOSはMainActivityのonCreateに、iOSはAppControllerのdidFinishLaunchingWithOptionsの中にUniLocalNotification.Initializeメソッドをよぶように記述する.
/// </summary>
public class UniLocalNotification
{
    /// <summary>
    /// Shared by all the static methods and set only by Initialize; a second Initialize call
    /// replaces it with a fresh instance.
    /// </summary>
    private static ILocalNotification notification;

    /// <summary>
    /// Initialize this instance.
    /// </summary>
    public static void Initialize ()
    {
        notification = new AndroidLocalNotification ();
        notification.Initialize ();
    }

    /// <summary>
    /// Determines whether this instance is local notification permitted.
    /// </summary>
    /// <returns><c>true</c> if this instance is local notification permitted; otherwise, <c>false</c>.</returns>
    public static bool IsLocalNotificationPermitted ()
    {
        return notification.IsNotificationPermitted ();
    }

    /// <summary>
    /// Opens the app setting.
    /// </summary>
    public static void OpenAppSetting ()
    {
        notification.OpenAppSetting ();
    }

    /// <summary>
    /// Register the specified delayTimeと_Message_Title_id.
    /// </summary>
    /// <param name="delayTime">Delay time.</param>
    /// <param name="message">Message.</param>
    /// <param name="title">Title.</param>
    /// <param name="id">Identifier.</param>
    public static void Register (int delayTime, string message, string title, int id)
    {
        // Arguments pass through without checks, so any validation of delayTime, the text or the
        // id happens in the implementation.
        notification.Register (delayTime, message, title, id);
    }

    /// <summary>
    /// Cancels all.
    /// </summary>
    public static void CancelAll ()
    {
        notification.CancelAll ();
    }

    /// <summary>
    /// Cancels the notification.
    /// </summary>
    public static void CancelNotification (int id)
    {
        notification.CancelNotification (id);
    }
}
