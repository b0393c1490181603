using System;
using System.Collections.Generic;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;

namespace Tizen.Tv.App.CoBA.Widget.Source
{
    /// <summary>
    /// The edit popup's device type list: an option list of the given preset and size whose rows are the items'
    /// main texts, one of them the selected row. A focus moving to a row is told as a PageSelected list event
    /// whose param[3] is that row.
    /// </summary>
    public class SourceWidgetListOption : ListOption
    {
        private int selectItemIndex = -1;

        public event EventHandler<ScrollableBase.ListEventArgs> ListEvent;

        public SourceWidgetListOption(string preset, UnitSize size) : base(preset)
        {
            UnitSize = size;
        }

        /// <summary>The rows of the list.</summary>
        public void AddData(List<ItemData> items)
        {
            List<string> texts = new List<string>();
            foreach (ItemData item in items)
            {
                texts.Add(item.MainText);
            }
            ItemsSource = texts;
        }

        public int NumOfItem => ItemsSource?.Count ?? 0;

        public int SelectItemIndex
        {
            get => selectItemIndex;
            set => selectItemIndex = value;
        }

        /// <summary>Gives the focus to a row and tells it as a PageSelected list event.</summary>
        public new void SetFocusTo(int itemIndex)
        {
            base.SetFocusTo(itemIndex);
            ListEvent?.Invoke(this, new ScrollableBase.ListEventArgs
            {
                EventType = ScrollableBase.ListEventType.PageSelected,
                param = new int[] { 0, itemIndex, NumOfItem, itemIndex }
            });
        }
    }
}
