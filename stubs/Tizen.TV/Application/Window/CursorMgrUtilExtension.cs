// Stand-in for the TV platform's cursor manager (Tizen.TV.Application.Window.CursorMgrUtilExtension): the last input device, the remote (the headless TV's keys are its remote's) until another is told; no pointer here.
using System;

namespace Tizen.TV.Application.Window
{
    public class CursorMgrUtilExtension
    {
        private static readonly CursorMgrUtilExtension instance = new CursorMgrUtilExtension();

        /// <summary>The kinds of input device, numbered in the order written (no file gives the platform's numbers).</summary>
        public enum DevClass
        {
            Key,
            Mouse,
            Touch,
            CURS_DEVCLASS_CLICKER,
            Touchpad,
            Remote,
            FrontRemote,
            MouseOrTouchpad,
            None,
        }

        public static CursorMgrUtilExtension Instance => instance;

        /// <summary>Whether the pointer's information is asked for; kept.</summary>
        public bool EnableMouseInfo { get; set; }

        /// <summary>Raised when the last input device changes; nothing changes it here.</summary>
        public event Action<DevClass> LastInputDevice;

        /// <summary>Raised with the pointer's new state (0 hidden) when it changes; no pointer here.</summary>
        public event Action<int> PointerStateChange;

        public DevClass CursorManagerGetLastInputDevice() => DevClass.Remote;
    }
}
