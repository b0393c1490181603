/*
 * Builds the home screen's tab structure from two components: a tabs component and the tab layer
 * it lists as its only child. Each component pairs a ComponentControl, whose cache supplies child
 * class ids, with one Element, and makes that element current. The element's Update produces the
 * UI JSON. The tab layer subscribes to the hybridcast CHANNEL_LIST_CHANGED event in its
 * constructor and unsubscribes in OnExit, so those two calls bracket the time it reacts to channel
 * changes. Instances are created through the static Alloc factories from a parent component and an
 * instance id.
 */
using System.Collections.Generic;
using Tizen.TV.Broadcast.Hybridcast;
using Tizen.TV.Service.CoBA.BPI;
using static Tizen.TV.Service.CoBA.BPI.Element;
using Tizen.TV.Service.CoBA.BPI.Library;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public class CompTabLayer : Component, IHybridcastEventListener
    {
        /// <summary>
        /// Class id that CompTabsCache returns, which is how the tabs component gets this layer as
        /// its child.
        /// </summary>
        public static readonly string CLASS_ID = "d/tab.layer";

        public CompTabLayer(Component parent, string instanceId)
            : base(parent, CLASS_ID, instanceId)
        {
            m_control = new ComponentControl(this, new CompTabLayerCache());

            Elements = new Element[] { new CompTabLayerElement(this) };
            CurrentElement = Elements[0];

            // Registers this instance as the listener for channel-list changes; it stays
            // registered until the matching Unsubscribe in OnExit runs.
            Singleton<HybridcastEventSubscriber>.GetInstance().Subscribe(HybridcastEvent.CHANNEL_LIST_CHANGED, this);
        }

        ~CompTabLayer()
        {
        }

        public override void OnExit()
        {
            // Unsubscribes before the base exit logic runs, so no further channel-list event is
            // delivered to an exiting layer.
            Singleton<HybridcastEventSubscriber>.GetInstance().Unsubscribe(HybridcastEvent.CHANNEL_LIST_CHANGED, this);
            base.OnExit();
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompTabLayer(parent, instanceId);
        }

        /// <summary>
        /// Dispatches on the event name. Only CHANNEL_LIST_CHANGED triggers work; any other name is
        /// logged and ignored.
        /// </summary>
        public void OnHybridcastEvent(HybridcastEventArgs args)
        {
            FSLogger.Error("Event Received [EVENT] " + args.EventName + ", param1: " + args.param1 + ", param2: " + args.param2 + ", param3: " + args.param3);

            switch (args.EventName)
            {
                case HybridcastEvent.CHANNEL_LIST_CHANGED:
                    // Has the base component rebuild its children, so the tabs reflect the new
                    // channel list.
                    ReloadChild();
                    break;
            }
        }
    }

    public class CompTabsCache : ComponentCache
    {
        public CompTabsCache()
        {
        }

        /// <summary>
        /// Always returns true with exactly one entry, the tab layer's class id; each entry is also
        /// written to the debug log.
        /// </summary>
        public override bool GetItems(out string[] items)
        {
            List<string> nodeList = new List<string>();

            nodeList.Add(CompTabLayer.CLASS_ID);

            foreach (string node in nodeList)
            {
                FSLogger.Debug(node);
            }

            items = nodeList.ToArray();
            return true;
        }
    }

    public class CompTabsElement : Element
    {
        public CompTabsElement(Entity parent, string? json = null) : base(parent, json)
        {
        }

        public override void Update()
        {
            // The title and focused icon are explicitly null, and the layer is declared as a
            // fixed-position MultiTabLayer with priority 15.
            var data = new Dictionary<string, object?> {
                { "title", null },
                { "focused_icon", null },
                { "type", "MultiTabLayer" },
                { "fixed_position", true },
                { "priority", 15 }
            };

            var tabStyle = new Dictionary<string, object?> {
                { "layer_type", "tablist" },
                { "layer_style", "tablist01" },
                { "bg_colorchip", "CC_Home_BG_Main_Home" },
                { "bg_dim_colorchip", "CC_Home_BG_Dim_Home" },
            };
            // The tab-list styling and background colour chips are nested under the "extension"
            // key rather than placed at the top level of the UI JSON.
            data.Add("extension", tabStyle);

            UIJson = JsonMap.Serialize(data);
        }
    }

    public class CompTabs : Component
    {
        public static readonly string CLASS_ID = "d/tabs";

        public CompTabs(Component parent, string instanceId)
            : base(parent, CLASS_ID, instanceId)
        {
            m_control = new ComponentControl(this, new CompTabsCache());

            Elements = new Element[] { new CompTabsElement(this) };
            CurrentElement = Elements[0];
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompTabs(parent, instanceId);
        }
    }
}
