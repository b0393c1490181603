/*
 * Builds an AppControl for the given app id, copies in every extra-data pair, and sets the
 * operation only when one is given and non-empty. It then sends the launch request and logs a
 * failure instead of throwing.
 */
using System.Collections.Generic;
using Tizen.Applications;

namespace Tizen.TV.App.ChannelList.ChannelManager
{
    /// <summary>
    /// Launches another app with an app control: its extra data from the given pairs, its operation when given.
    /// </summary>
    internal static class AppLauncher
    {
        public static void LaunchApp(string appId, Dictionary<string, string> extraData = null, string operation = null)
        {
            Logger.Info($"launch {appId}");
            AppControl appControl = new AppControl();
            appControl.ApplicationId = appId;
            // An empty string counts as no operation, so AppControl keeps its default operation.
            if (!string.IsNullOrEmpty(operation))
            {
                appControl.Operation = operation;
            }
            if (extraData != null)
            {
                foreach (var pair in extraData)
                {
                    appControl.ExtraData.Add(pair.Key, pair.Value);
                }
            }
            // Only the send is guarded; an exception while the control is being built still
            // reaches the caller.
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
