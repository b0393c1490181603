namespace Tizen.TV.Service.CoBA.Common
{
    /// <summary>
    /// Ids shared by the CoBA parts. The default browser's component id is the browser's app id, the one 007 also
    /// lists beside the web apps.
    /// </summary>
    public static class FSConstants
    {
        public const string DEFAULT_BROWSER = "org.tizen.browser";
    }
}
