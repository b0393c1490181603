/*
 * Builds this element's UI JSON from a fixed map of mode, title, type and hide priority, with only
 * the mode text fetched through ResourceHelper.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Entity = Tizen.TV.Service.CoBA.BPI.Entity;

namespace Tizen.TV.Service.CoBA.Core
{
    internal class CompFirstScreenElement : Element
    {
        public CompFirstScreenElement(Entity parent, string json = null) : base(parent, json) {}

        public override void Update()
        {
            // Specify AdapterElementData
            var adapterElementData = new Dictionary<string, Object>()
            {
                { "mode", ResourceHelper.Text("TV_SID_THEWALL_ENTERTAINMENT") },
                { "title", "Smart Hub" },
                { "type", "Config" },
                { "hide_priority", "window" }
            };
            // Each Update overwrites UIJson with a fresh serialization, so the mode text is looked
            // up again on every call.
            UIJson = JsonMap.Serialize(adapterElementData, null);
        }
    }
}
