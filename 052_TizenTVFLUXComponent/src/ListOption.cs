using System.Collections.Generic;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>A list of options (texts), one of them checked as selected.</summary>
    public class ListOption : ListBase
    {
        /// <summary>An option: its text.</summary>
        public class ItemData
        {
            public string MainText { get; set; }
        }

        private List<ItemData> dataList;

        public ListOption(string preset = "P_ListOption_01") : base(preset)
        {
        }

        /// <summary>The options, shown as the list's items.</summary>
        public List<ItemData> DataList
        {
            get => dataList;
            set
            {
                dataList = value;
                ItemsSource = value;
            }
        }

        /// <summary>The count of options.</summary>
        public int NumOfItem => dataList?.Count ?? 0;

        /// <summary>The index of the checked option (-1: none).</summary>
        public int SelectItemIndex { get; set; } = -1;
    }
}
