// Stand-in for the OS received app control (Tizen.Applications.ReceivedAppControl): a request this app received.
using System;

namespace Tizen.Applications
{
    public class ReceivedAppControl : AppControl
    {
        /// <summary>The request the handle belongs to: its app id, operation and the same extra data.</summary>
        public ReceivedAppControl(SafeAppControlHandle appControlHandle)
        {
            AppControl sent = appControlHandle?.Control;
            if (sent != null)
            {
                ApplicationId = sent.ApplicationId;
                Operation = sent.Operation;
                Uri = sent.Uri;
                Mime = sent.Mime;
                Category = sent.Category;
                ExtraData = sent.ExtraData;
            }
        }

        /// <summary>The app that sent the request; null for the launch from the command line or the input.</summary>
        public string CallerApplicationId { get; internal set; }

        /// <summary>Nothing here waits for a reply.</summary>
        public bool IsReplyRequested => false;

        /// <summary>Logs the reply: no sender here waits for it.</summary>
        public void ReplyToLaunchRequest(AppControl reply, AppControlReplyResult result)
        {
            if (reply == null)
            {
                throw new ArgumentNullException(nameof(reply));
            }
            Log.Info("AppFW", $"reply to {CallerApplicationId}: {result} {reply.ExtraData}");
        }
    }
}
