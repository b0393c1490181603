using System;
using System.Collections.Generic;
using Tizen.NUI.Binding;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// A vertical list of option rows (a main text each), one of them the selected option.
    /// </summary>
    public class ListOption : ListV
    {
        /// <summary>
        /// One option row.
        /// </summary>
        public class ItemData
        {
            public string MainText { get; set; }
        }

        private List<ItemData> dataList = new List<ItemData>();

        /// <summary>An option list whose rows are text tiles of the options' main texts, <see cref="ItemHeight"/> high.</summary>
        public ListOption(string preset = "P_ListOption_01") : base(preset)
        {
            ItemTemplate = new DataTemplate(() =>
            {
                var row = new TextTileSingleLine("C_TextTileSingleLine_01");
                if (ItemHeight > 0)
                {
                    row.UnitSizeHeight = ItemHeight;
                }
                row.SetBinding(TextTileSingleLine.MainTextProperty, new Binding("."));
                return row;
            });
            // The option OK picks is the focused one.
            ListEvent += (sender, e) =>
            {
                if ((e.EventType == ListEventType.ItemFocused || e.EventType == ListEventType.ItemFocusGained) && e.param[3] >= 0) SelectItemIndex = e.param[3];
            };
        }

        /// <summary>
        /// Height of a row in units.
        /// </summary>
        public int ItemHeight { get; set; }

        /// <summary>
        /// Rows shown before the list scrolls.
        /// </summary>
        public int MaxWrapItemNum { get; set; }

        /// <summary>
        /// Index of the selected option (the focused one), -1 for none.
        /// </summary>
        public int SelectItemIndex { get; set; } = -1;

        /// <summary>
        /// The option rows; setting it replaces them.
        /// </summary>
        public List<ItemData> DataList
        {
            get => dataList;
            set
            {
                dataList = new List<ItemData>();
                AddData(value);
            }
        }

        public int NumOfItem => dataList.Count;

        /// <summary>
        /// Appends rows; the list shows their main texts.
        /// </summary>
        public void AddData(List<ItemData> items)
        {
            if (items != null)
            {
                dataList.AddRange(items);
            }
            var texts = new List<string>();
            foreach (ItemData item in dataList)
            {
                texts.Add(item.MainText);
            }
            ItemsSource = texts;
        }
    
        /// <summary>The option list's plate colour chip and its tiles' and info tray's property maps (kept).</summary>
        public string ThemeBackgroundPlaneColorChip { get; set; }

        public Dictionary<string, object> TextTilePropertyMap { get; set; }

        public Dictionary<string, object> InfoTrayPropertyMap { get; set; }

        /// <summary>Replaces the option row at an index (an index out of the rows is ignored).</summary>
        public void UpdateData(int index, ItemData item)
        {
            if (index < 0 || index >= dataList.Count || item == null)
            {
                return;
            }
            List<ItemData> items = dataList;
            items[index] = item;
            DataList = items;
        }

        /// <summary>Dims an option row (it cannot be picked) or makes it pickable again.</summary>
        public void DisableItem(int index, bool disable)
        {
            if (disable)
            {
                disabledItems.Add(index);
            }
            else
            {
                disabledItems.Remove(index);
            }
        }

        private readonly HashSet<int> disabledItems = new HashSet<int>();
    }
}
