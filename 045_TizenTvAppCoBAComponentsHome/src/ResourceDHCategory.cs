/*
 * Maps TextType values to localized strings through ResourceHelper.Text. Each enum name matches
 * its string ID, except OK, which uses COM_SID_OK.
 */
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.UIFW.UIConfig;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public static class ResourceDHCategory
    {
        public enum TextType
        {
            TV_SID_EDEN_MOVE_TO_TOP,
            TV_SID_EDEN_CADEC_INCORRECT_SOURCE,
            OK,
        }

        private static string basePath;

        public static void Prepare()
        {
            // Only logs, but reading Globals.BASE_PATH forces the package path lookup.
            FSLogger.DebugC("ResourceDHCategory : %s", Globals.BASE_PATH);
        }

        public static string Text(TextType type)
        {
            switch (type)
            {
                case TextType.TV_SID_EDEN_MOVE_TO_TOP:
                    return ResourceHelper.Text("TV_SID_EDEN_MOVE_TO_TOP");
                case TextType.TV_SID_EDEN_CADEC_INCORRECT_SOURCE:
                    return ResourceHelper.Text("TV_SID_EDEN_CADEC_INCORRECT_SOURCE");
                case TextType.OK:
                    return ResourceHelper.Text("COM_SID_OK");
                // Unknown values return an empty string without logging.
                default:
                    return "";
            }
        }
    }
}
