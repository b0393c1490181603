/*
 * Produces localized strings and JSON launcher data for the apps panel. Text and Data map enum
 * values either to resource IDs or to LauncherData. LauncherData fills a ResourceLauncherApps
 * object, takes its icon from GetLauncherImagePath and serializes it with JsonMap. Every lookup
 * goes through ResourceHelper, and unknown enum values are logged and yield an empty string.
 */
using System;
using System.IO;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.UIFW.UIConfig;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public class ResourceApps : ResourceCommon
    {
        public enum TextType
        {
            UpdateingTryAgain,
            OK,
        }

        public enum UIType
        {
            LAUNCHER,
        }

        /// <summary>
        /// Values outside TextType, for example a cast integer, fall to default and return an empty
        /// string rather than null.
        /// </summary>
        public static string Text(TextType type)
        {
            switch (type)
            {
                case TextType.UpdateingTryAgain:
                    return ResourceHelper.Text("COM_TV_SID_SMART_HUB_UPDATED_TRY_AGAIN_LATER_KR_SMARTHUB");
                case TextType.OK:
                    return ResourceHelper.Text("COM_SID_OK");
                default:
                    FSLogger.DebugC("Wrong type !!! : %s", FSLogger.GetEnumName(type));
                    return "";
            }
        }

        public static string Data(UIType type, int highContrast = 0)
        {
            switch (type)
            {
                case UIType.LAUNCHER:
                    {
                        return LauncherData();
                    }
                default:
                    FSLogger.DebugC("Wrong type !!! : %s", FSLogger.GetEnumName(type));
                    return "";
            }
        }

        public static string GetAppsTitle()
        {
            return ResourceHelper.Text("TV_SID_NON_APPS_PANEL");
        }

        private static string LauncherData()
        {
            var uiData = new ResourceLauncherApps();

            // Replaces the "System" type set by the ResourceLauncherApps constructor.
            uiData.type = "WebAppLauncher";
            uiData.title = ResourceHelper.Text("TV_SID_NON_APPS_PANEL");
            var imagePath = GetLauncherImagePath();
            // The same image serves both focus states.
            uiData.focused_icon = imagePath;
            uiData.unfocused_icon = imagePath;

            return JsonMap.Serialize(uiData);
        }

        /// <summary>
        /// Picks the webp icon on Tizen Lite and the svg icon otherwise. A missing file is only
        /// logged and the path is still returned, while an exception from the path lookup yields an
        /// empty string.
        /// </summary>
        public static string GetLauncherImagePath()
        {
            string imagePath = "";
            try
            {
                if (FSSystemProperty.IsTizenLite)
                {
                    imagePath = ResourceUtility.GetResourcePath(ResourceHelper.PACKAGE_ID, "home_i_icon_apps.webp");
                }
                else
                {
                    imagePath = ResourceUtility.GetResourcePath(ResourceHelper.PACKAGE_ID, "home_i_icon_apps.svg");
                }
                if (!File.Exists(imagePath))
                {
                    FSLogger.ErrorC("No image in %s", imagePath);
                }
            }
            catch (Exception e)
            {
                FSLogger.ErrorC("Exception: %s", e.Message);
                imagePath = "";
            }
            FSLogger.DebugC("IMAGE PATH: %s", imagePath);
            return imagePath;
        }

        private static string PreviewData(ResourcePreview uiData)
        {
            // Only an empty type is replaced; a null type stays null.
            uiData.type = uiData.type == "" ? "ImagePreview"  : uiData.type;
            FSLogger.DebugC("uiData.focused_icon:%s", uiData.focused_icon);
            return JsonMap.Serialize(uiData);
        }

        private static string PreviewData(string previewId)
        {
            // The preview id becomes a directory name, so id 42 maps to
            // .../FirstScreen/42/250x250.png.
            var icon_path = "/opt/share/webappservice/apps_icon/FirstScreen/" + previewId + "/250x250.png";
            var uiData = new ResourcePreview();
            uiData.type = "ImagePreview";
            uiData.focused_icon = icon_path;
            return JsonMap.Serialize(uiData);
        }
    }
}
