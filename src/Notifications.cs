using UnityEngine;
using System;

public static class Notifications
{
    private static readonly int targetHour = 17;

    private static readonly string defaultTitle = "Save The Humanity NOW!";
    private static readonly string defaultMessage = "And Kill Them All!";

    public static void Init()
    {
        // Initialize depending on platform
        NotificationsAndroid.Init();

        // Start by removing all notifications from last app session
        NotificationsAndroid.ClearAll(true);
    }

    /// <summary>
    /// Sets up all default notifications
    /// </summary>
    public static void Set()
    {
        // All notifications removed as first step
        Init();

        // Each weekday has its own id from 0 to 3. Init clears earlier notifications before these
        // are set.
        CreateNotificationNextWeekday(DayOfWeek.Friday, targetHour, 0);
        CreateNotificationNextWeekday(DayOfWeek.Saturday, targetHour, 1);
        CreateNotificationNextWeekday(DayOfWeek.Sunday, targetHour, 2);
        CreateNotificationNextWeekday(DayOfWeek.Wednesday, targetHour, 3);
    }

    private static void CreateNotificationNextWeekday(DayOfWeek day, int hour, int id = 0)
    {
        DateTime d = NearestDay(day, hour);

        // If the notifications time is less than 4 hours away, start on the same day next week
        if ((d - DateTime.Now).TotalHours < 4)
        {
            d = d.AddDays(7);
        }

        CreateNotification(d, defaultTitle, defaultMessage, id);
    }

    private static void CreateNotification(DateTime date, string title, string message, int id = 0)
    {
        // Repeats every 604800000 ms, which is 7 × 24 × 3600 × 1000, one week.
        NotificationsAndroid.SetRepeatingNotification(id, date, 604800000L, "Save Earth!", title, message);
    }

    private static DateTime NearestDay(DayOfWeek dayOfWeek, int hour)
    {
        DateTime now = DateTime.Now;
        // Days ahead in 0..6, e.g. Thursday (4) to Sunday (0) gives (0 - 4 + 7) % 7 = 3. Today
        // counts as 0 even if the hour has passed.
        int daysTillDayOfWeek = ((int)dayOfWeek - (int)now.DayOfWeek + 7) % 7;
        DateTime nearest = now.AddDays(daysTillDayOfWeek);
        // The same date at hour:00 local time. It may lie in the past, which the caller's 4-hour
        // check moves forward a week.
        return new DateTime(nearest.Year, nearest.Month, nearest.Day, hour, 0, 0, 0, nearest.Kind);
    }
}
