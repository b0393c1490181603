// Stand-in for the TV platform's BPI contract (Tizen.TV.Service.CoBA.BPI): how the presentation dims what lies behind a popup.
namespace Tizen.TV.Service.CoBA.BPI
{
    public enum DimType
    {
        None,
        Default,
        Start,
        Short,
        Medium,
        Band,
        Full,
        DIM,
        DIM_LEVEL_2,
        BGDim,
        ThreeDepth,
        LauncherDim,
        Window,
        NO_DIMTYPE_WINDOW,
        AROUND_SAFETY_AREA,
    }
}
