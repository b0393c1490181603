/*
 * Schedules a posted notification to come back after 30 minutes. SetRemind loads the notification
 * by tag, hands it to the Tizen alarm manager with an 1800-second delay and then removes it from
 * view. The nested AlarmManagerEx keeps one record per notification tag, holding the alarm id and
 * the original timestamp, both in a static dictionary and in one small file per tag under /tmp, so
 * a later run of the process can reload them. Cancel and CancelAllAlarms stop the platform alarms
 * and remove those records. A record whose alarm is no longer scheduled is dropped the next time
 * it is looked up.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Tizen.Applications;
using Tizen.Applications.Notifications;
using NotiNotification = Tizen.Applications.Notifications.Notification;

namespace Com.Quavilor.TV.NotificationServiceApp
{
    /**
    * @brief Controller for Notification remind
    *
    */
    public static class NotificationRemindController
    {
        /// <summary>
        /// Delay passed to AlarmManager.CreateAlarm, in seconds: 1800 s is 30 minutes.
        /// </summary>
        const int SECONDS_IN_30MIN = 1800;
        /// <summary>
        /// Wraps the Tizen AlarmManager with a history keyed by tag; all of its state is static and
        /// shared by every caller.
        /// </summary>
        private static class AlarmManagerEx
        {
            const string TempDir = "/tmp/";

            /// <summary>
            /// File name for each tag: tag "abc" gives "notiservice_scheduled_alarmInfo@abc".
            /// ParseFile splits the whole path on '@', so a tag that itself contains '@' cannot be
            /// read back.
            /// </summary>
            const string AlarmHistoryFileNameFormat = "notiservice_scheduled_alarmInfo@{0}";
            /// <summary>
            /// Prefix used as a search pattern to find or delete all history files at once.
            /// </summary>
            const string AlarmHistoryFileMainName = "notiservice_scheduled_alarmInfo";

            /// <summary>
            /// One history record: the platform alarm id and the notification's timestamp in ticks,
            /// keyed by the notification tag.
            /// </summary>
            private class AlarmInfo
            {
                public int AlarmID { get; }
                public long NotificationTimeStamp { get; }

                public string NotificationTag { get; }

                public AlarmInfo(Tizen.Applications.Alarm alarm, NotiNotification notification)
                    : this(notification.Tag, alarm.AlarmId, notification.TimeStamp.Ticks)
                {
                }

                public AlarmInfo(string notificationTag, int alarmID, long notificationTimeStamp)
                {
                    NotificationTag = notificationTag;
                    AlarmID = alarmID;
                    NotificationTimeStamp = notificationTimeStamp;
                }
            }

            /// <summary>
            /// Built once, when AlarmManagerEx is first touched, from the files already in the temp
            /// directory; WriteAlarmInfo and DeleteAlarmInfo then keep the dictionary and the files
            /// in step.
            /// </summary>
            static readonly Dictionary<string, AlarmInfo> alarmHistory = LoadAlarmHistories();

            public static void SetAlarm(int delay, NotiNotification notification)
            {
                ComUtil.LOGI("CreateAlarm " + notification.Tag + ", " + notification.Title + ", " + notification.TimeStamp.ToString());

                //check alarm info
                var preSavedInfo = GetAlarm(notification.Tag);
                // An alarm is still scheduled for this tag, so the new alarm carries the first
                // timestamp rather than a fresh one; for example, a stored value of 1000 ticks
                // becomes the notification's TimeStamp again.
                if (preSavedInfo != null)
                {//update timestamp for correct notification delete.
                    ComUtil.LOGI($"Update the timestamp of {notification.Tag}, prevScheduledAlarmInfo.NotificationTimeStamp:{preSavedInfo.NotificationTimeStamp}");
                    notification.TimeStamp = new DateTime(preSavedInfo.NotificationTimeStamp);
                }
                else
                {
                    // First remind for this tag: NotificationController.SetNotificationTimeTag
                    // prepares the notification before it is handed to the alarm.
                    NotificationController.SetNotificationTimeTag(notification);
                }

                try
                {
                    // The platform posts this notification when the alarm fires after delay
                    // seconds; on InvalidOperationException nothing is recorded.
                    var alarm = Tizen.Applications.AlarmManager.CreateAlarm(delay, notification);
                    // Replaces any earlier record for the tag with the new alarm id.
                    WriteAlarmInfo(alarm, notification);
                }
                catch (InvalidOperationException ex)
                {
                    ComUtil.LOGE("Failed to register a notification to remind. " + ex);
                }
            }

            /// <summary>
            /// Cancels the platform alarm recorded for the tag, then removes the record. A tag with
            /// no record still goes to DeleteAlarmInfo, which removes a stray file if one is
            /// present.
            /// </summary>
            public static void Cancel(string notificationTag)
            {
                if (notificationTag == null)
                {
                    return;
                }

                if (alarmHistory.ContainsKey(notificationTag))
                {
                    int alarmId = alarmHistory[notificationTag].AlarmID;

                    try
                    {
                        // Looks the id up among the scheduled alarms; if the alarm already fired
                        // or was cancelled, FirstOrDefault yields null and nothing is cancelled.
                        var alarms = AlarmManager.GetAllScheduledAlarms();
                        if (alarms == null)
                        {
                            return;
                        }

                        var alarm = alarms.Where(a => a.AlarmId == alarmId);
                        if (alarm == null)
                        {
                            return;
                        }

                        var firstAlarm = alarm.FirstOrDefault();
                        firstAlarm?.Cancel();
                    }
                    catch (Exception ex)
                    {
                        ComUtil.LOGE("Exception occurred " + ex);
                    }
                }

                // Runs even when cancelling failed, so the record is dropped for every non-null
                // tag.
                DeleteAlarmInfo(notificationTag);
            }

            /// <summary>
            /// Returns the record only while the platform still lists its alarm. A stale record,
            /// whose alarm is gone or for which no scheduled list comes back, is deleted from both
            /// file and dictionary, and null is returned.
            /// </summary>
            private static AlarmInfo GetAlarm(string notificationTag)
            {
                if (notificationTag == null)
                {
                    ComUtil.LOGE("Failed to get alarm. notificationTag is null!!");
                    return null;
                }

                if (alarmHistory.ContainsKey(notificationTag))
                {
                    var alarmInfo = alarmHistory[notificationTag];

                    var alarm = AlarmManager.GetAllScheduledAlarms()?.Where(a => a.AlarmId == alarmInfo.AlarmID)?.FirstOrDefault();
                    if (alarm == null)
                    {
                        DeleteAlarmInfo(notificationTag);
                    }
                    else
                    {
                        return alarmInfo;
                    }
                }

                return null;
            }

            /// <summary>
            /// Three independent steps: if cancelling the alarms fails, the failure is logged and
            /// the files and the dictionary are still cleared.
            /// </summary>
            public static void CancelAllAlarms()
            {
                try
                {
                    // Cancels every alarm of the application, not only the ones in the history.
                    AlarmManager.CancelAll();
                }
                catch (InvalidOperationException ex)
                {
                    ComUtil.LOGE(ex.ToString());
                }

                try
                {
                    // Matches every file name that starts with the prefix, including ones that
                    // ParseFile would reject.
                    var files = Directory.EnumerateFiles(TempDir, AlarmHistoryFileMainName + "*");
                    if (files != null)
                    {
                        foreach (var file in files)
                        {
                            File.Delete(file);
                        }
                    }
                }
                catch (IOException ex)
                {
                    ComUtil.LOGE(ex.ToString());
                }

                alarmHistory.Clear();
            }

            /// <summary>
            /// Reads every history file into a new dictionary; a file that fails to parse is logged
            /// and skipped.
            /// </summary>
            private static Dictionary<string, AlarmInfo> LoadAlarmHistories()
            {
                var alarmInfos = new Dictionary<string, AlarmInfo>();
                try
                {
                    var files = Directory.GetFiles(TempDir, AlarmHistoryFileMainName + "*");
                    if (files != null)
                    {
                        foreach (var file in files)
                        {
                            ComUtil.LOGD("AlarmHistory Found : " + file);
                            if (ParseFile(file, out string notificationTag, out int alarmId, out long notificationTimeStamp))
                            {
                                ComUtil.LOGD($"- {notificationTag}/{alarmId}/{notificationTimeStamp}");
                                // Dictionary.Add throws ArgumentException on a duplicate tag; that
                                // is caught below and ends the loading, keeping the entries read
                                // so far.
                                alarmInfos.Add(notificationTag, new AlarmInfo(notificationTag, alarmId, notificationTimeStamp));
                            }
                            else
                            {
                                ComUtil.LOGD("- Failed to parse the name of file : " + file);
                            }
                        }
                    }
                }
                catch (IOException ex)
                {
                    LogLoadError(ex.Message);
                }
                catch (UnauthorizedAccessException ex)
                {
                    LogLoadError(ex.Message);
                }
                catch (FormatException ex)
                {
                    LogLoadError(ex.Message);
                }
                catch (ArgumentException ex)
                {
                    LogLoadError(ex.Message);
                }

                return alarmInfos;

                void LogLoadError(string message)
                {
                    ComUtil.LOGE("an exception occurred while loading alarm histories : " + message);
                }
            }


            /// <summary>
            /// Needs both the created alarm and the notification. It writes "alarmId@ticks" under
            /// the tag's path, for example "5@1000" for alarm 5.
            /// </summary>
            private static void WriteAlarmInfo(Tizen.Applications.Alarm alarm, NotiNotification notification)
            {
                if (alarm == null || notification == null)
                {
                    ComUtil.LOGE("InvalidArgument");
                    return;
                }

                // update alarm history
                var alarmInfo = new AlarmInfo(alarm, notification);

                try
                {
                    //delete the old one
                    DeleteAlarmInfo(alarmInfo.NotificationTag);

                    var historyFile = CreateAlarmHistoryFilePath(alarmInfo.NotificationTag);
                    File.WriteAllText(historyFile, $"{alarmInfo.AlarmID}@{alarmInfo.NotificationTimeStamp}");
                }
                catch (IOException ex)// path or write error
                {
                    ComUtil.LOGE("failed to create an alarm history." + ex);
                }

                // Added even if the file write failed; in that case the record lives only in
                // memory for this process.
                alarmHistory.Add(alarmInfo.NotificationTag, alarmInfo);
            }

            /// <summary>
            /// Removes the tag's file, if it exists, and its dictionary entry; Remove on a missing
            /// key does nothing.
            /// </summary>
            private static void DeleteAlarmInfo(string notificationTag)
            {
                if (notificationTag == null)
                {
                    ComUtil.LOGE("Failed to delete an alarmInfo. notificationTag is null!!");
                    return;
                }

                try
                {
                    var historyFile = CreateAlarmHistoryFilePath(notificationTag);
                    if (File.Exists(historyFile))
                    {
                        ComUtil.LOGD("delete an alarm history. " + notificationTag);
                        File.Delete(historyFile);
                    }
                }
                catch (IOException ex)
                {
                    ComUtil.LOGE("failed to delete an alarmInfo. " + ex);
                }

                // Runs even if the file delete failed.
                alarmHistory.Remove(notificationTag);
            }

            /// <summary>
            /// Takes the tag from the file path and the alarm id and timestamp from the contents.
            /// For example, path "/tmp/notiservice_scheduled_alarmInfo@abc" with contents "5@1000"
            /// yields "abc", 5 and 1000.
            /// </summary>
            private static bool ParseFile(string fileName, out string notificationTag, out int alarmId, out long notificationTimeStamp)
            {
                try
                {
                    if (!string.IsNullOrEmpty(fileName))
                    {
                        var splitFileName = fileName.Split('@');

                        // The whole path must contain exactly one '@'; any other count falls
                        // through to failure.
                        if (splitFileName.Length == 2)
                        {
                            var notiInfo = File.ReadAllText(fileName);

                            if (!string.IsNullOrEmpty(notiInfo))
                            {
                                var splitNotiInfo = notiInfo.Split("@");

                                notificationTag = splitFileName[1];

                                if (splitNotiInfo.Length == 2)
                                {
                                    // Convert throws FormatException or OverflowException on bad
                                    // text, which the catch below handles, so a damaged file
                                    // simply fails to parse.
                                    alarmId = Convert.ToInt32(splitNotiInfo[0]);
                                    notificationTimeStamp = Convert.ToInt64(splitNotiInfo[1]);

                                    return true;
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    ComUtil.LOGI("Exception occurred  : " + ex);
                }


                // On failure the out values are set to null and -1, so callers must check the
                // return value.
                ComUtil.LOGD("Failed to parse !!");
                notificationTag = null;

                alarmId = -1;
                notificationTimeStamp = -1L;
                return false;
            }

            /// <summary>
            /// The tag is placed into the path unchanged.
            /// </summary>
            private static string CreateAlarmHistoryFilePath(string notificationTag)
            {
                return TempDir + string.Format(AlarmHistoryFileNameFormat, notificationTag);
            }
        }

        public const string KEY_NOTIFICATION_REMIND_REQUESTED = "KEY_NOTIFICATION_REMIND_REQUESTED";

        /**
         * \brief set a Notification to remind
         * \param[in] NotificationTag
         * \return void
         */
        public static void SetRemind(string notificationTag)
        {
            // A null, empty or unknown tag yields null, and nothing is scheduled.
            var notification = LoadNotification(notificationTag);
            if (notification == null)
            {
                return;
            }

            // Scheduling comes first, so the notification handed to the alarm still has its
            // timestamp when it is deleted.
            AlarmManagerEx.SetAlarm(SECONDS_IN_30MIN, notification);

            try
            {
                // Removing the posted notification now leaves the alarm as the only way it comes
                // back; if the delete fails, it is logged and the alarm stays.
                Tizen.Applications.Notifications.NotificationManager.Delete(notification);
            }
            catch (InvalidOperationException)
            {
                ComUtil.LOGE("Failed to delete a notifciation");
            }
            // Released only after both the alarm and the delete have used it.
            notification.Dispose();
        }

        /**
        * \brief remove a remind from alarmmanager
        * \param[in] notificationTag
        * \return void
        */
        public static void CancelRemind(string notificationTag)
        {
            AlarmManagerEx.Cancel(notificationTag);
        }

        /**
        * \brief CancelAllReminds
        * \param[in] void
        * \return void
        */
        public static void CancelAllReminds()
        {
            ComUtil.LOGI("CancelAll");

            AlarmManagerEx.CancelAllAlarms();
        }

        /**
         * \brief prepare a Notification to schedule an remind
         * \param[in] NotificationTag
         * \return Notification
         */
        private static NotiNotification LoadNotification(string notificationTag)
        {
            // Null or empty tags are rejected before the notification manager is called.
            if (string.IsNullOrEmpty(notificationTag))
            {
                ComUtil.LOGE("Failed to load notification. argument is null");
                return null;
            }

            try
            {
                // Any exception from Load, not only a missing tag, is reported as not found and
                // gives null.
                return Tizen.Applications.Notifications.NotificationManager.Load(notificationTag);
            }
            catch
            {
                ComUtil.LOGE("Failed to load " +
                    "a notification. matched notification(" + notificationTag + ") not found");
                return null;
            }
        }
    }
}
