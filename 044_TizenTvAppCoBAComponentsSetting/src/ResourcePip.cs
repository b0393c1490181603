/*
 * Supplies PIP texts and the PIP quick-setting tile JSON. Data always titles the tile PIP and sets
 * the dim flag, then UIType Off or On chooses the status subtitle and the matching animation, used
 * for both focused and unfocused icons. Each text goes through ResourceSettingHelper.Text, so a
 * SID with no translation throws instead of yielding an empty label.
 */
using System.Text.Json;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class ResourcePip
    {
        public enum TextType
        {
            PipSetup,
            Pip,
            PipIsNotAvaliable,
            Ok
        }

        public enum UIType
        {
            Off,
            On
        }

        public static string Text(TextType type)
        {
            switch (type)
            {
                // Every case returns directly; default covers only values cast from integers
                // outside the four members.
                case TextType.PipSetup:
                    return ResourceSettingHelper.Text("TV_SID_PIP_SETUP");
                case TextType.Pip:
                    return ResourceSettingHelper.Text("COM_SID_PIP");
                case TextType.PipIsNotAvaliable:
                    return ResourceSettingHelper.Text("TV_SID_PIP_IS_NOT_AVAILABLE");
                case TextType.Ok:
                    return ResourceSettingHelper.Text("COM_SID_OK");
                default:
                    FSLogger.DebugC("Wrong type !!! : %s1", FSLogger.GetEnumName(type));
                    return string.Empty;
            }
        }

        public static string Data(UIType type, bool flagDim)
        {
            var data = new ResourcePreview();
            data.title = ResourceSettingHelper.Text("COM_SID_PIP");
            data.extension.dim = flagDim;

            switch (type)
            {
                case UIType.Off:
                    // Off and On draw on different SID families for their status words, and since
                    // Text throws on a missing translation, both must exist in the text resources.
                    data.subtitle = ResourceSettingHelper.Text("TV_SID_EDEN_STATUS_OFF");
                    data.focused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/51_pip_Off.json");
                    data.unfocused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/51_pip_Off.json");
                    break;
                case UIType.On:
                    data.subtitle = ResourceSettingHelper.Text("COM_SID_SECURITY_ON_NEUTRALID");
                    data.focused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/50_pip_On.json");
                    data.unfocused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/50_pip_On.json");
                    break;
                default:
                    FSLogger.DebugC("Wrong type !!! : %s1", FSLogger.GetEnumName(type));
                    // An unknown type skips serialization and returns an empty string.
                    return string.Empty;
            }
            return JsonSerializer.Serialize(data);
        }
    }
}
