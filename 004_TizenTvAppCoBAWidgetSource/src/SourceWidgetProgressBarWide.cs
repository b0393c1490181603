using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;

namespace Tizen.Tv.App.CoBA.Widget.Source
{
    /// <summary>
    /// The USB space bar: a wide progress bar of the given preset and size.
    /// </summary>
    public class SourceWidgetProgressBarWide : ProgressBarWide
    {
        public SourceWidgetProgressBarWide(string preset, UnitSize size) : base(preset)
        {
            UnitSize = size;
        }
    }
}
