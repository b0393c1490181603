using System.Collections.Generic;
using Tizen.Applications;

namespace Tizen.TV.App.ChannelList.ChannelManager
{
    /// <summary>
    /// Launches another app with an app control, its extra data from the given pairs.
    /// </summary>
    internal static class AppLauncher
    {
        public static void LaunchApp(string appId, Dictionary<string, string> extraData = null)
        {
            Logger.Info($"launch {appId}");
            AppControl appControl = new AppControl();
            appControl.ApplicationId = appId;
            if (extraData != null)
            {
                foreach (var pair in extraData)
                {
                    appControl.ExtraData.Add(pair.Key, pair.Value);
                }
            }
            try
            {
                AppControl.SendLaunchRequest(appControl);
            }
            catch (global::System.Exception e)
            {
                Logger.Error($"launch of {appId} failed: {e.Message}");
            }
        }
    }
}
