// Stand-in for the OS voice command formats (Tizen.Uix.VoiceControlWidget.CommandFormat).
namespace Tizen.Uix.VoiceControlWidget
{
    public enum CommandFormat
    {
        Fixed,
    }
}
