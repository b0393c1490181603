/*
 * Supplies the launcher's UI JSON, rebuilding it on each Update as an object whose extension entry
 * names the layer type and style.
 */
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public class CompLauncherElement : Element
    {
        public CompLauncherElement(Entity parent, string json = null) : base(parent, json)
        {
        }

        public override void Update()
        {
            Dictionary<string, object> noti = new Dictionary<string, object>();

            Dictionary<string, object> ext = new Dictionary<string, object>()
            {
                { "layer_type", "applist"},
                {"layer_style", "applist02"}
            };
            noti.Add("extension", ext);
            // Produces an object with a single extension key that holds both layer fields.
            UIJson = JsonMap.Serialize(noti);
        }
    }
}
