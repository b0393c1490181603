namespace Tizen.TV.App.ChannelList.Common
{
    /// <summary>
    /// Which app (channel list or channel manager) runs the common code
    /// </summary>
    public class AppContext
    {
        /// <summary>
        /// Optional behaviours an app switches on TVS
        /// </summary>
        public enum Feature
        {
        }

        public string appName;

        public AppContext(string appName)
        {
            this.appName = appName;
        }

        public static explicit operator AppContext(string appName)
        {
            return new AppContext(appName);
        }
    }
}
