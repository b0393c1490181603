/*
 * Computes keyboard focus moves in a grouped grid whose items fill lines of spanCount columns,
 * with item i on line i / spanCount at column i % spanCount. Initialize must run first, because
 * every finder divides by spanCount. Each finder takes a group and item index, writes the target
 * pair to its out parameters (which default to the current pair), and returns false when no move
 * exists. Line-to-line moves may cross into a neighbouring group; the final finder also consults
 * the completely visible range.
 */
using System;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component.Extension
{
    internal class NGridUtility
    {
        private ScrollableLayout scrollableView;
        private NListBridge ownBridge;
        private int spanCount;

        internal NGridUtility() { }

        internal void Initialize(ScrollableLayout view, NListBridge bridge, int span)
        {
            scrollableView = view;
            ownBridge = bridge;
            spanCount = span;
        }
        /// <summary>
        /// Moves back one line in the same column, or from a first line to the previous group's
        /// last line. Example with spanCount 4: item 1 moving into a group whose last index is 7
        /// (column 3) gives 7 - (3 - 1) = 5.
        /// </summary>
        internal bool FindBestLeftForHOrUpForVView(int currentGroupIndex, int currentItemIndex, out int nextGroupIndex, out int nextItemIndex)
        {
            nextGroupIndex = currentGroupIndex;
            nextItemIndex = currentItemIndex;

            int columnInCurrentLine = currentItemIndex % spanCount;
            int currentLine = currentItemIndex / spanCount;

            if (currentLine <= 0 && currentGroupIndex <= 0)
                return false;

            if (currentLine > 0)
            {
                nextItemIndex = currentItemIndex - spanCount;
            }
            else if (currentGroupIndex > 0)
            {
                nextGroupIndex = currentGroupIndex - 1;

                int lastItemInPrevGroup = ownBridge.GetItemCount(nextGroupIndex) - 1;
                int columInLastLineOfPrevGroup = lastItemInPrevGroup % spanCount;

                // When the previous group's last line is too short to reach the current column,
                // focus falls on its last item.
                if (columnInCurrentLine >= columInLastLineOfPrevGroup)
                {
                    nextItemIndex = lastItemInPrevGroup;
                }
                else
                {
                    nextItemIndex = lastItemInPrevGroup - (columInLastLineOfPrevGroup - columnInCurrentLine);
                }
            }

            return true;
        }

        internal bool FindBestRightForHOrDownForVView(int currentGroupIndex, int currentItemIndex, out int nextGroupIndex, out int nextItemIndex)
        {
            nextGroupIndex = currentGroupIndex;
            nextItemIndex = currentItemIndex;

            int columnInCurrentLine = currentItemIndex % spanCount;
            int currentLine = currentItemIndex / spanCount;
            int totalItemCount = ownBridge.GetItemCount(currentGroupIndex);
            int totalGroupCount = ownBridge.GetGroupCount();

            int lastLine = (totalItemCount - 1) / spanCount;

            if (currentLine >= lastLine && currentGroupIndex >= totalGroupCount - 1)
                return false;

            if (currentLine < lastLine)
            {
                // The next line may be partial, so the target is clamped. With 10 items and
                // spanCount 4, item 6 plus 4 is 10, which becomes 9.
                nextItemIndex = Math.Min(currentItemIndex + spanCount, totalItemCount - 1);
            }
            else if (currentGroupIndex < totalGroupCount - 1)
            {
                nextGroupIndex = currentGroupIndex + 1;

                int itemCountInNextGroup = ownBridge.GetItemCount(nextGroupIndex);
                // Keeps the column on the next group's first line, clamped when that group has
                // fewer items.
                nextItemIndex = Math.Min(columnInCurrentLine, itemCountInNextGroup - 1);
            }

            return true;
        }

        internal bool FindBestUpForHOrLeftForVView(int currentGroupIndex, int currentItemIndex, out int nextGroupIndex, out int nextItemIndex)
        {
            nextGroupIndex = currentGroupIndex;
            nextItemIndex = currentItemIndex;

            int columnInCurrentLine = currentItemIndex % spanCount;

            // Only steps within the line; column 0 returns false without crossing lines or groups.
            if (columnInCurrentLine > 0)
            {
                nextItemIndex = currentItemIndex - 1;
                return true;
            }

            return false;
        }

        internal bool FindBestDownForHOrRightForVView(int currentGroupIndex, int currentItemIndex, out int nextGroupIndex, out int nextItemIndex)
        {
            nextGroupIndex = currentGroupIndex;
            nextItemIndex = currentItemIndex;

            int columnInCurrentLine = currentItemIndex % spanCount;
            int currentLine = currentItemIndex / spanCount;

            // Current Line Last
            if (columnInCurrentLine == spanCount - 1) // currentItemIndex(and its column) is last in current line
                return false;

            // Past this test the current item is the last of its group, sitting before the line's
            // final column.
            if (currentItemIndex < ownBridge.GetItemCount(currentGroupIndex) - 1) // currentItem is not last in current group even if it is not last in current line
            {
                nextItemIndex = currentItemIndex + 1;
                return true;
            }

            int totalGroupCount = ownBridge.GetGroupCount();

            scrollableView.GetFirstCompletelyVisibleItem(out int firstVisibleGroup, out int firstVisibleItem);
            scrollableView.GetLastCompletelyVisibleItem(out int lastVisibleGroup, out int lastVisibleItem);

            int firstVisibleItemLine = firstVisibleItem / spanCount;

            // If this is not the group's first line and an earlier line is visible, focus moves to
            // the previous line, one column right. With spanCount 4, item 5 moves to 5 - 4 + 1 =
            // 2.
            if (currentLine > 0 && (firstVisibleGroup < currentGroupIndex || (firstVisibleGroup == currentGroupIndex && firstVisibleItemLine < currentLine)))
            {
                // Exceptional Case 1
                // Current Group have more than 2 Lines and current item is NOT on first line.
                nextItemIndex = currentItemIndex - spanCount + 1;
                return true;
            }

            // Searches outward one group at a time, trying the group above before the group below
            // at each distance, until both sides leave the visible range.
            int inSizeCurrentGroup = 1;
            while ((currentGroupIndex - inSizeCurrentGroup >= 0 && currentGroupIndex - inSizeCurrentGroup >= firstVisibleGroup) ||
                   (currentGroupIndex + inSizeCurrentGroup < totalGroupCount && currentGroupIndex + inSizeCurrentGroup <= lastVisibleGroup))
            {
                if (currentGroupIndex - inSizeCurrentGroup >= firstVisibleGroup)
                {
                    // Up Group cases
                    int lastItemIdxInUpGroup = ownBridge.GetItemCount(currentGroupIndex - inSizeCurrentGroup) - 1;
                    // A last index greater than the column means index column + 1 exists in that
                    // group.
                    if (lastItemIdxInUpGroup > columnInCurrentLine) // Up Group has column inc current item column
                    {
                        nextGroupIndex = currentGroupIndex - inSizeCurrentGroup;

                        int columnInLastLine = lastItemIdxInUpGroup % spanCount;
                        int lastLine = lastItemIdxInUpGroup / spanCount;

                        if(columnInLastLine >  columnInCurrentLine) // Case 1 : current item is derectly above last item in Group.
                        {
                            // Targets column + 1 on the up group's last line. With column 1 and
                            // last index 6, this gives 6 - (2 - 1) + 1 = 6.
                            nextItemIndex = lastItemIdxInUpGroup - (columnInLastLine - columnInCurrentLine) + 1;
                            return true;
                        }
                        else if (lastLine - 1 >= firstVisibleItemLine) // Exceptional Case 2
                        {
                            nextItemIndex = (lastLine - 1) * spanCount + columnInCurrentLine + 1;
                            return true;
                        }
                    }
                }

                // Down Group
                int lastItemIdxInDownGroup = (currentGroupIndex + inSizeCurrentGroup < totalGroupCount && currentGroupIndex + inSizeCurrentGroup <= lastVisibleGroup)
                    ? ownBridge.GetItemCount(currentGroupIndex + inSizeCurrentGroup) - 1 : -1;
                // A down group that is out of range or not visible yields -1, which always fails
                // this test because the column is never negative.
                if (lastItemIdxInDownGroup > columnInCurrentLine)
                {
                    nextGroupIndex = currentGroupIndex + inSizeCurrentGroup;
                    nextItemIndex = columnInCurrentLine + 1;
                    return true;
                }
                inSizeCurrentGroup++;
            }

            return false; // No best items
        }
    } /* end of class NGridUtility */
} /* end of namespace */
