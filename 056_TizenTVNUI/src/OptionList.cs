using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.NUI
{
    /// <summary>The option list a Dropdown opens: a ListView of its options.</summary>
    public class OptionList : ListView
    {
        private readonly OptionBridge bridge;
        private int selectItemIndex = -1;
        private int itemHeight = 80;

        public OptionList() : base()
        {
            bridge = new OptionBridge(this);
            SetBridge(bridge);
            LinearViewEvent += (s, e) => OptionListEvent?.Invoke(this, e);
        }

        /// <summary>Raised for the list's events (focus changes, focus leaving the list, an item selected).</summary>
        public event EventHandler<ListEventArgs> OptionListEvent;

        /// <summary>How many options the list holds.</summary>
        public int NumOfItem => bridge.Options.Count;

        /// <summary>The height of an option.</summary>
        public int ItemHeight
        {
            get
            {
                return itemHeight;
            }
            set
            {
                itemHeight = value;
                bridge.NotifyDataChange(LinearBridge.DataChangeEventType.Reset);
            }
        }

        /// <summary>Whether the options' texts are read as markup.</summary>
        public bool EnableItemTextMarkup { get; set; }

        /// <summary>The index of the chosen option; -1 while none is.</summary>
        public int SelectItemIndex
        {
            get
            {
                return selectItemIndex;
            }
            set
            {
                selectItemIndex = value;
                for (int i = 0; i < NumOfItem; i++)
                {
                    TextItem view = GetLoadedItemView(0, i) as TextItem;
                    if (view != null)
                    {
                        view.StateSelected = i == value;
                    }
                }
            }
        }

        /// <summary>Adds an option at the end (its icon and the icon's size may be null).</summary>
        public void AddData(string text, string iconURL = null, Size2D iconSize = null)
        {
            bridge.Options.Add(new Option() { Text = text, IconURL = iconURL, IconSize = iconSize });
            bridge.NotifyDataChange(LinearBridge.DataChangeEventType.Reset);
        }

        /// <summary>Removes a number of options from an index on.</summary>
        public void RemoveData(int fromIndex, int count)
        {
            if (fromIndex < 0 || count <= 0 || fromIndex >= NumOfItem)
            {
                return;
            }
            bridge.Options.RemoveRange(fromIndex, Math.Min(count, NumOfItem - fromIndex));
            if (selectItemIndex >= NumOfItem)
            {
                selectItemIndex = -1;
            }
            bridge.NotifyDataChange(LinearBridge.DataChangeEventType.Reset);
        }

        /// <summary>Changes an option's text.</summary>
        public void UpdateData(int index, string text)
        {
            if (index < 0 || index >= NumOfItem)
            {
                return;
            }
            bridge.Options[index].Text = text;
            if (IsItemIndexValid(0, index))
            {
                UpdateItem(0, index);
            }
        }

        /// <summary>The text of an option; null for an index out of the list.</summary>
        public string TextString(int index)
        {
            return index >= 0 && index < NumOfItem ? bridge.Options[index].Text : null;
        }

        /// <summary>Takes a scroll bar off the list.</summary>
        public void RemoveScrollBar(ScrollBar scrollBar)
        {
            if (scrollBar != null && scrollBar.GetParent() == this)
            {
                Remove(scrollBar);
            }
            AttachScrollBar(null);
        }

        /// <summary>Moves the focus by a key: the options run from the first (Up) to the last (Down).</summary>
        public void Move(string keyName)
        {
            MoveFocus(keyName == "Up" ? "Left" : (keyName == "Down" ? "Right" : keyName));
        }

        private class Option
        {
            public string Text;
            public string IconURL;
            public Size2D IconSize;
        }

        /// <summary>The options as the list's one group, each shown by a text item of the list's item attributes.</summary>
        private class OptionBridge : LinearBridge
        {
            private readonly OptionList list;
            public readonly List<Option> Options = new List<Option>();

            public OptionBridge(OptionList list)
            {
                this.list = list;
            }

            public override int GetGroupCount() => 1;

            public override int GetItemCount(int groupIndex) => groupIndex == 0 ? Options.Count : 0;

            public override Size GetNormalSize(int groupIndex, int itemIndex) => new Size(list.SizeWidth, list.itemHeight, 0);

            public override View GetItemView(int groupIndex, int itemIndex)
            {
                Attributes listAttrs = list.attrs as Attributes;
                TextItem item = listAttrs?.ItemAttrs != null ? new TextItem(listAttrs.ItemAttrs) : new TextItem();
                UpdateItem(groupIndex, itemIndex, item);
                return item;
            }

            public override void UpdateItem(int groupIndex, int itemIndex, View view)
            {
                TextItem item = view as TextItem;
                if (item == null || itemIndex < 0 || itemIndex >= Options.Count)
                {
                    return;
                }
                item.MainText = Options[itemIndex].Text;
                if (Options[itemIndex].IconURL != null)
                {
                    item.MainIconURL = Options[itemIndex].IconURL;
                }
                item.StateSelected = itemIndex == list.selectItemIndex;
            }

            public override void FocusChange(int groupIndex, int itemIndex, View view, bool focused, bool fromTouch)
            {
                TextItem item = view as TextItem;
                if (item != null)
                {
                    item.StateFocused = focused;
                }
            }
        }

        public new class Attributes : ListView.Attributes
        {
            public ImageAttributes BGImageAttrs;
            public ImageAttributes CoverImageAttrs;
            public ListView.Attributes ListAttrs;
            public TextItem.Attributes ItemAttrs;

            public Attributes() : base()
            {
            }

            public Attributes(Attributes attrs) : base(attrs)
            {
                if (attrs == null)
                {
                    return;
                }
                BGImageAttrs = attrs.BGImageAttrs;
                CoverImageAttrs = attrs.CoverImageAttrs;
                ListAttrs = attrs.ListAttrs;
                ItemAttrs = attrs.ItemAttrs;
            }

            public override Control.Attributes Clone()
            {
                return new Attributes(this);
            }
        }
    }
}
