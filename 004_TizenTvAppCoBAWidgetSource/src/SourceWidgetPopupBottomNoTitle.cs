using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;

namespace Tizen.Tv.App.CoBA.Widget.Source
{
    /// <summary>
    /// The USB detail popup's frame: a bottom popup of the given preset and size without a title.
    /// </summary>
    public class SourceWidgetPopupBottomNoTitle : PopupBottom
    {
        public SourceWidgetPopupBottomNoTitle(string preset, UnitSize size) : base(preset)
        {
            UnitSize = size;
        }
    }
}
