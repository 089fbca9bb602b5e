// Stand-in for the ELAN local-notification plugin: keeps the scheduled notifications by id.
using System.Collections.Generic;

public static class ELANManager
{
	public class Notification
	{
		public string title;
		public string message;
		public long delaySeconds;
	}

	/// <summary>
	/// The notifications scheduled and not cancelled, by id.
	/// </summary>
	public static readonly Dictionary<int, Notification> scheduled = new Dictionary<int, Notification>();
	private static int lastId;

	public static int SendNotification(string title, string message, long delaySeconds)
	{
		lastId++;
		scheduled[lastId] = new Notification { title = title, message = message, delaySeconds = delaySeconds };
		UnityEngine.Debug.Log("ELAN: notification " + lastId + " in " + delaySeconds + " s: " + message);
		return lastId;
	}

	public static void CancelLocalNotification(int id)
	{
		scheduled.Remove(id);
	}

	public static void CancelAllNotifications()
	{
		scheduled.Clear();
	}
}
