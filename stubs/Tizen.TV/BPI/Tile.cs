// Stand-in for the TV platform's BPI contract (Tizen.TV.Service.CoBA.BPI.Tile): a tile of the screen tree, which callers name (using alias) but take no member of.
namespace Tizen.TV.Service.CoBA.BPI
{
    public class Tile
    {
    }
}
