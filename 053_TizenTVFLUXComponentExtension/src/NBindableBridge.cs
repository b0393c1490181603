/*
 * Makes NList items from data templates. ItemsSource and TitlesSource hold the data, and setting
 * either one resets the list's data. Grouped decides whether each ItemsSource entry is its own
 * group or the whole source is one group. Group then resolves a group index to the list that the
 * count and bind calls read. Item and title views are built from the templates, get their entry as
 * BindingContext, and are disposed when the list lets them go. The divider maps are copied into
 * whatever map the list asks to fill.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Tizen.NUI.Binding;
using Tizen.TV.FLUX;

namespace Tizen.TV.FLUX.Component.Extension
{
    /// <summary>
    /// The bridge an NList makes for itself when it is given an item template: each item view is made by the
    /// template and bound to its entry of ItemsSource (its BindingContext). With a TitlesSource, each entry of
    /// ItemsSource that is a list is a group, titled by the same entry of TitlesSource through the TitleTemplate;
    /// otherwise ItemsSource is one group.
    /// </summary>
    internal class NBindableBridge : NListBridge
    {
        /// <summary>
        /// Write this only through ItemsSource, because the property setter is what sends the data
        /// reset; a direct write to the field changes the data without the list hearing of it.
        /// </summary>
        private IList itemsSource;
        private IList titlesSource;

        /// <summary>
        /// When null, every item gets width 0 from GetExpectedWidth and the base class's expected
        /// size from ExpectedItemUnitSize.
        /// </summary>
        public UnitSize ItemUnitSize { get; set; }

        public DataTemplate ItemTemplate { get; set; }

        public DataTemplate TitleTemplate { get; set; }

        /// <summary>
        /// Copied entry by entry into the list's map on each divider query, so later changes to
        /// this dictionary show up on the next query.
        /// </summary>
        public Dictionary<string, object> ItemDividerPropertyMap { get; set; }

        public Dictionary<string, object> GroupDividerPropertyMap { get; set; }

        public IList ItemsSource
        {
            get => itemsSource;
            set
            {
                itemsSource = value;
                // Resets after the assignment, so the list reads the new counts from the new
                // source.
                NotifyDataReset();
            }
        }

        public IList TitlesSource
        {
            get => titlesSource;
            set
            {
                titlesSource = value;
                NotifyDataReset();
            }
        }

        /// <summary>
        /// Only the first entry is tested. For example, ItemsSource [[a,b],[c]] with TitlesSource
        /// ["x","y"] gives two groups, while the same ItemsSource with a null TitlesSource is one
        /// group of two list entries.
        /// </summary>
        private bool Grouped => titlesSource != null && itemsSource != null && itemsSource.Count > 0 && itemsSource[0] is IList;

        /// <summary>
        /// When grouped, an entry that is not an IList comes back null, which gives 0 items and
        /// skips binding. When not grouped, groupIndex is ignored.
        /// </summary>
        private IList Group(int groupIndex) => Grouped ? itemsSource[groupIndex] as IList : itemsSource;

        public override Component OnCreateItemView(string viewType)
        {
            // CreateContent returns an object; it comes out null when there is no template or the
            // template's content is not a Component.
            return ItemTemplate?.CreateContent() as Component;
        }

        public override void OnBindItemView(Component itemView, int groupIndex, int itemIndex)
        {
            IList group = Group(groupIndex);
            // An index outside the group, or a missing group, leaves the view with the context it
            // already had.
            if (itemView != null && group != null && itemIndex >= 0 && itemIndex < group.Count)
            {
                itemView.BindingContext = group[itemIndex];
            }
        }

        public override void OnDestroyItemView(Component itemView)
        {
            itemView?.Dispose();
        }

        public override int GetGroupCount()
        {
            // Stays 1 even when ItemsSource is null; that single group then reports 0 items.
            return Grouped ? itemsSource.Count : 1;
        }

        public override int GetItemCount(int groupIndex)
        {
            return Group(groupIndex)?.Count ?? 0;
        }

        public override int GetExpectedWidth(int groupIndex, int itemIndex)
        {
            // Every item gets the same width, converted from units to pixels by DisplayMetrics.
            return ItemUnitSize == null ? 0 : DisplayMetrics.Instance.UnitToPixel(ItemUnitSize.Width);
        }

        public override UnitSize ExpectedItemUnitSize(int groupIndex, int itemIndex)
        {
            return ItemUnitSize ?? base.ExpectedItemUnitSize(groupIndex, itemIndex);
        }

        public override Component OnCreateGroupTitle(string titleType)
        {
            return TitleTemplate?.CreateContent() as Component;
        }

        public override void OnBindGroupTitle(Component titleView, int groupIndex)
        {
            // TitlesSource may be shorter than the group count; groups past its end keep whatever
            // BindingContext their title already had.
            if (titleView != null && titlesSource != null && groupIndex >= 0 && groupIndex < titlesSource.Count)
            {
                titleView.BindingContext = titlesSource[groupIndex];
            }
        }

        public override void OnDestroyGroupTitle(Component titleView)
        {
            titleView?.Dispose();
        }

        public override void GetGroupDividerProperty(int groupIndex, Dictionary<string, Object> propertyMap)
        {
            Copy(GroupDividerPropertyMap, propertyMap);
        }

        public override void GetItemDividerProperty(int groupIndex, int itemIndex, Dictionary<string, Object> propertyMap)
        {
            Copy(ItemDividerPropertyMap, propertyMap);
        }

        /// <summary>
        /// Overwrites keys that are in both maps and leaves the target's other keys alone; a null
        /// on either side does nothing.
        /// </summary>
        private static void Copy(Dictionary<string, object> from, Dictionary<string, Object> to)
        {
            if (from == null || to == null)
            {
                return;
            }
            foreach (KeyValuePair<string, object> entry in from)
            {
                to[entry.Key] = entry.Value;
            }
        }
    }
}
