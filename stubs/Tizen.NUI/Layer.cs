// Stand-in for the OS UI toolkit (Tizen.NUI): a layer of a window, holding views; later layers lie above earlier ones.
using Tizen.NUI.BaseComponents;

namespace Tizen.NUI
{
    public class Layer : Container
    {
        public Layer() { }

        public string Name { get; set; } = "";

        internal Window Window { get; set; }

        internal override Window OwnerWindow => Window;

        public override Container GetParent() => null;

        public void RaiseToTop() => Window?.MoveLayer(this, int.MaxValue);
        public void LowerToBottom() => Window?.MoveLayer(this, 0);
    }
}
