using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;

namespace Tizen.Tv.App.CoBA.Widget.Source
{
    /// <summary>
    /// The edit source popup's frame: a bottom popup of the given preset and size with its title.
    /// </summary>
    public class SourceWidgetPopupBottom : PopupBottom
    {
        public SourceWidgetPopupBottom(string preset, UnitSize size, string title) : base(preset)
        {
            UnitSize = size;
            TitleText = title;
        }
    }
}
