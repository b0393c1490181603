/*
 * Builds the UI JSON for a PIG layer element from its parent CompPIGLayer. The map always holds
 * "Layer"; a title is added only when GetTitle returns text. Only when a title is present do
 * Recommended and Default layers also get an extension with sync_range 4.
 */
using System.Collections.Generic;

using Tizen.TV.Service.CoBA.BPI;

using FSLogger = Tizen.TV.Service.CoBA.Common.FSLogger;
using JsonMap = Tizen.TV.Service.CoBA.Common.JsonMap;


namespace Tizen.Tv.App.CoBA.Components.Home
{
    public class CompPIGLayerElement : Element
    {

        public CompPIGLayerElement(Entity parent) : base(parent)
        {

        }

        public override void Update()
        {
            // This element only works under a CompPIGLayer; any other parent logs an error and
            // leaves UIJson unchanged.
            CompPIGLayer comp = Parent as CompPIGLayer;

            if (comp == null)
            {
                FSLogger.ErrorC("comp is null");
                return;
            }

            PIGType type = comp.Type;
            Dictionary<string, object> dicUI = new Dictionary<string, object>
            {
                { "Layer", "Layer" }
            };

            string strTitle = comp.GetTitle();
            if (string.IsNullOrEmpty(strTitle) == false)
            {
                dicUI.Add("title", strTitle);

                // The extension sits inside the title branch, so a layer without a title never
                // gets sync_range.
                if (type == PIGType.Recommended || type == PIGType.Default)
                {
                    Dictionary<string, object> dicExtension = new Dictionary<string, object> { { "sync_range", 4 } };
                    dicUI.Add("extension", dicExtension);
                }
            }

            // Each call replaces UIJson with a freshly serialized map.
            UIJson = JsonMap.Serialize(dicUI);
        }
    }
}
