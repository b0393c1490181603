// Stand-in for the OS UI toolkit (Tizen.NUI): the native signal of a view's resources being ready.
using System;

namespace Tizen.NUI
{
    internal class ViewResourceReadySignal
    {
    }
}
