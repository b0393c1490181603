/*
 * Thin wrappers over the singleton NUI Window.Instance that show, hide, activate or lower it, or
 * set whether it accepts focus. Each window call is bracketed by error-level log entries before
 * and after, so the log shows whether the call returned.
 */
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.UIFW.UIConfig;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.Service.Wizard.Core.Utils
{
    internal class WizardWindowUtil
    {
        public static void Show()
        {
            FSLogger.Error();
            Window.Instance.Show();
            FSLogger.Error();
        }

        public static void Hide()
        {
            FSLogger.Error();
            Window.Instance.Hide();
            FSLogger.Error();
        }

        public static void Activate()
        {
            FSLogger.Error();
            Window.Instance.Activate();
            FSLogger.Error();
        }

        public static void SetAcceptFocus(bool accept)
        {
            // The requested focus setting is logged before it is applied.
            FSLogger.Error(accept.ToString());
            Window.Instance.SetAcceptFocus(accept);
            FSLogger.Error();
        }

        public static void Lower()
        {
            FSLogger.Error();
            Window.Instance.Lower();
            FSLogger.Error();
        }
    }
}
