using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using Tizen.Applications;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Utils = Tizen.TV.Service.Wizard.Core.Utils;
namespace Tizen.TV.Service.Wizard.Core
{
    /// <summary>
    /// Manage redirections and requests between native wizard app and wizard service
    /// </summary>
    internal sealed class WizardInteractionManager : Singleton<WizardInteractionManager>
    {
        /// <summary>
        /// Wizard service request to launch wizard with setup type and retain memory
        /// </summary>
        /// <param name="e">AppControlReceivedEventArgs</param>
        public void RequestLaunch(AppControlReceivedEventArgs e)
        {
            // Without app control extra data there is nothing to forward, so the native wizard is
            // not launched at all.
            if (e.ReceivedAppControl == null || e.ReceivedAppControl.ExtraData == null)
            {
                FSLogger.Error("AppControl is null");
                return;
            }

            Dictionary<string, string> data = new Dictionary<string, string>();
            var keys = e.ReceivedAppControl.ExtraData.GetKeys();
            // Only non-empty string values are forwarded; null or empty entries are dropped rather
            // than passed through as blanks.
            foreach (var key in keys)
            {
                var value = e.ReceivedAppControl.ExtraData.Get<string>(key);
                if (!string.IsNullOrEmpty(value))
                {
                    FSLogger.Info("key:" + key + ", value:" + value);
                    data.Add(key, value);
                }
            }
            // Set after the copy loop, so if the caller already sent a "launcher" key,
            // it is overwritten with "wizard".
            data["launcher"] = "wizard";

            Utils.WizardLauncherUtil.LaunchApp("org.tizen.wizard", data);
        }

        /// <summary>
        /// Launch wizard when system integrator open wizard app
        /// </summary>
        public void RequestLaunch()
        {
            FSLogger.Info("RequestLaunch Native Wizard");
            // The setup type comes from the shared WizardContext here, since no app control is
            // available to carry it.
            Dictionary<string, string> data = new Dictionary<string, string>()
            {
                { "launcher", "wizard" },
                { "type" ,Singleton<WizardContext>.GetInstance().WizardTypeStr }
            };
            Utils.WizardLauncherUtil.LaunchApp("org.tizen.wizard", data);
        }

        /// <summary>
        /// Notifies page change to wizard service
        /// </summary>
        /// <param name="pageName">page name to change</param>
        /// <param name="direction">move direction</param>
        public void NotifyPageChange(string pageName, PageMovingDirections direction)
        {
            FSLogger.Info($"pagename:{pageName}, direction:{direction}");
            // Any direction other than Next, Previous or Jump is logged and sent nowhere.
            if (direction == PageMovingDirections.Next)
            {
                WizardMessageConnectionStub.GetInstance().SendMessage("notifyNextPage", pageName);
            }
            else if (direction == PageMovingDirections.Previous)
            {
                WizardMessageConnectionStub.GetInstance().SendMessage("notifyPrevPage", pageName);
            }
            else if (direction == PageMovingDirections.Jump)
            {
                WizardMessageConnectionStub.GetInstance().SendMessage("notifyJumpPage", pageName);
            }
        }

        /// <summary>
        /// Notifies finish loading to wizard service
        /// </summary>
        public void NofityFinishLoading(string data)
        {
            FSLogger.Info("data:" + data);
            WizardMessageConnectionStub.GetInstance().SendMessage("finishLoading", data);
        }

        /// <summary>
        /// Notifies finish restruct to wizard service
        /// </summary>
        public void NofityFinishRestruct(string data)
        {
            FSLogger.Info("data:" + data);
            WizardMessageConnectionStub.GetInstance().SendMessage("finishRestruct", data);
        }

        /// <summary>
        /// Request getting restructList
        /// </summary>
        public void RequestRestructList(string data)
        {
            FSLogger.Info("data:" + data);
            WizardMessageConnectionStub.GetInstance().SendMessage("restructList", data);
        }

        /// <summary>
        /// Request exit
        /// </summary>
        public void RequestExit()
        {
            // The exit message carries an empty payload; only the message name matters.
            WizardMessageConnectionStub.GetInstance().SendMessage("exitApp", "");
        }
    }
}
