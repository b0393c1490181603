using System;
using Tizen.NUI;

namespace Tizen.TV.Graphics.Avatar
{
    /// <summary>
    /// SizeChangedEventArgs: For the Layer Set Size event handling.
    /// When the size of the Layer changes, check the size of the model caused by viewport and layer size and 
    /// check whether it exceeds the maximum size.
    /// </summary>
    internal class SizeChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Kept as the Size2D passed in, so changes the sender makes to that object later are seen
        /// here.
        /// </summary>
        public Size2D Size;

        public SizeChangedEventArgs(Size2D size)
        {
            Size = size;
        }
    }
}
