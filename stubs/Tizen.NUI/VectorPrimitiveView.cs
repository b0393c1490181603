// Stand-in for the OS UI toolkit (Tizen.NUI): a view drawing vector shapes (nothing is drawn).
using System;

namespace Tizen.NUI
{
    public class VectorPrimitiveView : Tizen.NUI.BaseComponents.View
    {
    }
}
