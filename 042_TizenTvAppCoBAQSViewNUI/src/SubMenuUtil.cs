/*
 * Drives one popup list menu laid over the window. Initialize builds a hidden full-window layer
 * holding a ListOption whose items are localized strings looked up from resource ids. PopupAt
 * saves the current focus view, refreshes the texts and shows the layer at a position. Tapping the
 * layer, pressing Back or calling HideSubMenu hides it and returns focus to the saved view, and
 * CleanUp unhooks the handlers and destroys the views. The flags IsShow, IsMenuFocused and
 * IsMenuItemClicked, together with a BindItemInfo that callers set to tie the menu to an item,
 * form the state shared with other code.
 */
using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX.Component;
using Tizen.TV.UIFW.UIConfig;
using TextResources;
using View = Tizen.NUI.BaseComponents.View;

namespace Tizen.Tv.App.CoBA.QSView.NUI
{
    /**
     * Sub menu util for PlayTV page
     */
    internal class SubMenuUtil
    {
        /// <summary>
        /// Default unit width for the ListOption, used when Initialize is given no unitWidth.
        /// </summary>
        private const int ListOptionWidth = 38;
        private Component subMenuLayer;
        private PanGestureDetector panGestureDetector;
        private ListOption subMenu;
        /// <summary>
        /// Focus view captured by PopupAt, handed back by RestoreFocusView and cleared by CleanUp.
        /// </summary>
        private View savedFocusView;
        public bool IsShow { get; set; } = false;
        public bool IsMenuFocused { get; set; } = false;
        public bool IsInitialized { get; set; } = false;




        /** BindItem start **/
        private BindItemInfo bindItemInfo = new BindItemInfo();
        /// <summary>
        /// Set to true by Return, Left or Right in OnSubMenuKeyEvent; reset to false by Initialize,
        /// PopupAt and CleanUp.
        /// </summary>
        public bool IsMenuItemClicked { get; set; } = false;
        /** BindItem end **/
        private EventHandler<ListBase.ItemClickEventArgs> menuItemClickEventHandlerRef;

        /** List Option item data start **/
        List<ListOption.ItemData> datas = null;
        /// <summary>
        /// MenuSIDArr keeps the resource ids so the texts can be looked up again after a culture
        /// change; MenuMainTextArr holds the latest localized texts, and index i matches list item
        /// i.
        /// </summary>
        string[] MenuSIDArr = null;
        string[] MenuMainTextArr = null;
        /** List Option item data end **/

        /** Private singleton constructor **/
        private SubMenuUtil() { }

        /** Singleton instance **/
        public static SubMenuUtil Instance { get; } = new SubMenuUtil();

        /**
         * initialize the submenu utility
         *
         * @param textArray values for the menu as sids
         * @param menuItemClickEventHandler give the menu item clicked event handler
         * @param unitWidth the width of the submenu in unit size
         */
        public void Initialize(string[] textArray, EventHandler<ListBase.ItemClickEventArgs> menuItemClickEventHandler, int unitWidth=ListOptionWidth)
        {
            // Initialize does not release a layer built by an earlier call, so call CleanUp before
            // initializing again.
            CommLogger.Error("Initialize!!");
            // The layer covers the window width and the window height minus
            // SettingListUnitSize.Height, so taps anywhere in that area reach it.
            subMenuLayer = new Component
            {
                Name = "SubMenuLayer",
                UnitSizeWidth = ResourceDef.WINDOW_WIDTH,
                UnitSizeHeight = ResourceDef.WINDOW_HEIGHT - ResourceDef.SettingListUnitSize.Height
            };
            CommLogger.Error($"Menu Layer: " +
                             $"{subMenuLayer.UnitSizeWidth}, {subMenuLayer.UnitSizeHeight}");

            // Tap and Touch input are enabled so that a tap on the layer outside the list raises
            // Execute, and OnSubMenuLayerExecute then hides the menu.
            subMenuLayer.InputEnabler["Tap"] = true;
            subMenuLayer.InputEnabler["Touch"] = true;
            subMenuLayer.Execute += OnSubMenuLayerExecute;
            panGestureDetector = new PanGestureDetector();
            panGestureDetector.Attach(subMenuLayer);
            panGestureDetector.AddDirection(PanGestureDetector.DirectionHorizontal);
            panGestureDetector.AddDirection(PanGestureDetector.DirectionVertical);

            Window.Instance.Add(subMenuLayer);
            subMenu = new ListOption("P_ListOption_01")
            {
                Name = "SubMenu",
                UnitSizeWidth = unitWidth,
                ItemHeight = 10,
                MaxWrapItemNum = 3,
                Padding = new Extents(4, 4, 2, 2)
            };
            subMenuLayer.Add(subMenu);
            // Both arrays are sized to textArray: an empty array gives an empty menu, and a null
            // array throws at .Length.
            MenuSIDArr = new string[textArray.Length];
            MenuMainTextArr = new string[textArray.Length];
            datas = new List<ListOption.ItemData>();
            for (int i = 0; i < textArray.Length; i++)
            {
                MenuSIDArr[i] = textArray[i];
                // Looks up the localized text for the id under Resources.Culture; the id is kept
                // in MenuSIDArr so UpdateSubMenuText and PopupAt can repeat the lookup.
                MenuMainTextArr[i] = Resources.ResourceManager.GetString(textArray[i], Resources.Culture);
                ListOption.ItemData data = new ListOption.ItemData()
                {
                    MainText = MenuMainTextArr[i]
                };
                datas.Add(data);
            }
            subMenu.AddData(datas);


            // The delegate is kept so CleanUp can unsubscribe the same instance it subscribed.
            menuItemClickEventHandlerRef = menuItemClickEventHandler;

            subMenu.KeyEvent += OnSubMenuKeyEvent;

            subMenu.ItemClickEvent += menuItemClickEventHandlerRef;
            subMenuLayer.FocusLost += OnFocusLost;
            // The layer starts hidden, and IsShow stays false until PopupAt.
            subMenuLayer.Hide();

            IsMenuItemClicked = false;
            IsInitialized = true;
        }

        /// <summary>
        /// Looks up each id again and replaces item i's text; does nothing before Initialize.
        /// </summary>
        public void UpdateSubMenuText()
        {
            if (subMenu != null && MenuSIDArr != null && MenuMainTextArr != null)
            {
                for (int i = 0; i < MenuSIDArr.Length; i++)
                {
                    MenuMainTextArr[i] = Resources.ResourceManager.GetString(MenuSIDArr[i], Resources.Culture);
                    ListOption.ItemData data = new ListOption.ItemData() {MainText = MenuMainTextArr[i] };
                    subMenu.UpdateData(i, data);
                }
            }
        }

        /// <summary>
        /// When focus leaves the layer, focus goes back to the view saved by PopupAt.
        /// </summary>
        private void OnFocusLost(object sender, EventArgs e)
        {
            RestoreFocusView();
        }

        /**
         * To ease about garbage collection, when nested type field's dispose called, it removes related events.
         * However, because cleanup function called on disposing, the event handler must be disconnected separately
         */
        public void CleanUp()
        {
            if (subMenu != null)
            {
                // Handlers are removed before the views are destroyed, so no key or click
                // callbacks reach this object afterwards.
                subMenu.KeyEvent -= OnSubMenuKeyEvent;

                subMenu.ItemClickEvent -= menuItemClickEventHandlerRef;
                subMenu.FocusLost -= OnFocusLost;
            }
            DestroyUtility.DestroyView(ref subMenu);
            if (panGestureDetector != null)
            {
                // The detector is detached while subMenuLayer is still set, because the layer is
                // destroyed a few lines later.
                panGestureDetector.Detach(subMenuLayer);
                panGestureDetector.Dispose();
                panGestureDetector = null;
            }
            if (subMenuLayer != null)
            {
                subMenuLayer.Execute -= OnSubMenuLayerExecute;
            }
            DestroyUtility.DestroyView(ref subMenuLayer);
            KillFocus();
            /** List Option item data start **/
            if (datas != null)
            {
                datas.Clear();
                datas = null;
            }
            /** List Option item data end **/
            IsShow = false;
            // Dropping the saved view means a later RestoreFocusView does nothing until PopupAt
            // captures a new one.
            savedFocusView = null;
            IsMenuItemClicked = false;
        }

        /**
         * Popup the submenu at the given position on screen
         *
         * @param screenPosition The screen X,Y position
         */
        public void PopupAt(Position2D screenPosition)
        {
            /* Sanity Check */
            if (subMenuLayer == null || subMenu == null)
                return;

            // Focus is captured before the menu is shown, so restoring it returns to the view that
            // had focus before the popup.
            savedFocusView = FocusManager.Instance.GetCurrentFocusView();

            // RaiseToTop puts the layer above views added to the window after Initialize.
            subMenuLayer.RaiseToTop();
            subMenuLayer.Show();
            if (datas != null)
            {
                // Texts are refreshed from MenuSIDArr on every popup so a culture change shows up;
                // this relies on datas and MenuSIDArr having the same length, as Initialize builds
                // them.
                for (int i = 0; i < datas.Count; i++)
                {
                    ListOption.ItemData data = datas[i];
                    data.MainText = Resources.ResourceManager.GetString(MenuSIDArr[i], Resources.Culture);
                    subMenu.UpdateData(i, data);
                }
            }
            IsShow = true;
            // Reports IsShow (true) through EventMgr.Instance.OnListEditEvent; HideSubMenu reports
            // false the same way.
            EventMgr.Instance.OnListEditEvent(IsShow);

            subMenu.Position2D = screenPosition;
            IsMenuItemClicked = false;

            // Each popup calls ExitTimer.Instance.OnStartTimer with ResourceDef.ExitSeconds and
            // NORMAL_EXIT, the same call the key handler makes on Back, Down, Return, Left and
            // Right.
            ExitTimer.Instance.OnStartTimer(ResourceDef.ExitSeconds, ExitTimer.TimerExitType.NORMAL_EXIT);
        }

        /**
         * Disable or enable the given item index
         *
         * @param itemIndex the item index
         * @param disable true if the disabled
         */
        public void DisableItem(int itemIndex, bool disable)
        {
            if (subMenu == null)
                return;
            subMenu.DisableItem(itemIndex, disable);
        }

        /**
         * Get the width value of the sub menu
         **/
        public float SubMenuWidth => subMenu?.SizeWidth ?? 0;

        /**
         * Hide the sub menu
         */
        public void HideSubMenu()
        {
            // Does nothing before Initialize; focus is restored before KillFocus and before the
            // layer is hidden.
            if (subMenuLayer != null)
            {
                IsShow = false;
                RestoreFocusView();
                EventMgr.Instance.OnListEditEvent(IsShow);
                KillFocus();
                subMenuLayer.Hide();
            }
        }

        /**
         * Restore the focus view to the previous location if exist
         */
        public void RestoreFocusView()
        {
            // Does nothing if no view was saved, and IsMenuFocused is cleared only in that
            // restoring branch.
            if (savedFocusView != null)
            {
                IsMenuFocused = false;
                FocusManager.Instance.SetCurrentFocusView(savedFocusView);
            }
        }

        /**
         * Event handler for submenu layer execute event
         *
         * @param sender Send the object
         * @param e the event value
         */
        private void OnSubMenuLayerExecute(object sender, ExecuteEventArgs e)
        {
            HideSubMenu();
        }

        /**
         * Key event handler for the Submenu
         *
         * @param source the EventHandler's source value
         * @param e the key event value
         */
        private bool OnSubMenuKeyEvent(object source, View.KeyEventArgs e)
        {
            // Guards against a null argument, a null Key or a null State before any field of them
            // is read.
            if (e?.Key?.State == null)
            {
                CommLogger.Error("Empty key event arg");
                return false;
            }


            // Only key-down events are handled, and every path returns false, so this handler
            // never marks a key as consumed.
            if (e.Key.State == Key.StateType.Down)
            {
                CommLogger.Error($"KeyDown: {e.Key.KeyPressedName}, {e.Key.State}");
                if (e.Key.KeyPressedName.CompareTo("XF86Back") == 0 )
                {
                    // Back hides the menu and restores focus through HideSubMenu.
                    HideSubMenu();
                    ExitTimer.Instance.OnStartTimer(ResourceDef.ExitSeconds, ExitTimer.TimerExitType.NORMAL_EXIT);
                }
                else if (e.Key.KeyPressedName.CompareTo("Down") == 0)
                {
                    // Down hands focus back to the saved view but leaves the menu shown, so IsShow
                    // stays true.
                    RestoreFocusView();
                    ExitTimer.Instance.OnStartTimer(ResourceDef.ExitSeconds, ExitTimer.TimerExitType.NORMAL_EXIT);
                }
                else if (e.Key.KeyPressedName.CompareTo("Return") == 0
                         || e.Key.KeyPressedName.CompareTo("Left") == 0
                         || e.Key.KeyPressedName.CompareTo("Right") == 0)
                {
                    // Return, Left and Right restore focus and set IsMenuItemClicked, which
                    // callers can read alongside the item click event.
                    RestoreFocusView();
                    IsMenuItemClicked = true;
                    ExitTimer.Instance.OnStartTimer(ResourceDef.ExitSeconds, ExitTimer.TimerExitType.NORMAL_EXIT);
                }
                else if (e.Key.KeyPressedName.CompareTo("XF86Exit") == 0 || e.Key.KeyPressedName.CompareTo("XF86Back") == 0 ||
                         e.Key.KeyPressedName.CompareTo("XF86Netflix") == 0 || e.Key.KeyPressedName.CompareTo("XF86Amazon") == 0 ||
                         e.Key.KeyPressedName.CompareTo("XF86WWW") == 0 || e.Key.KeyPressedName.CompareTo("XF86ChannelGuide") == 0 ||
                         e.Key.KeyPressedName.CompareTo("XF86Home") == 0 || e.Key.KeyPressedName.CompareTo("XF86RaiseChannel") == 0 ||
                         e.Key.KeyPressedName.CompareTo("XF86LowerChannel") == 0 || e.Key.KeyPressedName.CompareTo("XF86KeyTVPlus") == 0)
                {
                    // Exit and the listed hardware keys call EventMgr.Instance.OnPlayExitEvent
                    // with EXIT_REASON_ETC, without hiding the menu here.
                    EventMgr.Instance.OnPlayExitEvent(ResourceDef.EXIT_REASON_ETC);
                }
            }
            return false;
        }

        /**
         * Sets the focus
         */
        public void SetFocus()
        {
            // SetFocus needs PopupAt to have run first; while the menu is hidden it only logs an
            // error.
            if (!IsShow)
            {
                CommLogger.Error("Can not set Focus, menu is hidden!");
                return;
            }

            // Focuses item 0, and the voice guide reads MenuMainTextArr[0], the same item's text.
            subMenu?.SetFocusTo(0);
            IsMenuFocused = true;
            if(MenuMainTextArr != null && MenuMainTextArr.Length > 0)
            {
                TTSHelper.Instance.PlayVoiceGuide(MenuMainTextArr[0]);
            }
        }

        /**
         * Kills the focus
         */
        public void KillFocus()
        {
            // Because of the null-conditional call, this also works before Initialize, and it
            // always clears IsMenuFocused.
            subMenu?.KillFocus();
            IsMenuFocused = false;
        }


        /** SetBindItem, GetBindItem start **/
        /**
         * set Bind item of SubMenu
         *
         * @param groupIndex the bind groupIndex
         * @param itemIndex the bind itemIndex
         * @param obj the data
         */
        public void SetBindItem(int groupIndex, int itemIndex, object obj)
        {
            // Overwrites the single shared BindItemInfo; GetBindItem returns that same object, so
            // a later SetBindItem also changes what earlier callers hold.
            bindItemInfo.groupIndex = groupIndex;
            bindItemInfo.itemIndex = itemIndex;
            bindItemInfo.obj = obj;
        }

        /**
         * get Bind item of SubMenu
         *
         */
        public BindItemInfo GetBindItem()
        {
            return bindItemInfo;
        }
        /** SetBindItem, GetBindItem end **/
    }
}
