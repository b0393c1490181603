/*
 * Read-write KPI state kept as last and current pairs for category, layout and show reason, plus
 * source, hide reason, duration in whole seconds and a number-key flag, next to two parameterless
 * send methods for the show and hide events.
 */
using VirtualRemoteControl.Core.Shared;

namespace VirtualRemoteControl.Core.Infrastructures
{
    public interface IKPILogger
    {
        //Last Values
        CategoryKind LastCategory { get; set; }
        LayoutKind LastLayout { get; set; }
        ShowReason LastShowReason { get; set; }

        //Current Values
        CategoryKind CurrentCategory { get; set; }
        LayoutKind CurrentLayout { get; set; }
        ShowReason CurrentShowReason { get; set; }
        SourceKind Source { get; set; }
        HideReason HideReason { get; set; }
        int DurationSeconds { get; set; }
        bool NumberKeyInputted { get; set; }

        void SendEV001Show();
        void SendEV002Hide();
    }
}
