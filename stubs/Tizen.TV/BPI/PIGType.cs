// Stand-in for the TV platform's BPI contract (Tizen.TV.Service.CoBA.BPI): the kinds of picture-in-graphic tiles.
namespace Tizen.TV.Service.CoBA.BPI
{
    public enum PIGType
    {
        None,
        Default,
        Recent,
        Recommended,
    }
}
