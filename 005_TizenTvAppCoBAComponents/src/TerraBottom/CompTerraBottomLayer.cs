/*
 * Defines the layer between the bottom bar and its buttons. The layer's cache reports exactly one
 * child, the item with instance ID "UP", so the bar shows a single button. The layer element
 * serializes only a type of "ButtonPreviewLayer", building it through a disposable JsonMapPair
 * that is converted to a string before it is disposed.
 */
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.NUI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.Tv.App.CoBA.Components.Home;

namespace Tizen.Tv.App.CoBA.Components.TerraBottom
{
    public class CompTerraBottomLayer : Component
    {
        #region param
        public const string CLASS_ID = "s/terra.bottom.layer";

        #endregion
        public CompTerraBottomLayer(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            this.Elements = new Element[] { new TerraBottomLayerElement(this) };
            this.CurrentElement = this.Elements[0];
            this.m_control = new ComponentControl(this, new TerraBottomLayerCache());
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompTerraBottomLayer(parent, instanceId);
        }
        #region subscribe


        #endregion
    }

    public class TerraBottomLayerCache : ComponentCache
    {
        public TerraBottomLayerCache()
        {
            
        }

        public override bool GetItems(out string[] items)
        {
            List<string> itemList = new List<string>();
            
            // This yields the only item ID the layer exposes; adding another item means adding
            // another ComponentID built with its instance ID.
            itemList.Add(Component.ComponentID(CompTerraBottomItem.CLASS_ID, "UP"));

            items = itemList.ToArray();

            return true;
        }
    }

    public class TerraBottomLayerElement : Element
    {
        #region primitive method
        public TerraBottomLayerElement(Entity entity) : base(entity)
        {

        }
        #endregion

        public override void Update()
        {
            JsonMapPair uiMap = new JsonMapPair();
            uiMap.Add("type", "ButtonPreviewLayer");
            // Serialization must happen before Dispose on the next line, since the string is taken
            // from the map itself.
            UIJson = uiMap.ToJsonString();
            uiMap.Dispose();
        }
    }
}
