/*
 * Builds the UI description for an edit entry: the edit icon, the view type and a fixed-position
 * flag, plus a nested extension map holding the tooltip text. Each Update serializes all of it
 * into UIJson.
 */
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using System.Collections.Generic;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public class CompEditElement : Element
    {
        public CompEditElement(Entity parent, string json = null) : base(parent, json)
        {
        }

        public override void Update()
        {
            var jsonPair = new Dictionary<string, object> 
            { 
                { "focused_icon", ResourceLauncher.Image(ResourceLauncher.ImageType.LAUNCHER_EDIT_ICON) }, 
                { "type", "HomeEditView" },
                { "fixed_position", true} 
            };
            var extensionPair = new Dictionary<string, object>
            {
                { "tooltip_msg", ResourceLauncher.Text(ResourceLauncher.TextType.EDIT_TOOLTIP) }
            };
            // The extension map goes in as an object value, so it serializes as a sub-object
            // rather than as flat keys.
            jsonPair.Add("extension", extensionPair);

            UIJson = JsonMap.Serialize(jsonPair);
        }
    }
}
