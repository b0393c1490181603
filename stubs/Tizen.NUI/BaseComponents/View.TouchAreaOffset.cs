// Stand-in for the OS UI toolkit (Tizen.NUI.BaseComponents): how far a view's touch area reaches past its edges (kept).
namespace Tizen.NUI.BaseComponents
{
    public partial class View
    {
        public Offset TouchAreaOffset { get; set; } = new Offset(0, 0, 0, 0);
    }
}
