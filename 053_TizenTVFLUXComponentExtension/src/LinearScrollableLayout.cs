/*
 * Base for single-line scrollable layouts, adding item divider sizing and drag handling shared by
 * subclasses. DoDragStart marks the item and fills DragItemInfo, which DoDragging and DoDragIdle
 * then read, so a drag must start first. Changes in hold-at-side state are reported through
 * DragHoldAction via EventManager. Subclasses supply the movement and side detection through the
 * two overridable hooks.
 */
using Tizen.NUI;

using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX;

namespace Tizen.TV.FLUX.Component.Extension
{
    /// @ingroup CSAPI_TV_FRAMEWORK_COMPONENT_APIS
    /// @{
    internal abstract class LinearScrollableLayout : ScrollableLayout
    {
        /// Class Constructor
        /// @since_tizen 6
        /// <param name="orientation">Set vertical mode or horizontal</param>
        public LinearScrollableLayout(LayoutOrientation orientation) : base(orientation)
        {

        }

        /// The item divider unit size
        /// @since_tizen 6
        public int ItemDividerUnitSize { get; set; }

        /// @copydoc ScrollableLayout.ItemDividerSize
        protected int ItemDividerSize
        {
            get
            {
                // Converted from units on every read, so it follows the current display metrics.
                return DisplayMetrics.Instance.UnitToPixel(this.ItemDividerUnitSize);
            }
        }

        /// @copydoc ScrollableLayout.DoDragStart(const RenderEvent& req)
        protected override void DoDragStart(RenderEvent req)
        {
            this.IsDraggingMode = true;

            Group group = this.groupList[req.indexGroup];
            Item focusItem = group.Items[req.indexItem];

            focusItem.IsDragging = true;

            // One DragContext is created lazily and reused, and each drag start resets its
            // position and item.
            if (this.DragItemInfo == null)
            {
                this.DragItemInfo = new DragContext(this);
            }
            this.DragItemInfo.DragStartPosition = req.drag.startItemPos;
            this.DragItemInfo.Set(focusItem);
        }

        /// @copydoc ScrollableLayout.DoDragging(const RenderEvent& req)
        protected override void DoDragging(RenderEvent req)
        {
            bool isToSide = this.CheckDragToSide(req.drag.offset);

            // While held at a side, the code only watches for leaving it, and reports false when
            // that happens.
            if (this.DragItemInfo.IsDragHold == true)
            {
                if(isToSide == false)
                {
                    EventManager.Send((EventManager.Priority param) =>
                    {
                        this.DragHoldAction?.Invoke(false);
                    }, EventManager.Priority.Immediate, EventManager.Priority.Low);
                }

                this.DragItemInfo.IsDragHold = isToSide;
            }
            else
            {
                // Outside a hold, the dragged item is moved at most once every 200 ms, since the
                // clock is in nanoseconds.
                ulong now = SteadyClock.GetNanoseconds();

                if (now - this.DragItemInfo.LastPositionCheckTime > 200000000ul)
                {
                    this.MoveDraggingItem();

                    this.DragItemInfo.LastPositionCheckTime = now;
                }

                // A redraw is requested on every drag event, even when the move is throttled.
                this.needUpdate = true;
            }
        }

        /// @copydoc ScrollableLayout.DoDragIdle()
        protected override void DoDragIdle()
        {
            if (this.DragItemInfo.Item != null)
            {
                bool isToSide = this.CheckDragToSide(this.DragItemInfo.DraggedDistance);

                this.MoveDraggingItem();

                // Notifies only when the hold state flips, passing true on reaching a side and
                // false on leaving it.
                if ((this.DragItemInfo.IsDragHold == true && isToSide == false) || (this.DragItemInfo.IsDragHold == false && isToSide == true))
                {
                    EventManager.Send((EventManager.Priority param) =>
                    {
                        this.DragHoldAction?.Invoke(isToSide);
                    }, EventManager.Priority.Immediate, EventManager.Priority.Low);
                }

                this.DragItemInfo.IsDragHold = isToSide;
            }
        }

        /// @copydoc LinearScrollableLayout.MoveDraggingItem()
        protected virtual void MoveDraggingItem()
        {
        }

        /// @copydoc LinearScrollableLayout.CheckDragToSide()
        protected virtual bool CheckDragToSide(float offset)
        {
            // By default no side is ever detected, so hold state is never entered.
            return false;
        }
        /// @}
    }
}
