/*
 * Caches the child component IDs of a PIG layer component and keeps its children current by
 * reacting to service-list changes, system-time signals, preview content updates, IP-control
 * config changes and rating-lock changes. The constructor subscribes to the service list and the
 * time signal and sets the PVR recording exception case. Run adds the preview and config listeners
 * only when the parent's class ID is "d/dhcategory", then adds the rating listener and the lock
 * timer. Dispose undoes both sets of subscriptions. Most events end in
 * pigComponent.UpdateChildListAndReloadChild at a chosen priority, while rating changes go through
 * the timer to OnUpdateChildLock.
 */
using System;

using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Component = Tizen.TV.Service.CoBA.Core.Component;
using Tizen.TV.Service.CoBA.Core.Manager;

using Tizen.TV.Broadcast.TVService;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.Broadcast.Pvr;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public class CompCacheRecommendedPIGLayer : ComponentCache, IServiceListChangedListener, ITvsSignalListener, IContentStatusListener, IConfigStrListener
    {
        /// <summary>
        /// The same component as the base class holds, cast to CompPIGLayer; it is null when the
        /// component is of another type.
        /// </summary>
        private CompPIGLayer pigComponent = null;
        private string sectionID = "";
        private RecommendedData recData = null;
        /// <summary>
        /// Picks which subscription is undone for the time-update signal: the no-delayed one when
        /// true, the normal one otherwise.
        /// </summary>
        private bool noDelayed = false;
        private bool timeupdateRegistered = false;
        /// <summary>
        /// Stays empty until Run finds a "d/dhcategory" parent; Dispose treats a non-empty value as
        /// the sign that the preview and config listeners must be removed.
        /// </summary>
        private string parentPreviewID = "";
        private string ipControlType = "";
        /// <summary>
        /// Set by OnChange and consumed and cleared by the next OnUpdate for the parent preview.
        /// </summary>
        private bool ipControlChanged = false;
        private string countryCode = "";
        LockUpdateTiemr lockUpdateTimer = null;
        /// <summary>
        /// Keeps the registered delegate so UnregisterEventForLock passes back the instance that
        /// was registered.
        /// </summary>
        RatingLockInfo.RatingSettingChanged delegatedRatingSettingChanged = null;

        #region constructor and destructor
        public CompCacheRecommendedPIGLayer(Component component, string sectionID, RecommendedData recData): base(component)
        {
            this.sectionID = sectionID;
            this.recData = recData;
            this.pigComponent = component as CompPIGLayer;
            RegisterEvent();
        }
        /// <summary>
        /// Holds no cleanup; subscriptions are released only through Dispose.
        /// </summary>
        ~CompCacheRecommendedPIGLayer()
        {
        }
        #endregion

        #region Public functions
        public void Run()
        {
            // With no parent the null-conditional yields null, so only the lock handling below is
            // set up.
            if (this.pigComponent.Parent?.ClassID == "d/dhcategory")
            {
                FSLogger.DebugC($"Register preview db changed evnet. Parent {this.pigComponent.Parent.ID}");
                parentPreviewID = this.pigComponent.Parent.InstanceID;
                PreviewManager.GetInstance().RegisterContentStatusListener(this, parentPreviewID);

                // preview ip or image set
                FSConfigAdapter.GetInstance().RegisterConfigStrChanged(FSConfigAdapter.StrKey.IPControlType, this);
                // Read after registering, so later changes arrive through OnChange.
                FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.IPControlType, out string tempIpControlType);
                this.ipControlType = tempIpControlType;
            }

            RegisterEventForLock();
            // Created after the rating listener; until then UpdateChildLock finds a null timer and
            // does nothing.
            this.lockUpdateTimer = new LockUpdateTiemr(OnUpdateChildLock);
        }

        public void Dispose()
        {
            FSLogger.DebugC($"sectionID: {this.sectionID}, parentPreviewID: {this.parentPreviewID}");
            if (!String.IsNullOrEmpty(this.parentPreviewID))
            {
                FSConfigAdapter.GetInstance().UnregisterConfigStrChanged(FSConfigAdapter.StrKey.IPControlType, this);
                PreviewManager.GetInstance().UnregisterContentStatusListener(this, this.parentPreviewID);
            }
            UnregisterEventForLock();
            this.lockUpdateTimer?.Destroy();
            this.lockUpdateTimer = null;
            UnRegisterEvent();
            this.recData = null;
        }

        public override bool GetItems(out string[] items)
        {
            // Reports success with a null list, for example after Dispose has cleared recData.
            if (this.recData == null)
            {
                FSLogger.DebugC($"recData is null");
                items = null;
                return true;
            }

            items = this.recData.GetComponentIDList();
            return true;
        }

        public void OnUpdateChildLock()
        {
            // Posted through the event manager at Mid priority with an empty payload instead of
            // calling the component directly.
            FSEventManager.Send<FSEventManager.Object>(this.pigComponent.OnUpdateTileForLock, new FSEventManager.Object(null), FSEventManager.Priority.Mid);
        }

        // EntityDB change event. (Not service information change event.)
        public void OnUpdate(string id)
        {
            if (id == this.parentPreviewID)
            {
                FSLogger.DebugC($"{id} is updated");
                // clear cache of component that related to changed data.
                this.pigComponent.UpdateChildListAndReloadChild(FSEventManager.Priority.Mid, this.ipControlChanged ? this.ipControlType : null);
                this.ipControlChanged = false;
            }
        }

        // IServiceListChangedListener
        public void OnServiceListChanged(ServiceListChangedEventArgs eventArgs)
        {
            FSLogger.InfoC($"[{m_component.ID}] ServiceCount: {eventArgs.TotalServiceData}");
            // Service list changes use High priority, while the time and preview reloads use Mid.
            this.pigComponent.UpdateChildListAndReloadChild(FSEventManager.Priority.High);
        }

        public void OnTvsSignalReceived(SignalType signal)
        {
            if (signal == SignalType.SignalSystemTimeUpdated)
            {
                FSLogger.InfoC($"[{this.pigComponent.ID}] SignalSystemTimeUpdated:: noDelayed {(noDelayed ? "T" : "F")}");
                this.pigComponent.UpdateChildListAndReloadChild(FSEventManager.Priority.Mid);
                // Once the first time signal arrives, the no-delayed subscription is swapped for a
                // normal one, and the flag is updated so UnRegisterEvent undoes the right one.
                if (noDelayed)
                {
                    noDelayed = false;
                    TVSSignalSubscriber.GetInstance().UnsubscribeForNoDelayedNotification(SignalType.SignalSystemTimeUpdated, this);
                    TVSSignalSubscriber.GetInstance().Subscribe(SignalType.SignalSystemTimeUpdated, this);
                }
            }
        }

        public void OnChange(FSConfigAdapter.StrKey key, string changedValue)
        {
            switch (key)
            {
                case FSConfigAdapter.StrKey.IPControlType:
                    if (changedValue != this.ipControlType)
                    {
                        FSLogger.DebugC($"{this.ipControlType} -> {changedValue}");
                        // Example: "1" to "2" sets true, but "0" to "2" or "2" to "0" sets false.
                        // A later change before OnUpdate overwrites the flag, so "1" to "2" then
                        // "2" to "0" leaves it false.
                        this.ipControlChanged = (changedValue != "0" && this.ipControlType != "0" && changedValue != this.ipControlType);
                        this.ipControlType = changedValue;
                    }
                    break;
                default:
                    break;
            }
        }

        #endregion

        #region register and unregister event
        private void RegisterEvent()
        {
            // Paired with UnsetRecordingExceptionCase in UnRegisterEvent.
            PvrManager.GetInstance().SetRecordingExceptionCase();
            TVServiceManager.GetInstance().RegisterServiceListChangedHandler(this);
            TVSSignalSubscriber.GetInstance().Subscribe(SignalType.SignalSystemTimeUpdated, this);
        }

        private void UnRegisterEvent()
        {
            PvrManager.GetInstance().UnsetRecordingExceptionCase();
            TVServiceManager.GetInstance().UnregisterServiceListChangedHandler(this);
            // Matches whichever time-signal subscription is current, as tracked by noDelayed.
            if (noDelayed)
            {
                TVSSignalSubscriber.GetInstance().UnsubscribeForNoDelayedNotification(SignalType.SignalSystemTimeUpdated, this);
            }
            else
            {
                TVSSignalSubscriber.GetInstance().Unsubscribe(SignalType.SignalSystemTimeUpdated, this);
            }
        }
        #endregion

        #region handler of events fired by parent
        private void UpdateChildLock()
        {
            try
            {
                // Stopping before starting restarts the timer on each rating change, so
                // OnUpdateChildLock runs from the timer rather than directly. Failures are only
                // logged.
                this.lockUpdateTimer?.StopTimer();
                this.lockUpdateTimer?.StartTimer();
            }
            catch (Exception e)
            {
                FSLogger.InfoC("Fail to start lockUpdateTimer " + e.Message);
            }
        }

        private void RegisterEventForLock()
        {
            this.delegatedRatingSettingChanged = OnRatingSettingChanged;
            Singleton<RatingLockInfo>.GetInstance().RegisterRatingChanged(this.delegatedRatingSettingChanged);
        }

        private void UnregisterEventForLock()
        {
            Singleton<RatingLockInfo>.GetInstance().UnregisterRatingChanged(this.delegatedRatingSettingChanged);
            this.delegatedRatingSettingChanged = null;
        }

        public void OnRatingSettingChanged()
        {
            // Logs the component ID at error level on each rating change; the null-conditional
            // avoids a throw when pigComponent is null.
            FSLogger.ErrorC($"{this.pigComponent?.ID}");
            this.UpdateChildLock();
        }
        #endregion
    }
}
