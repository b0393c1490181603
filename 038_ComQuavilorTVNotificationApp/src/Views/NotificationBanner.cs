/*
 * Shows notifications as a banner in the top-right corner: a main banner view and an optional
 * secondary "pair" view, both children of one absolute layout added to the app's root view. Events
 * usually do not dispose a view directly. They record an AfterHiddenAction and a close type and
 * request a hide, and the later PopupHiddenFinished event acts on that record: it rebuilds the
 * view, disposes it or opens the notification center. The main and pair views keep separate info
 * fields, actions and timers. When both views are gone the banner destroys itself and asks the app
 * to exit. CanShow decides which notifications may appear.
 */
using System;
using System.Collections.Generic;
using Com.Quavilor.TV.NotificationApp.Models;
using Com.Quavilor.TV.NotificationApp.UI;
using Com.Quavilor.TV.NotificationApp.Voice;
using NotificationAppTextResources;
using Tizen.Applications;
using Tizen.Applications.NotificationEventListener;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Constants;
using Tizen.TV.Application;
using Tizen.TV.Application.Window;
using Tizen.TV.FLUX.Component;
using Tizen.TV.System.UsbSwitch;
using static Tizen.TV.FLUX.Component.LayoutParam;
using static Com.Quavilor.TV.NotificationApp.Models.NotificationInfo;

namespace Com.Quavilor.TV.NotificationApp.Views
{
    
    /// <summary>
    /// Lifecycle and input hooks are overrides of NotificationView. HideTime and the pair timer are
    /// both set from BannerHideTimeOut times 1000. KPI logs are sent when a banner shows, when the
    /// main banner hides and when view-all is selected.
    /// </summary>
    internal class NotificationBanner : NotificationView
    {
        public enum AfterHiddenAction
        {
            /// <summary>
            /// The main view is rebuilt from newInfo once its hide animation ends. For the pair
            /// view, the same value makes the pair recreate itself instead of being disposed.
            /// </summary>
            CreateNewBanner,
            /// <summary>
            /// The hidden view is disposed. This is the starting value of both action fields.
            /// </summary>
            Close,
            /// <summary>
            /// The notification center opens after the main banner hides. While this is set, the
            /// add, update and delete handlers skip their UI work.
            /// </summary>
            EnterNotiCenter,
        }

        //for dispose
        public NotificationBannerView bannerView = null;
        /// <summary>
        /// The secondary view, inserted as the layout's first child. It has its own timer and its
        /// own hidden action, and it is disposed separately from the main view.
        /// </summary>
        public NotificationBannerView pair_bannerView = null;
        /// <summary>
        /// The main item. The constructor sets this or pair_info but not both, and OnCreate checks
        /// pair_info to decide which view to build.
        /// </summary>
        public NotificationInfo info = null;
        public NotificationInfo pair_info = null;
        /// <summary>
        /// The notification waiting to replace the main banner. PopupHiddenFinished copies it into
        /// info and clears it before CreateBannerView runs.
        /// </summary>
        NotificationInfo newInfo;
        /// <summary>
        /// Container for both views. OnDestroy disposes it and sets the field to null.
        /// </summary>
        Layout topRightLayout = new Layout(LayoutTypes.Absolute);

        /// <summary>
        /// Decides what PopupHiddenFinished does for the main view. The setter ignores an unchanged
        /// value and logs every real change.
        /// </summary>
        private AfterHiddenAction afterHiddenAction = AfterHiddenAction.Close;
        internal AfterHiddenAction ActionAfterPopupHidden
        {
            get
            {
                return afterHiddenAction;
            }
            set
            {
                if (value == afterHiddenAction)
                    return;
                NotiLogger.Debug($"After Hidden has been changed to {value} from {afterHiddenAction}");
                afterHiddenAction = value;
            }
        }
        /// <summary>
        /// Same role for the pair view. It is read only when the hidden event comes from
        /// pair_bannerView.
        /// </summary>
        private AfterHiddenAction pairAfterHiddenAction = AfterHiddenAction.Close;

        /// <summary>
        /// Reason for the current hide. DestroyOrHideBanner stores it; the hide handlers read it to
        /// choose the timeout event and to fill the KPI log.
        /// </summary>
        protected KPILogger.CloseType closeType = KPILogger.CloseType.Etc;
        /// <summary>
        /// Index of the button that receives focus. OnFocusGained sets it and GetVoiceGuideMessage
        /// reuses it for the spoken text.
        /// </summary>
        private int defaultBtn = 0;//for process outside event

        //newly add, wait banner disappear ani to destroy
        private List<NotificationInfo> noShowInCenterNotifications = null;
        /// <summary>
        /// True when the most recent view built was a pair. OnCreate and OnNotificationAdded reset
        /// it before building.
        /// </summary>
        private bool IsNewNotificationPair = false;

        /// <summary>
        /// The timeout is multiplied by 1000 for the base, so a BannerHideTimeOut of 10 becomes
        /// 10000. Only one of info and pair_info is assigned, depending on IsPair.
        /// </summary>
        public NotificationBanner(NotificationInfo info) :
            base("Banner", info.BannerHideTimeOut * 1000, true)
        {
            NotiLogger.Info($"NotificationBanner {info.IsPair}");
            if (info.IsPair)
                pair_info = info;
            else
                this.info = info;
        }

        /// <summary>
        /// Returns only the main view. This is null when only a pair is showing or after the main
        /// view has been disposed.
        /// </summary>
        public override View GetUIView()
        {
            return bannerView;
        }

        /// <summary>
        /// A notification rejected by CanShow still refreshes the view-all count on the main
        /// banner. A pair goes to its own view and leaves the main one alone. For a main item, the
        /// current item is first reported, then the new item is stored in newInfo and shown after a
        /// hide with CreateNewBanner.
        /// </summary>
        public override void OnNotificationAdded(NotificationInfo info)
        {
            if (!CanShow(info))
            {
                bannerView?.CreateOrUpdateViewAllButton(NotificationDataProvider.GetNotificationCount());
                return;
            }

            IsNewNotificationPair = false;
            if (info.IsPair)
            {
                NotiLogger.Info("show pair noti, icon path: " + info.IconPath);
                pair_info = info;
                CreatePairBannerView(info);
                IsNewNotificationPair = true;
                NotiLogger.Info($"IsNewNotificationPair {IsNewNotificationPair}");
            }
            else
            {
                if (this.info != null && bannerView != null)
                {
                    // The event is skipped only while the hide animation plays and the uid is
                    // unchanged. For example, uid 7 replaced by uid 7 mid-hide sends nothing,
                    // while uid 7 replaced by uid 8 sends it.
                    if (!bannerView.IsDisappearAniPlaying || info.UniqueId != this.info.UniqueId)
                        NotificationDataController.Instance.SendEvent(this.info, UserEventType.UpdatedBeforeShow);
                    // While the banner heads to the center, the new item is only recorded, and no
                    // hide or rebuild is requested.
                    if (ActionAfterPopupHidden == AfterHiddenAction.EnterNotiCenter)
                    {
                        NotiLogger.Info("Entering Noti-Center, ignore banner add UI");
                        newInfo = info;
                        this.info = info;
                        return;
                    }
                }
                newInfo = info;
                // If the main view exists, this requests a hide and the rebuild happens in
                // PopupHiddenFinished. If it does not, DestroyOrHideBanner builds the view at
                // once.
                DestroyOrHideBanner(KPILogger.CloseType.Etc, AfterHiddenAction.CreateNewBanner);
                this.info = info;
            }
        }


        /// <summary>
        /// Updates in place only an ongoing-progress item with the same uid and the same button
        /// count on an existing main view. Every other update is replayed as a fresh add.
        /// </summary>
        public override void OnNotificationUpdated(NotificationInfo info)
        {
            if (info == null)
            {
                NotiLogger.Error("info is null");
                return;
            }
            // While the view is hiding in order to switch to newInfo, updates are dropped unless
            // the pending item is an ongoing-progress item.
            if (bannerView != null && bannerView.IsDisappearAniPlaying && ActionAfterPopupHidden == AfterHiddenAction.CreateNewBanner && newInfo.ItemType != ItemTypeEnum.OngoingProgress)
            {
                NotiLogger.Error("in motion switch state, ignore update!");
                return;
            }
            // Example: uid 5, progress, 2 buttons, updated to uid 5, progress, 2 buttons stays in
            // place. The same uid with 3 buttons, or a non-progress item, redraws through
            // OnNotificationAdded.
            if (!(this.info != null && bannerView != null && this.info.UniqueId == info.UniqueId && info.ButtonNum == this.info.ButtonNum && info.ItemType == ItemTypeEnum.OngoingProgress))
            {
                NotiLogger.Error("re-draw banner");
                OnNotificationAdded(info);
            }
            else
            {
                // On the way to the center only the data is kept current. Opacity, layout, focus
                // and the hide delay are left untouched.
                if (ActionAfterPopupHidden == AfterHiddenAction.EnterNotiCenter)
                {
                    NotiLogger.Info("Entering Noti-Center, ignore banner update UI");
                    this.info = info;
                    bannerView.Notification = info;
                    return;
                }
                NotiLogger.Info("updateInfo");
                this.info = info;
                bannerView.Notification = info;
                // Forces full opacity, as OnUpdate and OnAfterBannerShow also do.
                bannerView.Opacity = 1.0f;
                bannerView.CreateOrUpdateViewAllButton(NotificationDataProvider.GetNotificationCount());
                bannerView.UpdateLayout();
                // Focus is restored only when nothing holds it and this banner is the view
                // manager's current view, so an update does not take focus from another view.
                if (FocusManager.Instance.GetCurrentFocusView() == null)
                {
                    if (ViewManager.Instance.Current?.Name == Name)
                    {
                        SetFocus();
                    }
                }
                // Restarts the hide delay with the updated item's timeout times 1000.
                this.HideTime = info.BannerHideTimeOut * 1000;
            }
        }

        /// <summary>
        /// Routes a deletion by uid. The main item hides with CloseType.Etc, the pair item
        /// disappears, and any other uid only refreshes the view-all count.
        /// </summary>
        public override void  OnNotificationDeleted(int uid)
        {
            // Returns when neither the main pair (view and info) nor the pair-banner pair (view
            // and info) is complete.
            if ((bannerView == null || info == null) && (pair_bannerView == null || pair_info == null))
            {
                NotiLogger.Info("no noti existing, ignore delete!");
                return;
            }

            // Without this return, DestroyOrHideBanner would overwrite EnterNotiCenter with Close,
            // even mid-animation, and the center would not open.
            if (ActionAfterPopupHidden == AfterHiddenAction.EnterNotiCenter)
            {
                NotiLogger.Info("Entering Noti-Center, ignore delete UI");
                return;
            }

            if (info != null && uid == info.UniqueId)
            {
                    NotiLogger.Info("CurrentBanner is going to be deleted");
                    DestroyOrHideBanner(KPILogger.CloseType.Etc);
            }
            else if(pair_info != null && uid == pair_info.UniqueId)
            {
                    NotiLogger.Info("Current pair Banner will be deleted");
                    // The pair disappears with whatever pairAfterHiddenAction already holds; the
                    // value is not reset here.
                    pair_bannerView?.Disappear();
            }
            else
            {
                bannerView?.CreateOrUpdateViewAllButton(NotificationDataProvider.GetNotificationCount());
            }
        }

        /// <summary>
        /// Reports whether the most recent view built by OnCreate or OnNotificationAdded was a
        /// pair.
        /// </summary>
        public bool IsNewNotificationPairType()
        {
            NotiLogger.Info($"IsNewNotificationPair {IsNewNotificationPair}");
            return IsNewNotificationPair;
        }
        
        /// <summary>
        /// The Timeout close type makes PopupHiddenFinished send UnDisplayed for the main item.
        /// </summary>
        public override void OnTimeOut()
        {
            DestroyOrHideBanner(KPILogger.CloseType.Timeout);
        }

        /// <summary>
        /// The pair skips the hide-request step: it disappears at once with action Close, its item
        /// is reported UnDisplayed, and the main banner moves up into the freed space.
        /// </summary>
        protected override bool OnPairTimeOut(object source, Timer.TickEventArgs e)
        {
            pairAfterHiddenAction = AfterHiddenAction.Close;
            pair_bannerView.Disappear();

            //if pair banner view timeout, the pair data remain in data center and old data was cleared
            if (pair_bannerView.Notification != null)
                NotificationDataController.Instance.SendEvent(pair_bannerView.Notification, UserEventType.UnDisplayed);
            bannerView?.BannerMoveUp();
            
            return base.OnPairTimeOut(source, e);
        }
        
        /// <summary>
        /// Builds the shared layout and then one view, chosen by which info field the constructor
        /// filled.
        /// </summary>
        protected override void OnCreate()
        {
            AppStatus.CurrentStatus = AppStatus.StatusValue.Banner;
            // -1 means no time has been recorded yet, so only the first banner's CreateTime is
            // kept.
            if (AppStatus.firstShownNotificationTime == -1)
                AppStatus.firstShownNotificationTime = pair_info != null ? pair_info.CreateTime : info.CreateTime;

            NotiLogger.Info("OnCreate");

            topRightLayout.Name = "topRightLayout";

            // Pinned top-right with right-to-left mirroring off, so the banner stays at the right
            // edge in RTL languages too. The padding of 5 is also used when the pair's X position
            // is computed.
            topRightLayout.LayoutParam.Align = Aligns.TopRight;
            topRightLayout.LayoutParam.EnableRTL = false;
            topRightLayout.LayoutParam.Padding = new Padding() { Top = 5, Right = 5 };
            topRightLayout.LayoutParam.ExpandWidthToUIArea = true;

            NotificationApp.Instance.RootView.Add(topRightLayout);
            IsNewNotificationPair = false;
            if (pair_info != null)
            {
                CreatePairBannerView(pair_info);
                IsNewNotificationPair = true;
                NotiLogger.Info($"IsNewNotificationPair {IsNewNotificationPair}");
            }
            else
            {
                CreateBannerView();
            }
        }

        /// <summary>
        /// Removes from the store every item that CreateBannerView queued for exclusion from the
        /// center; each one gets a Closed event and a Delete. The list is nulled afterwards, so a
        /// second call does nothing.
        /// </summary>
        private void DestroyNoDisplayInCenterNoti()
        {
            if (noShowInCenterNotifications != null)
            {
                foreach (NotificationInfo item in noShowInCenterNotifications)
                {
                    NotiLogger.Error($"Destroy the noti disabled in center : {item.UniqueId}");
                    NotificationDataController.Instance.SendEvent(item, UserEventType.Closed);
                    NotificationDataController.Instance.Delete(item.AppID, item.UniqueId);
                }
                noShowInCenterNotifications.Clear();
                noShowInCenterNotifications = null;
            }
        }
            
        /// <summary>
        /// Sets the USB switch back to 1 (OnFocusGained sets 0), clears the app status flags and
        /// disposes the views.
        /// </summary>
        protected override void OnDestroy(object hint)
        {
            NotiLogger.Info("OnDestory");

            DestroyNoDisplayInCenterNoti();

            NotiLogger.Info("SetUsbSwitch(1)");
            UsbSwitchAPI.SetUsbSwitch(1);
            AppStatus.CurrentStatus = AppStatus.StatusValue.None;
            AppStatus.IsNewNotification = false;

            if (bannerView != null)
            {
                // A main view still animating out is not disposed here, and its field is kept.
                if (bannerView.IsDisappearAniPlaying)
                {
                    NotiLogger.Info("wait hide ani");
                }
                else
                {
                    NotiLogger.Info("Remove bannerView");
                    this.bannerView.UnparentAndDispose();
                    this.bannerView = null;
                }   
            }            
            this.info = null;
            

            // Stopped before the pair view is disposed, because OnPairTimeOut dereferences
            // pair_bannerView without a null check.
            StopPairTimer();
            if (pair_bannerView != null)
                pair_bannerView.UnparentAndDispose();
            pair_bannerView = null;

            topRightLayout.UnparentAndDispose();
            topRightLayout = null;
        }

        /// <summary>
        /// Reapplies the current main item to its view and refocuses. Nothing happens when only a
        /// pair is shown.
        /// </summary>
        protected override void OnUpdate()
        {
            if (info != null && bannerView != null)
            {
                bannerView.Notification = info;
                bannerView.CreateOrUpdateViewAllButton(NotificationDataProvider.GetNotificationCount());
                bannerView.Opacity = 1.0f;
                SetFocus();
            }
        }


        /// <summary>
        /// Chooses the button to focus. A toast with no buttons, or a pair shown with no main
        /// banner, keeps focus off the buttons and leaves the USB switch unchanged.
        /// </summary>
        protected override void OnFocusGained()//especial case
        {            
            NotiLogger.Debug("OnFocusGained");
            // Reset first, so an index from an earlier notification is not carried over.
            defaultBtn = 0;
            // A pair shown alone has no main banner (and no info): there is nothing to focus.
            if (bannerView == null)
                return;
            if (info.ActiveStyleArgs != null)
            {
                // when changed notification to toast, 
                // set activeStyleArgs to null, 
                // and jsapp calls update after activeStyleArgs.hasButton = false,
                // defaultBtn still not 0, so fix it.
                defaultBtn = (int)info.ActiveStyleArgs.DefaultButton;
                if (bannerView.btnContents != null 
                    && bannerView.btnContents.Buttons.Length == 0)
                {
                    NotiLogger.Debug($"toast has no button, ActiveStyleArgs.DefaultButton -> {defaultBtn}");
                    AppStatus.CurrentStatus = AppStatus.StatusValue.Banner;
                    return;
                }

                // An out-of-range default falls back to the first button. For example,
                // DefaultButton 3 with ButtonNum 2, or -1, becomes 0.
                if (defaultBtn >= info.ButtonNum || defaultBtn < 0)
                {
                    defaultBtn = 0;
                }
            }
            // A second check against the buttons actually built, which can number fewer than
            // ButtonNum. For example, index 1 with one built button falls back to 0.
            if(bannerView.btnContents?.Buttons != null && defaultBtn >= bannerView.btnContents?.Buttons.Length)
            {
                NotiLogger.Info($"defaultBtn {defaultBtn} exceeds current button size {bannerView.btnContents?.Buttons.Length}");
                defaultBtn = 0;
                // A toast left with no buttons has none to focus, as above.
                if (bannerView.btnContents.Buttons.Length == 0)
                {
                    AppStatus.CurrentStatus = AppStatus.StatusValue.Banner;
                    return;
                }
            }

            NotiLogger.Info($"Set focus to button {defaultBtn}");
            // When btnContents is null, the null-conditional yields null, and that null is passed
            // as the focus view.
            FocusManager.Instance.SetCurrentFocusView(bannerView.btnContents?.Buttons[defaultBtn] as View);
            NotiLogger.Info("SetUsbSwitch(0)");
            // 0 is set only here, when a button takes focus; OnDestroy sets 1 again.
            UsbSwitchAPI.SetUsbSwitch(0);

            AppStatus.CurrentStatus = AppStatus.StatusValue.Banner;
        }

        /// <summary>
        /// Closes at once. Items still visible are reported as UpdatedBeforeShow, and the pair item
        /// is deleted while the main item is not. Both actions become Close, so no pending rebuild
        /// or center entry survives the Destroy call.
        /// </summary>
        protected override void OnPause()
        {
            NotiLogger.Info("OnPause called");
            DestroyNoDisplayInCenterNoti();
            // remove banner view and send event
            if (bannerView != null &&
                bannerView.Notification != null &&
                !bannerView.IsDisappearAniPlaying)
            {
                NotificationDataController.Instance.SendEvent(bannerView.Notification, UserEventType.UpdatedBeforeShow);
            }

            // remove pairbanner view and send event
            if (pair_bannerView != null &&
                pair_bannerView.Notification != null &&
                !pair_bannerView.IsDisappearAniPlaying)
            {
                NotificationDataController.Instance.SendEvent(pair_bannerView.Notification, UserEventType.UpdatedBeforeShow);
                NotificationDataController.Instance.Delete(pair_bannerView.Notification.AppID, pair_bannerView.Notification.UniqueId);
            }

            // destroy view without animation
            pairAfterHiddenAction = AfterHiddenAction.Close;
            ActionAfterPopupHidden = AfterHiddenAction.Close;
            Destroy();
        }

       //======================================= Event handler ======================================

        // this function is called by NotificationBannerView.UserViewAllButton.Clicked
        private void OnViewAllButtonClicked()
        {
            // Duration is measured from creationTime, a base-class field, not from the item's
            // CreateTime that SendKpiPG001 uses.
            Dictionary<string, string> dicPayload = new Dictionary<string, string>
            {
                { "du", KPILogger.Util.GetDurationSec(creationTime).ToString() },
                { "noti_cnt", KPILogger.Util.TryGetNotificationCount() },
                { "bg", KPILogger.Util.GetBackgroundSource() },
            };
            KPILogger.SendKPILog(KPILogger.CategoryType.VIEW_ALL_SEL, dicPayload);

            // banner itself must clear
            DestroyOrHideBanner(KPILogger.CloseType.Etc, AfterHiddenAction.EnterNotiCenter);
        }

        /// <summary>
        /// Shows info in the main view. The first time, it builds a new view and subscribes to it;
        /// later, it reports the old item as UpdatedBeforeShow and rebuilds the same view in place.
        /// PopupHiddenFinished with CreateNewBanner also lands here and reuses the view it just
        /// hid.
        /// </summary>
        private void CreateBannerView()
        {
            if (bannerView == null)
            {
                NotiLogger.Info("create new banner");
                bannerView = new NotificationBannerView(info);
                // Three handlers are attached here. The Close branch of PopupHiddenFinished
                // detaches these same three before disposing the view.
                bannerView.PopupEvent += OnNotificationPopupEvent;
                bannerView.ViewAllButtonClick += OnViewAllButtonClicked;
                bannerView.HideReady += OnBannerViewHideReady;

                topRightLayout.Add(bannerView);
                bannerView.UpdateLayout();

                bannerView.Appear();
                // Resets the action, so a CreateNewBanner or EnterNotiCenter left over from
                // earlier does not apply to the new view.
                ActionAfterPopupHidden = AfterHiddenAction.Close;
                NotificationApp.Instance.RootView.UpdateLayout();
            }
            else
            {
                NotiLogger.Info("bannerView existing, reCreate GUI");
                /* 
                 * a banner which has the same uid or another uid
                 * would be renewed
                 * the former is to prevent the same banner from
                 * disappearing and appearing again, and be flushed
                 * the latter is to make kind of new feeling when 
                 * another kind of banner comes in
                 */
                if (bannerView.Notification != null)
                {
                    NotificationDataController.Instance.SendEvent(bannerView.Notification, UserEventType.UpdatedBeforeShow);
                }
                bannerView?.ReCreateGUI(info);
                bannerView?.ReAppear();
            }

            // Each new or rebuilt banner postpones the screensaver, as the pair path also does.
            Screensaver.ResetTimeout();

            //Determine whether to add notification to recent data
            if (noShowInCenterNotifications == null)
            {
                // The list is created on demand and nulled after it is flushed, so it is recreated
                // here on the next show.
                noShowInCenterNotifications = new List<NotificationInfo>();
            }
            // Items flagged IsDisabledShowInCenter are kept until OnPause or OnDestroy. There they
            // are closed and deleted, so they do not remain in the store.
            if (info.IsDisabledShowInCenter)
            {
                NotiLogger.Error($"add noShowCenterNotification : {info.UniqueId}");
                noShowInCenterNotifications.Add(info);
            }      
        }

        /// <summary>
        /// A first pair is inserted before the main view. If a main banner exists, the pair starts
        /// invisible while the main banner slides down by the pair's height. A later pair makes the
        /// existing one morph out into the new item, and the main banner follows to the returned
        /// position. The pair timer restarts in both cases.
        /// </summary>
        private void CreatePairBannerView(NotificationInfo info)
        {
            if (pair_bannerView == null)
            {
                pairAfterHiddenAction = AfterHiddenAction.Close;
                pair_bannerView = new NotificationBannerView(info);
                pair_bannerView.PopupEvent += OnNotificationPopupEvent;
                
                // Only PopupEvent is subscribed; the pair has no view-all or hide-ready handling.
                topRightLayout.Insert(0, pair_bannerView);
                pair_bannerView.UpdateLayout();

                if (bannerView != null)
                {
                    //the pair form is only invented to be the first morph from animation,
                    //so be invisible at the beginning
                    pair_bannerView.Opacity = 0.0f;
                    // Right-aligns the pair inside the 5-unit padding. A 1920-wide layout and a
                    // 600-wide pair give X = 1920 - 600 - 5 = 1315.
                    pair_bannerView.UnitPositionX = topRightLayout.UnitSizeWidth - pair_bannerView.UnitSizeWidth - 5;
                    NotiLogger.Info($"pair banner dest Unit height : {pair_bannerView.UnitSizeHeight}");
                    // When BannerMoveDownFinished arrives for this move, the handler only
                    // relayouts the root.
                    bannerView.BannerMoveDown(pair_bannerView.UnitSizeHeight);
                }
                else
                {
                    NotificationApp.Instance.RootView.UpdateLayout();
                }
                pair_bannerView.Appear();
            }
            else
            {
                // Set before Disappear, so the pair's PopupHiddenFinished recreates the view
                // instead of disposing it; that handler then resets the value to Close.
                pairAfterHiddenAction = AfterHiddenAction.CreateNewBanner;
                if (pair_bannerView.Notification != null)
                    NotificationDataController.Instance.Delete(pair_bannerView.Notification.AppID, pair_bannerView.Notification.UniqueId);
                // Disappear receives the new item and returns a Y position, and the main banner is
                // moved to that position.
                int posY = pair_bannerView.Disappear(pairAfterHiddenAction == AfterHiddenAction.CreateNewBanner, info);
                if (bannerView != null)
                {
                    NotiLogger.Info($"banner locate to new posY : {posY}");
                    bannerView.BannerAdjustPosition(posY);
                }
            }
            // Timeout times 1000, cast to uint: 8 becomes 8000. The timer restarts for every pair,
            // whether new or replacing.
            StartPairTimer((uint)(info.BannerHideTimeOut * 1000));
            Screensaver.ResetTimeout();
        }

        //Event Handler
        private void OnBannerViewHideReady()
        {
            // Runs on the main view's HideReady event. Nothing happens once the view or its item
            // is gone.
            if (bannerView == null || bannerView.Notification == null)
                return;
            if(ActionAfterPopupHidden == AfterHiddenAction.EnterNotiCenter)
            {
                // When the center is about to open, the pair leaves along with the main banner.
                // Its pairAfterHiddenAction is not changed here, so its hidden handler acts on
                // whatever value the field holds.
                if (pair_bannerView != null)
                {
                    pair_bannerView.Disappear();
                    // remove pairbanner view and send event
                    if ( pair_bannerView.Notification != null)
                        NotificationDataController.Instance.SendEvent(pair_bannerView.Notification, UserEventType.UpdatedBeforeShow);
                }
            }

            // The flag and newInfo tell the view whether to morph into the next item. The result
            // arrives later as PopupHiddenFinished.
            bannerView.Disappear(ActionAfterPopupHidden == AfterHiddenAction.CreateNewBanner, newInfo); //let listener handle it
            ViewManager.Instance.HideTimer.Stop();
            // The KPI reports the close type stored by the DestroyOrHideBanner call that started
            // this hide.
            SendKpiPG001(closeType);
        }

        /// <summary>
        /// Shared by the add, delete, timeout, button, view-all and exit paths. It records the
        /// follow-up action and close type before any check. So a call made while the hide
        /// animation plays still changes what PopupHiddenFinished does: for example, a timeout
        /// during a switch turns CreateNewBanner into Close.
        /// </summary>
        private void DestroyOrHideBanner(KPILogger.CloseType closeType, AfterHiddenAction action = AfterHiddenAction.Close)
        {
            ActionAfterPopupHidden = action;
            this.closeType = closeType;
            NotiLogger.Info($"action {ActionAfterPopupHidden} closetype {this.closeType}");

            // With no main view there is nothing to hide. A CreateNewBanner request builds the
            // view at once, and info is first set to newInfo when a pair is showing.
            if (bannerView == null)
            {
                if (action == AfterHiddenAction.CreateNewBanner)
                {
                    if (pair_bannerView != null )
                    {
                        info = newInfo;
                    }
                    CreateBannerView();
                }
                else
                {
                    NotiLogger.Error("BannerView is null");
                }
                return;
            }

            if (bannerView.IsDisappearAniPlaying)
            {
                NotiLogger.Error("HideAni is playing.. AfterAction is " + ActionAfterPopupHidden.ToString());
                return;
            }

            bannerView.RequestHide();
        }

        //On Popup event handler
        //the time to send this counts on the callee's thread funtion"OnDisappearAniEnd"
        private void OnNotificationPopupEvent(object sender, PopupEventArgs e)
        {
            // Events from both views arrive here. The sender is compared by reference with
            // pair_bannerView, and anything else is handled as the main banner.
            bool isPair = false;
            if (sender is NotificationBannerView src && src == pair_bannerView)
                isPair = true;
            NotiLogger.Info(e.type + ", is pair banner => " + isPair);
            switch (e.type)
            {
                case PopupEventArgs.EventType.ButtonPressed:
                    // The press acts on the banner whose button it was: the pair's or the main one's.
                    NotificationBannerView pressedView = isPair ? pair_bannerView : bannerView;
                    NotificationApp.Instance.PerformNotificationButtonPressedAction(pressedView.Notification, (int)e.data, "banner");
                    if (isPair)
                    {
                        pairAfterHiddenAction = AfterHiddenAction.Close;
                        pair_bannerView.Disappear();
                        // The focus, on the pair's button, goes back to the main banner.
                        if (bannerView != null)
                            SetFocus();
                    }
                    else
                        DestroyOrHideBanner(KPILogger.CloseType.ClickButton);
                    // This reads the view after its hide request, which does not null it; only
                    // the hidden handler does.
                    if(pressedView.Notification != null)
                    {
                        AppControl appControl = pressedView.Notification.GetBtnAction((int)e.data);
                        // The item is closed and deleted unless the button's AppControl extra data
                        // holds this key with exactly "True" (bool.TrueString, compared
                        // case-sensitively). A remind request leaves the item in the store.
                        if(appControl != null && appControl.ExtraData?.TryGet("KEY_NOTIFICATION_REMIND_REQUESTED", out string strObj) == true && strObj.Equals(bool.TrueString))
                        {
                            NotiLogger.Info("HiddenByUser, DisableAutoDelete");
                        }
                        else
                        {
                            NotificationDataController.Instance.SendEvent(pressedView.Notification, UserEventType.Closed);
                            NotificationDataController.Instance.Delete(pressedView.Notification.AppID, pressedView.Notification.UniqueId);
                        }
                    }
                    
                    break;
                case PopupEventArgs.EventType.PopupShow:
                    if (sender is NotificationBannerView view)
                    {
                        NotiLogger.Info("popup after show handling");
                        OnAfterBannerShow(view);
                    }
                    break;
                case PopupEventArgs.EventType.BannerMoveUpFinished:
                    OnAfterBannerMovedUp();
                    break;
                case PopupEventArgs.EventType.BannerMoveDownFinished:
                    OnAfterBannerMovedDown();
                    break;
                // No action is taken when hiding starts.
                case PopupEventArgs.EventType.PopupHiddenStarted:
                    break;
                case PopupEventArgs.EventType.PopupHiddenFinished:
                        
                    NotiLogger.Info($"AfterHiddenAction : {ActionAfterPopupHidden}, pair Action after hidden : {pairAfterHiddenAction}");
                    // Order matters here: these events read info before newInfo replaces it below,
                    // so they describe the item that was just hidden.
                    if (!isPair && info != null && closeType == KPILogger.CloseType.Timeout)
                    {
                        NotiLogger.Info("send timeout event!");
                        NotificationDataController.Instance.SendEvent(info, UserEventType.UnDisplayed);
                    }
                            
                    if (!isPair && info != null && ActionAfterPopupHidden == AfterHiddenAction.EnterNotiCenter)
                    {
                        NotificationDataController.Instance.SendEvent(info, UserEventType.Displayed);
                    }

                    // newInfo moves into info before the action switch, so CreateBannerView shows
                    // the pending item.
                    if (!isPair && newInfo != null)
                    {
                        info = newInfo;
                        newInfo = null;
                    }
                            
                    if (!isPair)//the info on events from bannerview,which from databinding and is always latest
                    {
                        switch (ActionAfterPopupHidden)
                        {
                            case AfterHiddenAction.CreateNewBanner:
                                CreateBannerView();
                                SetFocus();
                                break;
                            case AfterHiddenAction.EnterNotiCenter:
                                NotificationApp.Instance.ShowNotificationCenter();
                                break;
                            case AfterHiddenAction.Close:
                                NotiLogger.Info("none-pair banner view hidden, dismiss it!");
                                // Detaches the three handlers attached in CreateBannerView before
                                // the view is disposed.
                                bannerView.HideReady -= OnBannerViewHideReady;
                                bannerView.ViewAllButtonClick -= OnViewAllButtonClicked;
                                bannerView.PopupEvent -= OnNotificationPopupEvent;
                                bannerView.UnparentAndDispose();
                                bannerView = null;
                                // With only a pair left, keys are released and the window refuses
                                // focus. The button branch of OnAfterBannerShow turns both back
                                // on.
                                if (pair_bannerView != null)
                                {
                                    NotiLogger.Info("only pair showing, app skip focus");
                                    ViewManager.Instance.UnregisterUsedKeys();
                                    Window.Instance.SetAcceptFocus(false);
                                }
                                break;
                            default:
                                NotiLogger.Info($"wrong Action : {ActionAfterPopupHidden}");
                                break;
                        }
                    }
                    else
                    {
                        switch (pairAfterHiddenAction)
                        {
                            case AfterHiddenAction.CreateNewBanner:
                                NotiLogger.Error("pair motion out, create new pair!");
                                // RecreatePair takes no argument; the new item was passed earlier
                                // to Disappear in CreatePairBannerView.
                                pair_bannerView.RecreatePair();
                                pair_bannerView.ReAppear();
                                pairAfterHiddenAction = AfterHiddenAction.Close;
                                break;
                            case AfterHiddenAction.EnterNotiCenter:
                                    NotificationApp.Instance.ShowNotificationCenter();
                                NotiLogger.Error("enter center when pair hidden!");
                                break;
                            case AfterHiddenAction.Close:
                                NotiLogger.Info("pair banner view hidden, dismiss it!");
                                if (pair_bannerView.Notification != null)
                                    NotificationDataController.Instance.Delete(pair_bannerView.Notification.AppID, pair_bannerView.Notification.UniqueId);
                                StopPairTimer();
                                pair_bannerView.PopupEvent -= OnNotificationPopupEvent;
                                pair_bannerView.UnparentAndDispose();
                                pair_bannerView = null;
                                bannerView?.BannerMoveUp();
                                break;
                            default:
                                NotiLogger.Info($"wrong Action : {pairAfterHiddenAction}");
                                break;
                        }
                    }

                    // Checked after either branch, so whichever view finishes hiding last, main or
                    // pair, triggers the exit.
                    if (pair_bannerView == null && bannerView == null)
                    {
                        NotiLogger.Info("both view hide, exit app!");
                        Destroy();
                        AppStatus.TryExitAfter(3);
                    }
                    break;
            }

        }
        
        //for banner view after show
        private void OnAfterBannerShow(NotificationBannerView banner)
        {
            // Runs on PopupShow from either view and first plays the sound. It then either skips
            // focus (the banner has no items, or there is no main banner) or sets up the view-all
            // button, keys, window focus and voice guide on the main banner. Apart from the early
            // return for pairs, both paths end with a NOTI_SHOW KPI and a HideTime reset.
            if (banner == null || banner.Notification == null)
            {
                NotiLogger.Error("banner or info not exist");
                return;
            }

            NotificationApp.Instance.PlayNotiSound();
            int notificationCount = NotificationDataProvider.GetNotificationCount();

            // if item size == 0, SetFocus will be duplicated multiple times. (SetFocus on same button) 
            // A pair shown with no main banner takes this path too: there is nothing to focus.
            if (banner.HasNoItem || bannerView == null)
            {
                NotiLogger.Info("skip key grab and focus set");

                if (SystemConfig.IsTTSON)
                {
                        TtsHelper.Instance.PlayVoiceGuide(GetNoButtonVoiceGuideMessage(banner));
                }

                // A button-less pair, or one shown alone, is forced fully visible at Y=5, which
                // undoes any opacity 0 it was created with. It returns before the KPI, so pair
                // shows are not logged.
                if (banner.Notification.IsPair)
                {
                    NotiLogger.Info($"render pair OSD full visible and size! Current Y {banner.UnitPositionY}");
                    banner.Opacity = 1.0f;
                    banner.Scale = new Size(1.0f, 1.0f, 1.0f);
                    banner.UnitPositionY = 5;
                    NotiLogger.Info($"pair locate Y -> {banner.UnitPositionY}");
                    return;
                }
            }
            else
            {
                // These calls act on bannerView, not on banner; a shown pair banner with buttons
                // also reaches this path while the main banner exists.
                bannerView.CreateOrUpdateViewAllButton(notificationCount);
                bannerView.ProcessContentPostShow();
                banner.Opacity = 1.0f;
                banner.Scale = new Size(1.0f, 1.0f, 1.0f);
                NotiLogger.Info($"Window.Instance.IsFocusAcceptable():{Window.Instance.IsFocusAcceptable()}, Window.Instance.SetAcceptFocus(true)");
                Window.Instance.SetAcceptFocus(true);
                ViewManager.Instance.RegisterUsedKeys();
                SetFocus();

                // [NewTTS]
                if (SystemConfig.IsTTSON)
                {
                    // Built before IsNewNotification is set below, so the first show after
                    // OnDestroy cleared the flag still reads it as false.
                    TtsHelper.Instance.PlayVoiceGuide(GetVoiceGuideMessage(bannerView, notificationCount));
                }
                // Cleared after the voice guide has read it, so the view-all hint is spoken at
                // most once per view.
                if (bannerView.isFirstEntered)
                {
                    bannerView.isFirstEntered = false;
                }
            }

            // After the first show this is true, and GetVoiceGuideMessage switches to the
            // new-notification text and stops offering the view-all hint.
            if (!AppStatus.IsNewNotification)
            {
                AppStatus.IsNewNotification = true;
            }
            // The payload reads info, the main item, even when the shown banner is a pair with
            // buttons.
            Dictionary<string, string> dicPayload = new Dictionary<string, string>
            {
                { "caller", info.AppID},
                { "svc_id", info.Details?.serviceid},
                { "account", info.Details?.ssoId},
                { "layout", info.BannerType.ToString()},
                { "noti_cnt", KPILogger.Util.TryGetNotificationCount()},
                { "bg", KPILogger.Util.GetBackgroundSource()},
                { "sl", "banner"},
            };
            KPILogger.SendKPILog(KPILogger.CategoryType.NOTI_SHOW, dicPayload);

            // Restarts the main hide delay from info's timeout times 1000.
            HideTime = info.BannerHideTimeOut * 1000;
        }

        //for banner view after moved up
        private void OnAfterBannerMovedUp()
        {
            //add here to fix the box-show issue: bannerview's position changed when it pass the center
            if (pair_bannerView!=null)
            {
                // Unlike the pair's hidden path, this path sends no UnDisplayed or Closed event;
                // it only calls Delete on the store.
                pair_bannerView.Hide();
                if (pair_bannerView.Notification != null)
                    NotificationDataController.Instance.Delete(pair_bannerView.Notification.AppID, pair_bannerView.Notification.UniqueId);
                pair_bannerView.PopupEvent -= OnNotificationPopupEvent;
                pair_bannerView.UnparentAndDispose();
                pair_bannerView = null;
            }
            NotificationApp.Instance.RootView.UpdateLayout();
            return;
        }

        private void OnAfterBannerMovedDown()
        {
            NotiLogger.Warn("update root layout");
            NotificationApp.Instance.RootView.UpdateLayout();
        }

        private string GetNoButtonVoiceGuideMessage(NotificationBannerView banner)
        {
            // Passes -1 as the button index, for a banner with no focused button. A null result
            // becomes an empty string.
            string resultTTSMsg = TtsHelper.BuildVoiceText(banner.Notification, banner.bannerGUI, -1);
            return resultTTSMsg ?? "";
        }

        private string GetVoiceGuideMessage(NotificationBannerView banner, int notificationCount)
        {
            string newNotiMsg;
            string hoverMsg = null;
            NotiLogger.Warn($"defaultBtn {defaultBtn}");
            // With a check box the spoken index is shifted by one: defaultBtn 0 becomes 1.
            string clickMsg = banner.Notification != null ? TtsHelper.BuildVoiceText(banner.Notification, banner.bannerGUI,
                             banner.Notification.HasCheckBox ? defaultBtn + 1 : defaultBtn) : null;

            newNotiMsg = AppStatus.IsNewNotification ? Resources.TV_SID_NOTIFI_NEW_NOTI : Resources.COM_SID_VOICE_NOTIFICATION;

            // The hint needs all three: a view-all button, the flag not yet set since it was
            // cleared, and the view's first entry.
            bool canHover = banner.HasViewAllButton && !AppStatus.IsNewNotification && banner.isFirstEntered;
            if (canHover)
            {
                // A visible pair is subtracted from the count: 4 notifications with a pair showing
                // give 3.
                hoverMsg = string.Format(Resources.COM_SID_POPUP_WIDGET_SHOW_GUIDE, pair_bannerView == null ? notificationCount : notificationCount - 1);
            }

            // The parts are joined with commas even when one is null. With no hint, the result has
            // the form "new,,click".
            return newNotiMsg + "," + hoverMsg + "," + clickMsg;
        }

        /// <summary>
        /// Ignored while the main hide animation runs. The Exit and Back keys map to their own
        /// close types for the KPI, and any other key uses Etc. The main item is reported
        /// Displayed, then Closed, and is deleted before the hide request.
        /// </summary>
        public override void OnExitKeyReceived(string key)
        {
            if (bannerView != null && bannerView.IsDisappearAniPlaying)
            {
                NotiLogger.Warn("restricted");
                return;
            }

            KPILogger.CloseType type = KPILogger.CloseType.Etc;
            switch (key)
            {
                case "XF86Exit":
                    type = KPILogger.CloseType.Exit;
                    break;
                case "XF86Back":
                    type = KPILogger.CloseType.Return;
                    break;
            }
            if(info != null)
            {
                NotificationDataController.Instance.SendEvent(info, UserEventType.Displayed);
                NotificationDataController.Instance.SendEvent(info, UserEventType.Closed);
                NotificationDataController.Instance.Delete(info.AppID, info.UniqueId);
            }
            DestroyOrHideBanner(type);
        }

        #region KPILogger
        /// <summary>
        /// Sends the NOTI_BANNER KPI for the main item, using the close type stored for this hide;
        /// duration counts from the item's CreateTime. An exception while building or sending is
        /// logged and swallowed, so the hide continues.
        /// </summary>
        protected void SendKpiPG001(KPILogger.CloseType closeType)
        {
            if (info == null)
            {
                NotiLogger.Error("param ItemInfo is null !!");
                return;
            }

            try
            {
                Dictionary<string, string> dicPayload = new Dictionary<string, string>
                {
                    { "caller", info.AppID},
                    { "svc_id", info.Details?.serviceid},
                    { "title", info.TitleText},
                    { "msg", info.DescriptionText},
                    { "msg_sid", string.Empty},
                    { "btn_cnt", info.ButtonNum.ToString()},
                    { "account", info.Details?.ssoId},
                    { "layout", info.BannerType.ToString() },
                    { "noti_cnt", KPILogger.Util.TryGetNotificationCount() },
                    { "du", KPILogger.Util.GetDurationSec(info.CreateTime).ToString()},
                    { "ct", closeType.ToString()},
                    { "bg", KPILogger.Util.GetBackgroundSource()},
                };
                KPILogger.SendKPILog(KPILogger.CategoryType.NOTI_BANNER, dicPayload);
            }
            catch (Exception e)
            {
                NotiLogger.Error("Failed to send data. Skipped");
                NotiLogger.Error(e.Message);
            }
        }
        #endregion

        /// <summary>
        /// Checks the pair item when one is set, otherwise the main item.
        /// </summary>
        public bool CanShow()
        {
            return CanShow(pair_info ?? info);
        }

        /// <summary>
        /// The checks run in order and the first match refuses: null, wizard mode for non-pair
        /// items, an art app running for this caller, frame-TV art mode for callers outside the
        /// allowlist, the updateWithOutShowing flag, then Tlog mode. Pairs get past wizard mode but
        /// not the later checks.
        /// </summary>
        public bool CanShow(NotificationInfo notification)
        {
            if (notification == null)
            {
                NotiLogger.Error("notification is null");
                return false;
            }

            string appId = notification.AppID;
            bool isPair = notification.IsPair;

            if (SystemConfig.WizardMode && !isPair)
            {
                NotiLogger.Info("can't be displayed. WizardMode is true");
                return false;
            }

            if (SystemConfig.IsArtAppRunning(appId))
            {
                NotiLogger.Info("can't be displayed. IsArtAppRunning is true");
                return false;
            }

            if (SystemConfig.IsArtModeInFrameTV && !IsDisplayableNotificationInFrameTV(appId))
            {
                NotiLogger.Info($"can't be displayed. {appId} is not an allowed caller in frameTV mode");
                return false;
            }

            if (HasUpdateWithoutShowing(notification))
            {
                NotiLogger.Info($"can't be displayed. {notification.UniqueId} has UpdateWithoutShowing");
                return false;
            }

            if (SystemConfig.IsTlogMode)
            {
                NotiLogger.Info($"can't be displayed. IsTlogMode is true" );
                return false;
            }            

            return true;
        }

        /// <summary>
        /// An allowlist of three app IDs. Any other ID, including null, returns false.
        /// </summary>
        private static bool IsDisplayableNotificationInFrameTV(string appid)
        {
            switch (appid)
            {
                case "org.tizen.register-device-ux":
                case "org.tizen.btappui":
                case "org.tizen.easysetup-daemon":
                    NotiLogger.Info("allowed");
                    return true;
            }
            NotiLogger.Info("not allowed");
            return false;
        }

        private static bool HasUpdateWithoutShowing(NotificationInfo notification)
        {
            // False when Details is null.
            return notification.Details != null && notification.Details.updateWithOutShowing;
        }
    }
}
