/*
 * Builds the layer's UI JSON with the same title and logo icon as the top menu element but the
 * "Layer" type. It serializes into UIJson, then disposes the JsonMapPair.
 */
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public class CompTopMenuLayerElement : Element
    {
        public CompTopMenuLayerElement(Entity parent, string json = null) : base(parent, json)
        {            
        }

        public override void Update()
        {
            var jsonMap = new JsonMapPair();

            jsonMap.Add("title", "Top Menu");
            jsonMap.Add("focused_icon", ResourceTab.Image(ResourceTab.ImageType.TIZEN_LOGO));
            jsonMap.Add("type", "Layer");
            UIJson = jsonMap.ToJsonString();

            jsonMap.Dispose();
        }
    }
}
