/*
 * Supplies the search launcher tile for the home screen: localized search strings and a serialized
 * MediaFunc descriptor with a title and an icon path. Data dispatches a UIType to its builder.
 * LauncherData picks an icon format by platform and serializes a private UIData with JsonMap.
 */
using System;
using System.IO;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.UIFW.UIConfig;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public class ResourceSearch
    {
        /// <summary>
        /// Serialized launcher descriptor. focusable defaults to true and select_loading_time to
        /// 20, and LauncherData keeps both values.
        /// </summary>
        private sealed class UIData
        {
            public class Extension
            {
                public string is_playable { get; set; } = null;
            }

            public string title { get; set; } = null;
            public string focused_icon { get; set; } = null;
            public string unfocused_icon { get; set; } = null;
            public string type { get; set; } = null;
            public bool focusable { get; set; } = true;
            public int select_loading_time { get; set; } = 20;
            public Extension extension { get; set; } = new Extension();
        }

        public sealed class PreviewData
        {
            public string type { get; set; } = null;
            public string poster { get; set; } = null;
            public string name { get; set; } = null;
            public string title { get; set; } = null;
            public bool adultFlag { get; set; } = false;
        }

        public enum TextType
        {
            Title = 0,
            OK,
            UpdatingTryAgain
        }

        /// <summary>
        /// Returns the resource key itself, unresolved. Text, by contrast, returns the localized
        /// string for the same key.
        /// </summary>
        public static string VoiceName()
        {
            return "COM_TV_SID_SEARCH";
        }

        /// <summary>
        /// Unknown values are logged and return an empty string.
        /// </summary>
        public static string Text(TextType type)
        {
            switch (type)
            {
                case TextType.Title:
                    return ResourceHelper.Text("COM_TV_SID_SEARCH");
                case TextType.UpdatingTryAgain:
                    return ResourceHelper.Text("COM_TV_SID_SMART_HUB_UPDATED_TRY_AGAIN_LATER_KR_SMARTHUB");
                case TextType.OK:
                    return ResourceHelper.Text("COM_SID_OK");
            }

            FSLogger.DebugC("Wrong type !!! : %s1", FSLogger.GetEnumName(type));
            return "";
        }

        public enum UIType
        {
            Launcher = 0,
        }

        /// <summary>
        /// Only UIType.Launcher is handled. Other values are logged and return an empty string.
        /// </summary>
        public static string Data(UIType type, int highContrast = 0)
        {
            switch (type)
            {
                case UIType.Launcher:
                    return LauncherData(highContrast);
            }

            FSLogger.DebugC("Wrong type !!! : %s1", FSLogger.GetEnumName(type));
            return "";
        }

        private static string LauncherData(int highContrast)
        {
            UIData data = new UIData();
            data.type = "MediaFunc";
            data.title = Text(TextType.Title);
            string imagePath = "";

            try
            {
                // Tizen Lite uses the webp icon; other platforms use the svg version of the same
                // name.
                if (FSSystemProperty.IsTizenLite)
                {
                    imagePath = ResourceUtility.GetResourcePath(ResourceHelper.PACKAGE_ID, "home_i_icon_mode_search.webp");
                }
                else
                {
                    imagePath = ResourceUtility.GetResourcePath(ResourceHelper.PACKAGE_ID, "home_i_icon_mode_search.svg");
                }

                // A missing file is only logged. The path is still placed in the JSON.
                if (!File.Exists(imagePath))
                {
                    FSLogger.ErrorC("No image in %s1", imagePath);
                }
            }
            catch (Exception e)
            {
                // Any failure while resolving the path empties it, so both icons serialize as
                // empty strings.
                FSLogger.Error(e);
                imagePath = "";
            }

            FSLogger.DebugC("IMAGE PATH: %s1", imagePath);
            // Both focus states share one image.
            data.focused_icon = imagePath;
            data.unfocused_icon = imagePath;

            return JsonMap.Serialize(data);
        }

    };
}
