namespace Tizen.TV.Service.CoBA.Core
{
    /// <summary>
    /// The texts of the launcher's tile menus and their popups: menu and button texts by TextType, toast, title and
    /// content texts by MessageType (the content of a removal also by the tile's AppType, with its title).
    /// </summary>
    internal static class ResourceBaseComponent
    {
        public enum AppType
        {
            FSWebApp,
            TvPlus,
            Source,
        }

        public enum TextType
        {
            MenuMove,
            MenuRemove,
            BtnRemove,
            BtnDisable,
            BtnCancel,
            BtnOk,
        }

        public enum MessageType
        {
            RemoveTile,
            DisableTile,
            RestoringTvPlus,
            TooManyItems,
        }

        public static string Text(TextType type)
        {
            return ResourceHelper.Text(type.ToString());
        }

        public static string ToastPopupMessage(MessageType type)
        {
            return ResourceHelper.Text("Toast" + type);
        }

        public static string MessageBoxTitle(MessageType type)
        {
            return ResourceHelper.Text("Title" + type);
        }

        public static string MessageBoxContent(MessageType type)
        {
            return ResourceHelper.Text("Content" + type);
        }

        public static string MessageBoxContent(AppType appType, MessageType type, string title)
        {
            string text = ResourceHelper.Text("Content" + type + appType) ?? ResourceHelper.Text("Content" + type);
            return text == null ? null : string.Format(text, title);
        }

        /// <summary>No file names an icon for a tile type: none has one.</summary>
        public static string ImagePath(AppType type)
        {
            return null;
        }
    }
}
