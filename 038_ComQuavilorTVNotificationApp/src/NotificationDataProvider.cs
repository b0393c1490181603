/*
 * Keeps a cached list of the platform's notifications, mirrors its size into the main-menu
 * notification-count system setting, and passes add, update and delete events on to the view
 * layer. Init subscribes to the listener's Added, Updated and Deleted events; if subscribing
 * throws InvalidOperationException, a 2-second timer keeps calling Init until it succeeds. The
 * cache is fetched lazily by LoadNotificationList and kept once ListState is Loaded. After that,
 * SyncronizeNotificationList edits it in place for each event. Every incoming notification first
 * passes NotificationVerifier; denied ones are reported as Closed and deleted from the listener
 * instead of being shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.Applications;
using Tizen.Applications.NotificationEventListener;
using Tizen.Applications.Notifications;
using Com.Quavilor.TV.NotificationApp.Models;
using Tizen.TV.System;
using Tizen.TV.System.Information;
using Tizen.TV.Service.Sso;
using NUIUtil = Tizen.NUI.Utility;
using Tizen.NUI;

namespace Com.Quavilor.TV.NotificationApp
{
    public static class NotificationDataProvider
    {
        internal enum NotificationListLoadState { UnLoaded, Loaded, Failed };
        /// <summary>
        /// Failed is not treated as cached, so the next LoadNotificationList call tries GetList
        /// again. Loaded is also set without fetching when count management is off or on Flip.
        /// </summary>
        internal static NotificationListLoadState ListState { get; private set; } = NotificationListLoadState.UnLoaded;
        internal static bool IsInitialized { get; set; } = false;

        /// <summary>
        /// New notifications are inserted at index 0. LoadNotificationList replaces the whole list
        /// with the result of GetList.
        /// </summary>
        private static IList<NotificationEventArgs> notificationList;
        private static Timer uiThreadTimer;
        /// <summary>
        /// -99 means no number has been recorded yet. OnNotificationAdded stores the UniqueNumber
        /// of the first add event here and skips any later add event that carries that same number.
        /// </summary>
        public static int initialUniqueNumber = -99;
        /// <summary>
        /// Set to true by OnNotificationAdded and not cleared anywhere in this class.
        /// </summary>
        public static bool isAddEventHandleWorking = false;
        /// <summary>
        /// When false, LoadNotificationList marks the list Loaded without fetching and
        /// SyncronizeNotificationList returns at once. The cache then stays as it is and the count
        /// setting is never written.
        /// </summary>
        public static bool ManageNotificationCount = true;

        /// <summary>
        /// Gives GetNotificationCount a non-null list to count even before any load succeeds.
        /// </summary>
        static NotificationDataProvider() { // static constructor
            notificationList = new List<NotificationEventArgs>();
        }

        public static void Init()
        {
            // Stops the handlers from being attached twice, whether Init is called again directly
            // or from the retry timer.
            if (IsInitialized) return;
            NotiLogger.Info($"register NotificationListenerManager events ...");
            try
            {
                NotificationListenerManager.Added += OnNotificationAdded;
                NotificationListenerManager.Updated += OnNotificationUpdated;
                NotificationListenerManager.Deleted += OnNotificationDeleted;
                // Set only after all three subscriptions have run without throwing. The retry tick
                // uses this flag to decide whether to stop.
                IsInitialized = true;
            }
            catch (System.InvalidOperationException e)
            {
                NotiLogger.Error("DataProviderMaster is not ready " + e.Message);
                // Only one timer is ever created, so a failure seen during a retry tick does not
                // add a second timer.
                CreateRetryTimer(TryRegisterNotificationEvents);
            }
        }

        /// <summary>
        /// Decides whether an incoming notification may be shown, based on its icon paths and its
        /// VD details bundle.
        /// </summary>
        private class NotificationVerifier
        {
            public enum VerificationResult
            {
                Allowed,
                Denied
            }

            /// <summary>
            /// Returns true only when the notification is a pair notification while the
            /// notification center is the current view and visible. It returns false when there is
            /// no current view.
            /// </summary>
            private static bool CheckPairNotificationPostInCenter(NotificationEventArgs e)
            {
                NotificationView view = ViewManager.Instance.Current;
                if (view == null)
                {
                    NotiLogger.Info("ViewManager.Instance.Current is null!");
                    return false;
                }

                NotificationInfo noti = new NotificationInfo(e);
                if (noti.IsPair
                    && view == ViewManager.Instance.NotiCenter
                    && view.GetUIView().Visibility)
                {
                    NotiLogger.Info("post pair in center, denied !");
                    return true;
                }

                return false;
            }

            /// <summary>
            /// The icon-path check runs first. A notification with no VD bundle, or with a bundle
            /// that lacks service_id, counts as a system notification and is always allowed. Only
            /// notifications that carry a service_id go through the service and account checks.
            /// </summary>
            public static VerificationResult VerifyNotification(NotificationEventArgs e, out NotificationInfo.VdDetails details)
            {
                if (!CheckSmackSecurity(e))
                {
                    details = null;
                    return VerificationResult.Denied;
                }

                // If TryGetVDDetails succeeds but service_id is missing, bundle is non-null here,
                // so details are still built from it.
                if (!e.TryGetVDDetails(out Bundle bundle) || !bundle.TryGetItem("service_id", out string serviceId))
                {
                    bool hasBundle = bundle != null;
                    NotiLogger.Info($"system notification hasBundle ? {hasBundle.ToString()}");
                    if (hasBundle)
                    {
                        details = new NotificationInfo.VdDetails(bundle);
                    }
                    else
                    {
                        details = null;
                    }

                    return VerificationResult.Allowed;
                }

                NotiLogger.Info($"service notification");
                details = new NotificationInfo.VdDetails(bundle);
                return IsAllowedNotification(details) ? VerificationResult.Allowed : VerificationResult.Denied;

            }

            /// <summary>
            /// Null details are allowed. Otherwise the service must be registered and switched on.
            /// A set ssoId must also equal the current login; if the login lookup returns null, any
            /// non-null ssoId fails to match and is denied.
            /// </summary>
            public static bool IsAllowedNotification(NotificationInfo.VdDetails details)
            {
                if (details == null)
                {
                    return true;
                }

                NotiLogger.Info($"ServiceId : {details.serviceid}");
                ServiceInfo service = details.serviceid == null ? null : ServiceManager.GetService(details.serviceid);
                if (service == null || !service.service_onoff_option)
                {
                    NotiLogger.Error("this notification is not allowed.");
                    return false;
                }

                if (details.ssoId != null) // ssoId must be set to this notification
                {
                    string ssoId = GetCurrentSsoId();
                    NotiLogger.Info($"data.ssoId : {details.ssoId}");
                    if (details.ssoId != ssoId)
                    {
                        NotiLogger.Error($"the accout({details.ssoId}) doesn't match the current account({ssoId}).");
                        return false;
                    }
                }

                return true;
            }

            /// <summary>
            /// Returns LoginId only when GetLoginInfo returns 0. Any other return code, or either
            /// caught exception, yields null.
            /// </summary>
            private static string GetCurrentSsoId()
            {
                try
                {
                    if (Sso.GetLoginInfo(out Sso.LoginInfo loginInfo) == 0)
                    {
                        return loginInfo.LoginId;
                    }
                }
                catch (System.InvalidOperationException ie)
                {
                    NotiLogger.Error("Failed to get sso id : InvaildOperationException - " + ie.Message);
                }
                catch (System.PlatformNotSupportedException pe)
                {
                    NotiLogger.Error("Failed to get sso id : PlatformNotSupportedException - " + pe.Message);
                }
                return null;
            }

            private static bool CheckSmackSecurity(NotificationEventArgs e)
            {
                // icon path check
                string path = @"zone/template/securedata";
                // Null Icon or SubIcon values pass. Only a path that contains the fixed fragment
                // denies the notification.
                if ((e.Icon?.Contains(path) ?? false) || e.SubIcon?.Contains(path) == true)
                {
                    NotiLogger.Error($"{e.AppID} request wrong icon path : {e.Icon} / {e.SubIcon}");
                    return false;
                }
                return true;
            }
        }

        // return IList<NotificationEventArgs>
        public static IList<NotificationEventArgs> GetNotificationEventArgsList()
        {
            NotiLogger.Info("GetList");
            // Returns the cached list object itself, not a copy, so callers see later edits. If
            // loading failed, this is whatever list was held before, which starts out empty.
            LoadNotificationList();

            return notificationList;
        }

        // return the number of noti
        public static int GetNotificationCount()
        {
            LoadNotificationList();
            return notificationList.Count;
        }

        internal enum EventType { Added, Updated, Deleted, DeleteAll }

        /// <summary>
        /// A known UniqueNumber is replaced in place whether the event is Added or Updated. An
        /// unknown number is inserted at the front only for Added. Deleted removes the first match,
        /// and DeleteAll empties the list. The count setting is written only when the size may have
        /// changed.
        /// </summary>
        internal static void SyncronizeNotificationList(int uniqueNumber, EventArgs e, EventType eventType)
        {
            if (SystemConfig.IsFlip) return;
            if (ManageNotificationCount == false) return;

            LoadNotificationList();
            // If loading failed, the event is dropped for the cache, and a later call will retry
            // the load.
            if (ListState != NotificationListLoadState.Loaded) return;

            NotiLogger.Info($"ProcessEvent");

            bool isChanged = true;
            int findIndex;

            switch (eventType)
            {
                case EventType.Added:
                //fallthrough
                case EventType.Updated:
                    findIndex = FindIndex(uniqueNumber);
                    NotificationEventArgs args = e as NotificationEventArgs;
                    // Added and Updated events must carry NotificationEventArgs. Other argument
                    // types leave the list untouched.
                    if (args == null) return;

                    if (findIndex == -1) // if added, insert
                    {
                        if (eventType == EventType.Added)
                        {
                            notificationList.Insert(0, args);
                            // Example: a cache holding 99 entries grows to 100 here, and the limit
                            // check then closes and deletes the entry at index 99.
                            CheckNotificationLimit(ref notificationList);
                        }
                        else // EventType.Update
                        {
                            NotiLogger.Error($"notification not found. ({uniqueNumber})");
                            isChanged = false;
                        }
                    }
                    else // if updated, change
                    {
                        // Remove then insert at the same index keeps the entry's position. The
                        // size does not change, so the setting write is skipped.
                        notificationList.RemoveAt(findIndex);
                        notificationList.Insert(findIndex, args);
                        isChanged = false;
                    }
                    break;
                case EventType.Deleted:
                    findIndex = FindIndex(uniqueNumber);
                    if (findIndex == -1)
                    {
                        NotiLogger.Debug($"notification not found. ({uniqueNumber})");
                        isChanged = false;
                    }
                    else
                        notificationList.RemoveAt(findIndex);
                    break;
                case EventType.DeleteAll:
                    notificationList.Clear();
                    break;
            }

            if (isChanged)
            {
                SetNotificationCount(notificationList.Count);
            }
        }

        /// <summary>
        /// Denied notifications never reach the cache or the view; they are closed and removed from
        /// the listener instead.
        /// </summary>
        internal static void ProcessNotificationAddEvent(NotificationEventArgs e)
        {
            NotiLogger.Error($"Added Noti Info : Caller : {e.AppID} Title : {e.Title} Message : {e.Content} / Tag : {e.Tag} / UniqueNumber :{e.UniqueNumber}");
            NotiLogger.Error($"    Icon: {e.Icon} SubIcon: {e.SubIcon}");

            if (NotificationVerifier.VerifyNotification(e, out NotificationInfo.VdDetails details) == NotificationVerifier.VerificationResult.Denied)
            {
                NotificationInfo notiInfo = new NotificationInfo(e) { Details = details };
                NotificationDataController.Instance.SendEvent(notiInfo, UserEventType.Closed);
                NotificationListenerManager.Delete(e.AppID, e.UniqueNumber);
                return;
            }

            NotificationInfo pushNotiInfo = new NotificationInfo(e) { Details = details };

            // An unloaded cache is not built here; it is filled from GetList on its next load.
            if (ListState == NotificationListLoadState.Loaded)
            {
                SyncronizeNotificationList(e.UniqueNumber, e, EventType.Added);
            }

            ViewManager.Instance.OnNotificationAdded(pushNotiInfo);
        }

        /// <summary>
        /// This fetch can delete excess notifications through CheckNotificationLimit before the
        /// count is written. ListState becomes Loaded only after both of those steps.
        /// </summary>
        internal static void LoadNotificationList()
        {
            if (ListState == NotificationListLoadState.Loaded) return; // cache case

            if (!ManageNotificationCount)
            {
                if (ListState != NotificationListLoadState.Loaded)
                {
                    ListState = NotificationListLoadState.Loaded;
                }
                NotiLogger.Warn("ManageNotificationCount Option is false");
                return;
            }

            if (SystemConfig.IsFlip)
            {
                NotiLogger.Warn("NotificationList is not provided in case of Flip");
                ListState = NotificationListLoadState.Loaded;
                return;
            }

            try
            {
                notificationList = NotificationListenerManager.GetList();
            }
            catch (Exception)
            {
                Tizen.Log.Error("NOTIFICATION_UI_APP", "Failed to get notification list.");
                ListState = NotificationListLoadState.Failed;
                return;
            }

            CheckNotificationLimit(ref notificationList);

            SetNotificationCount(notificationList.Count);

            ListState = NotificationListLoadState.Loaded;
            NotiLogger.Info("Done");
        }

        // member variable occured when a notification is added
        internal static void OnNotificationAdded(object sender, NotificationEventArgs e)
        {
            // Handles the listener's Added event. It filters out a repeat of the first recorded
            // UniqueNumber, then runs the normal add path.
            NotiLogger.Error($"Added Noti Info : Caller : {e.AppID}, Title : {e.Title}, Message : {e.Content}, / Tag : {e.Tag}, / UniqueNumber : {e.UniqueNumber}");

            isAddEventHandleWorking = true;
            // Example: the first event has UniqueNumber 5, so 5 is stored and processed. A later
            // add event with 5 is skipped, while 6 goes through.
            if (initialUniqueNumber == e.UniqueNumber)
            {
                NotiLogger.Error("same uid, skip");
                return;
            }

            if (initialUniqueNumber == -99)
            {
                NotiLogger.Error($"update initialUniqueNumber -> {e.UniqueNumber}");
                initialUniqueNumber = e.UniqueNumber;
            }

            ProcessNotificationAddEvent(e);
        }

        /// <summary>
        /// Unlike the add path, the view is updated before the cache. A denied update deletes the
        /// notification in the same way a denied add does.
        /// </summary>
        private static void OnNotificationUpdated(object sender, NotificationEventArgs e)
        {
            NotiLogger.Info($"OnNotificationUpdated");

            if (NotificationVerifier.VerifyNotification(e, out NotificationInfo.VdDetails details) == NotificationVerifier.VerificationResult.Denied)
            {
                NotificationInfo notiInfo = new NotificationInfo(e) { Details = details };
                NotificationDataController.Instance.SendEvent(notiInfo, UserEventType.Closed);
                NotificationListenerManager.Delete(e.AppID, e.UniqueNumber);
                return;
            }

            NotificationInfo updateNotiInfo = new NotificationInfo(e) { Details = details };

            ViewManager.Instance.OnNotificationUpdate(updateNotiInfo);
            SyncronizeNotificationList(e.UniqueNumber,e, EventType.Updated);
        }

        /// <summary>
        /// The cache is updated first, then the view is told which UniqueNumber was removed.
        /// </summary>
        private static void OnNotificationDeleted(object sender, NotificationDeleteEventArgs e)
        {
            SyncronizeNotificationList(e.UniqueNumber, e, EventType.Deleted);
            ViewManager.Instance.OnNotificationDeleted(e.UniqueNumber);
        }

        /// <summary>
        /// Reads the current setting and skips the write when the value is already equal.
        /// </summary>
        private static void SetNotificationCount(int count)
        {
            SystemSettings.GetValueInt(SystemSettingsKey.MainMenuNotificationCount, out int curr_count);
            if (count == curr_count)
            {
                return;
            }
            SystemSettings.SetValueInt(SystemSettingsKey.MainMenuNotificationCount, count);
            NotiLogger.Info(count.ToString());
        }

        /// <summary>
        /// The parameter shadows the static field and is the list that gets trimmed. Entries 0–98
        /// are kept. For example, with 101 entries the first pass removes index 99, the old index
        /// 100 shifts down, and the second pass removes it. Each removed entry is sent as Closed
        /// and deleted from the listener.
        /// </summary>
        private static void CheckNotificationLimit(ref IList<NotificationEventArgs> notificationList)
        {
            if (notificationList == null) return;

            NotiLogger.Info("Check maximum number of notifications");
            while (notificationList.Count > 99)
            {
                NotificationEventArgs deleteNoti = notificationList[99];
                NotiLogger.Info($"maximum count of notifications has been reached. deletes oldest noti. UniqueNumber({deleteNoti.UniqueNumber}) AppID({deleteNoti.AppID}) Message({deleteNoti.Content})");

                // remove view and object in message list
                NotificationInfo notiInfo = new NotificationInfo(deleteNoti);
                NotificationDataController.Instance.SendEvent(notiInfo, UserEventType.Closed);
                NotificationListenerManager.Delete(deleteNoti.AppID, deleteNoti.UniqueNumber);

                notificationList.RemoveAt(99);
            }
        }

        /// <summary>
        /// Linear scan that returns the first index whose UniqueNumber matches, or -1.
        /// </summary>
        private static int FindIndex(int uniqueNumber)
        {
            for (int i = 0; i < notificationList.Count; i++)
            {
                if (notificationList[i].UniqueNumber == uniqueNumber)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// A tick callback that returns true keeps the timer running; returning false stops it.
        /// </summary>
        private static void CreateRetryTimer(EventHandlerWithReturnType<object, Timer.TickEventArgs, bool> callback)
        {
            if (uiThreadTimer == null)
            {
                uiThreadTimer = new Timer(2000);
                uiThreadTimer.Tick += callback;
                uiThreadTimer.Start();
            }
        }

        /// <summary>
        /// Safe to call when no timer exists. Nulling the field lets a later failure create a new
        /// timer.
        /// </summary>
        internal static void RemoveRetryTimer()
        {
            if (uiThreadTimer != null)
            {
                uiThreadTimer.Stop();
                uiThreadTimer.Dispose();
                uiThreadTimer = null;
            }
        }

        /// <summary>
        /// When Init succeeds during a tick, this still returns true. The next tick, 2 seconds
        /// later, sees IsInitialized, disposes the timer and returns false.
        /// </summary>
        private static bool TryRegisterNotificationEvents(object source, Timer.TickEventArgs e)
        {
            if (!IsInitialized)
            {
                Init();
                return true;
            }

            NotiLogger.Error("DataProviderMaster is now available");
            RemoveRetryTimer();
            return false;
        }
    }
}
