/*
 * Builds the top menu's UI JSON with the title "Top Menu", the logo image as focused icon and the
 * "Launcher" type. It serializes into UIJson, then disposes the JsonMapPair.
 */
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public class CompTopMenuElement : Element
    {
        public CompTopMenuElement(Entity parent, string json = null) : base(parent, json)
        {            
        }

        public override void Update()
        {
            var jsonMap = new JsonMapPair();

            jsonMap.Add("title", "Top Menu");
            jsonMap.Add("focused_icon", ResourceTab.Image(ResourceTab.ImageType.TIZEN_LOGO));
            jsonMap.Add("type", "Launcher");
            UIJson = jsonMap.ToJsonString();

            jsonMap.Dispose();
        }
    }
}
