namespace Tizen.Tv.App.CoBA.Components.Setting
{
    /// <summary>
    /// Setting messages that name the product.
    /// </summary>
    public sealed class ResourceMessage
    {
        /// <summary>
        /// The text of a SID with the product's name (the TV's, COM_SID_TV) put in its {0}.
        /// </summary>
        public static string CombineProductText(string sid)
        {
            return string.Format(ResourceSettingHelper.Text(sid), ResourceSettingHelper.Text("COM_SID_TV"));
        }
    }
}
