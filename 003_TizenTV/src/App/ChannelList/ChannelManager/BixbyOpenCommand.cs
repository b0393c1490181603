/*
 * Handles the Bixby Open action for the channel manager. Both "state" and "action" parameters are
 * required. For "open", the state is mapped to a restart option and refused while the PVR is busy
 * with anything other than idle or recording. It then raises the restart event, sets
 * BixbyControl.AvoidCloseAppOnBixby and replies with success. "close" only clears that flag and
 * replies with success, and any other action gets a failure reply.
 */
using Tizen.TV.App.ChannelList.Common;
using Tizen.Bixby;
using Tizen.TV.App.ChannelList.Common;

namespace Tizen.TV.App.ChannelList.ChannelManager
{
    /// <summary>
    /// Actions for possible BixbyChannelManger command
    /// </summary>
    internal class BixbyOpenCommand : BixbyCommandBase
    {
        /// <summary>
        /// Actions for possible BixbyChannelManger command
        /// </summary>
        public override void Execute(ActionRequestEventArgs e)
        {
            Logger.Error("bixby:");
            BixbyUtils.PrintArgs(e);
            var paramStateStr = BixbyUtils.GetBixbyParam(e, "state");
            const string BIXBY_ACTION_OPEN = "open";
            const string BIXBY_ACTION_CLOSE = "close";
            var actionName = BixbyUtils.GetBixbyParam(e, "action");
            // A missing or empty state or action ends the request with Failure, before any action
            // handling.
            if (string.IsNullOrEmpty(paramStateStr) || string.IsNullOrEmpty(actionName))
            {
                Logger.Fatal("bixby: Try to execute command without expected parameters");
                EventManager.Instance.SendEvent(Event.BixbySendResponse, new BixbyResponse(e.ActionHandlerKey, BixbyResponseStatus.Failure));
            }
            else
            {
                Logger.Debug("bixby: Launch channel-manager");
                Logger.Debug("bixby: actionName: " + actionName);
                if (actionName == BIXBY_ACTION_OPEN)
                {
                    // Only change state if state specified i.e. main or favorites
                    if (!string.IsNullOrEmpty(paramStateStr))
                    {
                        Logger.Debug("bixby: paramState: " + paramStateStr);
                        BixbyHelper.RestartOption restartOption;
                        // Only "main" (Editor) and "favorites" (Favorite) are accepted; any other
                        // value, for example "settings", gets a Failure reply.
                        // RestartOption.Unknown and Bixby are never chosen here.
                        switch (paramStateStr)
                        {
                            case "main":
                                restartOption = BixbyHelper.RestartOption.Editor;
                                break;
                            case "favorites":
                                restartOption = BixbyHelper.RestartOption.Favorite;
                                break;
                            default:
                                Logger.Error("bixby: Invalid state = " + paramStateStr);
                                EventManager.Instance.SendEvent(Event.BixbySendResponse, new BixbyResponse(e.ActionHandlerKey, BixbyResponseStatus.Failure));
                                return;
                        }
                        var recordingMode = PVRState.Instance.GetRecordingMode();
                        // Idle and Recording pass. Timeshifting maps to
                        // Open_TimeshiftInProgress_Yes, and any other mode maps to
                        // Open_RecordingInProgress_Yes. With Goal.Undefined these give the
                        // "TVChannel_TV_30_1_Open_..." keys.
                        if (recordingMode != RecordingMode.Idle && recordingMode != RecordingMode.Recording)
                        {
                            Logger.Debug("bixby: ChannelManager is not supported during Timeshift or recording");
                            var responseError = BixbyHelper.GetExceptionResponse(BixbyHelper.Goal.Undefined, recordingMode == RecordingMode.Timeshifting ? BixbyHelper.ExceptionType.Open_TimeshiftInProgress_Yes : BixbyHelper.ExceptionType.Open_RecordingInProgress_Yes);
                            EventManager.Instance.SendEvent(Event.BixbySendExceptionResponse, new BixbyExceptionResponse(e.ActionHandlerKey, responseError));
                            return;
                        }

                        // The restart event goes out before the close-avoid flag is set and before
                        // Bixby is told about success.
                        EventManager.Instance.SendEvent(Event.AppEventBixbyChannellistRestart, restartOption);
                        // The flag is static on BixbyControl and stays set until a later "close"
                        // action clears it.
                        BixbyControl.AvoidCloseAppOnBixby = true;
                        EventManager.Instance.SendEvent(Event.BixbySendResponse, new BixbyResponse(e.ActionHandlerKey, BixbyResponseStatus.Success));
                    }else
                    {
                        Logger.Error("bixby: Can not find state param.");
                        EventManager.Instance.SendEvent(Event.BixbySendResponse, new BixbyResponse(e.ActionHandlerKey, BixbyResponseStatus.Failure));
                    }
                }
                else if (actionName == BIXBY_ACTION_CLOSE)
                {
                    Logger.Debug("closing app");
                    // Close does not shut the app down here; it only clears the flag and reports
                    // success.
                    BixbyControl.AvoidCloseAppOnBixby = false;
                    EventManager.Instance.SendEvent(Event.BixbySendResponse, new BixbyResponse(e.ActionHandlerKey, BixbyResponseStatus.Success));
                }
                else
                {
                    // Unhandled actionName
                    EventManager.Instance.SendEvent(Event.BixbySendResponse, new BixbyResponse(e.ActionHandlerKey, BixbyResponseStatus.Failure));
                }
            }
        }
    }
}
