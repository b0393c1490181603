// Stand-in for the OS voice command (Tizen.Uix.VoiceControlWidget.VoiceCommand): a text the user may say.
namespace Tizen.Uix.VoiceControlWidget
{
    public class VoiceCommand
    {
        public string Command { get; set; }

        public CommandType Type { get; set; }

        public CommandFormat Format { get; set; }
    }
}
