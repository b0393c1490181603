/*
 * Builds the genre layer component, which owns the genre tiles and reports when it is shown. The
 * constructor sets up one element, a control whose CompGenreLayerCache supplies the child tile
 * IDs, and a subscription to the Hybridcast content-service collection-changed event. OnShow sends
 * an impression KPI event using GenreManager's entry count and TabReader's current tab. When the
 * collection-changed event arrives, the layer calls ReloadChild and then UpdateAll. OnExit removes
 * the subscription before the base exit runs.
 */
using System;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Broadcast.Hybridcast;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Logger;
using Tizen.Tv.App.Components.EPG;

namespace Tizen.Tv.App.CoBA.Components.EPG
{
    class CompGenreLayer : Component, IHybridcastEventListener
    {
        public static readonly string CLASS_ID = "s/epg.genre.layer";

        public CompGenreLayer(Component parent, string instanceId)
        : base(parent, CLASS_ID, instanceId)
        {
            FSLogger.Debug($"CompGenreLayer Constructor {parent}/{instanceId}");

            // The layer has exactly one element, and CurrentElement refers to that same instance.
            Elements = new CompGenreLayerElement[1] { new CompGenreLayerElement(this) };
            CurrentElement = Elements[0];

            // The cache decides which child components exist; see CompGenreLayerCache.GetItems.
            m_control = new ComponentControl(this, new CompGenreLayerCache(this));

            // Each instance subscribes here and unsubscribes in OnExit, so the two calls must stay
            // paired.
            Singleton<HybridcastEventSubscriber>.GetInstance().Subscribe(
                HybridcastEvent.APP_CONTENTSERVICE_COLLECTION_CHANGED, this);
        }

        public new static Component Alloc(Component parent, string instanceId)
        {
            return new CompGenreLayer(parent, instanceId);
        }

        public override void OnShow()
        {
            base.OnShow();
            
            // send KPI
            string service_name = Const.KPI_SERVICE_NAME;
            string event_id = "EPG_TILE_IMPRESSION";
            string group_id = "EV700";
            // tile_sum counts every entry of GenreManager's dictionary, including the launcher
            // entry when it is present; it is 0 until SetGenreData has run.
            string display_text = " {appver=" + ResourceEPG.GetAppVersion()
                + ";tile_sum=" + GenreManager.Instance.GetItemCount().ToString()
                + ";current_tab=" + TabReader.Instance.CurrentTab + "}";
            
            FSLogger.DebugC("%s1 Send KPI %s2 %s3 %s4 %s5",
                ResourceEPG.PACKAGE_ID, service_name, event_id, group_id, display_text);
            Logger.AddEventLogAsync(service_name, event_id, group_id, display_text, null, IntPtr.Zero);
        }

        public override void OnExit()
        {
            // Unsubscribing before base.OnExit stops further collection events from reaching the
            // layer while it exits.
            Singleton<HybridcastEventSubscriber>.GetInstance().Unsubscribe(
                HybridcastEvent.APP_CONTENTSERVICE_COLLECTION_CHANGED, this);

            base.OnExit();
        }

        public void OnHybridcastEvent(HybridcastEventArgs args)
        {
            switch (args.EventName)
            {
                case HybridcastEvent.APP_CONTENTSERVICE_COLLECTION_CHANGED:
                    FSLogger.DebugC("CompGenreLayer::OnHybridcastEvent Received : %s1/%d1/%d2/%d3", FSLogger.GetEnumName(args.EventName), args.param1, args.param2, args.param3);
                    // Children are reloaded before UpdateAll, so the update runs against the
                    // rebuilt child list.
                    ReloadChild();
                    UpdateAll();
                    break;

                default:
                    break;

            }
        }
    }
}
