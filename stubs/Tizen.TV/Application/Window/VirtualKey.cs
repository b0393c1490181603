// Stand-in for the TV window library's virtual key device (Tizen.TV.Application.Window.VirtualKey): a named input device that injects remote keys; no file gives the key codes' names, so a key sent is logged and reaches no window.
using System;

namespace Tizen.TV.Application.Window
{
    public class VirtualKey : IDisposable
    {
        private readonly string deviceName;
        private bool disposed;

        /// <summary>Opens a virtual key device under a name.</summary>
        public VirtualKey(string deviceName)
        {
            this.deviceName = deviceName;
        }

        /// <summary>Sends a key (its platform key code) as a click (press and release), a press or a release.</summary>
        public void Send(uint keyCode, ActionType action = ActionType.Click)
        {
            if (disposed) throw new ObjectDisposedException(nameof(VirtualKey));
            Tizen.Log.Info("VirtualKey", $"{deviceName}: key {keyCode} {action}");
        }

        public void Dispose()
        {
            disposed = true;
        }
    }
}
