/*
 * Public entry point for the warning messages in the partial Message class. Callers register
 * DiscardMsgBoxHandler delegates in a static multicast field that the warning checks consult
 * before showing UI. Show runs the privilege check and sends each Type to its own check; the file
 * also shows the uninstall prompt for web apps and the not-ready message used when the account app
 * is missing.
 */
using System;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core.Util
{
    public sealed partial class Message
    {
        /// <summary>
        /// Passed to Show to choose the warning, and passed to notifier handlers so they know which
        /// one they may claim.
        /// </summary>
        public enum Type
        {
            DrmWarning = 0,
            NetworkDisable,
            DisclaimerWarning,
            SSOWarning,
        }

        /// <summary>
        /// Returning true claims the message, and the caller then shows nothing itself.
        /// </summary>
        public delegate bool DiscardMsgBoxHandler(Type msgBox);
        /// <summary>
        /// Static and shared by all checks; it stays null until the first handler is registered.
        /// </summary>
        private static DiscardMsgBoxHandler notifier;

        public static void RegisterEventHandler(DiscardMsgBoxHandler eventHandler)
        {
            // Adding the same handler twice makes it run twice per check.
            notifier += eventHandler;
        }

        public static void UnregisterEventHandler(DiscardMsgBoxHandler eventHandler)
        {
            notifier -= eventHandler;
        }

        /// <summary>
        /// The appId and force arguments are ignored for DrmWarning; force skips each check's
        /// app-id filter but not its state checks.
        /// </summary>
        public static bool Show(Type type, string appId = null, bool force = false)
        {
            FSPrivilegeUtil.PrivilegeChecker();
            FSLogger.DebugC("Type: %s1", FSLogger.GetEnumName(type));
            switch (type)
            {
                case Type.DrmWarning:
                    return ShowDrmWarningMessage();
                case Type.NetworkDisable:
                    return ShowNetworkDisableMessage(appId, force);
                case Type.DisclaimerWarning:
                    return ShowDisclaimerWarningMessage(appId, force);
                case Type.SSOWarning:
                    return ShowSSOWarningMessage(appId, force);
                default:
                    // An undefined Type value shows nothing and returns false.
                    return false;
            }
        }

        public static bool ShowNeedToUninstallMessage(string storeId, MessageBox.Button.ButtonSelectHandler onUnInstallHandler)
        {
            FSPrivilegeUtil.PrivilegeChecker();
            // Returns false with no UI unless the web app with this store id must be uninstalled.
            if (!FSWebApp.IsNeedToUninstall(storeId))
            {
                return false;
            }

            var btnList = new global::System.Collections.Generic.List<MessageBox.Button>
            { new MessageBox.Button(ResourceCommon.Text(ResourceCommon.TextType.Yes), onUnInstallHandler),
              new MessageBox.Button(ResourceCommon.Text(ResourceCommon.TextType.No), null) };
            // The app title fills the format placeholder, and the delete confirmation text is
            // added after a space.
            var strMessage = String.Format(ResourceCommon.Text(ResourceCommon.TextType.NoLongerAvailableMix), FSWebApp.Title(storeId))
                           + " " + ResourceCommon.Text(ResourceCommon.TextType.ConfirmDelete);
            // Yes runs the caller's uninstall handler; No only closes the box.
            var msgbox = new MessageBox("", strMessage, btnList, 1, DimType.ThreeDepth);
            msgbox.Show();
            return true;
        }

        internal static void ShowMsgSourceServiceNotReady()
        {
            var btnList = new global::System.Collections.Generic.List<MessageBox.Button>
            { new MessageBox.Button(ResourceCommon.Text(ResourceCommon.TextType.Ok), null) };
            var strMessage = ResourceCommon.Text(ResourceCommon.TextType.UpdateingTryAgain);
            var msgbox = new MessageBox("", strMessage, btnList, 0, DimType.ThreeDepth);
            msgbox.Show();
        }
    }

}
