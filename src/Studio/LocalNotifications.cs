/*
 * Schedules and tracks local notifications on Android, iOS and other platforms. Initialize, which
 * RefreshPause also runs, first checks whether the app was opened from a notification. At most
 * once every 15 minutes it starts a coroutine that cancels all pending notifications and, if the
 * user allows them, queues come-back reminders and upcoming sale alerts a few seconds apart. Every
 * message goes through Schedule, which maps a title-and-message key to a stable numeric id kept in
 * PlayerPrefs, adds platform-specific decoration, and passes the message to that platform's
 * notification API. Life and spin-wheel reminders can also be scheduled directly.
 */
using Newtonsoft.Json;
using OpenCoding.Extensions;
using SA.Common.Pattern;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Studio
{
    public class LocalNotifications : StudioSingleton<LocalNotifications>
    {
        public bool isTest;
        public class NotificationMessage
        {
            public string Title;
            public string Message;
            public int PendingSeconds;

            public string UniqueId;

            public string IconName;

            public NotificationMessage()
            {

            }

            public NotificationMessage(string title, string message, int pendingSeconds)
            {
                Title = title;
                Message = message;
                PendingSeconds = pendingSeconds;
                // Messages with the same title and body share a UniqueId and so get the same
                // numeric id in Schedule. The key is built before any emoji is added to the title.
                UniqueId = title + "||||" + message;
            }

            public NotificationMessage(string title, string message, int pendingSeconds, string iconName) 
                :this(title, message, pendingSeconds)
            {
                IconName = iconName;
            }
        }

        public const float NOTIF_DELAY = 5f;

        private const string PP_KEY_NOTIFICATION_ID_MAP = "PP_KEY_NOTIFICATION_ID_MAP";
        /// <summary>
        /// Loaded lazily in Initialize and written back in Save. Schedule reads it without a null
        /// check, so it must be loaded first.
        /// </summary>
        private Dictionary<string, int> notificationIdMap = null;

        private const string PP_KEY_NEXT_ID = "PP_KEY_NEXT_ID";

        private string heartEmoji = "💙";
        private string sparklingHeartEmoji = "💖";
        private string spinWheelEmoji = "🎡";
        private string jokerEmoji = "🃏";
        private string[] emoji = { "🔵", "🔴", "❤️", "🎉", "😋", "💍", "💌" };

        /// <summary>
        /// Hours from now for each come-back reminder; one reminder text is needed for each entry.
        /// </summary>
        private int[] HOUR_GAP = { 25, 48, 120, 350 };

        /// <summary>
        /// Passed to SaleManager.GetFutureSales to choose which upcoming sales get alerts.
        /// </summary>
        public int[] SALE_HOUR_GAP = {23, 72};
        private DateTime lastInitTime = DateTime.MinValue;

        public void Initialize()
        {
            CheckOpenNotificationId();

            // lastInitTime starts at DateTime.MinValue, so the first call always schedules. Later
            // calls within 15 minutes only redo the launch check, the badge reset and the map
            // load.
            if (DateTime.UtcNow.Subtract(lastInitTime).TotalMinutes > 15)
            {
                lastInitTime = DateTime.UtcNow;
                StartCoroutine(StartScheduling());
            }

            IOSNativeUtility.SetApplicationBagesNumber(0);

            // Schedule runs only after the coroutine's 10-second wait, so loading the map after
            // starting the coroutine is still in time.
            if (notificationIdMap == null)
            {
                notificationIdMap = StudioJsonConvert.DeserializePlayerPrefs<Dictionary<string, int>>(PP_KEY_NOTIFICATION_ID_MAP, new Dictionary<string, int>());
            }
        }

        protected override void RefreshPause()
        {
            base.RefreshPause();
            Initialize();
        }

        protected override void Save()
        {
            base.Save();

            if (notificationIdMap != null)
            {
                PlayerPrefs.SetString(PP_KEY_NOTIFICATION_ID_MAP, StudioJsonConvert.Serialize(notificationIdMap));
            }
        }

        public int ScheduleFullLife(int timeToFull)
        {
            NotificationMessage notif = new NotificationMessage(TextStrings.Get(Google2u.Localization.rowIds.ID_LIFE_FULL),
                    TextStrings.Get(Google2u.Localization.rowIds.ID_LIFE_FULL_NOTIFICATION), timeToFull, "life");

            // On Android, the title gets sparkling hearts and the message gets one heart per life,
            // up to 11. For example, a cap of 5 gives five hearts, placed before or after the text
            // at random.
            if (Application.platform == RuntimePlatform.Android)
            {
                notif.Title = sparklingHeartEmoji + " " + notif.Title + " " + sparklingHeartEmoji;

                string heartString = string.Empty;
                for (int i = 0; i < Math.Min(11, ItemManager.CapOfLife); i++)
                {
                    heartString += heartEmoji;
                }

                if (StudioRandom.getRandomBool())
                {
                    notif.Message = heartString + " " + notif.Message;
                }
                else
                {
                    notif.Message = notif.Message + " " + heartString;
                }
            }


            // canAddEmoji is false, so Schedule does not add a random emoji on top of the hearts.
            return Schedule(notif, false);
        }

        public int ScheduleSpinWheel(int timeToFull)
        {
            NotificationMessage notif = new NotificationMessage(TextStrings.Get(Google2u.Localization.rowIds.ID_SPIN_WHEEL_READY),
                    TextStrings.Get(Google2u.Localization.rowIds.ID_SPIN_WHEEL_NOTIFICATION), timeToFull, "spinwheel");

            if (Application.platform == RuntimePlatform.Android)
            {
                notif.Title = spinWheelEmoji + " " + notif.Title + " " + spinWheelEmoji;

                notif.Message = notif.Message + " " + jokerEmoji;
            }

            return Schedule(notif, false);
        }

        private IEnumerator StartScheduling()
        {
            yield return new WaitForSeconds(10f);

            // All pending notifications are cleared before new ones are queued, so repeated runs
            // do not stack copies.
            UM_NotificationController.Instance.CancelAllLocalNotifications();

            // With notifications turned off, everything is still cancelled and nothing new is
            // queued.
            if (StudioSingleton<StudioSetting>.Instance.userSetting.notificationOn)
            {
                StartCoroutine(ScheduleMissYouNotifications(HOUR_GAP));

                // The two chains run side by side, and this 2.5-second offset staggers them
                // against each other's 5-second steps.
                yield return new WaitForSeconds(NOTIF_DELAY/2f);

                StartCoroutine(ScheduleSaleNotifications(StudioSingleton<SaleManager>.Instance.GetFutureSales(SALE_HOUR_GAP)));
            }
        }

        private IEnumerator ScheduleSaleNotifications(List<DailySale.SaleInfo> saleList)
        {
            foreach(DailySale.SaleInfo sale in saleList)
            {
                // Each sale waits NOTIF_DELAY before being scheduled, so three sales take about 15
                // seconds.
                yield return new WaitForSeconds(NOTIF_DELAY);

                if(sale.IsValid())
                {
                    // The delay is the time until the sale starts, truncated to whole seconds.
                    // Invalid sales are skipped.
                    Schedule(new NotificationMessage(sale.NotificationTitle(),
                        sale.NotificationMessage(),
                        (int)sale.start.Subtract(DateTime.UtcNow).TotalSeconds, "currency"));
                }
            }
        }

        private IEnumerator ScheduleMissYouNotifications(int[] pendingHours)
        {
            string[] missNotifyArr = Communicator.GetMissYouNotificationText();

            if(missNotifyArr.Length < pendingHours.Length)
            {
                StudioLog.Error("Please add more messages to GetMissYouNotificationText");
            }

            // Only as many reminders as both arrays allow are queued. A gap of 25 hours becomes
            // 90000 seconds.
            for (int i = 0; i < Math.Min(pendingHours.Length, missNotifyArr.Length); i++)
            {
                yield return new WaitForSeconds(NOTIF_DELAY);

                Schedule(new NotificationMessage("Bubble Ice Pop", missNotifyArr[i], pendingHours[i] * 3600));
            }
        }

        private int GetNextId()
        {
            // Ids start at 1, and each call stores the next value, so successive calls return 1,
            // 2, 3 and so on.
            int nextId = PlayerPrefs.GetInt(PP_KEY_NEXT_ID, 1);

            PlayerPrefs.SetInt(PP_KEY_NEXT_ID, nextId + 1);

            return nextId;
        }

        private int Schedule(NotificationMessage notif, bool canAddEmoji = true, int? androidNotifId = null)
        {
            if(isTest)
            {
                // Test mode turns hours into seconds with a 10-second floor. A 25-hour reminder
                // (90000 s) fires in 25 s, and a one-hour one (3600 s) fires in 10 s.
                notif.PendingSeconds /= 3600;
                notif.PendingSeconds = Math.Max(notif.PendingSeconds, 10);

                Debug.Log("--Testing local notifications: " + notif.PendingSeconds + " : " + notif.Title + " , " + notif.Message);
            }

            // A zero delay is only logged; the notification is still scheduled.
            if (notif.PendingSeconds == 0)
            {
                StudioLog.Error("[" + notif.PendingSeconds + "] : " + notif.Title + " , " + notif.Message);
            }

            // A known UniqueId keeps its old id, and a new one takes the next counter value; the
            // map entry is written in both cases.
            int id = (notificationIdMap.ContainsKey(notif.UniqueId) ? notificationIdMap[notif.UniqueId] : GetNextId());
            notificationIdMap[notif.UniqueId] = id;

            if (Application.platform == RuntimePlatform.Android)
            {

                if (canAddEmoji)
                {
                    // With canAddEmoji, 75% of Android titles, or all of them in test mode, get
                    // the same random emoji on both sides.
                    if (isTest || StudioRandom.getRandomWeightageBool(75f))
                    {
                        string emoji = StudioRandom.pickRandom(this.emoji);

                        notif.Title = emoji + "  " + notif.Title + "  " + emoji;
                    }
                }

                var notification = new AndroidNotificationBuilder(id, notif.Title, notif.Message, notif.PendingSeconds);

                // A message without an icon gets "gameicon" 70% of the time, otherwise "puffy".
                if(string.IsNullOrEmpty(notif.IconName))
                {
                    notif.IconName = StudioRandom.getRandomWeightageBool(70) ? "gameicon" : "puffy";
                }

                notification.SetLargeIcon(notif.IconName);

                return AndroidNotificationManager.Instance.ScheduleLocalNotification(notification);
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                // Percent signs are doubled for the iOS message, and OnIosNotificationLoaded
                // halves them again when it reads the launch notification.
                notif.Message = notif.Message.Replace("%", "%%");

                // The fire date is local DateTime.Now plus the delay, and the title is not passed
                // on this path.
                ISN_LocalNotification notification = new ISN_LocalNotification(id, DateTime.Now.AddSeconds(notif.PendingSeconds), notif.Message, true);

                if(isTest || StudioRandom.getRandomWeightageBool(20f))
                {
                    // Range with int bounds excludes the maximum, so the badge is 1 or 2. It is
                    // set on 20% of notifications, or on all of them in test mode.
                    notification.SetBadgesNumber(UnityEngine.Random.Range(1,3));
                }

                notification.Schedule();
                return notification.Id;
            }

            // Other platforms use the generic controller, with no icon, emoji or mapped id.
            return UM_NotificationController.Instance.ScheduleLocalNotification(notif.Title, notif.Message, notif.PendingSeconds);
        }

        private void CheckOpenNotificationId()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                // Unsubscribing before subscribing keeps a single handler across repeated
                // Initialize calls, and the handler removes itself once the first id arrives.
                AndroidNotificationManager.Instance.OnNotificationIdLoaded -= OnAndroidNotificationIdLoaded;
                AndroidNotificationManager.Instance.OnNotificationIdLoaded += OnAndroidNotificationIdLoaded;
                AndroidNotificationManager.Instance.LocadAppLaunchNotificationId();
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                OnIosNotificationLoaded();
            }
        }

        private void OnAndroidNotificationIdLoaded(int id)
        {
            StudioLog.Info("Opened android application from notification ID: " + id);

            AndroidNotificationManager.Instance.OnNotificationIdLoaded -= OnAndroidNotificationIdLoaded;

            // -1 means the app was not opened from a notification. Otherwise the matching pending
            // notification is looked up so its title and message can be reported to analytics.
            if (id != -1)
            {
                List<LocalNotificationTemplate> notificationList = AndroidNotificationManager.Instance.LoadPendingNotifications(true);

                foreach (var notification in notificationList)
                {
                    if (notification.id == id)
                    {
                        StudioLog.Info("Opened android application from notification : " + notification.message + " , " + notification.title);

                        StudioGoogleAnalytics.Client.SendEventHit("Notifications", notification.title, notification.message);
                        StudioFirebaseAnalytics.SendNotificationHit(notification.title, notification.message);
                        break;
                    }
                }
            }
        }

        private void OnIosNotificationLoaded()
        {
            ISN_LocalNotificationsController.Instance.FetchLaunchNotification();

            if (ISN_LocalNotificationsController.Instance.LaunchNotification != null)
            {
                ISN_LocalNotification notification = ISN_LocalNotificationsController.Instance.LaunchNotification;
                // Reverses the %% doubling done in Schedule before logging and reporting.
                string msg = notification.Message.Replace("%%", "%");

                StudioLog.Info("Opened ios application from notification: " + msg);

                // iOS notifications here carry no title, so a fixed name string is reported in its
                // place.
                StudioGoogleAnalytics.Client.SendEventHit("Notifications", "Bubble Ice Pop", msg);
                StudioFirebaseAnalytics.SendNotificationHit("Bubble Ice Pop", msg);
            }
            else
            {
                StudioLog.Info("Opened ios application without any notification");
            }
        }


    }
}
