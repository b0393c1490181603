using System.Text.Json;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    /// <summary>
    /// The multiview tile and its messages. No file gives its SIDs or icon: a text reads SID_MULTIVIEW_ and the
    /// member's name, the tile's icon is "Eden QuickSetting/multiview.json".
    /// </summary>
    public sealed class ResourceMV
    {
        public enum TextType
        {
            Content,
            Button1,
            Button2,
            KidsMode,
            Dim,
        };

        public static string Text(TextType type)
        {
            return ResourceSettingHelper.Text("SID_MULTIVIEW_" + type);
        }

        public static string Data(bool flagDim)
        {
            ResourcePreview data = new ResourcePreview();
            data.deeplink = true;
            data.subtitle = ResourceSettingHelper.Text("SID_MULTIVIEW");
            data.extension.dim = flagDim;
            data.focused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/multiview.json");
            data.unfocused_icon = data.focused_icon;
            return JsonSerializer.Serialize(data);
        }
    }
}
