// Stand-in for the OS voice widget's command-list request (Tizen.Uix.VoiceControlWidget.CurrentCommandListEventArgs).
using System;

namespace Tizen.Uix.VoiceControlWidget
{
    public class CurrentCommandListEventArgs : EventArgs
    {
        /// <summary>The commands the app offers, set by the handler.</summary>
        public VoiceCommandList CommandList { get; set; }
    }
}
