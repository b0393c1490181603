// Stand-in for the OS UI toolkit (Tizen.NUI.BaseComponents): a view's padding read into a padding, its natural size and background data that 052's components read.
using System;

namespace Tizen.NUI.BaseComponents
{
    public partial class View
    {
        /// <summary>The background's corner radius and borderline (none until a background gives them).</summary>
        internal BackgroundExtraData backgroundExtraData;

        /// <summary>Copies the padding into the given padding.</summary>
        public void GetPadding(PaddingType paddingOut)
        {
            Extents padding = Padding ?? new Extents();
            paddingOut.Start = padding.Start;
            paddingOut.End = padding.End;
            paddingOut.Top = padding.Top;
            paddingOut.Bottom = padding.Bottom;
        }

        /// <summary>The size of the view's content (none is loaded or drawn here: zero).</summary>
        public Vector3 GetNaturalSize() => new Vector3(0, 0, 0);
    }
}
