using System;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.NUI
{
    /// <summary>The arrows a list shows for a pointer to page with.</summary>
    public class ArrowArea : View
    {
        public enum DirectionType
        {
            Left,
            Right,
        }

        public event EventHandler Click;
        public event EventHandler DoubleClick;
        public event EventHandler LongPress;
    }
}
