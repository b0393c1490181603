using System.Collections.Generic;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;

namespace Tizen.Tv.App.CoBA.Widget.Source
{
    /// <summary>
    /// The edit popup's device type list: an option list of the given preset and size whose rows are the items'
    /// main texts, one of them the selected row.
    /// </summary>
    public class SourceWidgetListOption : ListOption
    {
        public SourceWidgetListOption(string preset, UnitSize size) : base(preset)
        {
            UnitSize = size;
        }

        /// <summary>The rows of the list.</summary>
        public void AddData(List<ItemData> items)
        {
            DataList = items;
        }
    }
}
