/*
 * Describes the launcher's UI as a single-layer view titled "PartialUILauncher" with keep_view
 * set, serialized into UIJson on each Update. Nothing here reads state, so every call yields the
 * same JSON.
 */
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using System.Collections.Generic;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public class CompPartialUILauncherElement : Element
    {
        public CompPartialUILauncherElement(Entity parent, string json = null) : base(parent, json)
        {            
        }

        public override void Update()
        {
            Dictionary<string, object> jsonPair = new Dictionary<string, object>
            {
                { "title", "PartialUILauncher" }, 
                { "type", "SysSingleLayer" },
                { "keep_view", true }
            };

            UIJson = JsonMap.Serialize(jsonPair);
        }
    }
}
