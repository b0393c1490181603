// Stand-in for the OS voice recognition result (Tizen.Uix.VoiceControlWidget.RecognitionResult): the recognised commands.
using System;

namespace Tizen.Uix.VoiceControlWidget
{
    public class RecognitionResult : EventArgs
    {
        internal RecognitionResult(VoiceCommandList commandList)
        {
            CommandList = commandList;
        }

        public VoiceCommandList CommandList { get; }
    }
}
