/*
 * Decides whether the live TV setup layer is shown, and refreshes it when the channel or source
 * state changes. It is visible only when there are no TV Plus channels, there is at least one
 * cable box or RF channel, and the provider source is Undefined. The constructor builds one
 * element and a cache whose single item is the preview child's class ID. It then registers for
 * service-list, config and source-list notifications and computes visibility synchronously. Each
 * callback may skip cases it treats as needing no update, then calls CheckVisibleAndUpdateView.
 * That method recomputes visibility on a parallel task and posts an element and item refresh only
 * when visibility actually flipped.
 */
using System;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public class CompOnNowSetupLayer : Component, IServiceListChangedListener, IConfigIntListener, IConfigStrListener
    {
        public const string CLASS_ID = "s/livetv.setup_layer";
        /// <summary>
        /// Kept in a field so OnExit can pass the same delegate to UnregisterEventHandler before
        /// clearing it.
        /// </summary>
        private SourceManager.SourceListChangedEvent delegateSourceListChangedEvent = null;

        public CompOnNowSetupLayer(Component parent, string instacneID)
            : base(parent, CLASS_ID, instacneID)
        {
            Elements = new Element[]
            {
                new CompOnNowSetupLayerElement(this)
            };

            CurrentElement = Elements[0];

            m_control = new ComponentControl(this, new CompCacheOnNowSetupLayer());

            // Each of these four registrations is undone in OnExit, so adding a listener here
            // needs a matching unregister there.
            Singleton<TVServiceManager>.GetInstance().RegisterServiceListChangedHandler(this);
            FSConfigAdapter.GetInstance().RegisterConfigIntChanged(FSConfigAdapter.IntKey.CfgCobaOnnowSetup, this);
            FSConfigAdapter.GetInstance().RegisterConfigStrChanged(FSConfigAdapter.StrKey.CfgCobaLtvOspOnnowSetup, this);

            delegateSourceListChangedEvent = OnSourceListChangedEvent;
            SourceManager.GetInstance().RegisterEventHandler(delegateSourceListChangedEvent, false);

            // The first visibility check runs directly in the constructor, while later checks go
            // through the background task in CheckVisibleAndUpdateView.
            UpdateVisible();
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompOnNowSetupLayer(parent, instanceId);
        }

        public override void OnExit()
        {
            base.OnExit();
            Singleton<TVServiceManager>.GetInstance().UnregisterServiceListChangedHandler(this);
            FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(FSConfigAdapter.IntKey.CfgCobaOnnowSetup, this);
            FSConfigAdapter.GetInstance().UnregisterConfigStrChanged(FSConfigAdapter.StrKey.CfgCobaLtvOspOnnowSetup, this);

            SourceManager.GetInstance().UnregisterEventHandler(delegateSourceListChangedEvent);
            delegateSourceListChangedEvent = null;
        }

        public void OnChange(FSConfigAdapter.IntKey key, int changedValue)
        {
            if (key == FSConfigAdapter.IntKey.CfgCobaOnnowSetup)
            {
                // Skips the recheck when the value is 0 while visible, or positive while hidden
                // (for example 3 while hidden). A 0 while hidden or a positive value while visible
                // falls through to CheckVisibleAndUpdateView.
                if ((changedValue == 0 && Visible) || (changedValue > 0 && !Visible))
                {
                    FSLogger.DebugC("No need to update. changedValue: %d1, Visible: %s1", changedValue, Visible ? "T" : "F");
                    return;
                }

                CheckVisibleAndUpdateView();
            }
        }

        public void OnChange(FSConfigAdapter.StrKey key, string changedValue)
        {
            if (key == FSConfigAdapter.StrKey.CfgCobaLtvOspOnnowSetup)
            {
                // Any change to this string key triggers a recheck, with no pre-filter.
                CheckVisibleAndUpdateView();
            }
        }

        public void OnServiceListChanged(ServiceListChangedEventArgs args)
        {
            // Skips when the count agrees with the current state. For example, 4 services while
            // visible returns early, but 0 services while visible goes on to recompute.
            if ((Visible && args.LiveTVServiceCount > 0) || (!Visible && args.LiveTVServiceCount == 0))
            {
                FSLogger.DebugC("No need to update. LiveTVServiceCount: %d1, Visible: %s1", args.LiveTVServiceCount, Visible ? "T" : "F");
                return;
            }

            CheckVisibleAndUpdateView();
        }

        private void OnSourceListChangedEvent(object sender, SourceListChangedEventArgs e)
        {
            CheckVisibleAndUpdateView();
        }

        private bool UpdateVisible()
        {
            bool oldVisible = base.Visible;

            int tvplusCount = LiveTVUtil.GetTVPlusChannelCount();
            int stbCount = LiveTVUtil.GetCableBoxCount();
            int liveChCount = Singleton<TVServiceManager>.GetInstance().GetRFChannelCount();
            SourceType providerSource;
            SourceManager.GetInstance().GetProviderSourceType(out providerSource);

            // Example: tvplus 0, stb 0, liveCh 5 and source Undefined gives visible. Any TV Plus
            // channel, or any provider source other than Undefined, hides the layer.
            if (tvplusCount == 0 && (stbCount > 0 || liveChCount > 0) && providerSource == SourceType.Undefined)
            {
                base.Visible = true;
            }
            else
            {
                base.Visible = false;
            }

            FSLogger.InfoC("tvplusCount[%d1] stbCount[%d2] liveChCount[%d3] providerSource[%s1] Visible[%s2 -> %s3]",
                tvplusCount, stbCount, liveChCount, FSLogger.GetEnumName(providerSource),
                oldVisible ? "T" : "F", base.Visible ? "T" : "F");

            // True only on a flip, which lets CheckVisibleAndUpdateView avoid redundant view
            // refreshes.
            return (base.Visible != oldVisible);
        }

        private void CheckVisibleAndUpdateView()
        {
            // Visibility is recomputed on an FSParallelThread task, so the channel and source
            // queries do not run in the caller's context.
            FSParallelThread.Task(o =>
            {
                FSLogger.DebugC("CheckVisibleAndUpdateView");

                if (UpdateVisible())
                {
                    FSLogger.DebugC("Update Setup Layer %s1", Visible ? "T" : "F");

                    // The refresh is posted through FSEventManager at Mid priority instead of
                    // running UpdateElements and UpdateItem on the worker task.
                    FSEventManager.Send(obj =>
                    {
                        UpdateElements();
                        UpdateItem();
                    }, new FSEventManager.Object(null), FSEventManager.Priority.Mid);
                }
                return null;
            }, null, false, 5000);
        }
    }

    public class CompOnNowSetupLayerElement : Element
    {
        public CompOnNowSetupLayerElement(Entity parent)
            : base(parent, null)
        {
        }

        public override void Update()
        {
            // The element's UI JSON carries only an empty title. The JsonMapPair is disposed once
            // the string has been taken.
            JsonMapPair pair = new JsonMapPair();
            pair.Add("title", "");
            UIJson = pair.ToJsonString();
            pair.Dispose();
        }
    }

    public class CompCacheOnNowSetupLayer : ComponentCache
    {
        public override bool GetItems(out string[] items)
        {
            // The single child item equals CompOnNowSetupPreview.CLASS_ID, which links this layer
            // to its preview component.
            items = new string[]
            {
                "s/livetv.setup_layer.preview"
            };
            return true;
        }
    }
}
