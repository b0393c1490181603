namespace Tizen.TV.Service.ViewPlugin.Page
{
    /// <summary>
    /// notification item position
    /// </summary>
    public class TTSItemPosition
    {
        /// <summary>
        /// If this value is true, tts is announced based on the group and item of the group.
        /// </summary>
        public bool isGroup;
        /// <summary>
        /// It indicates the total number of items included in the entire page. Used for counting non-grouped data.
        /// </summary>
        public int totalCount;
        /// <summary>
        /// Indicates the group number included in this item.
        /// </summary>
        public int groupIndex;
        /// <summary>
        /// It indicates the index for that item among the group.
        /// </summary>
        public int itemIndex;
        /// <summary>
        /// Item count in the group; the total count when the item is not grouped.
        /// </summary>
        public int itemCountInGroup; 

        /// <summary>
        /// notification Item position data structure
        /// </summary>
        /// <param name="isGroup">group check true or false</param>
        /// <param name="totalCount">total item index</param>
        /// <param name="groupIndex">group index</param>
        /// <param name="itemIndex">item index</param>
        /// <param name="itemCountInGroup">item count in group</param>
        public TTSItemPosition(bool isGroup, int totalCount, int groupIndex = 0, int itemIndex = 0, int itemCountInGroup = 0)
        {
            this.isGroup = isGroup;
            this.totalCount = totalCount;
            this.groupIndex = groupIndex;
            this.itemIndex = itemIndex;
            // For ungrouped items the group size is forced to totalCount, so callers can always
            // read itemCountInGroup as the count to speak; the passed value is ignored when
            // isGroup is false.
            this.itemCountInGroup = isGroup ? itemCountInGroup : totalCount;
        }
    }
}
