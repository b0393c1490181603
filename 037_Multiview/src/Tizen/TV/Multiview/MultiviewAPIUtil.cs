namespace Tizen.TV.Multiview
{
    /// <summary>
    /// Contains common values for the multiview API.
    /// </summary>
    public class MultiviewAPIUtil
    {
        /// <summary>
        /// LogTag
        /// </summary>
        public static string LOGTAG = "MultiviewMAPI";
    }
}
