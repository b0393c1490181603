// Stand-in for the OS UI toolkit (Tizen.NUI.BaseComponents): a view's screen position, hover-leave request, minimum size and type name (056's).
namespace Tizen.NUI.BaseComponents
{
    public partial class View
    {
        /// <summary>The view's top left corner in window coordinates.</summary>
        public Vector2 ScreenPosition
        {
            get
            {
                Position corner = ScreenCorner();
                return new Vector2(corner.X, corner.Y);
            }
        }

        /// <summary>Whether the view asks for a hover Leave event when a pointer leaves it; kept.</summary>
        public bool LeaveRequired { get; set; }

        /// <summary>The least size the view is laid out at; kept.</summary>
        public Size2D MinimumSize { get; set; }

        /// <summary>The name of the view's type.</summary>
        public string GetTypeName() => GetType().Name;
    }
}
