/*
 * Defines the edit layer, a container component whose cache lists the edit button class as its
 * only child item. Its single element publishes a fixed title as UI JSON. CompLauncherCache
 * includes this layer except on Android TV.
 */
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public class CompEditLayerCache : ComponentCache
    {
        public override bool GetItems(out string[] items)
        {
            // Using CompEdit.CLASS_ID keeps this child id identical to the edit component's own
            // class id.
            items = new string[] { CompEdit.CLASS_ID};
            return true;
        }
    }
    public class CompEditLayerElement : Element
    {
        public CompEditLayerElement(Entity parent, string json = null) : base(parent, json)
        {
        }

        public override void Update()
        {
            var mapping = new JsonMapPair();
            mapping.Add("title", "Edit");

            // The JSON is read before Dispose releases the mapping, so this order must be kept.
            base.UIJson = mapping.ToJsonString();
            mapping.Dispose();
        }
    }

    public class CompEditLayer : Component
    {        
        public static readonly string CLASS_ID = "d/launcher.edit.layer";
        public CompEditLayer(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            m_control = new ComponentControl(this, new CompEditLayerCache());

            Elements = new Element[] { new CompEditLayerElement(this) };
            CurrentElement = Elements[0];
        }        

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompEditLayer(parent, instanceId);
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
