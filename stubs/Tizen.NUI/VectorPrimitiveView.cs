// Stand-in for the OS UI toolkit (Tizen.NUI): a view drawing vector shapes (nothing is drawn).
using System;

namespace Tizen.NUI
{
    public class VectorPrimitiveView : Tizen.NUI.BaseComponents.View
    {
        /// <summary>The shape the view draws (kept; nothing is drawn).</summary>
        internal CustomShape Shape { get; private set; }

        public void SetShape(CustomShape shape) => Shape = shape;
    }
}
