/*
 * Produces the Luxo layer's UI JSON: Update loads the source preview layer and then rewrites it
 * with its title property set to JSON null.
 */
using System;
using System.Text.Json.Nodes;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    /// <summary>
    /// CompSourceLuxoLayerElement
    /// </summary>
    public class CompSourceLuxoLayerElement : Element
    {
        public CompSourceLuxoLayerElement(Entity parent) : base(parent)
        {
        }

        public override void Update()
        {
            UIJson = ResourceSource.SourcePreviewLayer();
            UpdateDefaultLayer();
        }

        private void UpdateDefaultLayer()
        {
            // Without a parent, the preview JSON stays unchanged.
            if (Parent != null)
            {
                try
                {
                    var json = JsonNode.Parse(UIJson);
                    // Assigning null keeps the key with a null value. A parse error, a non-object
                    // root or null input is caught and leaves the unmodified preview JSON.
                    json["title"] = null;
                    UIJson = json.ToJsonString();
                }
                catch (Exception e)
                {
                    FSLogger.ErrorC("parse error - %s1", e.Message);
                }
            }
        }
    }
}
