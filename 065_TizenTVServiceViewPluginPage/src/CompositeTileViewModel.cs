/*
 * Groups several tile view models into one model whose identity, version and tile list come from
 * its children in order, and tracks which child has focus. Each instance takes a sequential tag
 * from a static counter, used only to label its log lines. Setting FocusedIndex stores the index
 * and notifies subscribers of FocusChanged. registerFocusChanged records whether a subscriber was
 * last added or removed.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Tile = Tizen.TV.Service.ViewPlugin.Page.Tile;
using FSLoggerAPI = Tizen.TV.Service.CoBA.Common.FSLogger;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    internal class CompositeTileViewModel : TileViewModel
    {
        /// <summary>
        /// Shared by all instances; the constructor copies it into tag and then increments it, so
        /// the first instance is tagged 0 and the next 1.
        /// </summary>
        private static int staticTag = 0;
        internal const string CompositeTileType = "CompositeTileView";
        internal List<TileViewModel> Tiles { get; private set; }
        internal TileViewModel FocusedTile { get; set; } = null;
        private int tag = -1;
        private int focusedIndex = -1;
        /// <summary>
        /// Setting -1 clears the index without raising the event; any other value is passed to the
        /// subscribers, even when it equals the current index.
        /// </summary>
        internal int FocusedIndex
        {
            get
            {
                return focusedIndex;
            }
            set
            {
                FSLoggerAPI.DebugC("[%d1]registered : %s1, cur=%d2, new=%d3", tag, focusedIndex, value, 9999999L, 9999999L, registerFocusChanged ? "TRUE" : "FALSE");
                focusedIndex = value;
                // set focus except -1
                if (focusedIndex != -1)
                {
                    focuseChanged?.Invoke(focusedIndex);
                }
            }
        }
        internal bool registerFocusChanged { get; private set; } = false;
        private event Action<int> focuseChanged;
        /// <summary>
        /// These accessors forward to the private focuseChanged event. registerFocusChanged becomes
        /// true after any add and false after any remove.
        /// </summary>
        public event Action<int> FocusChanged
        {
            add
            {
                FSLoggerAPI.DebugC("[%d1] call back is registered", tag);
                focuseChanged += value;
                registerFocusChanged = true;
            }

            remove
            {
                FSLoggerAPI.DebugC("[%d1] call back is released", tag);
                focuseChanged -= value;
                registerFocusChanged = false;
            }
        }
        /// <summary>
        /// Copies the given list, so later changes to the caller's list do not alter Tiles. Type is
        /// set to the composite marker that SameTile and HasSameVersion check first.
        /// </summary>
        internal CompositeTileViewModel(List<TileViewModel> tiles) : base(new Tile(null))
        {
            tag = staticTag;
            staticTag = staticTag + 1;
            FSLoggerAPI.DebugC("CompositeTileViewModel created[%d1]", tag);
            Type = CompositeTileType;
            Tiles = new List<TileViewModel>(tiles);
        }

        /// <summary>
        /// Matches only another composite with the same child count whose children match pairwise
        /// in order. For example, &lt;A|B&gt; against &lt;A|C&gt; fails at index 1, and &lt;A|B&gt;
        /// against &lt;B|A&gt; fails at index 0.
        /// </summary>
        public override bool SameTile(TileViewModel that)
        {
            if (that.Type != CompositeTileType)
            {
                return false;
            }
            CompositeTileViewModel cthat = that as CompositeTileViewModel;
            if (cthat == null)
            {
                return false;
            }
            if (Tiles.Count != cthat.Tiles.Count)
            {
                return false;
            }

            for (int i = 0; i < Tiles.Count; i++)
            {
                if (!Tiles[i].SameTile(cthat.Tiles[i]))
                {
                    return false;
                }
            }
            return true;
        }

        public override string ToString()
        {
            // A child or Tile that is null prints as "null", e.g. <A|null|B>.
            return "<" + string.Join("|", Tiles.Select(t => t?.Tile?.ID ?? "null")) + ">";
        }

        /// <summary>
        /// Walks the children pairwise like SameTile, but each pair must report the same version.
        /// </summary>
        public override bool HasSameVersion(TileViewModel that)
        {
            if (that.Type != CompositeTileType)
            {
                return false;
            }
            CompositeTileViewModel cthat = that as CompositeTileViewModel;
            if (cthat == null)
            {
                return false;
            }
            if (Tiles.Count != cthat.Tiles.Count)
            {
                return false;
            }

            for (int i = 0; i < Tiles.Count; i++)
            {
                if (!Tiles[i].HasSameVersion(cthat.Tiles[i]))
                {
                    return false;
                }
            }
            return true;
        }

        public override List<Tile> GetTiles()
        {
            return Tiles.Select(tvm => tvm.Tile).ToList();
        }
    }
}
