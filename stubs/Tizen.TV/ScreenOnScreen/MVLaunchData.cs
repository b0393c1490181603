// Stand-in for the TV's multiview launcher (Tizen.TV.ScreenOnScreen.MVLaunchData): no multiview screen exists here; a
// launch is logged and reported as a success.
namespace Tizen.TV.ScreenOnScreen
{
    public static class MVLaunchData
    {
        public enum MVLaunchBy
        {
            SourcesPreview,
        }

        public enum MVLaunchResult
        {
            Success,
            NeedToCheckSettings,
            HdmiConflict,
        }

        /// <summary>The source a multiview launch shows (its launch data as JSON); no caller reads a field.</summary>
        public class MVLaunchSourceInfo
        {
        }

        public static class MVLauncher
        {
            public static MVLaunchResult LaunchMultiView(MVLaunchBy launchBy, string launchData)
            {
                Tizen.Log.Info("ScreenOnScreen", "LaunchMultiView " + launchBy + " " + launchData);
                return MVLaunchResult.Success;
            }

            public static void ForceToLaunchMultiView(MVLaunchBy launchBy, string launchData)
            {
                Tizen.Log.Info("ScreenOnScreen", "ForceToLaunchMultiView " + launchBy + " " + launchData);
            }

            public static void LaunchTVViewerAppWithSourceInfo(MVInfo.MVScreenPosition position, MVLaunchSourceInfo sourceInfo)
            {
                Tizen.Log.Info("ScreenOnScreen", "LaunchTVViewerAppWithSourceInfo " + position);
            }
        }
    }
}
