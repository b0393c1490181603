/*
 * Defines the edit-layer component from three parts. A cache lists only the CompSettingEdit class
 * ID as its child. An element publishes a Layer-type UI description with item separators and 28 by
 * 28 items. The component ties them together: its constructor wires the cache into a
 * ComponentControl and makes the single element current, and OnShow and OnPrepare log before
 * deferring to the base class.
 */
using System.Text.Json.Nodes;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public class CompSettingEditLayerCache : ComponentCache
    {
        /// <summary>
        /// Always succeeds and yields exactly one child class ID, so the edit layer holds a single
        /// CompSettingEdit child.
        /// </summary>
        public override bool GetItems(out string[] items)
        {
            items = new string[] {
                CompSettingEdit.CLASS_ID
            };
            return true;
        }
    }

    public class CompSettingEditLayerElement : Element
    {
        public CompSettingEditLayerElement(Entity parent, string json = null) : base(parent, json)
        {
        }

        /// <summary>
        /// The UIJson left after this method is the serialized object built below, with the
        /// extension block nested under the "extension" key.
        /// </summary>
        public override void Update()
        {
            UIJson = ResourceEditLayer.Data();

            JsonObject uiJson = new JsonObject{
                {"uiData.type","Layer"},
                {"item_separator",true}
            };

            JsonObject extension = new JsonObject{
                {"dummy_background_colorpreset","CP_Plane200"},
                {"item_height",28},
                {"item_width",28}
            };
            uiJson.Add("extension", extension);

            UIJson = uiJson.ToString();
        }
    }

    public class CompSettingEditLayer : Component
    {
        public static readonly string CLASS_ID = "s/setting.layer.editlayer";
        /// <summary>
        /// Elements holds exactly one entry, so Elements[0] is always valid as the current element.
        /// </summary>
        public CompSettingEditLayer(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            m_control = new ComponentControl(this, new CompSettingEditLayerCache());
            Elements = new Element[] { new CompSettingEditLayerElement(this, null) };
            CurrentElement = Elements[0];
        }

        /// <summary>
        /// Factory with the constructor's signature; each call returns a new instance.
        /// </summary>
        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompSettingEditLayer(parent, instanceId);
        }

        public override void OnShow()
        {
            FSLogger.DebugC("CompEditLayer OnShow");
            base.OnShow();
        }

        public override void OnPrepare()
        {
            FSLogger.DebugC("CompEditLayer OnPrepare");
            base.OnPrepare();
        }
    }
}
