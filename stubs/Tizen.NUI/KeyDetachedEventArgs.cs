// Stand-in for the OS UI toolkit (Tizen.NUI): a key's press completed on a view (released), with how it was pressed.
using System;

namespace Tizen.NUI
{
    public class KeyDetachedEventArgs : EventArgs
    {
        public CompleteLongPressResult CompleteResult { get; set; }
    }
}
