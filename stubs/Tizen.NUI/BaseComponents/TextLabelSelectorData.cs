// Stand-in for the OS UI toolkit (Tizen.NUI): the selectors a text label keeps.
using System;

namespace Tizen.NUI.BaseComponents
{
    internal class TextLabelSelectorData
    {
    }
}
