using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;

namespace Tizen.Tv.App.CoBA.Widget.Source
{
    /// <summary>
    /// The line between the edit popup's columns: a divider of the given preset and size.
    /// </summary>
    public class SourceWidgetDivider : Divider
    {
        public SourceWidgetDivider(string preset, UnitSize size) : base(preset)
        {
            UnitSize = size;
        }
    }
}
