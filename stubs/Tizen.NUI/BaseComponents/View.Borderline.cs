// Stand-in for the toolkit's view border line (Tizen.NUI.BaseComponents.View.BorderlineWidth): the width is kept.
namespace Tizen.NUI.BaseComponents
{
    public partial class View
    {
        /// <summary>The width of the line drawn along the view's edge, in pixels (0: none).</summary>
        public float BorderlineWidth { get; set; }
    }
}
