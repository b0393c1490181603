/*
 * Forwards three kinds of change to one delegate given at construction: the TV key enabled state,
 * the live TV service count and the TVPlus channel count config value. Initialize registers this
 * object with the key manager, the service manager and the config adapter. Dispose clears the
 * delegate, then unregisters from all three. Each change reaches the delegate as a ChangedType
 * plus an integer.
 */
namespace Tizen.Tv.App.CoBA.Components.Home
{
    using global::System;
    using Tizen.TV.Service.CoBA.Common;
    using Tizen.TV.Service.CoBA.Core;
    using Tizen.TV.Service.CoBA.Core.Manager;

    public class TVPlusSupportedExternalLayerHandler : IDisposable, IServiceListChangedListener, IConfigIntListener, ITVKeyStatusListener
    {
        /// <summary>
        /// Tells the delegate which source the integer passed with it came from.
        /// </summary>
        public enum ChangedType
        {
            TVPlusCountChanged,
            TVKeyStateChanged,
            RFCountChanged
        }

        Component sourceLayerComponent;
        private DelegateExternalLayerStateChanged callback = null;

        /// <summary>
        /// The delegate may be null, because every handler invokes it null-conditionally.
        /// </summary>
        public TVPlusSupportedExternalLayerHandler(DelegateExternalLayerStateChanged callback) => this.callback = callback;

        public void Initialize()
        {
            RegisterEvent();
        }

        public void Dispose()
        {
            // Cleared before unregistering, so a notification arriving during unregistration is
            // not forwarded.
            callback = null;
            UnregisterEvent();
        }

        public void OnTVKeyStatusChanged(bool isEnabled)
        {
            FSLogger.Info($"OnTVKeyStatusChanged {(isEnabled ? "T" : "F")}");
            // The flag is sent as an integer: true gives 1, false gives 0.
            callback?.Invoke(ChangedType.TVKeyStateChanged, isEnabled ? 1 : 0);
        }

        public void OnServiceListChanged(ServiceListChangedEventArgs args)
        {
            // Null arguments are logged and dropped instead of forwarded.
            if (args is null)
            {
                FSLogger.Error("args is null");
                return;
            }
            FSLogger.Info($"OnServiceListChanged {args.LiveTVServiceCount}");
            callback?.Invoke(ChangedType.RFCountChanged, args.LiveTVServiceCount);
        }

        public void OnChange(FSConfigAdapter.IntKey key, int changedValue)
        {
            FSLogger.Info($"OnChange : {FSLogger.GetEnumName(key)}");
            // Only the TVPlus channel count key is forwarded; any other key is just logged.
            switch (key)
            {
                case FSConfigAdapter.IntKey.KeyTVPLUS_CHANEL_COUNT:
                    callback?.Invoke(ChangedType.TVPlusCountChanged, changedValue);
                    break;
            }
        }

        void RegisterEvent()
        {
            Singleton<TVKeyManager>.GetInstance().RegisterEventHandler(this);
            Singleton<TVServiceManager>.GetInstance().RegisterServiceListChangedHandler(this);
            FSConfigAdapter.GetInstance().RegisterConfigIntChanged(FSConfigAdapter.IntKey.KeyTVPLUS_CHANEL_COUNT, this);
        }

        void UnregisterEvent()
        {
            Singleton<TVKeyManager>.GetInstance().UnregisterEventHandler(this);
            Singleton<TVServiceManager>.GetInstance().UnregisterServiceListChangedHandler(this);
            FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(FSConfigAdapter.IntKey.KeyTVPLUS_CHANEL_COUNT, this);
        }
    }
}
