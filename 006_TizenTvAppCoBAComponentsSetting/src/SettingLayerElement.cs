/*
 * Produces the UI description that CompSettingLayer uses for its element: a Layer type with item
 * separators and an extension block holding a color preset and a 28 by 28 item size, serialized
 * into UIJson on each Update.
 */
using System.Text.Json.Nodes;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    sealed class SettingLayerElement : Element
    {
        public SettingLayerElement(Entity parent) : base(parent)
        {
        }

        public override void Update()
        {
            JsonObject uiJson = new JsonObject{
                {"uiData.type","Layer"},
                {"item_separator",true}
            };

            JsonObject extension = new JsonObject{
                {"dummy_background_colorpreset","CP_Plane200"},
                {"item_height",28},
                {"item_width",28}
            };
            uiJson.Add("extension", extension);

            UIJson = uiJson.ToString();
        }
    }

}
