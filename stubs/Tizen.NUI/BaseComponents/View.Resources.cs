// Stand-in for the OS UI toolkit (Tizen.NUI.BaseComponents): a view's loaded resources (nothing is loaded here, so the
// event is kept and never raised).
using System;

namespace Tizen.NUI.BaseComponents
{
    public partial class View
    {
        /// <summary>Raised when the view's resources (its images) are loaded; nothing loads them here.</summary>
        public event EventHandler ResourcesLoaded;
    }
}
