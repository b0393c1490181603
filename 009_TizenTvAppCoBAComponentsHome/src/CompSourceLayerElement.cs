/*
 * Builds the UI JSON for a source preview layer: Update loads the base layer JSON, then adds a
 * multiscreen title and a group gap when the parent supports the multiscreen layer feature.
 */
using System;

using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

// using Tizen.Tv.App.CoBA.Components.Base; (no file declares this namespace; nothing in it is used here)


using System.Text.Json;
using System.Text.Json.Nodes;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    internal class CompSourceLayerElement : Element
    {
        private bool IsSupportMSLayer { get; set; } = false;
        public CompSourceLayerElement(Entity parent) : base(parent)
        {
            // The feature flag is read only here, from the parent's InstanceID, so Update never
            // re-checks it.
            IsSupportMSLayer = CompSourceMultiviewCommon.HasSupportFeature(parent.InstanceID, Globals.SUPPORT_FEATURE_MULTISCREEN_LAYER);
        }

        public override void Update()
        {
            UIJson = ResourceSource.SourcePreviewLayer();

            // Must run after UIJson is loaded, since it edits that JSON.
            UpdateMSLayer();
        }

        protected void UpdateMSLayer()
        {
            if(Parent != null && IsSupportMSLayer)
            {
                try
                {
                    // If parsing or editing throws, UIJson keeps the unmodified base JSON, because
                    // it is reassigned only after both fields are set.
                    var root = JsonNode.Parse(UIJson);
                    root["title"] = ResourceSource.GetMSSourceLayerTitle();
                    root["group_gap"] = 2;
                    UIJson = root.ToJsonString();
                    FSLogger.Error("[MVP] [" + Parent.ID + "]:[" + UIJson + "]");
                }
                catch (Exception e)
                {
                    FSLogger.Error("parse error - "+ e.Message);
                }
            }
        }
    }
}
