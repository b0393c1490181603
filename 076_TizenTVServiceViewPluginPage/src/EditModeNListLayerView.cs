/*
 * Runs a list layer that supports three linked states: select mode, menu mode, and move mode (the
 * list's own edit mode). Key events, list click events, focus transitions and view-model move
 * requests switch between these states. Move mode starts only when the view model holds a moving
 * tile. Left and Right then shift the item one slot through the bridge and announce the new
 * neighbours by TTS. Return or Enter commits the move; cancel paths put the tile back at its
 * origin index. Two timers share the instance: one cancels move mode after a period without
 * movement, and the other turns a held Return into a long press. Hide, relayout, wheel and
 * popup-to-page focus changes all end menu, move and select mode together.
 */
using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.UIComponents;

using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using static Tizen.TV.FLUX.Component.Extension.NList;

using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI;

using Resource = Tizen.Tv.App.CoBA.Edenview.ResourceGUI;
using TVService = Tizen.TV.Broadcast.TVService;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    /// <summary>
    /// List layer that adds select, menu and move handling on top of CommonNListLayerView. The
    /// three states are tracked by bSelectModeActivated, bMenuModeActivated and bMoveModeActivated,
    /// and teardown code clears them together.
    /// </summary>
    internal class EditModeNListLayerView : CommonNListLayerView
    {
        /// <summary>
        /// Menu shown for the focused item. HideMenu hides, disposes and nulls it. FocusToMenu and
        /// the Launcher branch of UpDownKeyProcess only reach it while it is non-null.
        /// </summary>
        protected BaseMenu menu;
        /// <summary>
        /// Always true, so list motion stays on for every edit layer.
        /// </summary>
        protected override bool ListMotionEnable
        {
            get { return true; }
        }
		
        /// <summary>
        /// One-shot timer that cancels move mode after a move without navigation: 30000 ms in debug
        /// mode, 10000 ms otherwise. It is started only when the list is in edit mode and
        /// RequestMove asked for a timeout.
        /// </summary>
        private Timer moveFinishTimer = new Timer((uint)(FSSystemProperty.IsDebugMode ? 30000 : 10000));
        /// <summary>
        /// Long-press timer for Return, 1000 ms. A key-up that arrives while it is still running is
        /// treated as a short click.
        /// </summary>
        private Timer longPressTimer = new Timer(1000);

        /// <summary>
        /// True while Return is held and the long-press timer is armed. StopLongPressTimer and the
        /// Return key-up clear it.
        /// </summary>
        protected bool returnKeyPressed = false;

        /// <summary>
        /// Set by RequestMove for each request. StopMoveFinishTimer clears it only when the timer
        /// was actually running.
        /// </summary>
        private bool useMoveTimeout = false;

        // Value is group index and item index, meaning CancelMoveMode is triggered by controller events.
        protected ValueTuple<int, int> editmodeCancelPosition = new ValueTuple<int, int>(-1, -1); 

        /// <summary>
        /// True between StartMenuMode and CancelMenuMode. It decides whether arrows, Up/Down,
        /// dimming and item updates treat a menu as open.
        /// </summary>
        protected bool bMenuModeActivated = false;
        /// <summary>
        /// True between StartSelectMode and FinishSelectMode. It is only used on the TOP_RIGHT menu
        /// path, where clicking an item opens its menu and starts a move.
        /// </summary>
        protected bool bSelectModeActivated = false;

        /// <summary>
        /// Group and item for which ShowMenu was last called. SetMenuModeRange uses the group as
        /// its default range, and ListFocusChange compares both to detect that focus left the
        /// menu's item.
        /// </summary>
        private int showMenuGroupIndex = 0;
        private int showMenuItemIndex = 0;

        /// <summary>
        /// Set by ListFocusChange when focus moves to another item while menu mode is on.
        /// OnItemClickEvent reads and clears it, so a long press just after such a focus change
        /// does not push focus into the menu.
        /// </summary>
        private bool updateMenu = false;

		/// <summary>
		/// Cleared whenever HideMenu releases a menu. While false, leaving a non-TOP_RIGHT menu for
		/// the page also cancels menu mode.
		/// </summary>
		protected bool bHasMoveItemInMenu = false;

        /// <summary>
        /// Latches to false once system uptime has passed 120 seconds, so CheckStopVideo stops
        /// reading /proc/uptime after that.
        /// </summary>
        private bool IsNeedStopVideo = true;

        /// <summary>
        /// Passes a null second argument to the base. It builds the log tag from Serial and turns
        /// on SyncRow before wiring both timer callbacks.
        /// </summary>
        public EditModeNListLayerView(MultiLayerViewModel vm)
            : base(vm, null)
        {
            tag = "LayerEdit_" + Serial.ToString();
            SyncRow = true;

            // Returning false from a tick keeps the timer from repeating, so each start gives at
            // most one automatic cancel.
            moveFinishTimer.Tick += (source, args) =>
            {
                FSLogger.InfoC("Tick in moveFinishTimer !!!");
                CancelMoveMode();
                return false;
            };
            // Acts only if Return is still held and this layer still has focus. It offers the
            // focused item to LongPressAction first and falls back to a plain click when that
            // returns false.
            longPressTimer.Tick += (source, args) =>
            {
                FSLogger.InfoC("Tick in longPressTimer (Return key)");
                if (returnKeyPressed)
                {
                    if (!Focused)
                        return false;
                    int groupIndex, itemIndex;
                    baseList.GetFocusedItemIndex(out groupIndex, out itemIndex);
                    if (!LongPressAction(groupIndex, itemIndex))
                        OnItemClick(groupIndex, itemIndex);
                }
                return false;
            };
        }

        /// <summary>
        /// Factory used by the layer system. The description argument is not used.
        /// </summary>
        public static LayerView Alloc(MultiLayerViewModel vm, Description description)
        {
            FSLogger.DebugC("Alloc");
            return new EditModeNListLayerView(vm);
        }

        /// <summary>
        /// Only logs, so the base reaction to the list leaving edit mode is not run for this layer.
        /// </summary>
        public override void ListEditModeExit()
        {
            FSLogger.InfoC("ListEditModeExit");
        }

        /// <summary>
        /// Subscriptions are made right after base.CreateViews, which must leave baseList and
        /// layerBg usable. Items outside the edit range get 0.1 opacity, and both move arrows are
        /// sized 4 by 4 units.
        /// </summary>
        public override void CreateViews(object parent)
        {
            base.CreateViews(parent);
            baseList.KeyEvent += OnLayerKeyEvent;
            baseList.EditModeOpacity = 0.1f;
            baseList.EditModeArrowNext.UnitSizeWidth = 4;
            baseList.EditModeArrowNext.UnitSizeHeight = 4;
            baseList.EditModeArrowPrev.UnitSizeWidth = 4;
            baseList.EditModeArrowPrev.UnitSizeHeight = 4;

            layerBg.WheelEvent += layerBg_WheelEvent;
        }

        /// <summary>
        /// Any wheel scroll over the background ends menu, move and select mode before the base
        /// scroll runs. It then returns false whatever the base returned.
        /// </summary>
        protected override bool layerBg_WheelEvent(object source, View.WheelEventArgs e)
        {
            CancelMenuMode(true, true);
            CancelMoveMode();
            FinishSelectMode(true, true);
            base.layerBg_WheelEvent(source, e);
            return false;
        }

        /// <summary>
        /// Detaches the handlers added in CreateViews. The timer fields are passed by reference so
        /// the helper can dispose and clear them before base teardown.
        /// </summary>
        public override void OnDestroy()
        {
            if (baseList != null)
            {
                baseList.KeyEvent -= OnLayerKeyEvent;
            }

            layerBg.WheelEvent -= layerBg_WheelEvent;

            EraseUtil.DisposeAndEraseTimer(ref moveFinishTimer);
            EraseUtil.DisposeAndEraseTimer(ref longPressTimer);

            base.OnDestroy();
        }

        /// <summary>
        /// Cancelling move mode first puts the moving tile back at its origin before the base
        /// rebuilds the views.
        /// </summary>
        public override void ResetViews(bool needDefaultFocus = true, TileViewModel defaultFocus = null, bool controlBridge = false)
        {
            if (baseList.EditModeEnabled)
            {
                CancelMoveMode();
            }
            base.ResetViews(needDefaultFocus, defaultFocus, controlBridge);
        }

        /// <summary>
        /// Called when layers gain focus. If the view model has a moving tile but the list is not
        /// in edit mode yet, last focus is moved to the tile's origin (0,0 when no position is
        /// known) so auto-focus lands on it before move mode starts.
        /// </summary>
        public override bool TryStartMoveMode(int focusedLayerCount)
        {
            if (vm.IsExistMovingTile())
            {
                if (!baseList.EditModeEnabled) // enter move mode from menu
                {
                    ListViewModel.Position position = vm.GetMovingPosition(true);
                    int positionGroup = position?.Group ?? 0;
                    int positionItem = position?.Item ?? 0;
                    SetLastFocusIndex(positionGroup, positionItem, LastFocusOffset); //to invoke move mode at favorites separator or recent app       
                }

                TrySetFocus(SetFocusType.AutoFocus);
                StartMoveMode(); // isUpdate = false
                return true;
            } 
            else if (focusedLayerCount == layerCount)
            {
                // When you out of moving layer    
                // Or finish move mode
            }
            else
            {
                // Another layer now holds focus, so any open menu is closed without popping focus.
                CancelMenuMode(false);
            }
            return false;
        }

        /// <summary>
        /// Enters select mode: it dims the sidebar, accepts outside touches and prepares the edit
        /// range of the last-focused group. With the TOP_RIGHT menu it also stops the list from
        /// leaving edit mode by itself when focus moves away.
        /// </summary>
        private void StartSelectMode() //apps
        {
            FSLogger.InfoC("<<StartSelectMode>>");

            bSelectModeActivated = true;
            VPGUIConfig.NListBeingEdited = true;
            ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_HIDE_SIDEBAR, new ViewEventArgs("Dim", "On"));

            EnableOutsideTouchEvent();
            // usingFocusedIndex is true here because no menu has been shown yet, so
            // showMenuGroupIndex may not be the focused group.
            SetMenuModeRange(true, true, true);
            if (GetMenuFocusType() == FocusType.TOP_RIGHT)
            {
                FSLogger.InfoC("baseList.AutoEditModeExitEnabled = false");
                //Cancels edit mode if the focus moves to another control.
                baseList.AutoEditModeExitEnabled = false;
            }
            bIsInEditMode = true;
            VPGUIConfig.NListBeingEdited = true;
        }

        /// <summary>
        /// Reverses StartSelectMode and returns false when select mode was not active, so repeated
        /// teardown calls are harmless. popFocus returns focus to the page layer, and withDimOff
        /// removes the sidebar dim.
        /// </summary>
        protected bool FinishSelectMode(bool popFocus, bool withDimOff = true)
        {
            FSLogger.InfoC("<<FinishSelectMode>>");
            if (bSelectModeActivated)
            {
                bSelectModeActivated = false;
                bIsInEditMode = false;
                VPGUIConfig.NListBeingEdited = false;
                if (GetMenuFocusType() == FocusType.TOP_RIGHT)
                {
                FSLogger.InfoC("baseList.AutoEditModeExitEnabled = true");
                    baseList.AutoEditModeExitEnabled = true;
                }
                // Passing on as false clears the focusable range and makes fixed tiles hoverable
                // again. Because usingFocusedIndex is false, the group last given to ShowMenu is
                // used.
                SetMenuModeRange(false,true,false);
                if (popFocus)
                {
                    ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.PopFocus /*TO PAGELAYER forcus*/, null);
                }
                if (withDimOff)
                {
                    ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_HIDE_SIDEBAR, new ViewEventArgs("Dim", "Off"));
                }
                UpdateIndicator();
                DisableOutsideTouchEvent();

                // Each time select mode ends with the TOP_RIGHT menu, one count is used up and the
                // press-and-hold hint toast is requested. Once the count reaches 0, no more toasts
                // are sent.
                if (GetMenuFocusType() == FocusType.TOP_RIGHT && VPGUIConfig.LONGPRESS_POPUP_COUNT > 0)
                {
                    VPGUIConfig.LONGPRESS_POPUP_COUNT--;
                    ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_HIDE_SIDEBAR, new ViewEventArgs("ShowToastPopup", "TV_SID_HOME_CCJAN_EDIT_LIST_PRESS_HOLD_SELECT_BUTTON"));
                }
                FSLogger.InfoC("bSelectModeActivated:%s1", s1: bSelectModeActivated ? "T" : "F");
                return true;
            }
            FSLogger.InfoC("SelectMode already finished");
            return false;
        }

        /// <summary>
        /// Focuses the tile first and fails if that is not possible. With the TOP_RIGHT menu it
        /// only enters select mode. Otherwise menu mode starts only when ShowFocusedItemMenu
        /// succeeds, and the ShowMenu defined in this class returns false.
        /// </summary>
        public override bool RequestMenu(Tile tile)
        {
            FSLogger.InfoC("");
            if (tile != null && SetFocus(false, tile,false))
            {
                if (GetMenuFocusType() == FocusType.TOP_RIGHT)
                {
                    StartSelectMode();
                    return true;
                }
                else if (ShowFocusedItemMenu(true))
                {
                    StartMenuMode();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Hook for long-press handling. Returning false tells the callers to treat the press as an
        /// ordinary click.
        /// </summary>
        protected virtual bool LongPressAction(int groupIndex, int itemIndex)
        {
            return false;

        }

        /// <summary>
        /// The menu focus type picks the behaviour path across the class: TOP_RIGHT uses select
        /// mode, while the other types open a menu directly.
        /// </summary>
        protected virtual FocusType GetMenuFocusType()
        {
            return FocusType.TOP_RIGHT;
        }

        protected virtual FocusType GetPageFocusType()
        {
            return FocusType.Page;
        }

        protected virtual FocusType GetPopUpFocusType()
        {
            return FocusType.Popup;
        }
                                  
		/// <summary>
		/// Does nothing if menu mode is already on. Gesture dispatch is turned off so touch
		/// gestures on the list do not act while the menu is open. The list is then redrawn so
		/// items outside the prepared range show their edit state.
		/// </summary>
		protected void StartMenuMode()
		{
			FSLogger.InfoC("MenuDisplayed:%s1", s1: bMenuModeActivated ? "T" : "F");
			if (!bMenuModeActivated)
			{
				if (this is AppEditNListLayerView)
					ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_HIDE_SIDEBAR, new ViewEventArgs("HideToastPopup", null));

				bMenuModeActivated = true;
				FSLogger.InfoC("MenuDisplayed:%s1", s1: bMenuModeActivated ? "T" : "F");
				CurrentState.MenuDisplayed = true;
				baseList.DispatchGestureEvents = false;
				SetMenuModeRange(true);

				UpdateIndicator();
				baseList.NotifyDataChanged(true);
			}
		}

        /// <summary>
        /// The condition reduces to "TOP_RIGHT, or menu mode is on". So with TOP_RIGHT it always
        /// runs and returns true, even when no menu was open. With other types it returns false
        /// when menu mode was off.
        /// </summary>
        protected virtual bool CancelMenuMode(bool popFocus, bool withDimOff = true, bool bCancelByTouchOut = false)
        {
            FSLogger.InfoC("MenuDisplayed:%s1", s1: bMenuModeActivated ? "T" : "F");
            if ((GetMenuFocusType() != FocusType.TOP_RIGHT && bMenuModeActivated) || GetMenuFocusType() == FocusType.TOP_RIGHT)
            {
                if (this is AppEditNListLayerView)
                    ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_HIDE_SIDEBAR, new ViewEventArgs("HideToastPopup", null));

                // withDimOff also decides whether a prepared but not yet entered edit mode is
                // left; see SetMenuModeRange.
                SetMenuModeRange(false, withDimOff);
                baseList.DispatchGestureEvents = true;

                bMenuModeActivated = false;
                FSLogger.InfoC("MenuDisplayed:%s1", s1: bMenuModeActivated ? "T" : "F");
                CurrentState.MenuDisplayed = false;
                // The order matters: the menu is released and the tiles are deselected before the
                // indicator of the focused tile is redrawn.
                HideMenu();
                UnSelected();
                UpdateIndicator();
                if (popFocus)
                {
                    ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.PopFocus, null);
                }

                return true;
            }
            return false;
        }

        /// <summary>
        /// Walks every group and item but only touches views that are currently loaded. Selected
        /// tiles are cleared, and all of them except the last-focused one also get OnUnfocused so
        /// they drop their highlight.
        /// </summary>
        private void UnSelected()
        {
            for (int group = 0; group < bridge.GetGroupCount(); group++)
            {
                for (int item = 0; item < bridge.GetItemCount(group); item++)
                {
                    TileView v = baseList.GetLoadedItemView(group, item) as TileView;
                    if (v != null)
                    {
                        if (v.Selected)
                        {
                            v.Selected = false;
                            if (group != LastFocusGroupIndex || item != LastFocusItemIndex)
                            {
                                v.OnUnfocused(null);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Hiding the layer ends menu, move and select mode, each popping focus, before the base
        /// hide.
        /// </summary>
        public override void OnHide()
        {
            CancelMenuMode(true, true);
            CancelMoveMode();
            FinishSelectMode(true, true);
            base.OnHide();
        }

		/// <summary>
		/// Returns true whenever menu mode is on, even if there is no menu or no data at the last
		/// focus so focus stays where it is. Otherwise it releases any leftover menu and returns
		/// false.
		/// </summary>
		protected bool FocusToMenu()
		{
			FSLogger.InfoC("MenuDisplayed:%s1", s1: bMenuModeActivated ? "T" : "F");
			if (bMenuModeActivated)
			{
				if (menu != null)
				{
                    TileViewModel data = bridge.GetDataItem(LastFocusGroupIndex, LastFocusItemIndex);
                    if (data != null)
                    {
                        TileView tv = baseList.GetLoadedItemView(LastFocusGroupIndex, LastFocusItemIndex) as TileView;
                        if (tv != null)
                        {
                            // The tile is marked selected before focus leaves for the menu, so it
                            // keeps its highlight while the menu owns focus.
                            tv.Selected = true;
                        }
                        ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_DO_FOCUS_TRANSITION, new MenuState(GetMenuFocusType(), data.Tile));
                        menu.TrySetFocus();
                    }
                }
                return true;
			}
			else
			{
				HideMenu();
			}
			return false;
		}

        /// <summary>
        /// The tile is always registered with the view model first. If the layer is hidden, move
        /// mode is not started, but the registration lets a later TryStartMoveMode find the moving
        /// tile.
        /// </summary>
        public override bool RequestMove(Tile tile, bool useTimeout)
        {
            FSLogger.InfoC("RequestMove tile = %s1", s1: tile?.ID);

            useMoveTimeout = useTimeout;
            vm.AddMoveTile(tile);

            if (CurrentState.Shown)
            {
                bool isMenuLocatedInTop = false;
                // Looks at the tile two levels up. If its ID is one of the three listed IDs, move
                // mode may start even when the layer is not dimmed.
                Tile currentLayerTile = NewPageModel.GetInstance().GetParent(tile, 2);
                if (currentLayerTile != null)
                {
                    FSLogger.ErrorC("Current layer: %s1", s1: currentLayerTile.ID);
                    isMenuLocatedInTop = currentLayerTile.ID == "d/menu.category" || currentLayerTile.ID == "s/source" || currentLayerTile.ID == "s/setting";
                }

                // When the layer is not dimmed and the tile is not under one of those IDs, the
                // request is cancelled at once at the tile's current position. The method then
                // returns early without raising the layout.
                if ((CurrentState.CurrentMode != ShowMode.Dim) && isMenuLocatedInTop is false)
                {
                    ListViewModel.Position pos = vm.GetMovingPosition(false);
                    if (pos != null)
                    {
                        FSLogger.InfoC("CancelMoveMode at groupIndex=%d1 itemIndex=%d2", pos.Group, pos.Item); //cancel move mode
                        OnMoveModeFinished(pos.Group, pos.Item, MoveMode.Cancel);
                    }
                    return true;
                }

                StartMoveMode();
            }
            else
            {
                FSLogger.ErrorC("App is not shown, don't start move mode now");
            }
            // Raises the parent layout so the moving tile draws above other layers.
            parentLayout.RaiseToTop();
            return true;
        }

        /// <summary>
        /// Forwards moves made inside the list to the view model so its order matches the list.
        /// </summary>
        internal override void OnItemMovedEvent(int groupIndex, int fromIndex, int toIndex)
        {
            FSLogger.InfoC("groupIndex: %d1, fromIndex: %d2, toIndex: %d3", groupIndex, fromIndex, toIndex);
            vm.ItemMoved(groupIndex, fromIndex, toIndex);
        }

        /// <summary>
        /// Commits the move. The flag is cleared before ExitEditMode, so the exit does not take the
        /// cancel path again. It returns false when move mode was not active.
        /// </summary>
        internal override bool FinishMoveMode()
        {
            FSLogger.InfoC("<<FinishMoveMode>>");
            FSLogger.InfoC("EditModeEnabled = %s1", s1: baseList.EditModeEnabled ? "T" : "F");
            bNoExit_OnEditModeExited = false;
            if (bMoveModeActivated)
            {
                bMoveModeActivated = false;
                baseList.ExitEditMode(true);
                DisableOutsideTouchEvent();

                // A null moving position means the moving tiles were removed during the move. In
                // that case the finish and dim-off events are sent here, and the focused index
                // stands in as the final position.
                ListViewModel.Position pos = vm.GetMovingPosition(false);
                if (pos == null)
                {
                    FSLogger.DebugC("Moving tiles are all removed!");
                    baseList.GetFocusedItemIndex(out int groupIndex, out int itemIndex);
                    ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_MOVEMODE_UPDATED, MoveMode.Finish);
                    ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_HIDE_SIDEBAR, new ViewEventArgs("Dim", "Off"));
                    pos = new ListViewModel.Position(groupIndex, itemIndex);
                }

                OnMoveModeFinished(pos.Group, pos.Item, MoveMode.Finish);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns null when the list is missing, the tile is unknown to the view model, or its
        /// view is not loaded.
        /// </summary>
        public Tizen.TV.FLUX.Component.Component GetLoadedItemView(Tile tile)
        {
            if (baseList != null)
            {
                ListViewModel.Position position = vm.GetPosition(tile);
                if (position != null)
                {
                    return baseList.GetLoadedItemView(position.Group, position.Item);
                }
            }
            return null;
        }

        /// <summary>
        /// The focused item is taken as the moving tile's current slot, and GetMovingPosition(true)
        /// as its origin. For example, a tile taken from item 2 and moved to item 5 is moved back
        /// with Move(group, 5, 2), and focus returns to 2.
        /// </summary>
        protected bool MoveOrigin()
        {
            baseList.GetFocusedItemIndex(out int groupIndex, out int focusItemIndex);
            // Returns false only when nothing is focused. CancelMoveMode then skips its finish
            // step.
            if ((groupIndex < 0) || (focusItemIndex < 0))
            {
                FSLogger.ErrorC("GetFocusedItemIndex - Not found");
                return false;
            }
            ListViewModel.Position pos = vm.GetMovingPosition(true);
            // The origin index is checked against the item count of the focused group, and the
            // move itself uses the origin's group.
            if (pos != null && pos.Item >= 0 && pos.Item < bridge.GetItemCount(groupIndex))
            {
                FSLogger.InfoC("originPosition.Group: %d1, focusItemIndex: %d2, originPosition.Item: %d3", pos.Group, focusItemIndex, pos.Item);
                bridge.Move(pos.Group, focusItemIndex, pos.Item);
                SetLastFocusIndex(groupIndex, pos.Item, LastFocusOffset);
                baseList.SetFocusTo(LastFocusGroupIndex, LastFocusItemIndex);
            }
            return true;
        }

        /// <summary>
        /// With the TOP_RIGHT menu, every call also closes the menu and ends select mode, whether
        /// or not move mode was on. It returns true only when move mode was active and has been
        /// undone.
        /// </summary>
        public override bool CancelMoveMode()
        {
            FSLogger.InfoC("<<CancelMoveMode>>");
            FSLogger.InfoC("EditModeEnabled = %s1", s1: baseList.EditModeEnabled ? "T" : "F");
            bNoExit_OnEditModeExited = false;
            if (GetMenuFocusType() == FocusType.TOP_RIGHT)
            {
                CancelMenuMode(true, true);
                FinishSelectMode(true, true);
            }
            if (bMoveModeActivated)
            {
                bMoveModeActivated = false;
                baseList.ExitEditMode(true);
                DisableOutsideTouchEvent();
                // Move Origin
                if (MoveOrigin())
                {
                    // Stores the restored focus position so later code can tell that move mode was
                    // cancelled by a controller event, then finishes the move there.
                    baseList.GetFocusedItemIndex(out editmodeCancelPosition.Item1, out editmodeCancelPosition.Item2);
                    OnMoveModeFinished(editmodeCancelPosition.Item1, editmodeCancelPosition.Item2, MoveMode.Cancel);
                }
                FSLogger.InfoC("MenuDisplayed:%s1", s1: bMenuModeActivated ? "T" : "F");
                return true;
            }
            return false;
        }

        /// <summary>
        /// Closes a move started by StartMoveMode or RequestMove. The view model decides the tile's
        /// final position; if it returns none, item 0 of the same group is used. Focus, events, the
        /// timer, TTS and the indicator are then updated from that position.
        /// </summary>
        protected void OnMoveModeFinished(int groupIndex, int itemIndex, MoveMode moveMode)
        {
            FSLogger.InfoC("LauncherView.OnMoveModeFinished group=%d1 item=%d2 mode=%s1",
                groupIndex, itemIndex, s1: FSLogger.GetEnumName(moveMode));

            ListViewModel.Position pos = vm.FinishMoving(groupIndex, itemIndex, moveMode);

            if (pos == null)
            {
                pos = new ListViewModel.Position(groupIndex, 0);
            }

            MoveModeSetFocus(pos.Group, pos.Item);
            ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_MOVEMODE_UPDATED, moveMode);
            ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_HIDE_SIDEBAR, new ViewEventArgs("Dim", "Off"));

            StopMoveFinishTimer();
            // The announcement is chosen by moveMode and then gets the title of the tile at the
            // final position appended.
            string text = (moveMode == MoveMode.Finish) ? Resource.ResourceTts.Text(Resource.ResourceTts.TextType.MoveCanceled) : Resource.ResourceTts.Text(Resource.ResourceTts.TextType.MoveState);

            // because current focused view has been difference
            TileViewModel tileViewModel = vm.GetTileViewModel(pos.Group, pos.Item);
            text = text + " " + tileViewModel?.Tile?.CurrentElement?.Title;
            TtsPlayer.Play(text, TtsPlayer.ContentPosition.Total);

            UpdateIndicator();
        }

        /// <summary>
        /// Select mode always forces the layer undimmed and raises the background. In edit mode a
        /// dim request dims the layer and raises the background. Otherwise the layer dims only
        /// while no menu is open; for example, isDim true with a menu open gives false.
        /// </summary>
        internal override void SetDim(bool isDim)
        {
            if (bSelectModeActivated)
            {
                bool tempIsDim = false;
                base.SetDim(tempIsDim);
                layerBg.RaiseToTop();
                FSLogger.InfoC("tag: %s1 - Set DIM: %s2!!!", s1: tag, s2: tempIsDim ? "T" : "F");
            }
            else
            {
                if (baseList.EditModeEnabled & isDim)
                {
                    base.SetDim(isDim);
                    layerBg.RaiseToTop();
                    FSLogger.InfoC("tag: %s1 - Set DIM: %s2!!!", s1: tag, s2: isDim ? "T" : "F");
                }
                else
                {
                    bool tempIsDim = isDim && !bMenuModeActivated;
                    base.SetDim(tempIsDim);
                    FSLogger.InfoC("tag: %s1 - Set DIM: %s2!!!", s1: tag, s2: tempIsDim ? "T" : "F");
                }
            }
        }

        /// <summary>
        /// Shared start path for TryStartMoveMode and RequestMove. It focuses the moving tile,
        /// enters list edit mode over the editable range, then sends events, starts the timeout,
        /// speaks and enables outside touch.
        /// </summary>
        private void StartMoveMode()
        {
            FSLogger.InfoC("<<StartMoveMode>>");
            if (GetMenuFocusType() == FocusType.TOP_RIGHT)
            {
                // With the TOP_RIGHT menu the list is marked so that leaving edit mode during the
                // move does not exit the layer's edit handling.
                bNoExit_OnEditModeExited = true;
            }
            ListViewModel.Position pos = vm.GetMovingPosition(false);
            if (pos == null)
            {
                FSLogger.DebugC("Can't start move mode, moving item is empty");
                return;
            }
            FSLogger.InfoC("StartMoveMode at groupIndex=%d1 itemIndex=%d2", pos.Group, pos.Item);
            // Without list focus, the target is stored as last focus and auto-focus is used. A
            // direct SetFocusTo only works when the list already has focus.
            if (!baseList.HasFocus())
            {
                SetLastFocusIndex(pos.Group, pos.Item, LastFocusOffset); // to invoke move mode at favorites separator or recent app
                TrySetFocus(SetFocusType.AutoFocus);
            }
            else
            {
                baseList.SetFocusTo(pos.Group, pos.Item);
            }

            // Already in edit mode, so only focus is moved and nothing is started a second time.
            if (baseList.EditModeEnabled)
                return;

            // EditModeEnabled is checked again after SetEditableRange because EnterEditMode may
            // not take effect. On any failure the moving tile is finished in place so the view
            // model does not keep a dangling move.
            if (!vm.MoveableList() || !SetEditableRange(pos.Group, pos.Item) || baseList.EditModeEnabled == false)
            {
                FSLogger.InfoC("StopMoveMode");
                vm.FinishMoving(pos.Group, pos.Item, MoveMode.Finish);
                baseList.ExitEditMode(true);
            }
            else
            {
                bMoveModeActivated = true;
                ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_MOVEMODE_UPDATED, MoveMode.None);
                ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_HIDE_SIDEBAR, new ViewEventArgs("Dim", "On"));
                StartMoveFinishTimer();

                TileViewModel tileViewModel = vm.GetTileViewModel(pos.Group, pos.Item);
                PlayTtsByMoveMode(tileViewModel);

                UpdateIndicator();
                EnableOutsideTouchEvent();

                // The redraw is posted at high priority instead of being run inline. baseList is
                // null-checked because the layer may be destroyed before the callback runs.
                FSEventManager.Send(new FSEventManager.FunctionCallback<FSEventManager.Object>(o =>
                {
                    baseList?.NotifyDataChanged(true);
                }), null, FSEventManager.Priority.High);
            }
        }

        /// <summary>
        /// A missing view model passes a null tile to SetFocus.
        /// </summary>
        private void MoveModeSetFocus(int group, int item)
        {
            TileViewModel data = vm.GetTileViewModel(group, item);
            SetFocus(false, data?.Tile, true);
        }

        /// <summary>
        /// Refuses to enter edit mode when the range has exactly one position, since nothing could
        /// move. For example, start 3 and last 3 returns false.
        /// </summary>
        private bool SetEditableRange(int group, int item)
        {
            GetEditableIndex(group, out int startIndex, out int lastIndex);
            FSLogger.InfoC("group = %d1, start=%d2, end=%d3", group, startIndex, lastIndex);
            if (startIndex == lastIndex)
            {
                return false;
            }
            baseList.EnterEditMode(group, startIndex, lastIndex);
            return true;
        }

        /// <summary>
        /// Finds the movable index range of a group. Leading fixed-position items push the start
        /// forward; trailing fixed items or multi-tiles pull the end back. With 6 items where item
        /// 0 is fixed and item 5 is a multi-tile, the range is 1 to 4. An empty group gives 0 to
        /// -1.
        /// </summary>
        private void GetEditableIndex(int group, out int startIndex, out int endIndex)
        {
            int itemCount = bridge.GetItemCount(group);
            startIndex = 0;
            endIndex = itemCount - 1;

            for (int i = 0; i < itemCount; i++)
            {
                TileViewModel data = bridge.GetDataItem(group, i);
                if (data?.CurrentElement?.FixedPosition == true)
                {
                    startIndex = i + 1;
                }
                else
                {
                    break;
                }
            }

            for (int i = itemCount - 1; i >= 0; i--)
            {
                TileViewModel data = bridge.GetDataItem(group, i);
                FSLogger.DebugC("Tile = %s1, FixedPosition  = %s2", s1: data?.Tile?.ID, s2: data?.CurrentElement?.FixedPosition == true ? "T" : "F");
                if (data?.Type == MultiTileViewModel.MultiTileType || data?.CurrentElement?.FixedPosition == true)
                {
                    endIndex = i - 1;
                }
                else
                {
                    break;
                }
            }
        }

        // App list - edit button highlight
        private void SetEditButtonHovable(bool bHovable)
        {
            // Changes hover only for loaded tiles that have a fixed position and are wrapped as
            // ViewPluginWrapper. SetMenuModeRange turns hover off while a range is prepared and
            // back on when it is cleared.
            int groupCount = bridge.GetGroupCount();
            if (groupCount == 0)
                return;

            for (int group = 0; group < groupCount; group++)
            {
                int itemCount = bridge.GetItemCount(group);
                if (itemCount == 0)
                    continue;
                for (int item = 0; item < itemCount; item++)
                {
                    TileViewModel data = bridge.GetDataItem(group, item);
                    if (data != null)
                    {
                        if (data.Tile?.CurrentElement?.FixedPosition == true)
                        {
                            ViewPluginWrapper view = GetLoadedItemView(data.Tile) as ViewPluginWrapper;
                            if (view != null)
                            {
                                view.SetVPTileHovable(bHovable);
                            }

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Arms the timeout only while the list is in edit mode and the current request asked for
        /// one.
        /// </summary>
        private void StartMoveFinishTimer()
        {
            if (GetEditModeState() && useMoveTimeout)
            {
                FSLogger.InfoC("Starting moveFinishTimer");
                moveFinishTimer.Start();
            }
        }

        /// <summary>
        /// Reports the common list layer type, so this layer is handled as a plain list layer.
        /// </summary>
        internal override String GetLayerType()
        {
            return CommonNListLayerView.TYPE;
        }

        /// <summary>
        /// Also used by every arrow navigation in edit mode, so the timeout only covers the time
        /// before the first movement.
        /// </summary>
        private void StopMoveFinishTimer()
        {
            if (moveFinishTimer.IsRunning())
            {
                FSLogger.DebugC("Stop moveFinishTimer");
                moveFinishTimer.Stop();
                useMoveTimeout = false;
            }
        }
        
        /// <summary>
        /// Handles key-down events. Events that are not consumed, and all key-up events, go to
        /// CheckKeyUpEvent, which never consumes them.
        /// </summary>
        protected virtual bool OnLayerKeyEvent(object source, View.KeyEventArgs e)
        {
            if (e.Key.State == Key.StateType.Down)
            {
                FSLogger.InfoC("keyname = %s1", s1: e.Key.KeyPressedName);
                string key = e.Key.KeyPressedName;
                // A repeated Return while the key is still held is swallowed. Any other key-down
                // stops a pending long press first.
                if (key == "Return" && returnKeyPressed)
                {
                    // Repeated key-down events for a held Return are swallowed so the long-press
                    // timer keeps running.
                    return true;
                }
                StopLongPressTimer();

                switch (key)
                {
                    case "Right":
                        // Right counts as forward in left-to-right layouts and as backward in RTL.
                        // In edit mode the item is moved and the key is consumed.
                        if (AppsKeyProcessing(key, !(SystemProperty.Instance.UIDirection == UIDirection.RTL)))
                        {
                            return true;
                        }
                        
                        // Outside edit mode, arrows are swallowed while select or menu mode is on,
                        // so focus cannot leave the item being worked on.
                        if (bSelectModeActivated || bMenuModeActivated)
                        {
                            // Skip in menu activated state
                            return true;
                        }
                        break;
                    case "Left":
                        if (AppsKeyProcessing(key, SystemProperty.Instance.UIDirection == UIDirection.RTL))
                        {
                            return true;
                        }
                        
                        if (bSelectModeActivated || bMenuModeActivated)
                        {
                            // Skip in menu activated state
                            return true;
                        }
                        break;
                    case "Return":
                        FSLogger.InfoC("EditModeEnabled = %s1", s1: baseList.EditModeEnabled ? "T" : "F");
                        // In move mode Return commits the move. Otherwise ProcessKeyReturn either
                        // clicks at once or arms the long press.
                        if (bMoveModeActivated)
                        {
                            CancelMenuMode(true, true);
                            FinishMoveMode();
                            FinishSelectMode(true, true);
                            FSLogger.InfoC("EditModeEnabled = %s1", s1: baseList.EditModeEnabled ? "T" : "F");
                            return true;
                        }
                        return ProcessKeyReturn();
                    case "KP_Enter":
                        FSLogger.InfoC("KP_Enter");
                        // Keypad Enter commits in move mode. Otherwise it clicks at once and never
                        // arms a long press.
                        if (bMoveModeActivated)
                        {
                            CancelMenuMode(true, true);
                            FinishMoveMode();
                            FinishSelectMode(true, true);
                            FSLogger.InfoC("EditModeEnabled = %s1", s1: baseList.EditModeEnabled ? "T" : "F");
                            return true;
                        }

                        baseList.GetFocusedItemIndex(out int groupIndex, out int itemIndex);
                        OnItemClick(groupIndex, itemIndex);
                        return true;
                    case "XF86Home":
                    case "XF86Back":
                    case "XF86KeyQuickSetting":
                        FSLogger.InfoC("EditModeEnabled = %s1", s1: baseList.EditModeEnabled ? "T" : "F");
                        // With the TOP_RIGHT menu, CancelMenuMode returns true and CancelMoveMode
                        // also ends select mode. So if move mode was not on, the whole test is
                        // false, the key is passed on, and select mode has still been ended.
                        if ((CancelMenuMode(true, true) && CancelMoveMode()) || bSelectModeActivated)
                        {
                            FSLogger.InfoC("finish select mode");
                            FinishSelectMode(true, true);
                            FSLogger.InfoC("EditModeEnabled = %s1", s1: baseList.EditModeEnabled ? "T" : "F");

                            return true;
                        }
                        break;
                    case "TouchOut":
                        // With the TOP_RIGHT menu, an outside touch acts only in select mode. With
                        // other menu types it always closes the menu and commits any move. The
                        // event is consumed either way.
                        if (GetMenuFocusType() == FocusType.TOP_RIGHT)
                        {
                            if (bSelectModeActivated)
                            {
                                // menu button + center key
                                CancelMenuMode(true, true);
                                FinishMoveMode();
                                FinishSelectMode(true, true);
                            }
                        }
                        else
                        {
                            CancelMenuMode(true, true);
                            FinishMoveMode();
                        }
                        return true;
                    case "Down":
                    case "Up":
                        // Up/Down is consumed when UpDownKeyProcess handles it; see that method
                        // for each menu type.
                        if (UpDownKeyProcess(key))
                        {
                            return true;
                        }
                        break;
                    default:
                        // Any other key is swallowed during edit mode so it cannot act on the list
                        // mid-move.
                        if (baseList.EditModeEnabled)
                        {
                            return true;
                        }
                        break;
                }
            }
            return CheckKeyUpEvent(e);
        }

        /// <summary>
        /// Handles Up/Down. For BOTTOM or NA menus, Down opens the focused item's menu unless a
        /// menu or edit mode is active (then it is swallowed), and Up moves into the menu or is
        /// swallowed in edit mode.
        /// </summary>
        protected virtual bool UpDownKeyProcess(string key)
        {
            FSLogger.InfoC("UpDownKeyProcess");

            if (GetMenuFocusType() == FocusType.BOTTOM || GetMenuFocusType() == FocusType.NA)
            {
                if (key == "Down")
                {
                    if (bMenuModeActivated || GetEditModeState())
                    {
                        return true;
                    }
                    else
                    {
                        return ShowFocusedItemMenu(false);
                    }
                }
                else // Key: Up
                {
                    return FocusToMenu() || GetEditModeState();
                }
            }
            else // Launcher
            {
                bool bResult = false;

                // Launcher menus: only the key pointing toward the menu (Down for a menu below, Up
                // for one on top) moves focus into it. The other key is consumed only while menu
                // mode is on.
                if ((key == "Down" && menu != null && menu.bIsLocatedOnTop == false) || (key == "Up" && menu != null && menu.bIsLocatedOnTop == true))
                {
                    bResult = FocusToMenu();
                    FSLogger.InfoC("bResult: %s1", s1: bResult ? "T" : "F");
                }
                else
                {
                    bResult = bMenuModeActivated;
                }
                FSLogger.InfoC("GetEditModeState: %s1", s1: GetEditModeState() ? "T" : "F");
                FSLogger.InfoC("bResult: %s1", s1: bResult ? "T" : "F");
                FSLogger.InfoC("bSelectModeActivated: %s1", s1: bSelectModeActivated ? "T" : "F");
                // In edit or select mode Up/Down is always consumed, so the list never moves focus
                // vertically during those states.
                return bResult || GetEditModeState() || bSelectModeActivated;
            }
        }

        /// <summary>
        /// Null-safe check of the list's edit mode, false when no list exists.
        /// </summary>
        private bool GetEditModeState()
        {
            return baseList?.EditModeEnabled ?? false;
        }

        /// <summary>
        /// Always returns false, so key-up events are never consumed here. The CheckTime scope
        /// covers the handling of each key-up.
        /// </summary>
        protected bool CheckKeyUpEvent(View.KeyEventArgs e)
        {
            if (e?.Key?.State == Key.StateType.Up)
            {
                using (new CheckTime("CT:CheckKeyUpEvent:" + e.Key.State + "/" + e.Key.KeyPressedName, "CheckKeyUpEvent"))
                {

                    switch (e.Key.KeyPressedName)
                    {
                        case "Return":
                            // A key-up that arrives while the long-press timer is still running is
                            // a short press and becomes a plain click. After the timer has fired,
                            // the key-up only ends the hold.
                            if (longPressTimer.IsRunning())
                            {
                                // The timer is still running, so this was a short press: it is
                                // stopped and the focused item is clicked.
                                StopLongPressTimer();
                                FSLogger.CheckTimeC("Press Return");
                                baseList.GetFocusedItemIndex(out int groupIndex, out int itemIndex);
                                OnItemClick(groupIndex, itemIndex);
                            }
                            returnKeyPressed = false;
                            break;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Disarms the long press and forgets the held Return. Every key-down other than a held
        /// Return calls it, as does every focus transition.
        /// </summary>
        protected void StopLongPressTimer()
        {
            longPressTimer.Stop();
            returnKeyPressed = false;
        }

        /// <summary>
        /// Always passes isPrecreation as true to the base, whatever the caller passed.
        /// </summary>
        protected override void OnInsertTile(int groupIndex, int itemIndex, TileViewModel tile, bool isPrecreation = false)
        {
            FSLogger.InfoC("OnInsertTile [%d1]x[%d2]:[%s1]", groupIndex, itemIndex, s1: tile?.Tile?.ID);
            base.OnInsertTile(groupIndex, itemIndex, tile, true);
        }

        protected override void OnRemoveItem(int groupIndex, int itemIndex)
        {
            FSLogger.InfoC("OnRemoveItem [%d1]x[%d2]", groupIndex, itemIndex);
            base.OnRemoveItem(groupIndex, itemIndex);
        }

        protected override void OnUpdateItem(int groupIndex, int itemIndex, TileViewModel tile)
        {
            FSLogger.InfoC("OnUpdateItem [%d1]x[%d2]:[%s1]", groupIndex, itemIndex, s1: tile?.Tile?.ID);
            base.OnUpdateItem(groupIndex, itemIndex, tile);
            // An updated item can change the fixed positions at the ends of the group, so an open
            // menu's editable range is computed again.
            if (bMenuModeActivated)
            {
                SetMenuModeRange(true);
            }
        }

        //cancel
        protected override void OnCancelRequestMove()
        {
            // After the base handling, any move in progress is undone back to its origin.
            base.OnCancelRequestMove();
            FSLogger.DebugC("EditModeView.OnCancelRequestMove");
            CancelMoveMode();
        }

        /// <summary>
        /// Always consumes Return. It clicks at once in select or edit mode, on B2B devices unless
        /// apps are downloadable and the layer is not a SystemEditNListLayerView, or when
        /// FixedPosition(-1, -1) holds. Otherwise it arms the long press.
        /// </summary>
        protected bool ProcessKeyReturn()
        {
            FSLogger.DebugC("IsB2BSupport=%s1, IsAppDownloadable=%s2, bSelectModeActivated: %s3", s1: (FSSystemProperty.IsB2BSupport) ? "T" : "F", s2: (FSSystemProperty.IsAppDownloadable) ? "T" : "F", s3: bSelectModeActivated ? "T" : "F");
            // Example: B2B support on and apps not downloadable makes the inner test false, so the
            // negation is true and Return clicks at once.
            if (!(bSelectModeActivated == false && (GetEditModeState() == false && (FSSystemProperty.IsB2BSupport == false || (FSSystemProperty.IsAppDownloadable == true && !(this is SystemEditNListLayerView))))) || FixedPosition(-1, -1))
            {
                FSLogger.CheckTimeC("Press Return");
                baseList.GetFocusedItemIndex(out int groupIndex, out int itemIndex);
                OnItemClick(groupIndex, itemIndex);
            }
            else
            {
                // While the timer is already running, repeated presses do not restart it.
                if (!longPressTimer.IsRunning())
                {
                    FSLogger.InfoC("Begin long press timer");
                    returnKeyPressed = true;
                    longPressTimer.Start();
                }
            }

            return true;
        }

        /// <summary>
        /// Deactivates the TV source before launching a web app during the first 120 seconds after
        /// boot. It checks the uptime each time until the latch is set.
        /// </summary>
        private void CheckStopVideo(int group, int item)
        {
            if (!IsNeedStopVideo)
            {
                FSLogger.DebugC("more 120 seconds");
                return;
            }

            TileView tileView = baseList.GetLoadedItemView(group, item) as TileView;
			// Only WebAppLauncher tiles go on. A view that is not loaded also goes on, because the
			// test needs a non-null view to return.
			if (tileView != null && (string)tileView.TileType != "WebAppLauncher")
            {
                FSLogger.InfoC("no webapp");
                return;
            }

            using (global::System.IO.StreamReader reader = new global::System.IO.StreamReader("/proc/uptime"))
            {
                try
                {
                    var uptimeStr = reader.ReadToEnd();
                    string[] uptimeSubs = uptimeStr.Split(' ');
                    // /proc/uptime begins with seconds since boot. For example, "95.30 …" parses
                    // to 95.3, which is not above 120, so the source is deactivated.
                    float uptime = float.Parse(uptimeSubs[0], global::System.Globalization.NumberStyles.Any, global::System.Globalization.CultureInfo.InvariantCulture);
                    FSLogger.InfoC("current uptime = %f1", f1: uptime);
                    if (uptime > 120)
                    {
                        IsNeedStopVideo = false;
                        FSLogger.InfoC("more 120 seconds");
                        return;
                    }
                }
                catch (Exception)
                {
                    // A read or parse failure returns without deactivating the source and without
                    // setting the latch.
                    FSLogger.ErrorC("Read /proc/uptime - fail");
                    return;
                }
            }
			
			Singleton<TVServiceController>.GetInstance().DeactivateSource();
        }

        /// <summary>
        /// Handles click events from the list. For input other than the remote keys, focus first
        /// jumps to the clicked item so the later handling acts on it.
        /// </summary>
        protected override void OnItemClickEvent(object sender, ItemClickEventArgs e)
        {
            FSLogger.InfoC("baseList.EditModeEnabled: %s1", s1: baseList.EditModeEnabled ? "T" : "F");
            FSLogger.DebugC("[%s1].%s2 Group = %d1, item = %d2", e.GroupIndex, e.ItemIndex, s1: tag, s2: e.Type);
            if (!Singleton<FSInputDeviceManager>.GetInstance().CheckInputDeviceRemoteKey())
            {
                baseList.SetFocusTo(e.GroupIndex, e.ItemIndex);
            }

            // Whether a long press may move focus into the menu is read here and then cleared, so
            // it only covers this one event.
            bool focusToMenu = !updateMenu;
            updateMenu = false;
            if (e.Type == "Click")
            {
                // remote enter key or touch
                FSLogger.InfoC("CLICK");
            }
            else if (e.Type == "Execute")
            {
                FSLogger.InfoC("Execute");
                KeyChecker.GetInstance().LastInputRemoteType = RemoteType.ENTER;
                // An Execute during list edit mode, or in TOP_RIGHT select mode with a menu or
                // edit mode open, commits and leaves all states instead of launching. Otherwise
                // the item is clicked only when neither menu nor edit mode is on.
                if ((GetMenuFocusType() == FocusType.TOP_RIGHT && bSelectModeActivated && (baseList.EditModeEnabled || bMenuModeActivated)) || baseList.EditModeEnabled)
                {
                    CancelMenuMode(true, true);
                    FinishMoveMode();
                    FinishSelectMode(true, true);
                    FSLogger.InfoC("exit edit menu");
                }
                else if ((bMenuModeActivated == false && baseList.EditModeEnabled == false))
                {
                    OnItemClick(e.GroupIndex, e.ItemIndex);
                }
            }
            else if (e.Type == "LongPressExecute")
            {
                FSLogger.InfoC("LongPressExecute");
                KeyChecker.GetInstance().LastInputRemoteType = RemoteType.ENTER;
                // A long press during a move commits it without popping focus. With a menu open it
                // may focus the menu. Otherwise the subclass long-press action runs, with a click
                // as fallback.
                if (bMoveModeActivated)
                {
                    CancelMenuMode(false, true);
                    FinishMoveMode();
                    FinishSelectMode(false, true);
                }
                else if (ExecuteMoveableFocusToMenu(focusToMenu))
                {
                    FSLogger.InfoC("");
                }
                else if (!LongPressAction(e.GroupIndex, e.ItemIndex))
                {
                    OnItemClick(e.GroupIndex, e.ItemIndex);
                }
            }
        }

        /// <summary>
        /// Returns true whenever menu mode is on, even when focusToMenu is false or focus could not
        /// move. This keeps a long press over an open menu from also clicking the item.
        /// </summary>
        private bool ExecuteMoveableFocusToMenu(bool focusToMenu)
        {
            if (bMenuModeActivated)
            {
                if (focusToMenu)
                {
                    if (FocusToMenu())
                    {
                        return true;
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// With the TOP_RIGHT menu in select mode, clicking an item opens its menu if possible and
        /// requests a move with no timeout; clicking the fixed edit button does nothing. In every
        /// other case the item is launched.
        /// </summary>
        protected void OnItemClick(int groupIndex, int itemIndex)
        {
            FSLogger.InfoC("OnItemClick: g:%d1, i:%d2", groupIndex, itemIndex);
            if (GetMenuFocusType() == FocusType.TOP_RIGHT)
            {
                bool bIsEditButton = FixedPosition(groupIndex, itemIndex);
                FSLogger.InfoC("bIsEditButton: %s1, bSelectModeActivated:%s2", s1: bIsEditButton ? "T" : "F", s2: bSelectModeActivated ? "T" : "F");
                if (bIsEditButton == false && bSelectModeActivated == true)
                {
                    if (ShowFocusedItemMenu(false))
                    {
                        StartMenuMode();
                    }
                    Tile tile = vm.GetTileViewModel(groupIndex, itemIndex)?.Tile;
                    RequestMove(tile, false);
                    return;
                }
                else if (bIsEditButton == true && bSelectModeActivated == true)
                {
                    return;
                }
            }

            // Must run before ItemClick so the source is deactivated before a web app launch.
            CheckStopVideo(groupIndex, itemIndex);

            ItemClick(groupIndex, itemIndex);

            TileView tv = baseList.GetLoadedItemView(groupIndex, itemIndex) as TileView;
            if (tv != null)
            {
                // After launching either launcher icon type, the current source is reset to
                // Undefined.
                if ((string)tv.TileType == "SourceLauncherIcon" || (string)tv.TileType == "IconTitleLauncher")
                {
                    Singleton<TVServiceController>.GetInstance().CurrentSource = TVService.Types.Source.Undefined;
                }
            }
        }

        /// <summary>
        /// Only acts in list edit mode. It shifts the focused item through the bridge, then updates
        /// the view model and speaks. isForward is worked out by the caller from the key and the
        /// layout direction.
        /// </summary>
        internal bool AppsKeyProcessing(string keyName, bool isForward)
        {
            //Move only when editing mode.
            if (baseList.EditModeEnabled)
            {
                if (isForward)
                {
                    MoveForward(keyName);
                    EditModeLauncherNavigation(keyName);
                }
                else
                {
                    MoveBackward(keyName);
                    EditModeLauncherNavigation(keyName);
                }
                baseList?.NotifyDataChanged(true);
                return true;
            }
            return false;
        }
        
        private void MoveForward(string keyName)
        {
            // To Move Function - Next Item
            baseList.GetFocusedItemIndex(out int groupIndex, out int focusItemIndex);
            FSLogger.InfoC("focusGroupIndex: %d1, focusItemIndex: %d2", groupIndex, focusItemIndex);

            // Needs a focused item that is not the last item and does not have a fixed right-hand
            // neighbour. For example, focus 3 of 5 items runs Move(group, 3, 4) and sets last
            // focus to 4.
            if ((focusItemIndex >= 0) && !IsLastItem(groupIndex, focusItemIndex) && !IsNextItemFixed(groupIndex, focusItemIndex, keyName))
            {
                bridge.Move(groupIndex, focusItemIndex, focusItemIndex + 1);
                SetLastFocusIndex(groupIndex, focusItemIndex + 1, LastFocusOffset);
            }
        }
        
        private void MoveBackward(string keyName)
        {
            // To Move Function - Previous Item
            baseList.GetFocusedItemIndex(out int groupIndex, out int focusItemIndex);
            FSLogger.InfoC("focusGroupIndex: %d1, focusItemIndex: %d2", groupIndex, focusItemIndex);
            // Item 0 cannot move back, and a fixed neighbour blocks the move.
            if ((focusItemIndex > 0) && !IsNextItemFixed(groupIndex, focusItemIndex, keyName))
            {
                bridge.Move(groupIndex, focusItemIndex, focusItemIndex - 1);
                SetLastFocusIndex(groupIndex, focusItemIndex - 1, LastFocusOffset);
            }
        }

        /// <summary>
        /// A missing neighbour counts as not fixed.
        /// </summary>
        internal bool IsNextItemFixed(int groupIndex, int itemIndex, string direction)
        {
            int nextGroup, nextIndex;
            Tile tmp = vm.GetNextTile(groupIndex, itemIndex, out nextGroup, out nextIndex, direction);
            return tmp?.CurrentElement?.FixedPosition == true;
        }

        internal bool IsLastItem(int groupIndex, int itemIndex)
        {
            // True when the item is the last one in its group. For example, index 4 of 5 items.
            return (itemIndex + 1 == bridge.GetItemCount(groupIndex)) ? true : false;
        }

        protected override void CreateLayerView()
        {
            base.CreateLayerView();
        }

        /// <summary>
        /// Works from the view model's moving position, not the list focus. It updates the
        /// view-model order and speaks the result. In all cases it ends by stopping the move
        /// timeout, even outside edit mode.
        /// </summary>
        private void EditModeLauncherNavigation(string direction)
        {
            FSLogger.DebugC("LauncherNavigation[%s1] GetEditModeState[%s2] CurrentState.Shown[%s3]", s1: direction, s2: GetEditModeState() ? "T" : "F", s3: CurrentState.Shown ? "T" : "F");
            if (GetEditModeState() && CurrentState.Shown)
            {
                ListViewModel.Position pos = vm.GetMovingPosition(false);
                if (pos == null)
                {
                    FSLogger.ErrorC("moving position is null");
                    return;
                }

                TileViewModel moveModeTileViewModel = vm.GetTileViewModel(pos.Group, pos.Item);
                string title = GetTtsTitle(moveModeTileViewModel?.Tile);

                // A fixed neighbour blocks the move. Left announces reaching the head and Right
                // the end, and nothing moves.
                if (IsNextItemFixed(pos.Group, pos.Item, direction))
                {
                    FSLogger.DebugC("Next item is fixed, don't move");
                    string text = string.Format(
                        Resource.ResourceTts.Text(
                            direction == "Left" ? Resource.ResourceTts.TextType.MoveStateHead : Resource.ResourceTts.TextType.MoveStateEnd),
                            title);
                    TtsPlayer.Play(text, TtsPlayer.ContentPosition.Total);
                    return;
                }

                // An index outside the group is announced as head (below 0) or end (at or past the
                // count). Only an in-range index is moved.
                int nextIndex = vm.GetNextItemIndex(pos.Item, direction);
                FSLogger.DebugC("nextIndex = %d1", nextIndex);

                if (nextIndex < 0)
                {
                    string text = string.Format(
                        Resource.ResourceTts.Text(Resource.ResourceTts.TextType.MoveStateHead),
                            title);
                    TtsPlayer.Play(text, TtsPlayer.ContentPosition.Total);
                }

                if (nextIndex >= bridge.GetItemCount(pos.Group))
                {
                    string text = string.Format(
                        Resource.ResourceTts.Text(Resource.ResourceTts.TextType.MoveStateEnd),
                            title);
                    TtsPlayer.Play(text, TtsPlayer.ContentPosition.Total);
                }

                if (nextIndex >= 0 && nextIndex < bridge.GetItemCount(pos.Group))
                {
                    vm.ItemMoved(pos.Group, pos.Item, nextIndex);

                    TileViewModel nextModeTileViewModel = vm.GetTileViewModel(pos.Group, nextIndex);
                    // After the move, if the tile now sits next to a fixed item or an edge, the
                    // head or end text is spoken. Otherwise both new neighbour titles are read
                    // with the tile's title.
                    if (IsNextItemFixed(pos.Group, nextIndex, direction) || vm.GetNextItemIndex(nextIndex, direction) >= bridge.GetItemCount(pos.Group) || vm.GetNextItemIndex(nextIndex, direction) < 0)
                    {
                        string text = string.Format(
                            Resource.ResourceTts.Text(
                                direction == "Left" ? Resource.ResourceTts.TextType.MoveStateHead : Resource.ResourceTts.TextType.MoveStateEnd),
                                title);
                        TtsPlayer.Play(text, TtsPlayer.ContentPosition.Total);
                    }
                    else
                    {
                        Tile tmpLeft = vm.GetNextTile(pos.Group, nextIndex, out int tmpG, out int tmpI, "Left");
                        string leftTitle = GetTtsTitle(tmpLeft);
                        Tile tmpRight = vm.GetNextTile(pos.Group, nextIndex, out tmpG, out tmpI, "Right");
                        string rightTitle = GetTtsTitle(tmpRight);
                        string text = string.Format(
                            Resource.ResourceTts.Text(Resource.ResourceTts.TextType.MoveState),
                                title, leftTitle, rightTitle);
                        TtsPlayer.Play(text, TtsPlayer.ContentPosition.Total);
                    }
                }

                baseList?.NotifyDataChanged(true);
            }

            StopMoveFinishTimer();
        }

        /// <summary>
        /// Opens the menu for the list's focused item. It returns false when nothing is focused, so
        /// no menu state is recorded.
        /// </summary>
        public override bool ShowFocusedItemMenu(bool isMovableMenu)
        {
            FSLogger.DebugC("");
            baseList.GetFocusedItemIndex(out int groupIndex, out int itemIndex);
            FSLogger.InfoC("groupIndex: %d1, itemIndex: %d2", groupIndex, itemIndex);
            if (groupIndex == -1 || itemIndex == -1)
            {
                FSLogger.ErrorC("ShowMenu is FAIL. groupIndex = %d1,itemIndex = %d2", groupIndex, itemIndex);
                return false;
            }
            return ShowMenu(groupIndex, itemIndex, isMovableMenu);
        }

        /// <summary>
        /// Reads the menu entries from the tile's current element. A null tile, null list or empty
        /// list returns false with menuItems possibly null.
        /// </summary>
        protected virtual bool HasMenu(Tile tile, out List<MenuItemData> menuItems, bool isMovableMenu = true)
        {
            menuItems = tile?.CurrentElement?.MenuData;

            if (menuItems == null || menuItems.Count <= 0)
            {
                FSLogger.ErrorC("has no menu item!");
                return false;
            }
            FSLogger.DebugC("menuItems count : %d1", menuItems.Count);
            return true;
        }

        /// <summary>
        /// The version here only records the target indices and reports that no menu was shown.
        /// Overrides are expected to build menu and return true.
        /// </summary>
        protected virtual bool ShowMenu(int groupIndex, int itemIndex, bool isMovableMenu, bool withAni = true)
        {
            showMenuGroupIndex = groupIndex;
            showMenuItemIndex = itemIndex;
            return false;
        }

        /// <summary>
        /// For Left or Right, moves last focus to the neighbour only if the neighbour has menu
        /// items, and returns whether that happened. Any other direction returns true and changes
        /// nothing.
        /// </summary>
        protected bool CheckNextItemMenu(string direction)
        {
            if (direction == "Right" || direction == "Left")
            {
                int groupIndex = LastFocusGroupIndex;
                int itemIndex = LastFocusItemIndex;

                Tile nextTile = vm.GetNextTile(LastFocusGroupIndex, LastFocusItemIndex, out groupIndex, out itemIndex, direction);
                if (nextTile != null)
                {
                    List<MenuItemData> menuItems;
                    if (HasMenu(nextTile, out menuItems))
                    {
                        SetLastFocusIndex(groupIndex, itemIndex, LastFocusOffset);
                        return true;
                    }
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Releases the menu. The move-item flag is reset only when a menu existed.
        /// </summary>
        protected void HideMenu()
        {
            FSLogger.InfoC("");
            if (menu != null)
            {
                menu.HideMenu(false);
                menu.Dispose();
                menu = null;

                bHasMoveItemInMenu = false;
            }
        }

        /// <summary>
        /// Prepares or clears list edit mode for a menu. The group is showMenuGroupIndex unless
        /// usingFocusedIndex asks for the last-focused group.
        /// </summary>
        protected void SetMenuModeRange(bool on, bool withDimOff = true, bool usingFocusedIndex = false)
        {
            int groupIndex = showMenuGroupIndex;
            if (usingFocusedIndex)
            {
                groupIndex = LastFocusGroupIndex;
            }
            FSLogger.InfoC("menuMode[%s1] EditMode[%s2]", s1: on ? "On" : "Off", s2: baseList.EditModeEnabled ? "True" : "False");
            // An invalid group or an empty group sends even an on request to the clearing branch
            // below.
            if (on && bridge.GetGroupCount() > groupIndex && bridge.GetItemCount(groupIndex) > 0)
            {
                GetEditableIndex(groupIndex, out int startIndex, out int lastIndex);
                // All items fixed gives a start past the end, and then nothing is prepared. For
                // example, 3 fixed items give start 3 and last 1.
                if (startIndex > lastIndex)
                {
                    FSLogger.ErrorC("StartIndex[%d1] > lastIndex[%d2]", startIndex, lastIndex);
                    return;
                }
                FSLogger.InfoC("PrepareEditMode");
                // The range is prepared and focus is limited to it, so focus cannot reach the
                // fixed items at the ends while the menu is open.
                baseList.PrepareEditMode(groupIndex, startIndex, lastIndex);
                baseList.SetFocusableRange(groupIndex, startIndex, lastIndex);
                FSLogger.InfoC("startIndex: %d1, lastIndex: %d2", startIndex, lastIndex);

                SetEditButtonHovable(false);
            }
            else
            {
                // A prepared but not yet entered edit mode is left only when withDimOff is true. A
                // real move in progress is never ended here.
                if (!baseList.EditModeEnabled & withDimOff)
                {
                    baseList.ExitEditMode(true);
                    DisableOutsideTouchEvent();
                }
                baseList.ClearFocusableRange();
                SetEditButtonHovable(true);
            }
        }

        /// <summary>
        /// Keeps an open menu in step with list focus. It flags updateMenu when focus leaves the
        /// menu's item and re-shows the menu at the new item without animation when the menu is
        /// hidden.
        /// </summary>
        internal override void ListFocusChange(int groupIndex, int itemIndex)
        {
            FSLogger.DebugC("ListFocusChange");
            updateMenu = false;
            if (bMenuModeActivated)
            {
                FSLogger.DebugC("ListFocusChange %d1, %d2", groupIndex, itemIndex);
                if (showMenuGroupIndex != groupIndex || showMenuItemIndex != itemIndex)
                {
                    FSLogger.InfoC("menu update is necessary!!!");
                    updateMenu = true;
                }
				// Reapplies the range before ShowMenu because the new item may be in another
				// group. If ShowMenu fails, the stale menu is released.
				if (menu != null && menu.FlagShow == false)
				{
					SetMenuModeRange(true);
                    if (!ShowMenu(groupIndex, itemIndex, bMenuModeActivated, false))
                    {
                        HideMenu();
                    }
                }

                // With remote-key input, the menu is moved to follow the newly focused item.
                if (menu != null && Singleton<FSInputDeviceManager>.GetInstance().CheckInputDeviceRemoteKey())
                {
                    (menu as LauncherMenu)?.UpdateMenuLocationOnFocuseGained();
                }
            }

            base.ListFocusChange(groupIndex, itemIndex);
        }

        internal override void ListFocusLost(bool byHide = false)
        {
            // Only non-remote input moves the menu when the list loses focus.
            if (menu != null && !Singleton<FSInputDeviceManager>.GetInstance().CheckInputDeviceRemoteKey())
            {
                (menu as LauncherMenu)?.UpdateMenuLocationOnFocuseLost();
            }

            base.ListFocusLost(byHide);
        }

        internal override void ListFocusGained()
        {
            if (menu != null)
            {
                (menu as LauncherMenu)?.UpdateMenuLocationOnFocuseGained();
            }

            base.ListFocusGained();
        }

        /// <summary>
        /// Every focus transition disarms the long press. A popup returning to the page ends all
        /// three states. Moving from page to popup, or leaving a non-TOP_RIGHT menu without a move
        /// item, closes only the menu.
        /// </summary>
        public override void OnFocusTransition(FocusState oldFocus, FocusState newFocus, bool animate)
        {
            FSLogger.DebugC("oldFocus.Type = %s1 newFocus.Type = %s2", s1: FSLogger.GetEnumName(oldFocus.Type), s2: FSLogger.GetEnumName(newFocus.Type));
            base.OnFocusTransition(oldFocus, newFocus, animate);

            StopLongPressTimer();
            FSLogger.InfoC("oldFocus.Type = %s1 newFocus.Type = %s2", s1: FSLogger.GetEnumName(oldFocus.Type), s2: FSLogger.GetEnumName(newFocus.Type));
            if ((oldFocus.Type == GetPopUpFocusType() && newFocus.Type == GetPageFocusType()))
            {
                CancelMenuMode(false, true);
                CancelMoveMode();
                FinishSelectMode(false, true);
            }
            else if ((oldFocus.Type == GetPageFocusType() && newFocus.Type == GetPopUpFocusType()) || 
                    GetMenuFocusType() != FocusType.TOP_RIGHT && bHasMoveItemInMenu == false &&
                    (oldFocus.Type == GetMenuFocusType() && newFocus.Type == GetPageFocusType()))
            {
                CancelMenuMode(false, true);
            }
            // The menu is told about the transition only when menu mode is off after the checks
            // above.
            if (bMenuModeActivated == false)
            {
                menu?.OnFocusTransition(oldFocus, newFocus, animate);
            }
        }

        /// <summary>
        /// A relayout cancels any move, then any open menu, then select mode. With the TOP_RIGHT
        /// menu, the move cancel already performs the other two.
        /// </summary>
        internal override void OnRelayout()
        {
            if (GetEditModeState())
            {
                CancelMoveMode();
            }
            if (bMenuModeActivated)
            {
                CancelMenuMode(true, true);
            }
            if (bSelectModeActivated)
            {
                FinishSelectMode(true, true);
            }
            base.OnRelayout();
        }

        /// <summary>
        /// Redraws the indicator of the last-focused tile, but only if its view is loaded and is a
        /// TileViewWrapper.
        /// </summary>
        protected void UpdateIndicator()
        {
            TileViewWrapper v = baseList?.GetLoadedItemView(LastFocusGroupIndex, LastFocusItemIndex) as TileViewWrapper;
            if (v != null)
            {
                v.UpdateIndicator();
            }
        }

        #region Sound

        /// <summary>
        /// Announces entry into move mode. Launcher-movable tiles use the move text with the title
        /// filled in twice, and all other types use the add-to-home text.
        /// </summary>
        private void PlayTtsByMoveMode(TileViewModel tileViewModel)
        {
            string title = GetTtsTitle(tileViewModel?.Tile);
            string type = tileViewModel?.Type ?? "";

            string text;
            if (GetTtsModeFromType(type) == TtsPlayer.Mode.Launcher)
            {
                text = string.Format(
                    Resource.ResourceTts.Text(Resource.ResourceTts.TextType.EnterMoveModeByMove),
                        title, title);
            }
            else
            {
                text = string.Format(
                    Resource.ResourceTts.Text(Resource.ResourceTts.TextType.EnterMoveModeByAddToHome),
                        title);
            }
            TtsPlayer.Play(text, TtsPlayer.ContentPosition.Total);
        }

        /// <summary>
        /// Uses the title, or the subtitle when the title is empty. A null tile or empty fields
        /// give an empty string.
        /// </summary>
        private string GetTtsTitle(Tile tile)
        {
            string title = tile?.CurrentElement?.Title;
            string subtitle = tile?.CurrentElement?.Subtitle ?? "";
            return string.IsNullOrEmpty(title) ? subtitle : title;
        }

        /// <summary>
        /// Only the SourceLauncherMovable type maps to the launcher TTS mode; every other type,
        /// including an empty one, gives SOURCE_E.
        /// </summary>
        private TtsPlayer.Mode GetTtsModeFromType(string type)
        {
            return type == "SourceLauncherMovable"
                ? TtsPlayer.Mode.Launcher
                : TtsPlayer.Mode.SOURCE_E;
        }

        #endregion
    }
}
