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

        /// <summary>The input device's name; empty here, where keys come from no device.</summary>
        public string DeviceName { get; set; } = "";

        /// <summary>Milliseconds of main-loop time when the key came.</summary>
        public uint Time { get; set; }

        public bool IsCtrlModifier() => false;
    }
}
