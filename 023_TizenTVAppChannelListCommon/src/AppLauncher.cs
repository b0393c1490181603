using System.Collections.Generic;
using Tizen.Applications;

namespace Tizen.TV.App.ChannelList.Common
{
    /// <summary>
    /// Launches another app of the set by its id, with the given extra data, through a launch request
    /// </summary>
    public static class AppLauncher
    {
        /// <summary>
        /// An empty or missing operation is the default (launch) operation
        /// </summary>
        public static void LaunchApp(string appId, Dictionary<string, string> extraData = null, string operation = null)
        {
            Logger.Debug($"appId={appId}");
            var appControl = new AppControl
            {
                ApplicationId = appId,
                Operation = string.IsNullOrEmpty(operation) ? AppControlOperations.Default : operation,
            };
            if (extraData != null)
            {
                foreach (var pair in extraData)
                {
                    appControl.ExtraData.Add(pair.Key, pair.Value);
                }
            }
            AppControl.SendLaunchRequest(appControl);
        }
    }
}
