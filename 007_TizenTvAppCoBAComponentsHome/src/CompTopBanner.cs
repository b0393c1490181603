/*
 * Drives the home screen's top banner: it chooses one of four banner types and shows the matching
 * layer as its only child. UpdateTopBannerType derives the type from the disclaimer agreement and
 * system properties. The cache reads TopBannerType to pick the child layer's class id, and the
 * element reads it to choose the layer type and style. Run registers listeners for channel-count
 * changes, source-list changes and disclaimer changes, and OnExit removes them. Each of these
 * events leads to OnReloadLayers, which recomputes the type and rebuilds children, elements and
 * the item only when the type actually changed.
 */
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;
using static Tizen.TV.Service.CoBA.BPI.Element;
using Tizen.TV.Service.CoBA.BPI.Library;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;
using SourceManager = Tizen.TV.Service.CoBA.Core.Manager.SourceManager;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public class CompTopBannerCache : ComponentCache
    {
        private CompTopBanner topbanner;

        /// <summary>
        /// Must be given a CompTopBanner. For any other component the cast yields null, and the !
        /// only silences the nullable warning.
        /// </summary>
        public CompTopBannerCache(Component component) : base(component)
        {
            topbanner = (component as CompTopBanner)!;
        }

        public override bool GetItems(out string[] items)
        {
            // Maps the parent's current type to a single child layer. Immersive and any value not
            // listed fall through to the immersive layer.
            switch (topbanner.TopBannerType)
            {
                case TopBannerType.Setup:
                    items = new string[] { CompTopBannerSetUpLayer.CLASS_ID };
                    break;
                case TopBannerType.Default:
                    items = new string[] { CompTopBannerDefaultLayer.CLASS_ID };
                    break;
                case TopBannerType.ADLayer:
                    items = new string[] { CompTopBannerDefaultADLayer.CLASS_ID };
                    break;
                case TopBannerType.Immersive:
                default:
                    items = new string[] { CompTopBannerImmersiveLayer.CLASS_ID };
                    break;
            }
            return true;
        }
    }

    public class CompTopBannerElement : Element
    {
        public CompTopBannerElement(Entity parent, string? json = null) : base(parent, json)
        {
        }

        public override void Update()
        {
            string layerType = "topbanner";
            string layerStyle = "topbanner01";

            // A null parent, or one that is not a CompTopBanner, yields null here and keeps the
            // defaults, as do Default and ADLayer. For example, Setup gives topbanner/topbanner02
            // and Immersive gives topimmersivebanner/topbanner03.
            switch ((Parent as CompTopBanner)?.TopBannerType)
            {
                case TopBannerType.Setup:
                    layerStyle = "topbanner02";
                    break;
                case TopBannerType.Immersive:
                    layerType = "topimmersivebanner";
                    layerStyle = "topbanner03";
                    break;
            }

            var data = new Dictionary<string, object?> {
                { "title", "" },
                { "fixed_position", true }
            };

            var bannerStyle = new Dictionary<string, object?> {
                { "layer_type", layerType },
                { "layer_style", layerStyle }
            };
            data.Add("extension", bannerStyle);

            UIJson = JsonMap.Serialize(data);
        }
    }

    public class CompTopBanner : Component, IConfigIntListener, IConfigStrListener
    {
        public static readonly string CLASS_ID = "d/topbanner";
        private static readonly uint TimerDelay = 500;

        /// <summary>
        /// Immersive is only an initial value; the constructor replaces it with the computed type
        /// before the first render.
        /// </summary>
        public TopBannerType TopBannerType { get; private set; } = TopBannerType.Immersive;
        /// <summary>
        /// Kept in a field so that UnregisterEvent hands back the same delegate it registered, then
        /// clears it.
        /// </summary>
        private SourceManager.SourceListChangedEvent? delegateSourceListChangedEvent = null;
        private CSTimer? timer = null;

        public CompTopBanner(Component parent, string instanceId)
            : base(parent, CLASS_ID, instanceId)
        {
            FSLogger.Debug("Home TopBanner");
            m_control = new ComponentControl(this, new CompTopBannerCache(this));

            Elements = new Element[] { new CompTopBannerElement(this) };
            CurrentElement = Elements[0];

            // Computes the type before any child is loaded, because the cache reads it. The result
            // is also recorded in Vdb under "bannertype".
            TopBannerType = UpdateTopBannerType();
            Singleton<Vdb>.GetInstance().SetCustomKey("bannertype", TopBannerType);
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompTopBanner(parent, instanceId);
        }

        public override void OnExit()
        {
            base.OnExit();
            UnregisterEvent();
        }

        /// <summary>
        /// Ignores the syncCount argument and always passes 2 to the base Run. Listeners are
        /// registered only after that call.
        /// </summary>
        public override void Run(int syncCount = 0)
        {
            base.Run(2);
            RegisterEvent();
        }

        private TopBannerType UpdateTopBannerType()
        {
            // The order of checks matters. An unagreed disclaimer on a non-B2B set gives Setup
            // even on a BizTV. An agreed BizTV or SDK emulator gives Default. Everything else
            // gives Immersive. ADLayer is never returned by this method.
            if (!IsDisclaimerAgreeDefaultTopBanner() && !FSSystemProperty.IsB2BSupport)
            {
                FSLogger.Debug("Not Agree");
                return TopBannerType.Setup;
            }

            if (FSSystemProperty.IsBizTV)
            {
                return TopBannerType.Default;
            }

            if (FSSystemProperty.IsSdkEmulator)
            {
                return TopBannerType.Default;
            }

            return TopBannerType.Immersive;
        }

        private void RegisterEvent()
        {
            FSConfigAdapter.GetInstance().RegisterConfigIntChanged(FSConfigAdapter.IntKey.CHANNEL_COUNT, this);

            delegateSourceListChangedEvent = OnSourceListChangedEvent;
            SourceManager.GetInstance().RegisterEventHandler(delegateSourceListChangedEvent);

            FSConfigAdapter.GetInstance().RegisterConfigStrChanged(FSConfigAdapter.StrKey.APP_CONFIG_COMMON_DISCLAIMER, this);
        }

        private void UnregisterEvent()
        {
            FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(FSConfigAdapter.IntKey.CHANNEL_COUNT, this);
            SourceManager.GetInstance().UnregisterEventHandler(delegateSourceListChangedEvent);
            delegateSourceListChangedEvent = null;

            FSConfigAdapter.GetInstance().UnregisterConfigStrChanged(FSConfigAdapter.StrKey.APP_CONFIG_COMMON_DISCLAIMER, this);
        }

        public void OnChange(FSConfigAdapter.IntKey key, int changedValue)
        {
            if (key == FSConfigAdapter.IntKey.CHANNEL_COUNT)
            {
                // The changed count is ignored, and OnReloadLayers is invoked through
                // FSEventManager.Send with a null-payload object. The source-list and disclaimer
                // handlers call OnReloadLayers directly instead.
                FSEventManager.Send(OnReloadLayers, new FSEventManager.Object(null));
            }
        }

        private void OnSourceListChangedEvent(object? sender, SourceListChangedEventArgs e)
        {
            FSLogger.Debug("[%s1][Event Received] %s2", InstanceID, sender?.ToString());
            OnReloadLayers(null);
        }

        /// <summary>
        /// Implemented explicitly, so it is reachable only through IConfigStrListener. Only the
        /// disclaimer key triggers a reload.
        /// </summary>
        void IConfigStrListener.OnChange(FSConfigAdapter.StrKey key, string changedValue)
        {
            FSLogger.Debug("Disclaimer VConf Changed: [%s1] => [%s2]", FSLogger.GetEnumName(key), changedValue);
            if (key == FSConfigAdapter.StrKey.APP_CONFIG_COMMON_DISCLAIMER)
            {
                OnReloadLayers(null);
            }
        }

        /// <summary>
        /// Does nothing when the recomputed type equals the current one, so repeated events do not
        /// rebuild the banner.
        /// </summary>
        private void OnReloadLayers(FSEventManager.Object obj)
        {
            var newTopBannerType = UpdateTopBannerType();
            FSLogger.Debug("%s1", FSLogger.GetEnumName(newTopBannerType));

            if (TopBannerType != newTopBannerType)
            {
                FSLogger.Debug("TopBannerType %s1 -> %s2", FSLogger.GetEnumName(TopBannerType), FSLogger.GetEnumName(newTopBannerType));
                // The new type must be stored before ReloadChild, because the cache and the
                // element read TopBannerType to pick the new layer and its style.
                TopBannerType = newTopBannerType;

                Singleton<Vdb>.GetInstance().SetCustomKey("bannertype", TopBannerType);
                ReloadChild();
                UpdateElements();
                UpdateItem();
            }
        }

        public bool IsDisclaimerAgreeDefaultTopBanner()
        {
            // On the SDK emulator the disclaimer is treated as agreed without reading
            // configuration.
            if (FSSystemProperty.IsSdkEmulator)
            {
                FSLogger.Debug("IsSdkEmulator, IsDisclaimerAgreeDefaultTopBanner return true");
                return true;
            }

            var disclaimerAgreeData = new DisclaimerAgreeData();

            FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.APP_CONFIG_COMMON_DISCLAIMER, out var jsonData);

            // A payload that deserializes to null, or one lacking tnc or pp, counts as not agreed.
            disclaimerAgreeData = JsonMap.Deserialize<DisclaimerAgreeData>(jsonData);
            if (disclaimerAgreeData != null
                && disclaimerAgreeData.tnc != null
                && disclaimerAgreeData.pp != null)
            {
                // The comparison ignores case: tnc "true" with pp "True" both upper-case to "TRUE"
                // and give true, while tnc "true" with pp "false" gives false.
                return disclaimerAgreeData.tnc.ToUpperInvariant().Equals("TRUE") && disclaimerAgreeData.pp.ToUpperInvariant().Equals("TRUE");
            }

            return false;
        }

        /// <summary>
        /// Shape of the disclaimer configuration JSON; only tnc and pp are read by this class.
        /// </summary>
        private class DisclaimerAgreeData
        {
            public string pp { get; set; } = default!;
            public string pp_sub1 { get; set; } = default!;
            public string rm { get; set; } = default!;
            public string rm_pn { get; set; } = default!;
            public string service_request { get; set; } = default!;
            public string syncplus { get; set; } = default!;
            public string tnc { get; set; } = default!;
            public string viewing { get; set; } = default!;
            public string voice_new { get; set; } = default!;
            public string voice_service { get; set; } = default!;
        }
    }
}
