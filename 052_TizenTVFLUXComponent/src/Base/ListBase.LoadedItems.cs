using Tizen.NUI;

namespace Tizen.TV.FLUX.Component
{
    public partial class ListBase
    {
        /// <summary>The group and item index of a loaded item view (-1 and -1 when it is not one).</summary>
        public void GetChildIndex(Component itemView, out int groupIndex, out int itemIndex)
        {
            groupIndex = -1;
            itemIndex = -1;
            foreach (Item item in GetLoadedItems())
            {
                if (item.ItemView == itemView)
                {
                    groupIndex = item.GroupIndex;
                    itemIndex = item.ItemIndex;
                    return;
                }
            }
        }

        /// <summary>The space kept around the list, in units (start, end, top, bottom).</summary>
        public Extents UnitMargin { get; set; } = new Extents(0, 0, 0, 0);

        /// <summary>Whether the list shows a shadow at an edge it can scroll past.</summary>
        public bool ScrollShadowEnabled { get; set; } = true;
    }
}
