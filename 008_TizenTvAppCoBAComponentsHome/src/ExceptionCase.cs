/*
 * Static helpers that show user-facing popups, with all text looked up through
 * ResourceLiveTV.Text. One builds a modal message box whose description is formatted with the
 * smart remote name. Another decides whether auto-play must be refused for a TV source during
 * recording and shows a toast when it is. The last shows a toast that joins two texts. The class
 * holds no state.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public static class ExceptionCase
    {
        public static void ShowMsgUseMbrRemote()
        {
            try
            {
                string smartRemote = ResourceLiveTV.Text(ResourceLiveTV.TextType.TV_SID_QUAVILOR_SMART_REMOTE);
                // Only the remote name is null-checked, and if it is null no message box is shown;
                // the title and description lookups are used unchecked.
                if(smartRemote == null)
                {
                    FSLogger.ErrorC("smartRemote is null");
                    return;
                }
                string title = ResourceLiveTV.Text(ResourceLiveTV.TextType.TV_SID_EDEN_LIVE_TV);
                string descriptionFmt = ResourceLiveTV.Text(ResourceLiveTV.TextType.TV_SID_INCORRECT_REMOTE_CONTROL);
                // The remote name fills the description's format placeholders, and a malformed
                // format string throws FormatException, which is caught below.
                string description = string.Format(descriptionFmt, smartRemote);
           
                List<MessageBox.Button> buttonList = new List<MessageBox.Button>()
                {
                    new MessageBox.Button(ResourceLiveTV.Text(ResourceLiveTV.TextType.Ok), null),
                };

                MessageBox pMsgBox = new MessageBox(title, description, buttonList, 0, DimType.Full);
                pMsgBox.Show();
            }
            catch (Exception e)
            {
                // Any failure in lookup, formatting or display is logged and swallowed, so callers
                // never see an exception.
                FSLogger.ErrorC("Can't show message box %s1", e.Message);
            }
        }

        public static bool IsExceptCaseOfAutoPlay(PIGData data)
        {
            // Refuses auto-play only when all three hold: TV source, not TV Plus, and no channel
            // change allowed for this action data while recording; the toast is shown before true
            // is returned.
            if (data.SourceType == SourceType.TV && !data.IsTVPlus && !LiveTVUtil.IsChChangeAvailableOnRecording(data.ActionData))
            {
                ShowToastPIGAutoPlayNotAvailable();
                return true;
            }
            return false;
        }

        private static void ShowToastPIGAutoPlayNotAvailable()
        {
            // LiveTV row preview: Ch Change not available on recording
            ToastPopup toast = new ToastPopup(ResourceLiveTV.Text(ResourceLiveTV.TextType.IDS_CHANGE_CHANNEL_POPUP_UNAVAILABLE_WHILE_RECORDING));
            toast.Show();
        }

        public static void ShowRecordingStarted()
        {
            // LiveTV row preview: Ch Change not available on recording + Recording has started.Exit the action to check the channel list
            ToastPopup toast = new ToastPopup(ResourceLiveTV.Text(ResourceLiveTV.TextType.TV_SID_RECORDING_STARTED)
                + " " + ResourceLiveTV.Text(ResourceLiveTV.TextType.IDS_CHANGE_CHANNEL_POPUP_UNAVAILABLE_WHILE_RECORDING));
            toast.Show();
        }

    }
}
