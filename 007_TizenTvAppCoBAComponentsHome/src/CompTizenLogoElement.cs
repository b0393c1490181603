/*
 * Builds the logo's UI JSON from only an unfocused icon and the TizenLogoView type. It serializes
 * into UIJson first and disposes the JsonMapPair afterwards, so each Update releases its map.
 */
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public class CompTizenLogoElement : Element
    {
        public CompTizenLogoElement(Entity parent, string json = null) : base(parent, json)
        {
        }

        public override void Update()
        {
            var jsonMap = new JsonMapPair();

            jsonMap.Add("unfocused_icon", ResourceTab.Image(ResourceTab.ImageType.TIZEN_LOGO));
            jsonMap.Add("type", "TizenLogoView");
            UIJson = jsonMap.ToJsonString();

            jsonMap.Dispose();
        }
    }
}
