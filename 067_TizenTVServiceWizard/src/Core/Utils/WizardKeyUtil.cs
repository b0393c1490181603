/*
 * Grabs and releases the rotate-panel and Home keys on the application's main NUI window. All four
 * calls use the topmost-position grab mode, and each ungrab passes the same key name and mode as
 * its matching grab.
 */
using Tizen.TV.FLUX;
using Tizen.TV.Service.CoBA.Common;

using Tizen.NUI;

namespace Tizen.TV.Service.Wizard.Core.Utils
{
    internal class WizardKeyUtil
    {
        private static readonly string KEY_ROTATEPANEL = "XF86KeyRotatePanel";
        private static readonly string KEY_HOME = "XF86Home";

        public static void GrabRotationKey()
        {
            FSLogger.Info();
            // The key name must match the one used in UngrabRotationKey for the release to undo
            // this grab.
            TVWindow.GrabKey(Window.Instance, KEY_ROTATEPANEL, TVKeyGrabModes.TopmostPositionGrab);
        }

        public static void UngrabRotationKey()
        {
            FSLogger.Info();
            TVWindow.UnGrabKey(Window.Instance, KEY_ROTATEPANEL, TVKeyGrabModes.TopmostPositionGrab);
        }

        public static void GrabHomeKey()
        {
            FSLogger.Info();
            // Same grab mode as the rotation key, and paired with UngrabHomeKey in the same way.
            TVWindow.GrabKey(Window.Instance, KEY_HOME, TVKeyGrabModes.TopmostPositionGrab);
        }

        public static void UngrabHomeKey()
        {
            FSLogger.Info();
            TVWindow.UnGrabKey(Window.Instance, KEY_HOME, TVKeyGrabModes.TopmostPositionGrab);
        }

        public static void BlockAllKeys()
        {
            FSLogger.Info();
        }

        public static void UnblockAllKeys()
        {
            FSLogger.Info();
        }
    }

}
