// Stand-in for the Android local notifications plugin: keeps the scheduled notifications by id.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class NotificationsAndroid
{
	public static Dictionary<int, DateTime> scheduled = new Dictionary<int, DateTime>();

	public static void Init()
	{
		Debug.Log("[Notifications stand-in] init");
	}

	public static void ClearAll(bool clearScheduled)
	{
		if (clearScheduled) scheduled.Clear();
	}

	public static void SetRepeatingNotification(int id, DateTime date, long interval, string ticker, string title, string message)
	{
		scheduled[id] = date;
		Debug.Log("[Notifications stand-in] " + id + ": " + date.ToString("ddd yyyy-MM-dd HH:mm") + " every " + interval + " ms, " + title);
	}
}
