using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.CoBA.Core.KPIManager;

namespace Tizen.Tv.App.CoBA.Components.Home {
    /// <summary>
    /// Default live-channel preview tile; refreshes on channel list or manual lock changes only
    /// when its source is LIVE.
    /// </summary>
    public class CompPIGDefault: CompPIGBase, IServiceListChangedListener {
        public const string CLASS_ID = "s/livetv.default_pig";

        /// <summary>
        /// Kept in a field so the same delegate instance can be unregistered later.
        /// </summary>
        ChannelLockUpdate delegateManualLockUpdate = null;

        public CompPIGDefault(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId) {
            tileData = new DefaultPIGData();
            // Tile data must be filled before the element is built from it and before
            // RegisterEvent reads its SourceType.
            UpdateTileData();
            Elements = new Element[] { new DefaultPIGElement(this, tileData) };
            CurrentElement = Elements[0];
            RegisterEvent();
        }

        public override void OnExit() {
            base.OnExit();
            UnregisterEvent();
        }

        public static Component Alloc(Component parent, string instanceId) {
            return new CompPIGDefault(parent, instanceId);
        }

        public string GetActionData() {
            return (tileData as DefaultPIGData)?.ActionData;
        }

        public void UpdateTileData() {
            (tileData as DefaultPIGData)?.UpdateChannelData(InstanceID);
        }

        #region Service List Changed Callback
        /// <summary>
        /// Reloads channel data, then redraws the element and the item, in that order.
        /// </summary>
        public void OnServiceListChanged(ServiceListChangedEventArgs eventArgs) {
            FSLogger.Debug("[%s1] ServiceCount: %d1", InstanceID, eventArgs.TotalServiceData);
            FSLogger.Info("update channel number. %s1", ID);
            UpdateTileData();
            CurrentElement?.Update();
            UpdateItem();
        }
        #endregion

        protected override void RegisterEvent() {
            base.RegisterEvent();
            if(SourceType.LIVE == tileData.SourceType) {
                Singleton<TVServiceManager>.GetInstance().RegisterServiceListChangedHandler(this);

                delegateManualLockUpdate = new ChannelLockUpdate(UpdateChannelLock);
                Singleton<LockUpdater>.GetInstance().RegisterLockUpdateCallback(delegateManualLockUpdate);
            }
        }

        protected override void UnregisterEvent() {
            base.UnregisterEvent();
            // Relies on SourceType being unchanged since RegisterEvent; otherwise the handlers
            // stay registered.
            if(SourceType.LIVE == tileData.SourceType) {
                Singleton<TVServiceManager>.GetInstance().UnregisterServiceListChangedHandler(this);

                Singleton<LockUpdater>.GetInstance().UnregisterLockUpdateCallback(delegateManualLockUpdate);
                delegateManualLockUpdate = null;
            }
        }

        private void UpdateChannelLock() {
            // Redraws only when the lock state actually changed, and does it on the main thread
            // because lock updates may arrive elsewhere.
            if(tileData.UpdateManualLock()) {
                FSLogger.Info("Channel Lock Changed. %s1", tileData.ChannelName);
                UpdateViewWithMainThread();
            }
        }

        protected override void SendSelectKPI(PIGInfo info) {
            // Runs off the calling thread; exceptions are logged so a KPI failure cannot break the
            // selection.
            FSParallelThread.Task(
                (o) => {
                    try {
                        Singleton<ContentKPIManager>.GetInstance().SendClickContent(this, info);
                    } catch(global::System.Exception e) {
                        FSLogger.Error(e);
                    }
                    return null;
                },
                null,
                false,
                5000);
        }

        protected override void MakePIGInfoForKPI(ref PIGInfo info) {
            SetTitle(ref info);
            SetChannelInfo(ref info);
            SetActionInfo(ref info);
        }
    }
}
