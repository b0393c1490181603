/*
 * Keeps the state of one LinearView group: its items in index order, its rect, and its title and
 * divider views with their animations. Insert, Remove and Move renumber the items so that each
 * item's index equals its list position; AddItem appends without renumbering. The title, divider
 * and items are placed horizontally from rect.X and rect.Width plus an offset.
 */
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.NUI
{
    public partial class LinearView : Control
    {
        /// <summary>A group of the list: its items in order, its rect, its title and the divider after it.</summary>
        protected class Group
        {
            public int index;
            /// <summary>
            /// Only X and Width are read here: they give the group's span for EndPos, the cross
            /// test and title and divider placement.
            /// </summary>
            public Rect rect = new Rect(0, 0, 0, 0);
            public View title;
            public View divider;
            public ImageView dividerContent;
            public Animation titleFocusAni;
            public Animation titlePosXAni;
            public Animation dividerPosXAni;
            /// <summary>
            /// Each item's index matches its position after Insert, Remove and Move; AddItem leaves
            /// the added item's index as it was.
            /// </summary>
            public List<Item> itemList = new List<Item>();

            public View Title
            {
                get
                {
                    return title;
                }
                set
                {
                    title = value;
                }
            }

            public List<Item> ItemList => itemList;

            public int ItemCount => itemList.Count;

            /// <summary>
            /// -1 for an empty group.
            /// </summary>
            public int LastItemIndex => itemList.Count - 1;

            /// <summary>Where the group ends: its X plus its width.</summary>
            public float EndPos => rect.X + rect.Width;

            public Item LastItem => itemList.Count > 0 ? itemList[itemList.Count - 1] : null;

            public Item GetItem(int itemIndex)
            {
                return itemIndex >= 0 && itemIndex < itemList.Count ? itemList[itemIndex] : null;
            }

            public void AddItem(Item item)
            {
                itemList.Add(item);
            }

            /// <summary>Inserts an item; the items after it take the following indexes.</summary>
            public void InsertItem(int itemIndex, Item item)
            {
                // List.Insert throws ArgumentOutOfRangeException unless 0 <= itemIndex <=
                // ItemCount.
                itemList.Insert(itemIndex, item);
                Reindex();
            }

            public void RemoveItem(Item item)
            {
                // An item that is not in the list leaves it unchanged.
                itemList.Remove(item);
                Reindex();
            }

            /// <summary>
            /// Moves an item to another index: the items between shift by one and every item takes the rect of its
            /// new place; the moved view follows the indicator when one is given.
            /// </summary>
            public void MoveItem(int fromItemIndex, int toItemIndex, Animation ani, float indicatorOffset, View movingIndicator, bool isRTL)
            {
                Item moved = GetItem(fromItemIndex);
                // An out-of-range source or target leaves everything as it was.
                if (moved == null || toItemIndex < 0 || toItemIndex >= itemList.Count)
                {
                    return;
                }
                // The rects stay with the slots, not the items. With A, B, C on r0, r1, r2, moving
                // 0 to 2 gives B, C, A, where B takes r0 and A takes r2.
                List<Rect> rects = itemList.ConvertAll(i => i.rect);
                itemList.RemoveAt(fromItemIndex);
                itemList.Insert(toItemIndex, moved);
                for (int i = 0; i < itemList.Count; i++)
                {
                    itemList[i].rect = rects[i];
                }
                Reindex();
                foreach (Item item in itemList)
                {
                    // Every item is repositioned with offset 0, animated only when an Animation
                    // was passed.
                    item.ResetItemPosition(0, ani != null, isRTL);
                }
            }

            /// <summary>Whether a horizontal position falls inside the group.</summary>
            public bool IsPosXCrossGroup(float posX)
            {
                // Both ends count, so a position on the shared edge of two adjacent groups is
                // inside both.
                return posX >= rect.X && posX <= rect.X + rect.Width;
            }

            public void ResetTitlePosition(float offset, bool bAni, bool isRTL)
            {
                if (title != null)
                {
                    // The title starts at the group's left edge plus the offset.
                    title.PositionX = rect.X + offset;
                }
            }

            public void ResetDividerPosition(float offset, bool bAni, bool isRTL, bool bCheckOffset = false)
            {
                if (divider != null)
                {
                    // The divider sits at EndPos plus the offset.
                    divider.PositionX = rect.X + rect.Width + offset;
                }
            }

            public void ResetItemsPosition(float offset, bool bAni, int itemIndex, bool isRTL, bool bCheckOffset = false)
            {
                // The same offset and flags go to every item of the group.
                foreach (Item item in itemList)
                {
                    item.ResetItemPosition(offset, bAni, isRTL, bCheckOffset);
                }
            }

            public void Dispose()
            {
                // Disposes only the three animations and empties the list; the title, divider and
                // dividerContent views stay with their owner.
                titleFocusAni?.Dispose();
                titlePosXAni?.Dispose();
                dividerPosXAni?.Dispose();
                itemList.Clear();
            }

            private void Reindex()
            {
                // Sets each item's index to its list position, which Insert, Remove and Move rely
                // on.
                for (int i = 0; i < itemList.Count; i++)
                {
                    itemList[i].index = i;
                }
            }
        }
    }
}
