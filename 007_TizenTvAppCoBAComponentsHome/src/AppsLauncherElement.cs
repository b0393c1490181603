/*
 * Element for the apps launcher tile. Update loads the launcher UI JSON from ResourceApps and
 * round-trips it through JsonMap, so UIJson holds JsonMap's serialized form rather than the raw
 * resource string.
 */
using System.Text.Json;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    internal class AppsLauncherElement : Element
    {
        public AppsLauncherElement(Entity parent)
            : base(parent, null)
        { }

        public override void Update()
        {
            UIJson = UIData();
            var addJsonMap = new JsonMap();
            addJsonMap.Parse(UIJson);
            UIJson = JsonMap.Serialize(addJsonMap);
            addJsonMap.Dispose();
        }

        private string UIData()
        {
            return ResourceApps.Data(ResourceApps.UIType.LAUNCHER, 0);
        }
    }
}
