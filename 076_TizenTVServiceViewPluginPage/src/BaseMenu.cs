/*
 * Builds a hidden option list from the visible menu items and adds it to the parent when that
 * parent is a View. The constructor only stores the data, so a subclass must call CreateButtons
 * before ShowMenu, HideMenu or TrySetFocus do anything: each of those returns early while the list
 * is null. CreateButtons takes a snapshot of the visible items, and click indices are read against
 * that snapshot. A Down event for Back or an arrow key is passed to MenuReturned and consumed.
 * Dispose unhooks both handlers, releases the list and then raises Destroyed.
 */
using System;
using System.Collections.Generic;

using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin.Common;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    /// <summary>
    /// Base of the tile menus: a list of option buttons (<see cref="buttonListOption"/>), one a menu item, put on
    /// the parent (a tile view or a list). A click runs the item's Selected and <see cref="OnItemClicked"/>;
    /// a key that leaves the menu is handed to <see cref="MenuReturned"/> by its name.
    /// </summary>
    internal class BaseMenu
    {
        /// <summary>
        /// Raised at the end of Dispose, even when no list was ever created.
        /// </summary>
        public Action Destroyed { get; set; } = null;
        /// <summary>
        /// Raised after the clicked item's own Selected callback, and only when that item is
        /// enabled.
        /// </summary>
        public Action OnItemClicked { get; set; } = null;
        /// <summary>
        /// Receives the key name, which is one of XF86Back, Up, Down, Left or Right.
        /// </summary>
        public Action<string> MenuReturned { get; set; } = null;
        public FocusType CurrentType { get; set; }
        public Tile SelectedTile { get; set; } = null;
        public bool ShowToastPopup { get; set; } = false;
        /// <summary>
        /// Set only by ShowMenu and HideMenu, so it stays false until a list exists and ShowMenu
        /// has run.
        /// </summary>
        public bool FlagShow { get; protected set; } = false;
        public bool bIsLocatedOnTop = false;

        /// <summary>
        /// Row height. Together with TopPadding it gives the computed list height in CreateButtons.
        /// </summary>
        protected virtual int ButtonItemHeight
        {
            get => 10;
        }

        protected virtual ushort TopPadding
        {
            get => 2;
        }

        protected virtual ushort LeftPadding
        {
            get => 3;
        }

        protected List<MenuItemData> dataList = null;
        protected object parent = null;
        protected bool movableMenu = false;
        protected ListOption buttonListOption = null;
        /// <summary>
        /// The width is passed to the list unchanged, so it is 0 unless a subclass sets it. A
        /// height above 0 that is set before CreateButtons is kept in place of the computed one.
        /// </summary>
        protected Size2D normalSize = new Size2D(0, 0);
        protected int maxHeightSize = 45;
        protected int deviceWidthSize = 42;
        /// <summary>
        /// Index into the visible rows, not into dataList.
        /// </summary>
        protected int defaultFocusIndex = 0;
        protected bool isFirstTile = false;
        protected bool isLastTile = false;
        protected bool isDeviceTile = false;
        protected List<MenuItemView> menuItemList = null;
        /// <summary>
        /// Visible items at the time CreateButtons ran. Click indices map into this list, and until
        /// CreateButtons runs it is empty, so the Show and Hide callbacks run for nothing.
        /// </summary>
        private List<MenuItemData> shownItems = new List<MenuItemData>();

        public BaseMenu(List<MenuItemData> datas, object parent, bool movableMenu)
        {
            // A null parent returns before anything is stored, leaving dataList null.
            // CreateButtons then builds an empty list that is attached nowhere.
            if (parent == null)
                return;
            this.dataList = datas;
            this.parent = parent;
            this.movableMenu = movableMenu;
        }

        /// <summary>
        /// Makes the option list of the visible items, sized to the items (height up to <see cref="maxHeightSize"/>),
        /// hidden, on the parent.
        /// </summary>
        protected void CreateButtons()
        {
            // Null entries and items that are not Visible are dropped, and a null dataList yields
            // an empty list.
            shownItems = dataList?.FindAll((x) => x != null && x.Visible) ?? new List<MenuItemData>();
            var items = new List<ListOption.ItemData>();
            foreach (MenuItemData data in shownItems)
            {
                items.Add(new ListOption.ItemData() { MainText = data.Title });
            }

            // Example: with the defaults and 3 items, 2*2 + 10*3 = 34, which is under 45 and so
            // kept. With 5 items the result is 54, which is capped to maxHeightSize, 45.
            int height = TopPadding * 2 + ButtonItemHeight * shownItems.Count;
            // Once a height has been stored, a later call to CreateButtons reuses it even if the
            // item count has changed.
            if (normalSize.Height <= 0)
            {
                normalSize.Height = height > maxHeightSize ? maxHeightSize : height;
            }
            buttonListOption = new ListOption("P_ListOption_01")
            {
                Name = "MenuListOption",
                UnitSizeWidth = normalSize.Width,
                UnitSizeHeight = normalSize.Height,
                ItemHeight = ButtonItemHeight,
                Padding = new Extents(LeftPadding, LeftPadding, TopPadding, TopPadding),
            };
            buttonListOption.AddData(items);
            buttonListOption.ItemClickEvent += OnButtonClicked;
            buttonListOption.KeyEvent += OnKeyEvent;
            // The list starts hidden, and only ShowMenu reveals it.
            buttonListOption.Hide();

            // A parent that is not a View gets nothing added here.
            if (parent is View parentView)
            {
                parentView.Add(buttonListOption);
            }
        }

        private void OnButtonClicked(object sender, ListBase.ItemClickEventArgs e)
        {
            // An index outside the visible snapshot is ignored.
            if (e.ItemIndex < 0 || e.ItemIndex >= shownItems.Count)
                return;

            MenuItemData data = shownItems[e.ItemIndex];
            // A click on a disabled item is swallowed: neither callback runs.
            if (data.Enable)
            {
                data.Selected?.Invoke();
                OnItemClicked?.Invoke();
            }
        }

        private bool OnKeyEvent(object source, View.KeyEventArgs e)
        {
            // Key-up events are left unhandled, so each press is reported once.
            if (e.Key.State != Key.StateType.Down)
                return false;

            switch (e.Key.KeyPressedName)
            {
                case "XF86Back":
                case "Up":
                case "Down":
                case "Left":
                case "Right":
                    // Returning true marks the key as handled. Every other key returns false.
                    MenuReturned?.Invoke(e.Key.KeyPressedName);
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Hides the menu when the focus moves to another type than the menu's (<see cref="CurrentType"/>).
        /// </summary>
        public virtual void OnFocusTransition(FocusState oldFocus, FocusState newFocus, bool animate)
        {
            // Only the new focus is compared; the old focus is never looked at.
            if (newFocus?.Type != CurrentType)
            {
                HideMenu(animate);
            }
        }

        public void ShowMenu(bool withAni = true)
        {
            if (buttonListOption == null)
                return;
            foreach (MenuItemData data in shownItems)
            {
                // Each visible item's Show callback runs before the list becomes visible, and it
                // runs again on every call, even when the menu is already showing.
                data.Show?.Invoke();
            }
            buttonListOption.Show();
            FlagShow = true;
        }

        public void HideMenu(bool withAni = true)
        {
            if (buttonListOption == null)
                return;
            foreach (MenuItemData data in shownItems)
            {
                // The Hide callbacks also run on every call, whether or not the menu is currently
                // shown.
                data.Hide?.Invoke();
            }
            buttonListOption.Hide();
            FlagShow = false;
        }

        /// <summary>
        /// Focuses the button at <see cref="defaultFocusIndex"/>.
        /// </summary>
        public void TrySetFocus()
        {
            if (buttonListOption == null)
                return;
            // The list is made the current focus view first, and only then is the row selected
            // inside it.
            FocusManager.Instance.SetCurrentFocusView(buttonListOption);
            buttonListOption.SetFocusTo(defaultFocusIndex);
        }

        /// <summary>
        /// The depth of the items shown (1 at the top level).
        /// </summary>
        public int CurrentDepth()
        {
            // The depth is read from the first item only. A null or empty list, or a null first
            // item, gives 1.
            return (dataList != null && dataList.Count > 0 && dataList[0] != null) ? dataList[0].MenuDepth : 1;
        }

        /// <summary>
        /// True when the items differ from the ones shown (count, title, image or enabled).
        /// </summary>
        public bool NeedUpdateMenu(List<MenuItemData> datas)
        {
            // This is a reference check: passing the same list instance returns false even if its
            // items were changed in place.
            if (datas == dataList)
                return false;
            // Example: a null list against a non-null one, or 3 items against 4, returns true.
            if (datas == null || dataList == null || datas.Count != dataList.Count)
                return true;
            for (int i = 0; i < datas.Count; i++)
            {
                // Items are compared by position on Title, TitleImage and Enable only, so a change
                // in Visible, Selected or MenuDepth alone returns false. Two nulls at the same
                // position count as equal.
                if (datas[i]?.Title != dataList[i]?.Title || datas[i]?.TitleImage != dataList[i]?.TitleImage
                    || datas[i]?.Enable != dataList[i]?.Enable)
                    return true;
            }
            return false;
        }

        public void Dispose()
        {
            if (buttonListOption != null)
            {
                // Both handlers are removed before the list is disposed, so a disposed list cannot
                // call back into this menu.
                buttonListOption.ItemClickEvent -= OnButtonClicked;
                buttonListOption.KeyEvent -= OnKeyEvent;
                EraseUtil.DisposeAndErase(ref buttonListOption);
            }
            Destroyed?.Invoke();
        }
    }
}
