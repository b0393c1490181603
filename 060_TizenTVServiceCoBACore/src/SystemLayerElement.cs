/*
 * Builds the UI description of the system layer. Update nests one hamburger composition inside a
 * layer dictionary and stores the serialized JSON in UIJson, overwriting any earlier value.
 */
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.UIFW.UIConfig;

namespace Tizen.TV.Service.CoBA.Core
{
    internal class SystemLayerElement : Element
    {
        public SystemLayerElement(Entity parent, string json = null) : base(parent, json)
        {
        }

        /// <summary>
        /// The icon file extension follows the platform flag: png when IsTizenLite is true,
        /// otherwise svg.
        /// </summary>
        public override void Update()
        {
            // LAYER for System
            Dictionary<string, object> systemLayer = new Dictionary<string, object>
            {
                { "type", "Layer" }
            };
            // COMP for all items on system
            Dictionary<string, object> systemItems = new Dictionary<string, object>
            {
                { "type", "hamburger" },
                { "unfocused_icon", ResourceUtility.GetResourcePath("com.quavilor.tv.coba.edenview", "eden_lt_icon_ham." + (FSSystemProperty.IsTizenLite ? "png" : "svg")) },
            };
            // The composition must be added before serializing, or the layer's JSON would lack it.
            systemLayer.Add("composition", systemItems);
            UIJson = JsonMap.Serialize(systemLayer, null);
        }
    }
}
