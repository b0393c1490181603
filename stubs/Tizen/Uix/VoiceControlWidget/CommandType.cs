// Stand-in for the OS voice command types (Tizen.Uix.VoiceControlWidget.CommandType).
namespace Tizen.Uix.VoiceControlWidget
{
    public enum CommandType
    {
        Widget,
    }
}
