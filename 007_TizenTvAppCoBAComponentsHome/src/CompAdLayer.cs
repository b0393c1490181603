/*
 * Defines an ad layer component. Its cache lists one child item, its single element publishes a
 * fixed title as UI JSON, and it reloads its children whenever the disclaimer singleton reports a
 * change. The constructor wires the cache into the ComponentControl, makes the sole element
 * current and registers for disclaimer events last, so callbacks can arrive as soon as
 * construction ends.
 */
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.BPI.Library;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Util;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public class CompAdLayerCache : ComponentCache
    {
        public override bool GetItems(out string[] items)
        {
            // Reports exactly one child item id; returning true tells the caller the list is
            // available.
            items = new string[] { "s/ads" };
            return true;
        }
    }
    public class CompAdLayerElement : Element
    {
        public CompAdLayerElement(Entity parent, string json = null) : base(parent, json)
        {
        }

        public override void Update()
        {
            var mapping = new JsonMapPair();
            mapping.Add("title", "Ad");

            // The JSON string must be taken before the mapping is disposed on the next line, so
            // these two steps cannot be swapped.
            base.UIJson = mapping.ToJsonString();
            mapping.Dispose();
        }
    }


    internal class CompAdLayer : Component, IDisclaimerChangedListener
    {
        public static readonly string CLASS_ID = "d/launcher.ad.layer";
        private static readonly uint TIMER_DELAY = 20000;

        private CSTimer timer = null;

        public CompAdLayer(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            m_control = new ComponentControl(this, new CompAdLayerCache());
            Elements = new Element[] { new CompAdLayerElement(this) };
            CurrentElement = Elements[0];

            Singleton<Disclaimer>.GetInstance().RegisterEventHandler(this);
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompAdLayer(parent, instanceId);
        }

        public override void OnExit()
        {
            base.OnExit();
        }

        public override void Run(int syncCount = 0)
        {
            base.Run(syncCount);
        }
        
        public override void OnChildEvent(ChildEvent type, Component comp)
        {
            // Child events are not handled here but forwarded unchanged to the parent; when Parent
            // is null they are silently dropped.
            Parent?.OnChildEvent(type, comp);
        }

        public void OnDisclaimerChanged(object arg)
        {
            FSLogger.DebugC("");
            // Any disclaimer change, whatever arg holds, rebuilds the children.
            ReloadChild();
        }
    }
}
