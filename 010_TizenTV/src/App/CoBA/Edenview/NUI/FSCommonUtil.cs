/*
 * Reads a tile's UI-extension JSON to answer two questions: whether the tile is an auto-play tab,
 * and whether it uses an on-now layer. Each helper parses the JSON with its own JsonMap and
 * disposes it. Each returns false when the tile, its current element or the extension data is
 * missing.
 */
using System.Collections.Generic;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.TV.Service.ViewPlugin.Page;
using Newtonsoft.Json;

using Tile = Tizen.TV.Service.ViewPlugin.Page.Tile;
namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    /// <summary>
    /// The class for common tile extension data.
    /// </summary>
    internal class CommonTileExtension {
        /// <summary>
        /// The layer style
        /// </summary>
        public string layer_style { get; set; }

        /// <summary>
        /// The auto play tab.
        /// </summary>
        public bool auto_play_tab { get; set; } = false;

    }
    internal class FSCommonUtil
    {
        /// <summary>
        /// The value comes from the auto_play_tab node; false when the JSON does not parse or the
        /// node yields no bool.
        /// </summary>
        public static bool IsAutoPlayTab(Tile tile)
        {
            if(tile == null)
                return false;

            if (tile.CurrentElement?.UiExtensionObject == null)
                return false;

            bool value = false;
            if (tile?.CurrentElement?.UiExtensionObject != null)
            {
                var jsonMap = new JsonMap();
                if ((jsonMap.Parse(tile.CurrentElement.UiExtensionObject)) == true)
                {
                    value = jsonMap.GetValueBool(jsonMap.GetNode("auto_play_tab")) ?? false;
                }
                jsonMap.Dispose();
            }

            return value;

        }

        private static List<string> supportedOnNowLayerStyle = new List<string>()
        {
            "onnow01",
            "onnow02"
        };

        /// <summary>
        /// Three fixed tile ids count as on-now without reading any JSON. Other tiles need a
        /// layer_style of exactly "onnow01" or "onnow02", compared case-sensitively.
        /// </summary>
        public static bool IsOnNowLayer(Tile tile)
        {
            if(tile == null)
                return false;
            FSLogger.InfoC("Tile Id : %s1", tile.ID);
            if(tile.ID == "s/livetv.row@OnNow" || tile.ID == "d/dhcategory@TerraCategory_GROUP_ID_ONNOW"|| tile.ID == "d/dhcategory@TerraCategory_GROUP_ID_LIVETV_SETUP")
                return true;

            if (tile.CurrentElement?.UiExtensionObject == null)
                return false;

            string value = "";
            if (tile?.CurrentElement?.UiExtensionObject != null)
            {
                var jsonMap = new JsonMap();
                if ((jsonMap.Parse(tile.CurrentElement.UiExtensionObject)) == true)
                {
                    value = jsonMap.GetValueStr(jsonMap.GetNode("layer_style"));
                }
                jsonMap.Dispose();
            }

            // A missing node or a failed parse leaves value null or empty, which gives false.
            if (string.IsNullOrEmpty(value))
                return false;

            return supportedOnNowLayerStyle.Contains(value);
        }
    }
}
