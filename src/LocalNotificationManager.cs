/*
 * Schedules local notifications through UniLocalNotification. On start it restores the saved
 * toggle and, if notifications are permitted, clears every pending notification and registers the
 * one-, three- and seven-day reminders again; without permission it opens the app settings
 * instead. Construction and item notifications each reuse one fixed id, so a new schedule replaces
 * the old one. They reschedule only when the new delay is longer than the stored remaining time.
 * Titles and messages come from the two static lookups keyed by LocalNotificationType.
 */
using UnityEngine;

/// <summary>
/// LocalNotificationManager: Used to handle notification on various events on game.
/// </summary>
public class LocalNotificationManager : Singleton<LocalNotificationManager> {
	private int remainigTimeForConstruction;
	private MapItem itemInConstruction;
	/// <summary>
	/// Delay of the scheduled item notification; each later call reduces it by the time elapsed
	/// since it was set.
	/// </summary>
	private int remainingTime;
	/// <summary>
	/// Both add methods ignore delays below this value, so short jobs never get a notification.
	/// </summary>
	public const int timeToConsider = 1800;
	static int DAY_IN_SECONDS = 86400;
	public bool notificationOn = true;
	private float costructionStartTime = -1;
	/// <summary>
	/// Set to CustomTimer.Time_Since_Start when an item notification is scheduled, so the next call
	/// can subtract the elapsed time; -1 until then.
	/// </summary>
	private float itemCompletetionStartTime = -1;

	/// <summary>
	///Property to handle notification
	/// </summary>
	public bool Notification
	{
		get
		{
			return notificationOn;
		}
		set
		{
			notificationOn = value;
		}
	}

	/// <summary>
	/// Used to toggle notification
	/// </summary>
	public void toggleNotification()
	{
		// Turning notifications off cancels everything already scheduled. Turning them on
		// schedules nothing here; the reminders return only on the next Start.
		Notification = !Notification;
		if(Notification == false){
			CancelAllNotification();
		}

		// Stored as 1 or 0 so Start can restore the choice on the next launch.
		PlayerPrefs.SetInt("Notification", Notification?1:0);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// To get notification Title
	/// </summary>
	/// <returns>The title for notification.</returns>
	/// <param name="type">Type of notification</param>
	public static string getTitleForNotification(LocalNotificationType type)
	{
		// Every type, including ones without a case, gets the same title.
		switch(type)
		{
			case LocalNotificationType.DAY_1:
				return "Super Market City";
			case LocalNotificationType.DAY_3:
				return "Super Market City";
			case LocalNotificationType.DAY_7:
				return "Super Market City";
			case LocalNotificationType.CONSTRUCTION_COMPLETED:
				return "Super Market City";
			case LocalNotificationType.ITEM_CREATED:
				return "Super Market City";
		}

		return "Super Market City";
	}

	/// <summary>
	/// To get notification message.
	/// </summary>
	/// <returns>The messege for notification.</returns>
	/// <param name="type">Type of notification.</param>
	/// <param name="factoryName">Factory name.</param>
	public static string getMessegeForNotification(LocalNotificationType type, string factoryName = "")
	{
		// Types without a case fall back to the customers message below.
		switch(type)
		{
			case LocalNotificationType.DAY_1:
				return "Customers are waiting for you to open your Supermarket.";
			case LocalNotificationType.DAY_3:
				return "Cows are hungry! Please feed them soon";
			case LocalNotificationType.DAY_7:
				return "Expand your business and become a real Farm Tycoon!";
			case LocalNotificationType.CONSTRUCTION_COMPLETED:
				return "Construction is completed. Let's use for production.";
			case LocalNotificationType.ITEM_CREATED:
				return "Your factories have created many items. Please grab them & add new items in production.";
		}

		return "Your Supermarket is flooding with customers, come back to attend them.";
	}

	/// <summary>
	/// Custom start to register all notifications
	/// </summary>
    void Start()
    {
		// A missing preference counts as on.
		Notification = PlayerPrefs.GetInt("Notification", 1)==1?true:false;
        UniLocalNotification.Initialize();
        //each time app launched cancel all previous schellude notification and again register those.
		
        if(!UniLocalNotification.IsLocalNotificationPermitted())
        {
            UniLocalNotification.OpenAppSetting();
        }
        else
        {
            // Clearing first stops reminders from piling up across launches, since each launch
            // schedules them again from now.
            CancelAllNotification();
			if(Notification)
			{
				// The enum values serve as notification ids, so each reminder can be cancelled on
				// its own.
				RegisterLocalNotification(DAY_IN_SECONDS, getMessegeForNotification(LocalNotificationType.DAY_1),   getTitleForNotification(LocalNotificationType.DAY_1),  (int)LocalNotificationType.DAY_1);
				RegisterLocalNotification(DAY_IN_SECONDS * 3, getMessegeForNotification(LocalNotificationType.DAY_3), getTitleForNotification(LocalNotificationType.DAY_3), (int)LocalNotificationType.DAY_3);
				RegisterLocalNotification(DAY_IN_SECONDS * 7, getMessegeForNotification(LocalNotificationType.DAY_7), getTitleForNotification(LocalNotificationType.DAY_7), (int)LocalNotificationType.DAY_7);
			}
        }
    }

	/// <summary>
	/// To add shop construction complete notification
	/// </summary>
	/// <param name="FactoryName">Factory name.</param>
	/// <param name="time">Time for show notification</param>
	/// <param name="constructionItem">Construction item.</param>
	public void addConstructionCompleteNotification(string FactoryName, int time, MapItem constructionItem)
	{
		// A delay of 600 returns here, while 3600 continues.
		if(time < timeToConsider)
		{
			return;
		}

		if(Notification)
		{
			if(remainigTimeForConstruction > 0)
			{
				remainigTimeForConstruction -= Mathf.RoundToInt( CustomTimer.Time_Since_Start - costructionStartTime);
				if(remainigTimeForConstruction < 0)
				{
					remainigTimeForConstruction = 0;
				}
			}
		
			// only set notification when new notification time is greater from the existing notification
			if(remainigTimeForConstruction <time)
			{
				// Keeps the item so cancelConstructionNotification can match its UniqueId. The old
				// notification is cancelled before a new one is registered under the same id.
				itemInConstruction = constructionItem;
				remainigTimeForConstruction = time;
				costructionStartTime = CustomTimer.Time_Since_Start;
				CancelNotification((int)LocalNotificationType.CONSTRUCTION_COMPLETED);
				RegisterLocalNotification(time, getMessegeForNotification(LocalNotificationType.CONSTRUCTION_COMPLETED, FactoryName),getTitleForNotification(LocalNotificationType.CONSTRUCTION_COMPLETED), (int)LocalNotificationType.CONSTRUCTION_COMPLETED);
			}
		}
	}

	/// <summary>
	/// To cancel shop construction notification
	/// </summary>
	public void cancelConstructionNotification(string uniqueID)
	{
		// Cancels only when the id matches the item last scheduled; a null item or any other id
		// does nothing.
		if(itemInConstruction != null && itemInConstruction.UniqueId.Equals(uniqueID))
		{
			CancelNotification((int)LocalNotificationType.CONSTRUCTION_COMPLETED);
		}
	}

	/// <summary>
	/// To add item complete notification
	/// </summary>
	/// <param name="itemName">Factory name</param>
	/// <param name="time">Time for show notification.</param>
	public void addItemCompletedNotification(string itemName, int time)
	{
		// so much time has not been left
		if(time < timeToConsider)
		{
			return;
		}

		if(Notification)
		{
			// Updates the stored remaining time: 4000 scheduled 1000 ago leaves 3000, and a
			// negative result is clamped to 0.
			if(remainingTime > 0)
			{
				remainingTime -=  Mathf.RoundToInt( CustomTimer.Time_Since_Start - itemCompletetionStartTime);
				if(remainingTime < 0)
				{
					remainingTime = 0;
				}	

			}
			// only set notification when new notification time is greater from the existing notification
			if(remainingTime <time)
			{
				remainingTime = time;
				itemCompletetionStartTime = CustomTimer.Time_Since_Start;
				CancelNotification((int)LocalNotificationType.ITEM_CREATED);
				RegisterLocalNotification(time, getMessegeForNotification(LocalNotificationType.ITEM_CREATED, itemName), getTitleForNotification(LocalNotificationType.ITEM_CREATED), (int)LocalNotificationType.ITEM_CREATED);
			}
		}
	}
	
	/// <summary>
	/// To Register/Schedule Local Notification
	/// </summary>
	/// <param name="delay">Delay.</param>
	/// <param name="messege">Message.</param>
	/// <param name="title">Title.</param>
	/// <param name="id">Identifier.</param>
	public void RegisterLocalNotification(int delay, string messege, string title, int id)
	{
		UniLocalNotification.Register(delay,messege,title,id);
    }

	/// <summary>
	/// To Cancel All Notification
	/// </summary>
	public void CancelAllNotification()
	{
		UniLocalNotification.CancelAll();
	}

	/// <summary>
	/// Cancel the Notification.
	/// </summary>
	/// <param name="id">Identifier.</param>
	public void CancelNotification(int id)
	{
		UniLocalNotification.CancelNotification(id);
	}

}
