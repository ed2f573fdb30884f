// Stands in for the Zenlalio local notification plugin: AndroidLocalNotification, keeping the registered
// notifications in a list and logging them instead of handing them to Android.
using System.Collections.Generic;
using UnityEngine;

namespace Zenlalio
{
    public class AndroidLocalNotification : ILocalNotification
    {
        public class Notification
        {
            public int delayTime;
            public string message;
            public string title;
            public int id;
        }

        public readonly List<Notification> registered = new List<Notification>();

        public void Initialize()
        {
            registered.Clear();
            Debug.Log("Local notifications initialized");
        }

        public bool IsNotificationPermitted()
        {
            return true;
        }

        public void OpenAppSetting()
        {
            Debug.Log("Local notifications: app settings opened");
        }

        // A notification registered under an id already in the list replaces it.
        public void Register(int delayTime, string message, string title, int id)
        {
            CancelNotification(id);
            registered.Add(new Notification { delayTime = delayTime, message = message, title = title, id = id });
            Debug.Log("Local notification " + id + " in " + delayTime + ": " + title + ": " + message);
        }

        public void CancelAll()
        {
            registered.Clear();
            Debug.Log("Local notifications: all cancelled");
        }

        public void CancelNotification(int id)
        {
            if (registered.RemoveAll(n => n.id == id) > 0)
            {
                Debug.Log("Local notification " + id + " cancelled");
            }
        }
    }
}
