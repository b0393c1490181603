// Stand-in for the OS UI toolkit (Tizen.NUI): the native signal of a view's resources being ready (callbacks kept; nothing is loaded here).
using System;

namespace Tizen.NUI
{
    internal class ViewResourceReadySignal : IDisposable
    {
        private readonly IntPtr signal;

        public ViewResourceReadySignal(IntPtr cPtr, bool cMemoryOwn)
        {
            signal = cPtr;
        }

        public bool Empty() => NativeSignal.Callbacks(signal).Count == 0;

        public void Connect(Delegate func) => NativeSignal.Callbacks(signal).Add(func);

        public void Disconnect(Delegate func) => NativeSignal.Callbacks(signal).Remove(func);

        public void Dispose() { }
    }
}
