using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;

namespace Tizen.Tv.App.CoBA.Widget.Source
{
    /// <summary>
    /// The round plate behind an icon: a plate of the "I_UIPlateRound" preset and the given size.
    /// </summary>
    public class SourceWidgetUIPlateRound : UIPlate
    {
        public SourceWidgetUIPlateRound(UnitSize size)
        {
            PlateType = "I_UIPlateRound";
            UnitSize = size;
        }
    }
}
