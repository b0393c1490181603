// Stand-in for the TV platform's BPI contract (Tizen.TV.Service.CoBA.BPI.FocusMoveDirection): the way the focus last moved in the presentation (its callers 010 and 065 import BPI; 078 imports the UI framework beside its own FocusMoveDirection, so it is not the framework's).
namespace Tizen.TV.Service.CoBA.BPI
{
    public enum FocusMoveDirection
    {
        None,
        Left,
        Right,
        FORWARD,
    }
}
