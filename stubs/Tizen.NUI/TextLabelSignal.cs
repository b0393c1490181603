// Stand-in for the OS UI toolkit (Tizen.NUI): the native signals of a text label (callbacks kept; no text fitting happens here).
using System;

namespace Tizen.NUI
{
    internal class TextLabelSignal : IDisposable
    {
        private readonly IntPtr signal;

        public TextLabelSignal(IntPtr cPtr, bool cMemoryOwn)
        {
            signal = cPtr;
        }

        public bool Empty() => NativeSignal.Callbacks(signal).Count == 0;

        public void Connect(Delegate func) => NativeSignal.Callbacks(signal).Add(func);

        public void Disconnect(Delegate func) => NativeSignal.Callbacks(signal).Remove(func);

        public void Dispose() { }
    }
}
