// Stand-in for the OS UI toolkit (Tizen.NUI): the native signals of a text label.
using System;

namespace Tizen.NUI
{
    internal class TextLabelSignal
    {
    }
}
