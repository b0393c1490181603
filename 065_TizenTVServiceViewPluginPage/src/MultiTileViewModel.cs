/*
 * Defines two tile view models that carry a fixed Type marker. One holds a list of plain tiles
 * copied from its argument; the other has no tiles of its own.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Tile = Tizen.TV.Service.ViewPlugin.Page.Tile;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    public class MultiTileViewModel : TileViewModel
    {
        public const string MultiTileType = "MultiTileView";
        public List<Tile> Tiles { get; private set; }
        public MultiTileViewModel(List<Tile> tiles) : base(new Tile(null))
        {
            Tiles = new List<Tile>(tiles);
            Type = MultiTileType;
        }

        public override string ToString()
        {
            return "<" + string.Join("|", Tiles.Select(t => t?.ID ?? "null")) + ">";
        }

        /// <summary>
        /// Any other multi-tile model counts as the same tile. Otherwise the first held tile is
        /// compared by reference with the other model's Tile.
        /// </summary>
        public override bool SameTile(TileViewModel that)
        {
            MultiTileViewModel m = that as MultiTileViewModel;
            if (m != null)
            {
                return true;
            }
            else
            {
                return Tiles[0] == that.Tile;
            }
        }
        /// <summary>
        /// Never reports a matching version, whatever it is compared with.
        /// </summary>
        public override bool HasSameVersion(TileViewModel that)
        {
            return false;
        }

        public override List<Tile> GetTiles()
        {
            return Tiles.ToList();
        }
    }

    internal class EmptyTileViewModel : TileViewModel
    {
        public const string EmptyTileType = "Replace";
        public EmptyTileViewModel() : base(new Tile(null))
        {
            Type = EmptyTileType;
        }
    }

}
