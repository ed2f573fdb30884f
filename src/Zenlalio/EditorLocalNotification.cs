/*
 * Implements ILocalNotification without scheduling anything. Initialize and OpenAppSetting do
 * nothing and the permission check is fixed. Register, CancelAll and CancelNotification only build
 * a debug log line, and only when GameData.isDebugOn is set. Nothing is stored, so
 * CancelNotification has no record to check an id against.
 */
using Game;

namespace Zenlalio
{
    /// <summary>
    /// The Editor impl.
    /// </summary>
    public class EditorLocalNotification : ILocalNotification
    {
        /// <summary>
        /// Initialize this instance.
        /// </summary>
        public void Initialize ()
        {
            // NO-OP
        }

        /// <summary>
        /// Determines whether this instance is local notification permitted.
        /// </summary>
        /// <returns><c>true</c> if this instance is local notification permitted; otherwise, <c>false</c>.</returns>
        public bool IsNotificationPermitted ()
        {
            // Always true, so callers that check permission before registering go straight on to
            // Register.
            return true;
        }

        /// <summary>
        /// Opens the app setting.
        /// </summary>
        public void OpenAppSetting ()
        {
            // NO-OP
        }

        /// <summary>
        /// Register the specified delayTimeと_Message_Title_id.
        /// </summary>
        /// <param name="delayTime">Delay time.</param>
        /// <param name="message">Message.</param>
        /// <param name="title">Title.</param>
        /// <param name="id">Identifier.</param>
        public void Register (int delayTime, string message, string title, int id)
        {
            if (GameData.isDebugOn) {
                // The pieces go to Util.AppendString in this order: title, message, delay and id;
                // delayTime is logged as given, with no conversion.
                UnityEngine.Debug.Log (Util.AppendString (new string[]{ title, ":", message, ": Time :", delayTime.ToString (), " id :", id.ToString () }));
            }
        }

        /// <summary>
        /// Cancels all.
        /// </summary>
        public void CancelAll ()
        {
            if (GameData.isDebugOn) {
                UnityEngine.Debug.Log (Util.AppendString (new string[]{ "Canceled" }));
            }
        }

        /// <summary>
        /// Cancels the notification.
        /// </summary>
        /// <param name="id">Identifier.</param>
        public void CancelNotification (int id)
        {
            if (GameData.isDebugOn) {
                UnityEngine.Debug.Log (Util.AppendString (new string[]{ "CancelNotification " + id }));
            }
        }
    }
}
