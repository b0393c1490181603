// Stand-in for the OS UI toolkit (Tizen.NUI): a view's style (the properties it starts with).
using System;

namespace Tizen.NUI.BaseComponents
{
    public class ViewStyle
    {
    }
}
