// Stand-in for the OS voice command list (Tizen.Uix.VoiceControlWidget.VoiceCommandList): commands and the current one.
using System.Collections.Generic;

namespace Tizen.Uix.VoiceControlWidget
{
    public class VoiceCommandList
    {
        private readonly List<VoiceCommand> commands = new List<VoiceCommand>();

        public int Count => commands.Count;

        /// <summary>The first command (the one recognised), null when empty.</summary>
        public VoiceCommand Current => commands.Count > 0 ? commands[0] : null;

        public void Add(VoiceCommand command)
        {
            commands.Add(command);
        }
    }
}
