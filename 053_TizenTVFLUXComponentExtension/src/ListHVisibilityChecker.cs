/*
 * Finds the index of the first item, or of the last when backwardIteration is set, whose on-screen
 * horizontal span falls within the container's span. Both widths are multiplied by
 * widthScaleValue. Items that are null or have no comp are skipped, and -1 means a null container
 * or list, or no matching item.
 */
using System.Collections.Generic;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX;

namespace Tizen.TV.FLUX.Component.Extension
{
    /// <summary>
    /// ListHVisibilityChecker - Horizontal NListComponent VisibilityChecker
    /// </summary>
    class ListHVisibilityChecker : IVisibilityChecker
    {
        public ListHVisibilityChecker()
        {

        }

        public virtual int FindVisibleItemIndex(List<NListItem> items, View container, float widthScaleValue, bool completeVisible = false, bool backwardIteration=false)
        {
            if (container == null || items == null)
                return -1;

            var boundaryStart = (int)(container.ScreenPosition.X);
            var boundaryEnd = (int)(container.ScreenPosition.X + container.SizeWidth * widthScaleValue);

            if (backwardIteration)
            {
                for (int index = items.Count - 1; index >= 0; index--)
                {
                    var item = items[index];
                    if (item == null || item.comp == null)
                        continue;

                    if (IsItemVisible(boundaryStart, boundaryEnd, item, widthScaleValue, completeVisible))
                    {
                        return index;
                    }
                }
            }
            else
            {
                for (int index = 0; index < items.Count; index++)
                {
                    var item = items[index];
                    if (item == null || item.comp == null)
                        continue;

                    if (IsItemVisible(boundaryStart, boundaryEnd, item, widthScaleValue, completeVisible))
                    {
                        return index;
                    }
                }
            }
            return -1;
        }

        private bool IsItemVisible(int boundaryStart, int boundaryEnd, NListItem item, float widthScaleValue, bool completeVisible = false)
        {
            var itemStart = (int)(item.comp.ScreenPosition.X);
            var itemEnd = (int)(itemStart + item.comp.SizeWidth * widthScaleValue);

            // Complete visibility needs the item inside both bounds, while partial visibility
            // needs only overlap. A container at 0..1920 sees an item at 1900..2200 partly but not
            // completely.
            if (completeVisible)
                return (boundaryStart <= itemStart && itemEnd <= boundaryEnd);
            else
                return (boundaryStart <= itemEnd && itemStart < boundaryEnd);
        }
    }
}
