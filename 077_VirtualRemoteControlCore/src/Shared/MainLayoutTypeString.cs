/*
 * Carries two settable strings, number and option, without behavior.
 */
using System.Text.Unicode;

namespace VirtualRemoteControl.Core.Shared
{
    public class MainLayoutTypeString
    {
        public string number { get; set; }
        public string option { get; set; }

    }
}
