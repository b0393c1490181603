/*
 * Holds resource folder prefix strings; four of the five end in a slash, so a file name can be
 * appended directly.
 */
namespace Tizen.Tv.App.CoBA.Components.Home
{
    /// <summary>
    /// Resource Path
    /// </summary>
    public static class ResourcePath
    {
        public const string PRINCIPLE_PATH = "PRINCIPLE";
        public const string TVPLUS_PATH = "LIVE_TV/TVplus/";
        public const string TVPLUS_4K_PATH = "LIVE_TV/TVplus/4k/";
        public const string SOURCE_PATH = "SOURCE/";
        public const string HOME_PATH = "HOME/";
    }
}
