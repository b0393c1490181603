// Stand-in for the OS UI toolkit (Tizen.NUI.BaseComponents): a view's minimum size (056's popups).
namespace Tizen.NUI.BaseComponents
{
    public partial class View
    {
        /// <summary>The least size the view is laid out at; kept.</summary>
        public Size2D MinimumSize { get; set; }
    }
}
