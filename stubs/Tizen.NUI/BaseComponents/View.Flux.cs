// Stand-in for the OS UI toolkit (Tizen.NUI.BaseComponents): a view's padding, natural size and background data that 052's components read.
using System;

namespace Tizen.NUI.BaseComponents
{
    public partial class View
    {
        /// <summary>The space kept free inside the view's edges, in pixels.</summary>
        public Extents Padding { get; set; } = new Extents();

        /// <summary>The background's corner radius and borderline (none until a background gives them).</summary>
        internal BackgroundExtraData backgroundExtraData;

        /// <summary>Copies the padding into the given padding.</summary>
        public void GetPadding(PaddingType paddingOut)
        {
            paddingOut.Start = Padding.Start;
            paddingOut.End = Padding.End;
            paddingOut.Top = Padding.Top;
            paddingOut.Bottom = Padding.Bottom;
        }

        /// <summary>The size of the view's content (none is loaded or drawn here: zero).</summary>
        public Vector3 GetNaturalSize() => new Vector3(0, 0, 0);
    }
}
