// Stand-in for Stan's Assets' local notifications (UM_NotificationController, AndroidNotificationManager,
// ISN_LocalNotification): every scheduled notification is kept in one schedule until it is cancelled;
// nothing is shown, and the app is never opened from a notification.
using System;
using System.Collections.Generic;

public class LocalNotificationTemplate
{
    public int id;
    public string title;
    public string message;
    public int delaySeconds;
}

public static class StandInNotifications
{
    static int nextId;

    public static readonly List<LocalNotificationTemplate> Scheduled = new List<LocalNotificationTemplate>();

    static StandInNotifications() { StandIn.Engine.Resetting += () => Scheduled.Clear(); }

    internal static int Add(string title, string message, int seconds)
    {
        var n = new LocalNotificationTemplate { id = ++nextId, title = title, message = message, delaySeconds = seconds };
        Scheduled.Add(n);
        return n.id;
    }
}

public class UM_NotificationController : SA.Common.Pattern.Singleton<UM_NotificationController>
{
    public int ScheduleLocalNotification(string title, string message, int seconds) { return StandInNotifications.Add(title, message, seconds); }

    public void CancelLocalNotification(int id) { StandInNotifications.Scheduled.RemoveAll(n => n.id == id); }

    public void CancelAllLocalNotifications() { StandInNotifications.Scheduled.Clear(); }
}

public class AndroidNotificationBuilder
{
    internal readonly string title, message;
    internal readonly int seconds;

    public AndroidNotificationBuilder(int id, string title, string message, int seconds) { this.title = title; this.message = message; this.seconds = seconds; }

    public void SetLargeIcon(string icon) { }
}

public class AndroidNotificationManager
{
    public static AndroidNotificationManager Instance { get; } = new AndroidNotificationManager();

    public event Action<int> OnNotificationIdLoaded = delegate { };

    public int ScheduleLocalNotification(AndroidNotificationBuilder builder) { return StandInNotifications.Add(builder.title, builder.message, builder.seconds); }

    public List<LocalNotificationTemplate> LoadPendingNotifications(bool includeAll) { return new List<LocalNotificationTemplate>(StandInNotifications.Scheduled); }

    /// <summary>Answers -1: the app was not opened from a notification.</summary>
    public void LocadAppLaunchNotificationId() { OnNotificationIdLoaded(-1); }
}

public class ISN_LocalNotification
{
    public ISN_LocalNotification(int id, DateTime fireDate, string message, bool useSound)
    {
        Message = message;
        seconds = (int)Math.Max(0, (fireDate - DateTime.Now).TotalSeconds);
    }

    readonly int seconds;
    public int Id { get; private set; }
    public string Message { get; private set; }
    public void SetBadgesNumber(int badges) { }

    public void Schedule() { Id = StandInNotifications.Add("", Message, seconds); }
}

public class ISN_LocalNotificationsController
{
    public static ISN_LocalNotificationsController Instance { get; } = new ISN_LocalNotificationsController();

    public ISN_LocalNotification LaunchNotification { get; private set; }

    public void FetchLaunchNotification() { LaunchNotification = null; }
}

public static class IOSNativeUtility
{
    public static void SetApplicationBagesNumber(int badges) { }
}
