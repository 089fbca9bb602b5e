using System.Collections.Generic;

using UnityEngine;

using Ixdalor;
using ThriftDataModel;

public class LocalNotifier : Singleton<LocalNotifier>
{
	private const string NotificationGameName = "Transformers: Age of Extinction";
	
	void Start()
	{
		// Treating launch as a resume cancels any notifications still scheduled from the previous
		// session.
		OnApplicationPause(false);
	}
	
	void OnApplicationPause(bool pauseStatus)
	{
		DataModel dataModel = Singleton<DataModelManager>.Instance.DataModel;
		
		// With no data model loaded yet, nothing is scheduled; cancelling needs none.
		if (pauseStatus && (dataModel == null || dataModel.LocalNotifications == null))
		{
			return;
		}
		
		if (pauseStatus)
		{
			Log.Debug("LocalNotifier - pausing game");
			
			List<int> notifications = new List<int>();
			
			foreach (LocalNotification notification in dataModel.LocalNotifications)
			{
				Log.Debug("LocalNotifier - scheduling notification - " + 
					"game:" + NotificationGameName + 
					" description:" + notification.Description +
					" time:" + notification.TimeAfterLastPlay + " minutes");

				// TimeAfterLastPlay is in minutes and is sent as seconds, e.g. 30 becomes 1800.
				int notificationID = ELANManager.SendNotification(NotificationGameName, notification.Description, notification.TimeAfterLastPlay * 60);
				notifications.Add(notificationID);
				
				// The stored array is rewritten after each schedule, so it always holds every ID
				// issued so far.
				PlayerPrefsX.SetIntArray(Constants.PlayerPrefKeys.ScheduledNotifications, notifications.ToArray());
			}
		}
		else
		{
			// Cancel all of our local notifications if we resume the game
			// This has to be done through PlayerPrefs because the process gets killed when the game is put in the background
			Log.Debug("LocalNotifier - cancelling notifications");
			
			int[] prevNotifications = PlayerPrefsX.GetIntArray(Constants.PlayerPrefKeys.ScheduledNotifications);
			for (int i = 0; i < prevNotifications.Length; i++)
			{
				ELANManager.CancelLocalNotification(prevNotifications[i]);
			}
			
			// This runs after the stored IDs are cancelled, so it also covers notifications whose
			// IDs were never stored.
			ELANManager.CancelAllNotifications();
		}
	}
}
