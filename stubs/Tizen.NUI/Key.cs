// Stand-in for the OS UI toolkit (Tizen.NUI): a key event, the key's name and whether it went down or up.
namespace Tizen.NUI
{
    public class Key : BaseHandle
    {
        public enum StateType
        {
            Down,
            Up,
        }

        public Key() { }

        public string KeyPressedName { get; set; } = "";
        public StateType State { get; set; }
        public int KeyCode { get; set; }

        /// <summary>The modifier keys held with the key (kept).</summary>
        public int KeyModifier { get; set; }

        /// <summary>The input device's name; empty here, where keys come from no device.</summary>
        public string DeviceName { get; set; } = "";

        /// <summary>Milliseconds of main-loop time when the key came.</summary>
        public uint Time { get; set; }

        /// <summary>The key's logical name (what it means, e.g. a digit); set with the key.</summary>
        public string LogicalKey { get; set; } = "";

        public bool IsCtrlModifier() => false;

        /// <summary>False: keys here come from the remote, never from a mouse wheel.</summary>
        public bool IsWheelEvent() => false;

        /// <summary>The key's name as a vertical list reads it: a wheel's Left/Right would be Up/Down; keys here keep theirs.</summary>
        public string KeyPressedNameInVerticalDirection() => KeyPressedName;
    }
}
