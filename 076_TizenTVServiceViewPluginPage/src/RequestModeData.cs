using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    /// <summary>
    /// request focus on tile with to Resume Focus Data
    /// </summary>
    public class RequestModeData
    {
        /// <summary>
        /// Carries a pending focus request for a tile so focus can be restored later.
        /// </summary>
        public RequestMode Mode;
        public Tile Tile;
        public int GroupIndex;
        public int ItemIndex;
        /// <summary>
        /// When true, the request may be cancelled after a delay.
        /// </summary>
        public bool Timeout;

        /// <summary>
        /// Resume Focus Data
        /// </summary>
        /// <param name="tile">host Tile</param>
        /// <param name="groupIndex">host Tile's group index </param>
        /// <param name="itemIndex">host Tile's index in group</param>
        /// <param name="mode">to set how adjust a ViewBinder to show focus on the Tile</param>
        /// <param name="timeout">request command will be cancelled or not after delay</param>
        public RequestModeData(Tile tile, int groupIndex, int itemIndex, RequestMode mode = RequestMode.None, bool timeout = false)
        {
            Mode = mode;
            Tile = tile;
            GroupIndex = groupIndex;
            ItemIndex = itemIndex;
            Timeout = timeout;
        }
    }
}
