using Tizen.NUI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    /// <summary>
    /// focus on tile with some option
    /// </summary>
    public class FocusData
    {
        /// <summary>
        /// All values can be changed after construction. KeyEvent defaults to "none" rather than
        /// null.
        /// </summary>
        public bool LastFocus { get; set; }
        public SetFocusType FocusType { get; set; }        
        public int GroupIndex { get; set; }
        public int ItemIndex { get; set; }
        public Tile FocusedTile { get;  set; }
        public string KeyEvent { get; set; }

        /// <summary>
        /// constructor for focus data
        /// </summary>
        /// <param name="lastfocus">whether set the Last focus tile or nor when SetFocusType is Auto</param>
        /// <param name="focusType">set focus option when AVPageView show focus</param>
        /// <param name="groupIndex">focused tile's group index</param>
        /// <param name="itemIndex">focused tile's index in group</param>
        /// <param name="focusedTile">focused Tile</param>
        /// <param name="keyEvent">key event to move focus to this focused tile</param>
        public FocusData(bool lastfocus = false, SetFocusType focusType = SetFocusType.AutoFocus,
            int groupIndex = 0, int itemIndex = 0, Tile focusedTile = null, string keyEvent = "none")
        {
            // The defaults give auto focus at group 0, item 0, with no tile and no last-focus
            // restore.
            FocusType = focusType;
            GroupIndex = groupIndex;
            ItemIndex = itemIndex;
            FocusedTile = focusedTile;
            KeyEvent = keyEvent;
            LastFocus = lastfocus;
        }
    }
}
