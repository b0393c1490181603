/*
 * Shows the notification center, a list view placed at the right edge of the app's root view, and
 * keeps it in step with the notification listener. OnCreate builds the layout and starts an 800 ms
 * one-shot timer; its tick wires the view's buttons, fills the list from
 * NotificationDataController and sets IsListLoaded. Add, update and delete events are dropped
 * until that flag is set. Every close path goes through Destroy with a KPI close type, and
 * OnDestroy releases keys and focus, deletes any tracked pair notification, then disposes the
 * views and asks the app to exit. A pair notification is tracked in pairInfo and deleted when its
 * timer fires or the center closes.
 */
using System.Collections.Generic;
using NUIClass = Tizen.NUI;
using TV_FLUX = Tizen.TV.FLUX;
using Com.Quavilor.TV.NotificationApp.Models;
using Com.Quavilor.TV.NotificationApp.UI;
using Tizen.Applications.NotificationEventListener;
using NotificationAppTextResources;

namespace Com.Quavilor.TV.NotificationApp.Views
{
    internal class NotificationCenter : NotificationView
    {
        /// <summary>
        /// Frame layout that holds view and is attached to the root view; it is disposed either in
        /// OnPause or in OnHide after the disappear animation.
        /// </summary>
        private TV_FLUX.Component.Layout centerRightLayout;
        private NotificationCenterView view;

        /// <summary>
        /// One-shot timer from SetDelayTimer; it is non-null only until its first tick or until
        /// OnDestroy unsets it.
        /// </summary>
        private NUIClass.Timer delayTimer = null;
        /// <summary>
        /// At most one pair notification is tracked at a time; a newer pair added later overwrites
        /// it.
        /// </summary>
        private NotificationInfo pairInfo = null;

        /// <summary>
        /// Set only by the delay timer tick and cleared in OnDestroy; while false, listener events
        /// are ignored and focus is not restored.
        /// </summary>
        private bool IsListLoaded { get; set; } = false;

        public NotificationCenter() : base("NotiCenterHome", 60000, true){}

        public override NUIClass.BaseComponents.View GetUIView() => view;

        public override void OnNotificationAdded(NotificationInfo info)
        {
            // Events before the first load are dropped; the view gets the stored list in
            // OnDelayTimerTick instead.
            if (!IsListLoaded)
                return;

            // A notification that must not appear in the center is removed from both the data
            // controller and the listener rather than being shown.
            if (info.IsDisabledShowInCenter)
            {
                NotiLogger.Info("video notification not stored in center!");
                NotificationDataController.Instance.SendEvent(info, UserEventType.DeleteNotification);
                NotificationListenerManager.Delete(info.AppID, info.UniqueId);
                return;
            }

            AppStatus.IsNewNotification = true;
            view.AddItem(info);
            ViewManager.Instance.ResetHideTimer();

            if (info.IsPair == true)
            {
                // BannerHideTimeOut is taken as seconds, so a value of 5 starts a 5000 ms pair
                // timer.
                StartPairTimer((uint)(info.BannerHideTimeOut * 1000));
                pairInfo = info;
                NotiLogger.Info($"pairInfo added : uid {pairInfo.UniqueId}");
            }

            // send KPI log
            KPILogger.SendKPILog(KPILogger.CategoryType.NOTI_SHOW, new Dictionary<string, string> {
                { "caller",     info.AppID},
                { "svc_id",     info.Details?.serviceid},
                { "account",    info.Details?.ssoId},
                { "layout",     info.BannerType.ToString()},
                { "noti_cnt",   view.ItemCount.ToString()},
                { "bg",         KPILogger.Util.GetBackgroundSource()},
                { "sl",         "center"},
            });

            // The sound plays only after the item is added and the KPI log is sent.
            NotificationApp.Instance.PlayNotiSound();
        }


        public override void OnNotificationUpdated(NotificationInfo info)
        {
            if (!IsListLoaded)
                return;

            if (info.IsDisabledShowInCenter)
            {
                NotiLogger.Info("video notification not stored in center!");
                NotificationDataController.Instance.SendEvent(info, UserEventType.DeleteNotification);
                NotificationListenerManager.Delete(info.AppID, info.UniqueId);
                return;
            }

            AppStatus.IsNewNotification = true;
            view.UpdateItem(info);
            ViewManager.Instance.ResetHideTimer();

        }

        /// <summary>
        /// Items are removed by unique id only; no KPI log or sound is sent for deletions.
        /// </summary>
        public override void OnNotificationDeleted(int uniqueID)
        {
            if (!IsListLoaded)
                return;

            view.DeleteItem(uniqueID);
            ViewManager.Instance.ResetHideTimer();
        }

        public override void OnTimeOut()
        {
            Destroy(KPILogger.CloseType.Timeout);
        }

        #region Lifecycle
        protected override void OnCreate()
        {
            // Status 2 is set while the center is up; OnDestroy resets it to 0 and an exit key
            // sets it to -1.
            AppStatus.CurrentStatus = 2;
            AppStatus.IsFirstEnterIntoNotificationCenter = true;
            // The timer starts before view exists; the tick fills the list only if view is still
            // non-null by then.
            SetDelayTimer();

            centerRightLayout = new TV_FLUX.Component.Layout(TV_FLUX.Component.LayoutTypes.Frame);
            centerRightLayout.LayoutParam.Align = TV_FLUX.Component.Aligns.RightCenter;
            centerRightLayout.LayoutParam.Padding = new TV_FLUX.Component.Padding { Top = 5, Right = 5 };
            // RTL mirroring is turned off so the frame stays on the right edge.
            centerRightLayout.LayoutParam.EnableRTL = false;
            centerRightLayout.LayoutParam.ExpandWidthToUIArea = true;

            view = new NotificationCenterView();
            centerRightLayout.Add(view);
            NotificationApp.Instance.RootView.Add(centerRightLayout);
            NotificationApp.Instance.RootView.UpdateLayout();
            view.Appear();
        }

        /// <summary>
        /// Views are disposed at once, without the disappear animation; with view null, OnDestroy
        /// goes straight to TryExitAfter.
        /// </summary>
        protected override void OnPause()
        {
            NotiLogger.Info("Hidden by OnPause");

            if (null != view)
                view.UnparentAndDispose();
            view = null;

            if (null != centerRightLayout)
                centerRightLayout.UnparentAndDispose();
            centerRightLayout = null;

            Destroy(KPILogger.CloseType.Etc);
            base.OnPause();
        }

        /// <summary>
        /// Calling this again disposes the running timer first, so only one delay tick can be
        /// pending.
        /// </summary>
        private void SetDelayTimer()
        {
            if (delayTimer != null)
            {
                UnsetDelayTimer();
            }
            delayTimer = new NUIClass.Timer(800);
            delayTimer.Tick += OnDelayTimerTick;
            delayTimer.Start();
        }

        private void UnsetDelayTimer()
        {
            if (delayTimer == null)
                return;

            delayTimer.Stop();
            delayTimer.Dispose();
            delayTimer = null;
        }

        /// <summary>
        /// Handlers are attached here, not in OnCreate, so buttons respond only once the list is
        /// loaded. Returning false stops the NUI timer from repeating.
        /// </summary>
        bool OnDelayTimerTick(object source, NUIClass.Timer.TickEventArgs e)
        {
            if (view != null)
            {
                NotiLogger.Info("start drawing");
                view.OnDeleteAllButtonClick += OnDeleteAllButtonClicked;
                view.OnSettingButtonClick += OnSettingButtonClicked;
                view.OnReturnButtonClick += OnReturnButtonClicked;
                view.SetNotificationList(NotificationDataController.Instance.GetNotificationList());

                IsListLoaded = true;

                // Regarding pair noti
                NotificationInfo viewPairInfo = view.GetPairInfo();
                // A pair notification already in the stored list gets its pair timer started here,
                // replacing any pairInfo set earlier.
                if (viewPairInfo != null)
                {
                    pairInfo = viewPairInfo;
                    StartPairTimer((uint)(pairInfo.BannerHideTimeOut * 1000));
                }
            }

            UnsetDelayTimer();
            return false;
        }

        /// <summary>
        /// The hint is expected to be a KPILogger.CloseType; any other value, including null, is
        /// logged as Etc.
        /// </summary>
        protected override void OnDestroy(object hint)
        {
            NotiLogger.Info("OnDestory");
            UnsetDelayTimer();
            // A pair notification still tracked at close is reported as hidden by the user and
            // removed from the listener.
            if (pairInfo != null)
            {
                NotiLogger.Error($"pair noti {pairInfo.UniqueId} hide and deleted");
                NotificationDataController.Instance.SendEvent(pairInfo, UserEventType.HiddenByUser);
                NotificationListenerManager.Delete(pairInfo.AppID, pairInfo.UniqueId);
                pairInfo = null;
                StopPairTimer();
            }

            var closeType = KPILogger.CloseType.Etc;
            if (hint is KPILogger.CloseType)
                closeType = (KPILogger.CloseType)hint;
            SendKpiPG002(closeType);

            AppStatus.CurrentStatus = 0;
            IsListLoaded = false;

            NotiLogger.Info($"UnGrab keys and focus skip");
            ViewManager.Instance.UnregisterUsedKeys();
            NUIClass.Window.Instance.SetAcceptFocus(false);

            // With no view left there is nothing to animate, so exit is requested directly;
            // otherwise OnHide runs once Disappear finishes.
            if (view == null)
            {
                AppStatus.TryExitAfter(3);
            }
            else
            {
                view.Disappear(OnHide);
            }
            AppStatus.IsFirstEnterIntoNotificationCenter = true;
        }

        /// <summary>
        /// Disappear callback: disposes the view and its layout, then asks the app to exit.
        /// </summary>
        private void OnHide()
        {
            if (view != null)
            {
                view.UnparentAndDispose();
                view = null;
            }

            if (centerRightLayout != null)
            {
                centerRightLayout.UnparentAndDispose();
                centerRightLayout = null;
            }
            AppStatus.TryExitAfter(3);
        }

        protected override void OnUpdate() { }

        /// <summary>
        /// Focus goes first to the last focused view if it is still focusable and visible, then to
        /// the list view; before loading nothing is focused.
        /// </summary>
        protected override void OnFocusGained()
        {
            NotiLogger.Info("OnFocusGained");
            AppStatus.CurrentStatus = 2;
            ViewManager.Instance.RegisterUsedKeys();

            if (!IsListLoaded)
            {
                NotiLogger.Warn("Not in a proper state to perform this method");
            }
            else if (LastFocused != null && LastFocused.Focusable && LastFocused.Visibility)
            {
                NUIClass.FocusManager.Instance.SetCurrentFocusView(LastFocused);
            }
            else if (view != null)
            {
                NotiLogger.Info("SetFocus to the view");
                view.SetFocus();
            }
            else
            {
                NotiLogger.Error("nothing to be focused");
            }
        }
        #endregion       
        
        private void OnSettingButtonClicked()
        {

            // The KPI log uses creationTime, so du is the number of seconds the center has been
            // open.
            NotificationApp.Instance.ShowSettingPopup(null);

            // send KPI log
            KPILogger.SendKPILog(KPILogger.CategoryType.SETTING_SEL, new Dictionary<string, string>{
                { "du",         KPILogger.Util.GetDurationSec(creationTime).ToString()},
                { "noti_cnt",   KPILogger.Util.TryGetNotificationCount()},
                { "bg",         KPILogger.Util.GetBackgroundSource()},
            });
        }

        /// <summary>
        /// An empty list gets a single OK button; otherwise Delete runs DeleteAll and Cancel does
        /// nothing.
        /// </summary>
        private void OnDeleteAllButtonClicked()
        {
            var vm = new PopupViewModel();
            vm.Title = Resources.COM_SID_DELETE_ALL;
            if (view.ItemCount == 0)
            {
                vm.Message = Resources.TV_SID_THERE_NO_NOTIFICATIONS;
                vm.AddButton(Resources.COM_SID_OK, null);
            }
            else
            {
                vm.Message = Resources.TV_SID_NOTIFI_DO_U_WANT_DEL_ALL_NOTI;
                vm.AddButton(Resources.COM_SID_DELETE, DeleteAll);
                vm.AddButton(Resources.COM_SID_CANCEL, null);
            }
            ViewManager.Instance.Add(new InfomationPopup(vm));

            // send KPI log
            KPILogger.SendKPILog(KPILogger.CategoryType.DELETE_SEL, new Dictionary<string, string>{
                { "du",         KPILogger.Util.GetDurationSec(creationTime).ToString()},
                { "noti_cnt",   KPILogger.Util.TryGetNotificationCount()},
                { "bg",         KPILogger.Util.GetBackgroundSource()},
            });
        }

        /// <summary>
        /// Events are sent for each item read from the view before the view and the data controller
        /// are cleared; reversing this order would leave nothing to report.
        /// </summary>
        public void DeleteAll()
        {
            var list = view.GetNotificationList();
            if(list != null)
            {
                foreach (var item in list)
                {
                    NotificationDataController.Instance.SendEvent(item, UserEventType.DeleteNotification);
                }
            }
            view.DeleteAll();
            NotificationDataController.Instance.DeleteAll();
        }

        /// <summary>
        /// Any key other than XF86Exit or XF86Back still closes the center, with close type Etc.
        /// </summary>
        public override void OnExitKeyReceived(string key)
        {
            var closeType = KPILogger.CloseType.Etc;

            switch(key)
            {
                case "XF86Exit":
                    closeType = KPILogger.CloseType.Exit;
                    // Disposing the view here makes OnDestroy skip the disappear animation.
                    if (null != view)
                        view.UnparentAndDispose();
                    view = null;
                    break;
                case "XF86Back":
                    closeType = KPILogger.CloseType.Return;
                    break;
            }

            AppStatus.CurrentStatus = -1;
            Destroy(closeType);
        }

        private void OnReturnButtonClicked()
        {
            Destroy(KPILogger.CloseType.ClickButton);
        }

        /// <summary>
        /// A failure while building or sending the log is caught and logged so OnDestroy continues.
        /// </summary>
        private void SendKpiPG002(KPILogger.CloseType closeType)
        {
            try
            {
                var dict = new Dictionary<string, string> {
                    { "noti_cnt",   KPILogger.Util.TryGetNotificationCount() },
                    { "du",         KPILogger.Util.GetDurationSec(creationTime).ToString() },
                    { "ct",         closeType.ToString() },
                    { "bg",         KPILogger.Util.GetBackgroundSource() },
                };
                KPILogger.SendKPILog(KPILogger.CategoryType.NOTI_CENTER, dict);
            }
            catch (System.Exception ex)
            {
                NotiLogger.Error("Failed to send data. Skipped");
                NotiLogger.Error(ex.Message);
            }
        }

        protected override void OnDimmed()
        {
        }

        protected override void OnDimRemoved()
        {
        }

        /// <summary>
        /// The expired pair is reported as a timeout and deleted from the listener before the base
        /// handler decides the timer's return value.
        /// </summary>
        protected override bool OnPairTimeOut(object source, NUIClass.Timer.TickEventArgs e)
        {
            if (pairInfo != null)
            {
                NotiLogger.Error($"pair noti {pairInfo.UniqueId} timeout and deleted");
                NotificationDataController.Instance.SendEvent(pairInfo, UserEventType.HiddenByTimeout);
                NotificationListenerManager.Delete(pairInfo.AppID, pairInfo.UniqueId);
                pairInfo = null;
            }
            return base.OnPairTimeOut(source, e);
        }
    }
}
