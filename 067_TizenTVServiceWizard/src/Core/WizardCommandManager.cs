/*
 * Turns named commands from `ServiceManager` into calls on an `IWizardPageControlListener`. The
 * constructor registers each name in `commandList` with this object as handler, and keeps the
 * returned tokens. The finalizer hands back every non-null token. Until `Initialize` supplies a
 * listener, the null-conditional calls make commands no-ops. `OnCommand` switches on the name:
 * navigation, exit and restructure commands call the listener directly, while the rest first parse
 * the JSON held under the `param` key of `values` and pass fields from it.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.Wizard.Core
{
    /// <summary>
    /// CommandManager
    /// </summary>
    internal class WizardCommandManager : Singleton<WizardCommandManager>, IHandleService
    {
        /// <summary>
        /// Sent as the description text with every registration, telling callers that the `param`
        /// key carries JSON.
        /// </summary>
        private static readonly string DOXYGEN = "key:param, Value: json from page";
        /// <summary>
        /// Twelve command names; each must also have a matching case in `OnCommand`, or it reaches
        /// the default branch and is only logged.
        /// </summary>
        private static readonly string[] commandList = new string[]
        {
            "go_to_next_page",
            "go_to_prev_page",
            "go_to_start_page",
            "go_to_specific_page",
            "exit_app",
            "restruct_ordered_page",
            "control_object",
            "control_bgm",
            "send_kpi",
            "send_message_to_mobile",
            "set_pause_exit_status",
            "reload_activity"
        };


        /// <summary>
        /// Sized from `commandList`, so slot i holds the registration token for `commandList[i]`.
        /// </summary>
        private object[] commandObject = new object[commandList.Length];
        private IWizardPageControlListener listener = null;

        public WizardCommandManager()
        {
            for (int i = 0; i < commandList.Length; i++)
            {
                // Registration happens while the instance is constructed, so commands can arrive
                // before `Initialize` has set a listener.
                commandObject[i] = ServiceManager.GetInstance().RegisterCommand(commandList[i], DOXYGEN, this);
            }
        }

        /// <summary>
        /// Runs when the garbage collector finalizes the instance, not at a chosen point.
        /// </summary>
        ~WizardCommandManager()
        {
            for (int i = 0; i < commandObject.Length; i++)
            {
                // Skips slots whose registration produced null.
                if (commandObject[i] != null)
                {
                    ServiceManager.GetInstance().UnregisterCommand(commandObject[i]);
                }
            }
        }

        /// <summary>
        /// A later call replaces the listener; passing null makes every command a no-op again.
        /// </summary>
        public void Initialize(IWizardPageControlListener controllistener)
        {
            listener = controllistener;
        }

        /// <summary>
        /// On Command
        /// </summary>
        public void OnCommand(string command, Dictionary<string, string> values, ServiceManager.ReplyCallback callback)
        {
            FSLogger.Info("Command : " + command);
            try
            {
                switch (command)
                {
                    case "go_to_next_page":
                        listener?.GotoNextPage();
                        break;
                    case "go_to_prev_page":
                        listener?.GotoPrevPage();
                        break;
                    case "go_to_start_page":
                        listener?.GotoStartPage();
                        break;
                    case "go_to_specific_page":
                        {
                            // The placeholder object is replaced by the parsed one when
                            // `GetSendMessage` succeeds.
                            JObject j = new JObject();
                            if (GetSendMessage(values, ref j) == false)
                            {
                                FSLogger.Error("getting message returns error");
                                break;
                            }
                            // A missing `targetPageName` key yields null, and `ToString` then
                            // throws; the outer catch logs it and no page change happens.
                            if (j != null)
                                listener?.GotoSpecificPage(j["targetPageName"].ToString());
                            break;
                        }
                    case "exit_app":
                        listener?.ExitApp();
                        break;
                    case "restruct_ordered_page":
                        listener?.RestructOrderedPage();
                        break;
                    case "control_object":
                        {
                            JObject j = new JObject();
                            if (GetSendMessage(values, ref j) == false)
                            {
                                FSLogger.Error("getting message returns error");
                                break;
                            }
                            if (j != null)
                                listener?.ControlObject(j["obj"].ToObject<Components>(), j["control"].ToObject<ComponentControls>(), j["custom"].ToString());
                            break;
                        }
                    case "control_bgm":
                        {
                            JObject j = new JObject();
                            if (GetSendMessage(values, ref j) == false)
                            {
                                FSLogger.Error("getting message returns error");
                                break;
                            }
                            if (j != null)
                                listener?.ControlBGM(j["control"].ToObject<BGMControls>());
                            break;
                        }
                    case "send_kpi":
                        {
                            JObject j = new JObject();
                            if (GetSendMessage(values, ref j) == false)
                            {
                                FSLogger.Error("getting message returns error");
                                break;
                            }
                            if (j != null)
                                listener?.SendKPILog(j["message"].ToString());
                            break;
                        }
                    case "send_message_to_mobile":
                        {
                            JObject j = new JObject();
                            if (GetSendMessage(values, ref j) == false)
                            {
                                FSLogger.Error("getting message returns error");
                                break;
                            }
                            if (j != null)
                                listener?.SendMessageToMobile(j["message"].ToString());
                            break;
                        }
                    case "set_pause_exit_status":
                        {
                            JObject j = new JObject();
                            if (GetSendMessage(values, ref j) == false)
                            {
                                FSLogger.Error("getting message returns error");
                                break;
                            }
                            if (j != null)
                                listener?.SetPauseExitStatus(j["status"].ToObject<PauseTerminationTypes>());
                            break;
                        }
                    case "reload_activity":
                        {
                            JObject j = new JObject();
                            if (GetSendMessage(values, ref j) == false)
                            {
                                FSLogger.Error("getting message returns error");
                                break;
                            }
                            if (j != null)
                                listener?.ReloadActivity(j["packageid"].ToString());
                            break;
                        }
                    default:
                        // Names that are registered elsewhere but have no case here end up only in
                        // this log line.
                        FSLogger.Error("Unknown Command:" + command);
                        break;
                }
            }
            catch (Exception e)
            {
                // Catches parse, missing-key and conversion failures, so one bad command does not
                // escape to the caller.
                FSLogger.Error(e);
            }
        }

        /// <summary>
        /// Get Send Message
        /// </summary>
        private bool GetSendMessage(Dictionary<string, string> values, ref JObject jObject)
        {
            try
            {
                // A null or empty dictionary fails before any lookup is tried.
                if (values == null || values.Count == 0)
                {
                    FSLogger.Error("Wrong values!!!");
                    return false;
                }

                // Only the `param` entry is read; any other keys in `values` are ignored.
                bool rtn = values.TryGetValue("param", out string message);
                if (!rtn)
                {
                    FSLogger.Error("Failed TryGetValue");
                    return false;
                }

                // `JObject.Parse` accepts only a JSON object; an array or malformed text throws,
                // which is logged, and the method returns false with `jObject` unchanged.
                jObject = JObject.Parse(message);
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
                return false;
            }

            return true;
        }
    }
}
