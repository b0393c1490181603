using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>Places the items of a scrollable list and scrolls them: it takes the counts from the list's bridge,
    /// the items from its recycler, and keeps the placed ones in the list's children.</summary>
    internal class ScrollableLayoutManager
    {
        internal const string MOTION_ALL = "All";

        /// <summary>The list the manager places the items of.</summary>
        internal ScrollableBase Owner { get; private set; }

        protected ChildHelper childHelper;
        protected Recycler recycler;
        protected ScrollableInfo info = new ScrollableInfo();
        protected LayoutState layoutState = new LayoutState();

        /// <summary>The running motions, by name.</summary>
        protected readonly Dictionary<string, FluxAnimationPlayer> motions = new Dictionary<string, FluxAnimationPlayer>();

        /// <summary>The heights of the groups' titles, in pixels, by group (0: no title).</summary>
        internal List<int> GroupTitleHeightList { get; } = new List<int>();

        /// <summary>Whether the focused item stays unfolded while the list is in the select state.</summary>
        internal bool KeepUnfoldedAtSelectState { get; set; }

        /// <summary>Takes on a list: its children, recycler and state.</summary>
        internal void Attach(ScrollableBase owner, ChildHelper childHelper, Recycler recycler, ScrollableInfo info)
        {
            Owner = owner;
            this.childHelper = childHelper;
            this.recycler = recycler;
            this.info = info ?? this.info;
        }

        internal float SizeWidth => Owner?.SizeWidth ?? 0;

        internal float SizeHeight => Owner?.SizeHeight ?? 0;

        internal float PaddingLeft => Px(Owner?.LayoutParam.Padding.Left ?? 0);

        internal float PaddingRight => Px(Owner?.LayoutParam.Padding.Right ?? 0);

        internal float PaddingTop => Px(Owner?.LayoutParam.Padding.Top ?? 0);

        internal float PaddingBottom => Px(Owner?.LayoutParam.Padding.Bottom ?? 0);

        internal int GetGroupCount()
        {
            return Owner?.GetBridge()?.GetGroupCount() ?? 0;
        }

        internal int GetItemCount(int groupIndex)
        {
            return Owner?.GetBridge()?.GetItemCount(groupIndex) ?? 0;
        }

        internal int GetChildCount()
        {
            return childHelper?.GetChildCount() ?? 0;
        }

        internal ScrollableItem GetChildAt(int index)
        {
            return childHelper?.GetChildAt(index);
        }

        internal ScrollableItem GetItem(int groupIndex, int itemIndex)
        {
            return childHelper?.GetItem(groupIndex, itemIndex, ScrollableItem.Type.TYPE_ITEM_VIEW);
        }

        /// <summary>The child whose view has the focus, else the child at the focused index.</summary>
        internal ScrollableItem GetFocusedItem()
        {
            View focused = FocusManager.Instance.GetCurrentFocusView();
            int count = GetChildCount();
            for (int i = 0; i < count; i++)
            {
                ScrollableItem child = GetChildAt(i);
                if (child?.ItemView != null && child.ItemView == focused)
                {
                    return child;
                }
            }
            return GetItem(info.FocusGroupIndex, info.FocusItemIndex);
        }

        internal bool IsLayoutRTL()
        {
            return Owner?.UIDirection == UIDirection.RTL;
        }

        internal virtual bool CanScrollHorizontally()
        {
            return false;
        }

        internal virtual bool CanScrollVertically()
        {
            return false;
        }

        /// <summary>The title height of a group, in pixels.</summary>
        internal int GetGroupTitleHeight(int groupIndex)
        {
            return groupIndex >= 0 && groupIndex < GroupTitleHeightList.Count ? GroupTitleHeightList[groupIndex] : 0;
        }

        internal void UpdateGroupTitleHeight(int groupIndex, int height)
        {
            if (groupIndex < 0)
            {
                return;
            }
            while (GroupTitleHeightList.Count <= groupIndex)
            {
                GroupTitleHeightList.Add(0);
            }
            GroupTitleHeightList[groupIndex] = height;
        }

        /// <summary>Stops a running motion (all of them by <see cref="MOTION_ALL"/>) at its end.</summary>
        internal void StopMotion(string motion)
        {
            foreach (KeyValuePair<string, FluxAnimationPlayer> entry in motions)
            {
                if (motion == MOTION_ALL || entry.Key == motion)
                {
                    entry.Value.Stop(FluxAnimationPlayer.EndActions.StopFinal);
                }
            }
        }

        /// <summary>Whether a motion (any when none is named) is playing.</summary>
        internal bool IsScrolling()
        {
            foreach (FluxAnimationPlayer player in motions.Values)
            {
                if (player.State == FluxAnimationPlayer.States.Playing)
                {
                    return true;
                }
            }
            return false;
        }

        internal virtual bool InsertItem(int groupIndex, int itemIndex, Recycler recycler)
        {
            return false;
        }

        internal virtual bool DeleteItem(ScrollableItem deleteItem, Recycler recycler)
        {
            return false;
        }

        /// <summary>Lays out the items again, from the first shown one.</summary>
        internal virtual void OnLayoutChildren(Recycler recycler)
        {
        }

        /// <summary>Lays out the items again with an item at an offset from the start, in pixels.</summary>
        internal virtual void ScrollToPositionWithOffset(int groupIndex, int itemIndex, int offset)
        {
        }

        /// <summary>Whether an item is in the shown area (wholly, when complete; padding counted as outside when
        /// asked).</summary>
        internal virtual bool IsItemVisible(ScrollableItem item, bool complete = false, bool checkPadding = false)
        {
            return false;
        }

        internal ScrollableItem FindFirstVisibleItem(bool focusableOnly)
        {
            return FindVisibleItem(0, GetChildCount(), 1, false, focusableOnly);
        }

        internal ScrollableItem FindLastVisibleItem(bool focusableOnly)
        {
            return FindVisibleItem(GetChildCount() - 1, -1, -1, false, focusableOnly);
        }

        internal ScrollableItem FindFirstCompleteVisibleItem(bool focusableOnly)
        {
            return FindVisibleItem(0, GetChildCount(), 1, true, focusableOnly);
        }

        internal ScrollableItem FindLastCompleteVisibleItem(bool focusableOnly)
        {
            return FindVisibleItem(GetChildCount() - 1, -1, -1, true, focusableOnly);
        }

        private ScrollableItem FindVisibleItem(int start, int end, int step, bool complete, bool focusableOnly)
        {
            for (int i = start; i != end; i += step)
            {
                ScrollableItem child = GetChildAt(i);
                if (child?.ItemView == null || (focusableOnly && (!child.IsViewOrFolder || !child.ItemView.Focusable)))
                {
                    continue;
                }
                if (IsItemVisible(child, complete, true))
                {
                    return child;
                }
            }
            return null;
        }

        protected static float Px(int unit)
        {
            return DisplayMetrics.Instance.UnitToPixel(unit);
        }
    }
}
