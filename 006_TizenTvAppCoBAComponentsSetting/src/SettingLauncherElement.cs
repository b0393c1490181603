/*
 * Builds the UI description for the settings launcher tile: a SystemTileView with the localized
 * Settings title, one icon for both focus states and no item separator. Its extension block names
 * the systemeditlist layer type and style and sets composition_item.
 */
using System.Text.Json.Nodes;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.System;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    sealed class SettingLauncherElement : Element
    {
        public SettingLauncherElement(Entity parent) : base(parent)
        {
        }

        public override void Update()
        {
            JsonObject uiJson = new JsonObject {
                {"type", "SystemTileView" },
                {"title", ResourceSettingHelper.Text("COM_TV_SID_SETTINGS_DAN_FS")},
                {"focused_icon", ResourceSettingHelper.GetResourcePath("home_i_icon_system_settings.svg")},
                {"unfocused_icon", ResourceSettingHelper.GetResourcePath("home_i_icon_system_settings.svg")},
                {"item_separator", false},
            };

            JsonObject extension = new JsonObject {
                {"layer_type", "systemeditlist"},
                {"layer_style", "systemeditlist01"},
                {"composition_item", true}
            };
            // The extension object is nested under the "extension" key before the whole tree is
            // serialized into UIJson.
            uiJson.Add("extension", extension);

            UIJson = uiJson.ToString();
        }
    }
}
