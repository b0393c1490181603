/*
 * Sets up a component with class ID "s/app.layer" that has no child items and one element whose UI
 * JSON is a fixed config block. The constructor binds a ComponentControl to the empty cache,
 * creates the single element and makes it current. Alloc is the factory that returns a new
 * instance for a parent and instance ID.
 */
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.BPI.Scenario;
using Newtonsoft.Json.Linq;

namespace Com.Quavilor.TV.Home.Media
{
    public class MediaAppLayerCache : ComponentCache
    {
        public override bool GetItems(out string[] items)
        {
            // The item list is always empty and the call always reports success.
            items = new string[0];
            return true;
        }
    }

    public class AppLayerElement : Element
    {
        public AppLayerElement(Entity parent, string json = null) : base(parent, json)
        {
            FSLogger.Error("UpdateItem: parent={0}, json: {1}", parent?.ID, json);
        }

        override public void Update()
        {
            JObject json = new JObject
            {
                { "title", "Home Media Business" },
                { "type", "Config" },
                { "hide_priority", "window" }
            };

            // The JSON is rebuilt on every Update, but its content never changes.
            UIJson = json.ToString();
        }
    }

    public class MediaAppLayer : Tizen.TV.Service.CoBA.Core.Component
    {
        public static readonly string CLASS_ID = "s/app.layer";

        public MediaAppLayer(Tizen.TV.Service.CoBA.Core.Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            m_control = new ComponentControl(this, new MediaAppLayerCache());
            Elements = new Element[1];
            Elements[0] = new AppLayerElement(this);
            CurrentElement = Elements[0];
        }

        public static Tizen.TV.Service.CoBA.Core.Component Alloc(Tizen.TV.Service.CoBA.Core.Component parent, string instanceId)
        {
            return new MediaAppLayer(parent, instanceId);
        }
    }
}
