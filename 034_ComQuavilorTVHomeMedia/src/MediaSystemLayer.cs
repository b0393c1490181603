/*
 * Defines a system-layer component holding one element that publishes fixed configuration JSON.
 * The constructor gives the component a control backed by its own cache, creates the element with
 * itself as parent and makes it current; Update rebuilds UIJson from three constant fields.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core;

namespace Com.Quavilor.TV.Home.Media
{
    public class SystemLayerElement : Element
    {
		public SystemLayerElement(Entity parent, string json = null) : base(parent, json)
		{
			// The null-conditional parent?.ID lets a null parent be logged without throwing.
			FSLogger.ErrorC ("UpdateItem: parent=%s1, json: %s2", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, parent?.ID, json);
		}

        public override void Update()
        {
            var json = new JObject();
            json.Add("title", "Home Media Business");
            json.Add("type", "Config");
            json.Add("hide_priority", "window");
            UIJson = json.ToString();
        }
    }
    public class MediaSystemLayer : Component
    {
        public static readonly string CLASS_ID = "s/system.layer";

        public MediaSystemLayer(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            m_control = new ComponentControl(this, new MediaSystemLayerCache());
           Elements = new Element[]{new SystemLayerElement(this)};
			// Reads Elements[0], so it must follow the array assignment above.
			CurrentElement = Elements[0]; 
        }

        /// <summary>
        /// Factory with the constructor's arguments, returning the base Component type.
        /// </summary>
        public static Component Alloc(Component parent, string instanceId)
        {
            return new MediaSystemLayer(parent, instanceId);
        }
    }
}
