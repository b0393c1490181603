/*
 * Reads a tile's current element's UI extension JSON into a BackgroundExtension, sets the shared
 * menu color chip from it, and logs the resulting values.
 */
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    class BackgroundUtil
    {
        internal static void GetBackgroundResource(Tile tile, out BackgroundView.BackgroundExtension extension)
        {
            extension = null;
            // When the tile, its element or the JSON string is null or empty, extension stays null
            // and the shared menu chip keeps whatever value it already had.
            if (!string.IsNullOrEmpty(tile?.CurrentElement?.UiExtensionObject))
            {
                extension = global::System.Text.Json.JsonSerializer.Deserialize<BackgroundView.BackgroundExtension>(tile.CurrentElement.UiExtensionObject);
                if (!string.IsNullOrEmpty(extension?.menu_colorchip))
                {
                    VPGUIConfig.MENU_COLORCHIP = extension.menu_colorchip;
                }
                else
                {
                    // A parsed JSON without menu_colorchip still overwrites the shared chip with
                    // this default, so the previous tile's chip does not carry over.
                    VPGUIConfig.MENU_COLORCHIP = "CC_BG4100";
                }
            }

            FSLogger.InfoC("lighting : %s1 / lightingPortrait : %s2 / bgColorChip : %s3", extension?.lighting_url, extension?.lighting_url_portrait, extension?.bg_colorchip);
            FSLogger.InfoC("bottomBgColorChip :%s1 / menuColorChip :%s2 / bgGradient:%s3", extension?.bg_bottom_colorchip, VPGUIConfig.MENU_COLORCHIP, extension?.bg_gradient_url);
            FSLogger.InfoC("bg_bottom_resource :%s1", extension?.bg_bottom_resource);
        }
    }
}
