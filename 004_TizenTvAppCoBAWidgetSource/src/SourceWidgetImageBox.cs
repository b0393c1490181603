using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;

namespace Tizen.Tv.App.CoBA.Widget.Source
{
    /// <summary>
    /// A device or USB icon: an image box of the given size showing the image at the path.
    /// </summary>
    public class SourceWidgetImageBox : ImageBox
    {
        public SourceWidgetImageBox(string url, UnitSize size) : base(url)
        {
            UnitSize = size;
        }
    }
}
