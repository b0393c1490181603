namespace Tizen.Tv.App.CoBA.Components.Setting
{
    /// <summary>
    /// Setting messages that name the product.
    /// </summary>
    public sealed class ResourceMessage
    {
        /// <summary>The setting messages' texts. No file gives their SIDs: a text reads SID_MESSAGE_ and the member's name.</summary>
        public enum TextType
        {
            UnavailableWhileActivatingSIMPLINK,
        };

        public static string Text(TextType type)
        {
            return ResourceSettingHelper.Text("SID_MESSAGE_" + type);
        }

        /// <summary>
        /// The text of a SID with the product's name (the TV's, COM_SID_TV) put in its {0}.
        /// </summary>
        public static string CombineProductText(string sid)
        {
            return string.Format(ResourceSettingHelper.Text(sid), ResourceSettingHelper.Text("COM_SID_TV"));
        }
    }
}
