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

        /// <summary>True while the layer is shown; a hidden layer hides its views.</summary>
        public bool Visibility { get; private set; } = true;

        public void Show() => Visibility = true;
        public void Hide() => Visibility = false;

        /// <summary>Whether touches (hovers) on this layer stay here instead of going to the layers below; kept.</summary>
        public void SetTouchConsumed(bool consume) => TouchConsumed = consume;
        public void SetHoverConsumed(bool consume) => HoverConsumed = consume;

        internal bool TouchConsumed { get; private set; }
        internal bool HoverConsumed { get; private set; }

        public void RaiseToTop() => Window?.MoveLayer(this, int.MaxValue);
        public void LowerToBottom() => Window?.MoveLayer(this, 0);
    }
}
