/*
 * Defines the root bottom-bar component. It has one element and a cache that names the layer
 * component as its only child. When the framework updates the element, it serializes a fixed UI
 * description: type "TerraBottom", with an extension that selects layer type "bottomlist" and
 * style "bottomlist01". Nothing here depends on runtime state.
 */
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Core;
using Tizen.NUI;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.Tv.App.CoBA.Components.Home;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.Settings;
using Tizen.TV.System.Config;

namespace Tizen.Tv.App.CoBA.Components.TerraBottom
{
    public class CompTerraBottom : Component 
    {
        #region param
        public static readonly string CLASS_ID = "s/terra.bottom";

        #endregion

        #region override method
        public CompTerraBottom(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            // With a single element, index 0 is always the current element.
            this.Elements = new Element[] { new TerraBottomElement(this) };
            this.CurrentElement = this.Elements[0];
            this.m_control = new ComponentControl(this, new TerraBottomCache());
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompTerraBottom(parent, instanceId);
        }
        #endregion
    }

    public class TerraBottomCache : ComponentCache {
        public TerraBottomCache()
        {
            
        }

        public override bool GetItems(out string[] items)
        {
            // Returns the bare layer class ID, whereas the layer cache builds a full component ID
            // from a class ID and an instance ID.
            items = new string[]{
                CompTerraBottomLayer.CLASS_ID
            };
            return true;
        }
    }

    public class TerraBottomElement : Element
    {
        #region param

        #endregion


        public TerraBottomElement(Entity entity) : base(entity)
        {
        }

        /// <summary>
        /// Rebuilds the same JSON on every call; the nested dictionary becomes the "extension"
        /// object of the serialized map.
        /// </summary>
        public override void Update()
        {
            Dictionary<string, object> parent = new Dictionary<string, object>()
            {
                { "type",  "TerraBottom"}
            };

            Dictionary<string, object> childApps = new Dictionary<string, object>(){
                {"layer_type", "bottomlist"},
                {"layer_style", "bottomlist01"}
            };


            parent.Add("extension", childApps);
            UIJson = JsonMap.Serialize(parent);
        }
    }
}
