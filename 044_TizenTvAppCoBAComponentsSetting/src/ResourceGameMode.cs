using System.Text.Json;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    /// <summary>
    /// The game mode tile: its card (title chosen by the caller, the state as subtitle, the boost mark while the auto
    /// game mode boosts) and its texts. No file gives its SIDs or icons: a text reads SID_GAME_MODE_ and the member's
    /// name, a state's icon "Eden QuickSetting/game_mode_" and the state (lower case) ".json".
    /// </summary>
    public sealed class ResourceGameMode
    {
        public enum UIType
        {
            Off,
            On,
            Auto,
        };

        public enum TextType
        {
            SettingName,
            NotAvailable,
            OnlyAvailableWhenConnectedWithExternalDevice,
            DoNotWorkInCloudGameNotSupport,
            Close,
            Mode_on,
            Mode_auto,
            OK,
            CANCEL,
            Contents,
        };

        public sealed class InputData
        {
            public string title { get; set; }
            public UIType uiType { get; set; }
        }

        public static string Text(TextType type)
        {
            return ResourceSettingHelper.Text("SID_GAME_MODE_" + type);
        }

        public static string Data(InputData input, bool flagDim, bool flagBoost)
        {
            ResourcePreview data = new ResourcePreview();
            data.title = input.title;
            data.subtitle = ResourceSettingHelper.Text("SID_GAME_MODE_" + input.uiType);
            data.extension.dim = flagDim;
            data.extension.support_marker = flagBoost;
            data.focused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/game_mode_" + input.uiType.ToString().ToLowerInvariant() + ".json");
            data.unfocused_icon = data.focused_icon;
            return JsonSerializer.Serialize(data);
        }
    }
}
