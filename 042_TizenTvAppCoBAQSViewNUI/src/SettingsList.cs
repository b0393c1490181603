/*
 * Runs a horizontal list of setting tiles (ListH) fed by a SettingsListBridge over grouped
 * EntityData lists, and drives it from remote keys, touch or mouse clicks and app-wide EventMgr
 * events. Key events pass from OnListHKeyEvent through KeyEventProcesser into separate key-down
 * and key-up handlers. A Return key-down opens a tile, focuses the submenu, finishes a move, or
 * starts a one-second long-press timer that switches the list into move mode. Move state is
 * shared: from_index records the start position, StartMove enables it, FinishMove submits it, and
 * flags carried between key-down, key-up and click handlers are reset by ProcessItemClick.
 */
using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Binding;

using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.UIFW.UIConfig;
using TextResources;
using Tizen.Uix.Tts;

namespace Tizen.Tv.App.CoBA.QSView.NUI
{
    /// <summary>
    /// Handlers are attached in the constructor and AddEvent, and detached in RemoveEvent and
    /// OnDestory. Each attach must be matched by one detach, or every event is handled twice.
    /// </summary>
    class SettingsList
    {
        /// <summary>
        /// The only entry passed to SubMenuUtil.Initialize. Because the menu has this single item,
        /// OnSubMenuItemClickEvent starts a move no matter which index was clicked.
        /// </summary>
        private readonly string[] subMenuDatas = new string[] {
            "COM_SID_MOVE"
        };
        /// <summary>
        /// Set by OnRequestMenuEvent. While true, a Return in edit mode is not redirected to the
        /// submenu. Cleared on every ProcessItemClick.
        /// </summary>
        private bool IsRequestMenu = false;
        /// <summary>
        /// Set when the submenu's move item is chosen. Together with IsMouseClicked, it lets a
        /// Return key-down finish the move even when the list's auto edit mode is off.
        /// </summary>
        private bool IsMoveItemClicked = false;
        /// <summary>
        /// Set by a mouse or touch click. While true, key-down events leave CobaExten.remoteType
        /// unchanged. It is cleared only when a Return finishes a move.
        /// </summary>
        private bool IsMouseClicked = false;
        /// <summary>
        /// -1 in both request indices means no requested menu is bound. OnListEditEvent then does
        /// nothing, and the key handlers never re-pop the submenu.
        /// </summary>
        private int requestMenuGroupIndex = -1;
        private int requestMenuItemIndex = -1;
        /// <summary>
        /// True while a submenu is bound for editing. It blocks ProcessItemClick from opening tiles
        /// and stops the long-press paths from starting a move.
        /// </summary>
        private bool listEditMode = false;
        /// <summary>
        /// Start index of the item being moved, within the editable group. It is written when a
        /// move begins from the submenu, the long-press timer or a LongPressExecute click.
        /// FinishMove reads it.
        /// </summary>
        private int from_index = 0;
        /// <summary>
        /// The caller's list for the editable group. Its Count sets the editable range before each
        /// move and marks the end-of-list position in move voice guidance.
        /// </summary>
        private List<EntityData> DataList = null;
        /// <summary>
        /// Marks that the Return key-down already acted, either by opening a tile or by finishing a
        /// move. The following click path then does not open the tile again.
        /// </summary>
        private bool IsSubmitEdit = false;
        /// <summary>
        /// Set when a long press starts move mode. ProcessItemClick then skips opening the tile on
        /// the key-up that ends the press.
        /// </summary>
        private bool IsLongPressed = false;
        /// <summary>
        /// One-shot timer: its tick handler returns false and disposes it. At most one exists,
        /// because every start ends the previous one first.
        /// </summary>
        private Timer longPressTimer = null;
        /// <summary>
        /// The tile opened most recently. OnSettingFocusIn returns focus to its ItemIndex in group
        /// 0.
        /// </summary>
        private TileButton selectedButton = null;
        private bool downKeyPressed = false;

        /// <summary>
        /// A single 500 ms animation reused for every tile selection. SelectedAnimation stops and
        /// clears it before queuing new steps.
        /// </summary>
        private FluxAnimation selectAnimation = null;
        private SettingsListBridge bridgeGroup = null;
        private ListH settingList = null;

        /// <summary>
        /// OnCreate must run first, because the handlers below attach to settingList, which
        /// OnCreate creates. OnCreate also attaches KeyEvent itself.
        /// </summary>
        public SettingsList(Layout parent, List<List<EntityData>> list)
        {
            CommLogger.Error($"Add Bridge List Count: {list.Count}, {parent}");
            OnCreate(parent, list);

            EventMgr.Instance.AppPauseHandlerEvent += OnAppPauseEvent;
            EventMgr.Instance.SettingFocusInEvent += OnSettingFocusIn;
            EventMgr.Instance.SettingSetFocusEvent += OnSettingSetFocus;
            EventMgr.Instance.RequestMenuEvent += OnRequestMenuEvent;
            /* Register a callback function associated with item click event */
            settingList.ItemClickEvent += OnListHItemClickEvent;
            settingList.ListEvent += OnListHListEvent;
            EventMgr.Instance.ListEditEvent += OnListEditEvent;
            EventMgr.Instance.MouseClickItemEvent += OnMouseClickItemEvnet;
        }

        /// <summary>
        /// OnCreate has already added the list to the constructor's parent. This adds the same view
        /// under another parent.
        /// </summary>
        public void AddTo(Layout parent)
        {
            parent.Add((View)settingList);
        }

        /// <summary>
        /// Reached through EventMgr when OnListHItemClickEvent handles an Execute click outside the
        /// submenu case. It dismisses the toast and message popups, then takes the same click path
        /// as a Return key-up.
        /// </summary>
        private void OnMouseClickItemEvnet(int group, int index)
        {
            CommLogger.Error($"Mouse Click: {group}, {index}");
            IsMouseClicked = true;
            ToastImagePopupView.Instance.Dispose();
            ToastPopupView.Instance.Dispose();
            CbMessageBox.Instance.Dispose();
            ProcessItemClick(group, index);
        }

        /// <summary>
        /// Speaks the focused tile. The first call after CheckApi.IsSettingFirstTimeTts is set also
        /// prefixes the total count. Example: with 5 items in total, focusing item 2 of group 0
        /// gives the count text for 5, then the tile text, the item word and "3 of 5".
        /// </summary>
        public void PlayItemVoiceGuide(int groupIndex, int itemIndex)
        {
            if (!EnviromentCheck.IsTtsOn())
            {
                return;
            }

            // Tiles that are not loaded produce no speech.
            TileButton tileButton = settingList.GetLoadedItemView(groupIndex, itemIndex) as TileButton;
            if (tileButton != null)
            {
                string content = "";
                if (CheckApi.IsSettingFirstTimeTts)
                {
                    CheckApi.IsSettingFirstTimeTts = false;

                    content = bridgeGroup.GetTotalCount() == 1 ? TextResources.Resources.COM_TV_SID_MIX_ITEM : TextResources.Resources.COM_TV_SID_MIX_ITEMS;
                    content = string.Format(content, bridgeGroup.GetTotalCount());
                }

                content += tileButton.GetVoiceGuideText(false);
                content += TextResources.Resources.COM_ITEM;
                content += string.Format(TextResources.Resources.COM_TV_SID_MIX_OF, GetItemIndex(groupIndex, itemIndex) + 1, bridgeGroup.GetTotalCount()) + ". ";
                TTSHelper.Instance.PlayVoiceGuide(content);
            }
        }

        /// <summary>
        /// Flattens a group and item pair into one running position. It adds the item counts of all
        /// earlier groups to itemIndex. Example: groups of 4 and 6 items, groupIndex 1, itemIndex 2
        /// gives 4 + 2 = 6.
        /// </summary>
        private int GetItemIndex(int groupIndex, int itemIndex)
        {
            int index = itemIndex;
            for (int i = 0; i < groupIndex; ++i)
            {
                index += bridgeGroup.GetItemCount(i);
            }
            return index;
        }

        /// <summary>
        /// Targets the last item of the editable group. The "is int" pattern skips everything when
        /// bridgeGroup is null.
        /// </summary>
        private void OnRequestMenuEvent(Entity entity)
        {
            if ((settingList != null) && (entity != null) && (entity.ID != null))
            {
                requestMenuGroupIndex = ResourceDef.EditableGroup;
                if (bridgeGroup?.GetItemCount(ResourceDef.EditableGroup) is int itemCount)
                {
                    requestMenuItemIndex = itemCount - 1;
                    CommLogger.Error($"Request menu: {entity.ID}, {requestMenuGroupIndex}, {requestMenuItemIndex}");
                    // Focus moves first, so the requested tile is the focused one. The later key
                    // and focus handlers compare the focused indices with the request indices.
                    settingList?.SetFocusTo(requestMenuGroupIndex, requestMenuItemIndex);

                    // Both flags are set even when the tile view is not loaded and no popup
                    // appears.
                    listEditMode = true;
                    IsRequestMenu = true;
                    TileButton tileButton = settingList.GetLoadedItemView(ResourceDef.EditableGroup, requestMenuItemIndex) as TileButton;
                    if (tileButton != null)
                    {
                        PopupSubMenuByView(requestMenuGroupIndex, requestMenuItemIndex, tileButton);
                        PlayRequestMenuVoiceGuide(tileButton);
                    }
                }
            }
        }

        private void OnSettingSetFocus(int group, int index)
        {
            CommLogger.Error($"--------->>>>>>> {group}, {index}");
            settingList.SetFocusTo(group, index);
        }

        /// <summary>
        /// Returns focus to the last opened tile. For the network tile, any index other than 1 may
        /// close the quick settings instead. It closes when the network type is "Wired", or when
        /// the network status is 0 and Wi-Fi reports "Disconnected".
        /// </summary>
        private void OnSettingFocusIn(int index)
        {
            if (selectedButton == null || selectedButton.ItemData == null || selectedButton.ItemData.entity == null)
            {
                CommLogger.Error("selectedButton is null");
                return;
            }

            CommLogger.Error($"--------->>>>>>> {index}, {selectedButton?.ItemData?.entity?.ID}, {selectedButton?.ItemIndex}");
            if (selectedButton.ItemData.entity.ID == "s/setting.layer.network")
            {
                if(index == 1)
                {
                    settingList.SetFocusTo(0, selectedButton.ItemIndex);
                }
                else
                {
                    //Closing
                    if (CheckApi.GetNetWorkType() == "Wired")
                    {
                        // The exit paths return before UpdateLayout, so the list is not relaid
                        // after closing.
                        EventMgr.Instance.OnPlayExitEvent(ResourceDef.EXIT_REASON_SETTING_BTN);
                        CheckApi.SetPadShowVconf(0);
                        return;
                    }
                    //Check Wifi state, if disconnected, close QS
                    CommLogger.Error("Wifi Status: " + CheckApi.WifiStatus);
                    if (CheckApi.GetNetWorkStatus() == 0 && CheckApi.WifiStatus == "Disconnected")
                    {
                        EventMgr.Instance.OnPlayExitEvent(ResourceDef.EXIT_REASON_SETTING_BTN);
                        CheckApi.SetPadShowVconf(0);
                        return;
                    }
                    settingList.SetFocusTo(0, selectedButton.ItemIndex);
                }
            }
            else
            {
                settingList.SetFocusTo(0, selectedButton.ItemIndex);
            }

            // Runs only after one of the SetFocusTo branches above.
            settingList.UpdateLayout();
        }

        private void OnAppPauseEvent()
        {
            CommLogger.Error("OnAppPause Event");
        }

        /// <summary>
        /// All the data-changing methods below do nothing once OnDestory has cleared bridgeGroup.
        /// </summary>
        public void AddData(int group, EntityData data)
        {
            if (bridgeGroup == null)
            {
                return;
            }
            bridgeGroup.AddData(group, data);
        }

        public void AddData(int groupIndex, int index, EntityData data)
        {
            if (bridgeGroup == null)
            {
                return;
            }

            // data and data.entity must not be null here, since the log line reads data.entity.ID.
            CommLogger.Error($"[VISIBLE]: AddData {groupIndex}, {index}, {data.entity.ID}");
            bridgeGroup.AddData(groupIndex, index, data);
        }

        public void RemoveData(int groupIndex, int index)
        {
            if (bridgeGroup == null)
            {
                return;
            }

            CommLogger.Error($"[VISIBLE]: RmvData {groupIndex}, {index}");
            bridgeGroup.RemoveData(groupIndex, index);
        }

        public void ChangeAllSettingData(int group, EntityData data)
        {
            if (bridgeGroup == null)
            {
                return;
            }
            // Forwards to the bridge with 0 as its middle argument.
            bridgeGroup.ChangeAllSettingData(group, 0, data);
        }

        public void ChangeAllSettingData(int group)
        {
            if (bridgeGroup == null)
            {
                return;
            }
            bridgeGroup.ChangeAllSettingData(group);
        }

        /// <summary>
        /// Precondition: list must contain an entry at ResourceDef.EditableGroup, because it is
        /// indexed directly for the editable range and DataList.
        /// </summary>
        public void OnCreate(Layout parent, List<List<EntityData>> list)
        {
            CommLogger.Error($"Add Bridge List Count: {list.Count}, {parent}");

            // Auto edit mode starts off. StartMove turns it on, and the key handlers test it to
            // tell whether a move is in progress.
            settingList = new ListH(false, "P_ListH_01")
            {
                Name = "ListH[SingleGroup]",
                UnitSize = ResourceDef.SettingListUnitSize,
                Padding = ResourceDef.SettingListPadding,
                BounceBackEnabled = false,
                PushedBackEnabled = false,
                ScrollBarEnable = false,
                RemindEnabled = true,
                AutoEditModeEnabled = false,
                ColumnGap = ResourceDef.ColumnGap,
                GroupLayoutGap = ResourceDef.ColumnGap,
                GroupGap = ResourceDef.GroupGap
            };
            settingList.LongPressMotionEnabled = false;
            settingList.ExpandingClippingArea = new ListBase.ClippingArea
            {
                ExpandingType = "Fixed",
                ClippingUnitArea = new Extents(0, 0, 10, 0),
            };

            // Editing is limited to the editable group, covering items 0 through Count - 1. The
            // move paths reapply this range from DataList.Count each time, so it follows later
            // changes to the count.
            settingList.SetEditableRange(ResourceDef.EditableGroup, 0, list[ResourceDef.EditableGroup].Count - 1);

            settingList.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            settingList.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            parent.Add((View)settingList);

            DataList = list[ResourceDef.EditableGroup];
            CommLogger.Error($"Add Bridge List Count: {list.Count}");
            // The bridge gets the whole grouped list. DataList keeps only the editable group's
            // entry.
            bridgeGroup = new SettingsListBridge(list);
            settingList.SetBridge(bridgeGroup);
            bridgeGroup.GroupDividerEnabled = true;

            parent.UpdateLayout();

            selectAnimation = new FluxAnimation(500);
            // StopFinal is passed as the end action when the animation stops.
            selectAnimation.EndAction = Animation.EndActions.StopFinal;

            CommLogger.Error($"Add Bridge List Count: {list.Count}");
            // The key handler is attached here rather than in the constructor. RemoveEvent and
            // OnDestory detach it together with the EventMgr handlers.
            settingList.KeyEvent += OnListHKeyEvent;
        }

        /// <summary>
        /// Restores focus to the tile remembered in KeyMemory. A remembered id not found by the
        /// bridge (-1) becomes index 0. An index at or beyond the editable group's item count also
        /// falls back to 0. Example: index 7 with 5 items focuses (0, 0). The exit timer restarts
        /// in every case.
        /// </summary>
        public void OnSetFocus()
        {
            string viewType;
            string layoutName;
            string file = CheckApi.GetFileType(ViewTypes.viewType);
            if (KeyMemory.GetMemory(file, out viewType, out layoutName) == true)
            {
                if (viewType == ResourceDef.LayoutSetting && layoutName != null)
                {
                    CommLogger.Error("Get " + layoutName + " last Memory!");
                    int index = bridgeGroup.GetIndexFromList(layoutName);
                    index = (index == -1 ? 0 : index);
                    if (index < bridgeGroup?.GetItemCount(ResourceDef.EditableGroup))
                    {
                        CommLogger.Error("Set Focus To: " + layoutName);
                        settingList.SetFocusTo(0, index);
                    }
                    else
                    {
                        CommLogger.Error("Set Focus To: 0");
                        settingList.SetFocusTo(0, 0);
                    }
                }
                else
                {
                    CommLogger.Error("Set Focus To: 0");
                    settingList.SetFocusTo(0, 0);
                }
            }
            else
            {
                CommLogger.Error("Set Focus To: 0");
                settingList.SetFocusTo(0, 0);
            }

            ExitTimer.Instance.OnStartTimer(ResourceDef.ExitSeconds, ExitTimer.TimerExitType.NORMAL_EXIT);
        }

        /// <summary>
        /// Same set of handlers as AddEvent. The two must stay symmetric, or a later AddEvent
        /// duplicates handlers.
        /// </summary>
        public void RemoveEvent()
        {
            settingList.KeyEvent -= OnListHKeyEvent;
            EventMgr.Instance.AppPauseHandlerEvent -= OnAppPauseEvent;
            EventMgr.Instance.SettingFocusInEvent -= OnSettingFocusIn;
            EventMgr.Instance.SettingSetFocusEvent -= OnSettingSetFocus;
            EventMgr.Instance.RequestMenuEvent -= OnRequestMenuEvent;
            settingList.ListEvent -= OnListHListEvent;
            settingList.ItemClickEvent -= OnListHItemClickEvent;
            EventMgr.Instance.ListEditEvent -= OnListEditEvent;
            EventMgr.Instance.MouseClickItemEvent -= OnMouseClickItemEvnet;
        }

        public void AddEvent()
        {
            settingList.KeyEvent += OnListHKeyEvent;
            EventMgr.Instance.AppPauseHandlerEvent += OnAppPauseEvent;
            EventMgr.Instance.SettingFocusInEvent += OnSettingFocusIn;
            EventMgr.Instance.SettingSetFocusEvent += OnSettingSetFocus;
            EventMgr.Instance.RequestMenuEvent += OnRequestMenuEvent;
            settingList.ListEvent += OnListHListEvent;
            /* Register a callback function associated with item click event */
            settingList.ItemClickEvent += OnListHItemClickEvent;
            EventMgr.Instance.ListEditEvent += OnListEditEvent;
            EventMgr.Instance.MouseClickItemEvent += OnMouseClickItemEvnet;
        }

        /// <summary>
        /// Handlers are detached before the list view is destroyed, so no list or EventMgr callback
        /// reaches it during teardown. The long-press timer is stopped and the submenu cleaned. The
        /// bridge is cleared and set to null, which turns the data methods into no-ops.
        /// </summary>
        public void OnDestory()
        {
            settingList.KeyEvent -= OnListHKeyEvent;
            EventMgr.Instance.AppPauseHandlerEvent -= OnAppPauseEvent;
            EventMgr.Instance.SettingFocusInEvent -= OnSettingFocusIn;
            EventMgr.Instance.SettingSetFocusEvent -= OnSettingSetFocus;
            EventMgr.Instance.RequestMenuEvent -= OnRequestMenuEvent;
            settingList.ListEvent -= OnListHListEvent;
            settingList.ItemClickEvent -= OnListHItemClickEvent;
            EventMgr.Instance.ListEditEvent -= OnListEditEvent;
            EventMgr.Instance.MouseClickItemEvent -= OnMouseClickItemEvnet;

            DestroyUtility.DestroyAnimation(ref selectAnimation);
            DestroyUtility.DestroyView(ref settingList);

            OnEndLongPressTimer();
            CleanSubMenu();

            if (bridgeGroup != null)
            {
                bridgeGroup.Clear();
                bridgeGroup = null;
            }

        }

        /// <summary>
        /// Raises the selected event, plays the selection animation and syncs the tile's item index
        /// to its current position, since moves change positions. It then records the tile for
        /// OnSettingFocusIn. Enabled tiles with the listed ids close the quick settings; all other
        /// tiles restart the exit timer instead.
        /// </summary>
        private void OnItemClick(TileButton button, int itemIndex)
        {
            CommLogger.Error("Item clicked!!");
            if (button == null)
            {
                CommLogger.Error("Null button!");
            }
            else
            {
                CommLogger.Error("Selected Entity: " + button.ItemData.entity.ID);

                /* Note: To avoid violently notify selected event to other logic during anmiation */
                EventMgr.Instance.OnEntitySelectededEvent(button.ItemData.entity);

                /* Note: Play animation if item selected ! */
                SelectedAnimation(button);

                // Both the data's itemIndex and the button's ItemIndex follow the index passed in.
                // OnSettingFocusIn later focuses that index.
                button.ItemData.itemIndex = itemIndex;
                if (button.ItemIndex != itemIndex)
                {
                    CommLogger.Error($"Selected Item: {itemIndex}, {button.ItemIndex}");
                    button.ItemIndex = itemIndex;
                }

                selectedButton = button;
                CommLogger.Error($"Selected Button: {selectedButton?.ItemData?.entity?.ID}, {itemIndex}, {selectedButton?.ItemIndex}, {button.IsFocused}");

                /* Note: Don't need to send current select view*/
                if (button.ItemData.entity.ID == "s/setting.layer.more" //More Settings
                    || button.ItemData.entity.ID == "s/setting.layer.support" //self diagnosis
                    || button.ItemData.entity.ID == "s/setting.layer.picture_setup" //picture setup
                    || button.ItemData.entity.ID == "s/setting.layer.bt_speaker" //bt speaker
                    || button.ItemData.entity.ID == "s/setting.layer.input_device" //input device
                    || button.ItemData.entity.ID == "s/setting.layer.storedemo" //storedemo
                    || button.ItemData.entity.ID == "s/setting.layer.energy_saving" // energy saving
                    || button.ItemData.entity.ID == "s/setting.layer.luxo_scalemove" // luxo
                    || button.ItemData.entity.ID == "s/setting.layer.luxo_keystone"  // luxo
                    || button.ItemData.entity.ID == "s/setting.layer.luxo_focus"  // luxo
                    || button.ItemData.entity.ID == "s/setting.layer.flexmovescreen"
                    || button.ItemData.entity.ID == "s/setting.layer.screenratio"
                    || button.ItemData.entity.ID == "s/setting.layer.bt_devices"
                     )
                {
                    CommLogger.Error($"button.Disabled {button.IsDisable}");
                    // A disabled tile with one of these ids falls through to the normal path
                    // below: KPI is logged and the timer restarts, but nothing closes.
                    if (button.IsDisable == false)
                    {
                        // This preference is removed by the next non-Back exit key in
                        // ProcessKeyDownState. KeyMemory.Rember stores the id that OnSetFocus
                        // reads back.
                        PreferenceLoc.Set("hide.setting.by_item", true);
                        CommLogger.Error($"========>>>> {ResourceDef.FILE_SETTING}, {button.ItemData.entity.ID}, {ResourceDef.LayoutSetting}");
                        KeyMemory.Rember(ResourceDef.FILE_SETTING, button.ItemData.entity.ID, ResourceDef.LayoutSetting);
                        EventMgr.Instance.OnPlayExitEvent(ResourceDef.EXIT_REASON_SETTING_BTN_CLICK);
                        CheckApi.SetPadShowVconf(0);

                        /* Note: If it changed to detail view, no need to invoke below! */
                        ExitTimer.Instance.OnEndTimer();
                        KPIHelper.Instance.OnSelectSettingBtn(button.ItemData);
                        // Returns before the exit timer restarts, because the quick settings are
                        // closing.
                        return;
                    }
                }

                KPIHelper.Instance.OnSelectSettingBtn(button.ItemData);
                /* Note: For language recovery, Some CBK No need to renew Exit Timer. */
                if (button.ItemData.entity.ID == "s/hotel.setting.layer.language" && CobaExten.IsLangPopupVisible)
                {
                    // While the language popup is visible for the language tile, the exit timer is
                    // left as it is rather than restarted.
                    CommLogger.Error($"Language popup Visible : {CobaExten.IsLangPopupVisible}");
                }
                else
                    ExitTimer.Instance.OnStartTimer(ResourceDef.ExitSeconds, ExitTimer.TimerExitType.NORMAL_EXIT);
            }
        }

        /// <summary>
        /// Registered through SubMenuUtil.Initialize. It hides the menu and returns focus to the
        /// list. The focused item becomes from_index, the editable range is refreshed and move mode
        /// starts. IsMoveItemClicked lets a later Return finish the move.
        /// </summary>
        private void OnSubMenuItemClickEvent(object sender, ListBase.ItemClickEventArgs e)
        {
            if (settingList == null)
            {
                return;
            }

            /* Get current group and item index to calculate item move distance */
            SubMenuUtil.Instance.HideSubMenu(); // Reset grid menu
            SubMenuUtil.Instance.RestoreFocusView();

            settingList.GetFocusedItemIndex(out int groupIndex, out int itemIndex);
            /* Remereber from item index */
            from_index = itemIndex;
            CommLogger.Error($"OnSubMenuItemClickEvent: {e.ItemIndex}, {groupIndex}, {itemIndex}, {from_index}, {DataList.Count}");

            /* Set the list edit mode */
            settingList.SetEditableRange(ResourceDef.EditableGroup, 0, DataList.Count - 1);
            StartMove();
            IsMoveItemClicked = true;

            /* Play voice gudie*/
            TileButton tileButton = settingList.GetLoadedItemView(groupIndex, itemIndex) as TileButton;
            if (tileButton != null)
            {
                PlayMoveItemVoiceGuide(tileButton);
            }
        }

        /// <summary>
        /// A tile whose entity has more than one element is spoken by title; any other tile by
        /// subtitle. While a toast is shown, the press-and-hold hint is spoken first.
        /// </summary>
        private void PlayRequestMenuVoiceGuide(TileButton button)
        {
            if (!EnviromentCheck.IsTtsOn())
            {
                return;
            }

            if (button == null || button.ItemData == null || button.ItemData.currentData == null)
            {
                CommLogger.Error("ItemData is null, please check!");
                return;
            }

            string title = button.ItemData.currentData.title;
            string subtitle = button.ItemData.currentData.subtitle;
            string content = "";
            if (ToastPopupView.Instance.IsShow)
            {
                content = content + TextResources.Resources.ResourceManager.GetString("TV_SID_HOME_CCJAN_EDIT_LIST_PRESS_HOLD_SELECT_BUTTON", TextResources.Resources.Culture) + " ";
            }

            if (button.ItemData.entity.Elements.Length > 1)
            {
                content = content + title + ",";
            }
            else
            {
                content = content + subtitle + ",";
            }

            TTSHelper.Instance.PlayVoiceGuide(content);
        }

        /// <summary>
        /// Unsubscribes itself, because SelectedAnimation adds this handler on every selection.
        /// Without this, handlers would pile up.
        /// </summary>
        void ProgressFinished(object sender, EventArgs e)
        {
            selectAnimation.Finished -= ProgressFinished;
            CommLogger.Error("Animation Finished!!");
        }

        /// <summary>
        /// Queues two phases on the shared animation. From 0 to 200 ms the image shrinks and fades
        /// to 0.2 opacity. From 200 ms the image returns to scale 1 by 500 ms and full opacity by
        /// 417 ms. The subtitle text only scales.
        /// </summary>
        private void SelectedAnimation(TileButton button)
        {
            if (button == null || button.Button == null)
            {
                CommLogger.Error("button is null !");
                return;
            }

            // Stopping and clearing first drops steps queued for a previously selected tile before
            // new ones are added.
            selectAnimation.Stop();
            selectAnimation.Clear();
            selectAnimation.Finished += ProgressFinished;
            ImageTileBasic imageTileBasic = button.Button.GetElement("AdditionalInfo2") as ImageTileBasic;
            if(imageTileBasic != null)
            {
                if (imageTileBasic == null)
                {
                    CommLogger.Error("imageTileBasic is null !");
                    return;
                }

                selectAnimation.AnimateTo(imageTileBasic, "Scale", ResourceDef.ScaleRate_03, 0, 200, ResourceDef.ALPHAFUNCTION_FLUX_BASIC);
                selectAnimation.AnimateTo(imageTileBasic, "Opacity", 0.2f, 0, 200, ResourceDef.ALPHAFUNCTION_FLUX_BASIC);

                selectAnimation.AnimateTo(imageTileBasic, "Scale", ResourceDef.ScaleRate_1, 200, 500, ResourceDef.ALPHAFUNCTION_FLUX_APPEAR_02);
                selectAnimation.AnimateTo(imageTileBasic, "Opacity", 1f, 200, 417, ResourceDef.ALPHAFUNCTION_FLUX_BASIC);

                FluxView MainImage = imageTileBasic.GetElement("MainImage");
                if (MainImage == null)
                {
                    CommLogger.Error("NUI side MainImage get error !!");
                    // This return also skips Play, so none of the steps already queued for this
                    // tile run.
                    return;
                }
                selectAnimation.AnimateTo(MainImage, "Opacity", 0.2f, 0, 200, ResourceDef.ALPHAFUNCTION_FLUX_BASIC);
                selectAnimation.AnimateTo(MainImage, "Opacity", 1, 200, 417, ResourceDef.ALPHAFUNCTION_FLUX_BASIC);
            }

            TextBox textBox = (button.Button.GetElement("TextTile") as TextTileBase)?.GetElement("SubText1") as TextBox;
            if(textBox !=null)
            {
                if (textBox == null)
                {
                    CommLogger.Error("Subtitle Textbox is null !");
                    return;
                }
                selectAnimation.AnimateTo(textBox, "Scale", ResourceDef.ScaleRate_02, 0, 200, ResourceDef.ALPHAFUNCTION_FLUX_BASIC);
                selectAnimation.AnimateTo(textBox, "Scale", ResourceDef.ScaleRate_1, 200, 500, ResourceDef.ALPHAFUNCTION_FLUX_APPEAR_02);
            }

            selectAnimation.Play();
        }

        /// <summary>
        /// On any key-down, the device name decides whether the remote counts as Smart or Normal.
        /// This is skipped while a mouse click is pending. Only a ListH source whose bridge is a
        /// SettingsListBridge is routed; anything else returns false, leaving the key unconsumed.
        /// </summary>
        private bool OnListHKeyEvent(object source, View.KeyEventArgs e)
        {
            if(e != null && e.Key?.State == Key.StateType.Down && IsMouseClicked == false)
            {
                    /* Fix remote type fisrt key down event */
                    if (e.Key.DeviceName.StartsWith("Smart"))
                    {
                        CobaExten.remoteType = RemoteType.Smart;
                    }
                    else
                    {
                        /* Note: Forcely Change Smart remote to regular remote! */
                        CobaExten.remoteType = RemoteType.Normal;
                    }
            }

            if (source is ListH listH)
            {
                if (listH.GetBridge() is SettingsListBridge bridge)
                {
                    return KeyEventProcesser(listH, bridge, e);
                }
            }
            return false;
        }

        /// <summary>
        /// Hides the submenu and resets the request indices to -1. After this, OnListEditEvent
        /// ignores later events.
        /// </summary>
        private void HideSubMenu()
        {
            SubMenuUtil.Instance.HideSubMenu();
            listEditMode = false;
            requestMenuGroupIndex = -1;
            requestMenuItemIndex = -1;
        }

        /// <summary>
        /// Same reset as HideSubMenu, but it calls SubMenuUtil's CleanUp for teardown in OnDestory.
        /// </summary>
        private void CleanSubMenu()
        {
            SubMenuUtil.Instance.CleanUp();
            listEditMode = false;
            requestMenuGroupIndex = -1;
            requestMenuItemIndex = -1;
        }

        /// <summary>
        /// Places the submenu above the item's screen position. X stays at the item's X. Y moves up
        /// by (tile height × focused Y scale ÷ 2 + 10) × 8. Example: height 100 and scale 1.2 give
        /// (60 + 10) × 8 = 560.
        /// </summary>
        private void PopupSubMenuByView(int groupIndex, int itemIndex, Component view, bool IsFocusChange = false)
        {
            if (view == null || settingList == null)
            {
                CommLogger.Error("Null pointer!!");
                return;
            }

            Vector2 screenPos = settingList.GetItemScreenPosition2D(groupIndex, itemIndex);
            if (screenPos == null)
            {
                CommLogger.Error("Null pointer!!");
                return;
            }

            Vector2 position = new Vector2
            {
                // Note: Always align the center of the submenu control
                X = screenPos.X,
                Y = screenPos.Y - (ResourceDef.SettingTileViewSize.Height * ResourceDef.FocusedScale.Y / 2f + 10f) * 8f,
            };

            CommLogger.Error($"Bind popup Index: {groupIndex}, {itemIndex}");
            // When only focus moved, the existing binding is kept and just the position changes.
            if (!IsFocusChange)
                SubMenuUtil.Instance.SetBindItem(groupIndex, itemIndex, view); // Because focus change don't need!

            CommLogger.Error($"{position}, {position.X}, {position.Y}");
            SubMenuUtil.Instance.PopupAt((Position2D)position);
        }

        /// <summary>
        /// Puts the tile's title or subtitle, followed by a comma, into the "{0}" slot of the
        /// move-instructions message. If the resource string is missing, content becomes null.
        /// </summary>
        private void PlayMoveItemVoiceGuide(TileButton button)
        {
            if (!EnviromentCheck.IsTtsOn())
            {
                return;
            }

            if (button == null || button.ItemData == null || button.ItemData.currentData == null)
            {
                CommLogger.Error("ItemData is null, please check!");
                return;
            }

            string title = button.ItemData.currentData.title;
            string subtitle = button.ItemData.currentData.subtitle;
            string content = "";
            if (button.ItemData.entity.Elements.Length > 1)
            {
                content = title + ",";
            }
            else
            {
                content = content + subtitle + ",";
            }

            string message = TextResources.Resources.ResourceManager.GetString("TV_SID_HOME_MIX_CBAUG_MOVE_USING_LR_BUTTON_MSG", TextResources.Resources.Culture);
            content = message?.Replace("{0}", content);
            TTSHelper.Instance.PlayVoiceGuide(content);
        }

        /// <summary>
        /// Fires once, 1000 ms after a Return key-down, unless the key-up path (ProcessItemClick)
        /// ends the timer first. A held Return therefore starts move mode from the focused tile. In
        /// edit mode it only disposes itself.
        /// </summary>
        private bool OnLongPressTimerTick(object source, Timer.TickEventArgs e)
        {
            CommLogger.Error("******************* Time to show sub menu ************************");
            if (!listEditMode)
            {
                if (settingList == null)
                {
                    return false;
                }

                settingList.GetFocusedItemIndex(out int groupIndex, out int itemIndex);
                IsLongPressed = true;
                CommLogger.Error($"Edit DataList Count: {DataList.Count}");
                settingList.SetEditableRange(ResourceDef.EditableGroup, 0, DataList.Count - 1);

                TileButton tileButton = settingList.GetLoadedItemView(groupIndex, itemIndex) as TileButton;
                if (tileButton != null)
                {
                    from_index = itemIndex;
                    CommLogger.Error($"Popup Menu: {itemIndex}, {from_index}, {tileButton?.ItemData?.entity?.ID}");
                    
                    StartMove();
                    ExitTimer.Instance.OnStartTimer(ResourceDef.ExitSeconds, ExitTimer.TimerExitType.NORMAL_EXIT);
                    PlayMoveItemVoiceGuide(tileButton);
                }
            }

            if (longPressTimer != null)
            {
                longPressTimer.Tick -= OnLongPressTimerTick;
                longPressTimer.Stop();
                longPressTimer.Dispose();
                longPressTimer = null;
            }
            // Returning false stops further ticks, and the timer is also disposed above.
            return false;
        }

        private void OnEndLongPressTimer()
        {
            if (longPressTimer != null)
            {
                longPressTimer.Tick -= OnLongPressTimerTick;
                longPressTimer.Stop();
                longPressTimer.Dispose();
                longPressTimer = null;
            }
        }

        /// <summary>
        /// Ends any running timer first, so the null check always passes and only one timer exists.
        /// </summary>
        private void OnStartLongPressTimer(uint ms)
        {
            OnEndLongPressTimer();
            if (longPressTimer == null)
            {
                longPressTimer = new Timer(ms);
                longPressTimer.Tick += OnLongPressTimerTick;
                longPressTimer.Start();
            }
        }

        /// <summary>
        /// Speaks where the moved tile now sits. Index 0 uses the beginning message and
        /// DataList.Count - 1 the end message. Any other index uses the between message, with {1}
        /// as the previous tile and {2} as the next. Example: 5 items with focus on 2 names items 1
        /// and 3. A neighbour that is not loaded leaves its placeholder unfilled.
        /// </summary>
        private void PlayMoveItems(int focusedGroupIndex, int focusedItemIndex)
        {
            if (!EnviromentCheck.IsTtsOn())
            {
                return;
            }

            TileButton tileButton = settingList.GetLoadedItemView(focusedGroupIndex, focusedItemIndex) as TileButton;
            if (tileButton != null)
            {
                CommLogger.Error($"Current Focus: {focusedGroupIndex}, {focusedItemIndex}");
                string title = tileButton.ItemData.currentData.title;
                string subtitle = tileButton.ItemData.currentData.subtitle;
                string content = "";
                // The network tile is always named by title, like multi-element tiles.
                if (tileButton.ItemData.entity.Elements.Length > 1 || tileButton.ItemData.entity.ID == "s/setting.layer.network")
                {
                    content = title;
                }
                else
                {
                    content = content + subtitle;
                }

                if (focusedItemIndex == 0)
                {
                    content = TextResources.Resources.ResourceManager.GetString("TV_SID_HOME_MIX_CBAUG_NOW_BEGINNING_LIST", TextResources.Resources.Culture).Replace("{0}", content);
                }
                else if (focusedItemIndex == DataList.Count - 1)
                {
                    content = TextResources.Resources.ResourceManager.GetString("TV_SID_HOME_MIX_CBAUG_NOW_AT_END_OF_LIST", TextResources.Resources.Culture).Replace("{0}", content);
                }
                else
                {
                    content = TextResources.Resources.ResourceManager.GetString("TV_SID_EDEN_MIX_NOW_BETWEEN_MSG", TextResources.Resources.Culture).Replace("{0}", content);
                    string titleLast = "";
                    string subtitleLast = "";
                    if (focusedItemIndex - 1 >= 0 && settingList.GetLoadedItemView(focusedGroupIndex, focusedItemIndex - 1) is TileButton tileButtonLast)
                    {
                        titleLast = tileButtonLast.ItemData.currentData.title;
                        subtitleLast = tileButtonLast.ItemData.currentData.subtitle;
                        if (tileButtonLast.ItemData.entity.Elements.Length > 1 || tileButtonLast.ItemData.entity.ID == "s/setting.layer.network")
                        {
                            content = content.Replace("{1}", titleLast);
                        }
                        else
                        {
                            content = content.Replace("{1}", subtitleLast);
                        }
                    }

                    string titleNext = "";
                    string subtitleNext = "";
                    if (focusedItemIndex + 1 <= DataList.Count - 1 && settingList.GetLoadedItemView(focusedGroupIndex, focusedItemIndex + 1) is TileButton tileButtonNext)
                    {
                        titleNext = tileButtonNext.ItemData.currentData.title;
                        subtitleNext = tileButtonNext.ItemData.currentData.subtitle;
                        if (tileButtonNext.ItemData.entity.Elements.Length > 1 || tileButtonNext.ItemData.entity.ID == "s/setting.layer.network")
                        {
                            content = content.Replace("{2}", titleNext);
                        }
                        else
                        {
                            content = content.Replace("{2}", subtitleNext);
                        }
                    }
                }

                TTSHelper.Instance.PlayVoiceGuide(content);
            }
        }

        /// <summary>
        /// Up and Down return false, so they are not consumed. Left and Right are consumed; during
        /// a move they restart the exit timer and speak the new position. A Return key-up goes
        /// through ProcessItemClick, and every other key returns true.
        /// </summary>
        private bool ProcessKeyUpState(ListH listH, SettingsListBridge listBridge, View.KeyEventArgs e, int focusedGroupIndex, int focusedItemIndex)
        {
            if (e?.Key == null)
            {
                CommLogger.Error("Empty key event arg");
                return false;
            }

            if (e.Key.KeyPressedName == "Up" || e.Key.KeyPressedName == "Down")
            {
                CommLogger.Error("Tv Access Mode, Do nothing!");
                /* Do nothing! */
                return false;
            }
            else if (e.Key.KeyPressedName == "Left" || e.Key.KeyPressedName == "Right")
            {
                if (listH.AutoEditModeEnabled)
                {
                    ExitTimer.Instance.OnStartTimer(ResourceDef.ExitSeconds, ExitTimer.TimerExitType.NORMAL_EXIT);
                    PlayMoveItems(focusedGroupIndex, focusedItemIndex);
                }

                // When focus lands back on the requested item, the submenu is re-popped at its
                // current position.
                if (listEditMode && e.Key.KeyPressedName == "Right")
                {
                    TileButton tileButton = settingList.GetLoadedItemView(focusedGroupIndex, focusedItemIndex) as TileButton;
                    if (tileButton != null)
                    {
                        CommLogger.Error($"Focus: {focusedGroupIndex}, {focusedItemIndex}, Request: {requestMenuGroupIndex}, {requestMenuItemIndex}");
                        /* Note: After bind menu item, need to rebind add submenu! */
                        if (focusedGroupIndex == requestMenuGroupIndex && focusedItemIndex == requestMenuItemIndex)
                        {
                            PopupSubMenuByView(focusedGroupIndex, focusedItemIndex, tileButton);
                        }
                    }
                }

                return true;
            }
            else if (e.Key.KeyPressedName == "Return")
            {
                ProcessItemClick(focusedGroupIndex, focusedItemIndex);
            }
            return true;
        }

        private void PlayMoveCancel()
        {
            if (!EnviromentCheck.IsTtsOn())
            {
                return;
            }

            string content = TextResources.Resources.ResourceManager.GetString("TV_SID_EDEN_MOVE_CANCELED", TextResources.Resources.Culture);
            TTSHelper.Instance.PlayVoiceGuide(content);
        }

        /// <summary>
        /// Every key-down restarts the exit timer, including keys handled nowhere below. A Return
        /// outside the editable group, or any Return on HTV, opens the tile at once. Inside the
        /// editable group it focuses the submenu, finishes a move, or starts the long-press timer.
        /// </summary>
        private bool ProcessKeyDownState(ListH listH, SettingsListBridge listBridge, View.KeyEventArgs e, int focusedGroupIndex, int focusedItemIndex)
        {
            downKeyPressed = false;
            ExitTimer.Instance.OnStartTimer(ResourceDef.ExitSeconds, ExitTimer.TimerExitType.NORMAL_EXIT);
            if (e?.Key == null)
            {
                CommLogger.Error("Empty key event arg");
                return false;
            }

            if (e.Key.KeyPressedName == "Return")
            {
                if (focusedGroupIndex != ResourceDef.EditableGroup || TVProductCheck.IsHTV())
                {
                    TileButton tileButton = settingList.GetLoadedItemView(focusedGroupIndex, focusedItemIndex) as TileButton;
                    if (tileButton != null)
                    {
                        CommLogger.Error($"Item Click: {focusedGroupIndex}, {focusedItemIndex}, {tileButton.ItemData.entity.ID}");
                        OnItemClick(tileButton, focusedItemIndex);
                        // Except on HTV, opening a tile from Return marks the click as handled, so
                        // the click path that follows sees IsSubmitEdit and does not open the tile
                        // a second time.
                        if (!TVProductCheck.IsHTV())
                        {
                            // After this, ProcessItemClick on the key-up sees IsSubmitEdit and
                            // does nothing.
                            IsSubmitEdit = true;
                        }
                    }

                    return true;
                }

                CommLogger.Error($"List Edit: {listEditMode}, RequestMenu: {IsRequestMenu}, Menu Foc: {SubMenuUtil.Instance.IsMenuFocused}");

                /* If current edit item is requested by normal menu(Move or MakeFavorite, need to ignore this at first!) */
                if (listEditMode && !IsRequestMenu)
                {
                    /* Note: Make sure only one time is effected for set focus to submenu! */
                    bool IsSubMenuFocused = SubMenuUtil.Instance.IsMenuFocused;
                    // Only the first Return is taken here. Once the submenu holds focus, a second
                    // Return falls through to the move and long-press logic.
                    if (!IsSubMenuFocused)
                    {
                        SubMenuUtil.Instance.SetFocus();
                        return true;
                    }
                }

                // Stale long-press and submit state is cleared before deciding between finishing a
                // move and starting a new press timer.
                IsLongPressed = false;
                IsSubmitEdit = false;
                OnEndLongPressTimer();

                CommLogger.Error($"{e.Key.State}, {e.Key.KeyPressedName}, {listH.AutoEditModeEnabled}");
                // A move started by long press or the submenu has auto edit mode on. For a
                // mouse-started move, IsMoveItemClicked and IsMouseClicked both stand in for it.
                if (listH.AutoEditModeEnabled || ((IsMoveItemClicked == true) && (IsMouseClicked == true)))
                {
                    /* Note: Process finish move progress */
                    IsMoveItemClicked = false;
                    IsMouseClicked = false;
                    FinishMove();
                    // Marks this Return as handled, so the key-up does not open the tile that just
                    // moved.
                    IsSubmitEdit = true;
                    return true;
                }
                else
                {
                    /* Long Timer for Key Pressed or Long Pressed! */
                    OnStartLongPressTimer(1000);
                    return true;
                }
            }
            else if (e.Key.KeyPressedName == "Up")
            {
                // The submenu flag is recomputed on every Up. It is true only in edit mode with a
                // loaded tile focused; otherwise the flag is set false without calling
                // HideSubMenu.
                SubMenuUtil.Instance.IsShow = (listEditMode
                    && (settingList.GetLoadedItemView(focusedGroupIndex, focusedItemIndex) as TileButton) != null);                
                if (SubMenuUtil.Instance.IsShow)
                {
                    SubMenuUtil.Instance.SetFocus();
                }
            }
            else if (e.Key.KeyPressedName == "Left" || e.Key.KeyPressedName == "Right")
            {
                if (listEditMode && e.Key.KeyPressedName == "Right")
                {
                    TileButton tileButton = settingList.GetLoadedItemView(focusedGroupIndex, focusedItemIndex) as TileButton;
                    if (tileButton != null)
                    {
                        CommLogger.Error($"Focus: {focusedGroupIndex}, {focusedItemIndex}, Request: {requestMenuGroupIndex}, {requestMenuItemIndex}");
                        /* Note: After bind menu item, need to rebind add submenu! */
                        if (focusedGroupIndex == requestMenuGroupIndex && focusedItemIndex == requestMenuItemIndex)
                        {
                            PopupSubMenuByView(focusedGroupIndex, focusedItemIndex, tileButton);
                        }
                    }
                }
            }
            else if(e.Key.KeyPressedName == "XF86Exit" 
                || e.Key.KeyPressedName == "XF86Back"
                || e.Key.KeyPressedName == "XF86Netflix"
                || e.Key.KeyPressedName == "XF86Amazon"
                || e.Key.KeyPressedName == "XF86WWW"
                || e.Key.KeyPressedName == "XF86ChannelGuide"
                || e.Key.KeyPressedName == "XF86Home"
                || e.Key.KeyPressedName == "XF86RaiseChannel"
                || e.Key.KeyPressedName == "XF86LowerChannel"
                || e.Key.KeyPressedName == "XF86KeyTVPlus"
                || e.Key.KeyPressedName == "XF86AndroidMenu")
            {
                // During a move, these keys cancel it: EditModeExit(false) skips MoveSubmit, so
                // from_index is never submitted. Back only hides the submenu; the other keys also
                // close the quick settings with pad value 2.
                if (listH.AutoEditModeEnabled)
                {
                    /* Exit edit mode and Play TTS */
                    PlayMoveCancel();
                    listH.EditModeExit(false);
                    if(e.Key.KeyPressedName == "XF86Back")
                    {
                        /* Hide submenu only */
                        SubMenuUtil.Instance.HideSubMenu();
                    }
                    else
                    {
                        EventMgr.Instance.OnPlayExitEvent(ResourceDef.EXIT_REASON_SETTING_BTN);
                        CheckApi.SetPadShowVconf(2);
                    }

                    return true;
                }
                else
                {
                    // Outside a move, a non-Back key first removes the preference left by
                    // OnItemClick. Back with the submenu shown only hides it and returns false.
                    // All other cases close the quick settings and return false, so the key is not
                    // consumed.
                    if(e.Key.KeyPressedName != "XF86Back" && PreferenceLoc.Contains("hide.setting.by_item"))
                    {
                        PreferenceLoc.Remove("hide.setting.by_item");
                    }
                    else
                    {
                        if(e.Key.KeyPressedName == "XF86Back" && SubMenuUtil.Instance.IsShow)
                        {
                            SubMenuUtil.Instance.HideSubMenu();
                            return false;
                        }

                        if (e.Key.KeyPressedName == "XF86Home")
                        {
                            if(SubMenuUtil.Instance.IsShow)
                                SubMenuUtil.Instance.HideSubMenu();
                        }
                    }

                    EventMgr.Instance.OnPlayExitEvent(ResourceDef.EXIT_REASON_SETTING_BTN);
                    CheckApi.SetPadShowVconf(2);

                    return false;
                }
            }
            else if (e.Key.KeyPressedName == "Down")
            {
                /* Do nothing! */
                CommLogger.Error("Do nothing!");
                // Down is consumed with no action, matching the key-up handler's pass-through of
                // Up and Down.
                return true;
            }

            return true;
        }

        /// <summary>
        /// The list's auto edit mode and the bridge's move state start together. FinishMove and the
        /// cancel path end them.
        /// </summary>
        private void StartMove()
        {
            settingList.AutoEditModeEnabled = true;
            bridgeGroup.StartMove();
        }

        /// <summary>
        /// Edit mode exits with true first; the focused item index read afterwards is the
        /// destination. Example: from_index 1, focus now on 4 gives MoveSubmit(group, 1, 4).
        /// </summary>
        private void FinishMove()
        {
            settingList.EditModeExit(true);
            settingList.GetFocusedItemIndex(out int groupIndex, out int itemIndex);
            bridgeGroup.MoveSubmit(groupIndex, from_index, itemIndex);
        }

        /// <summary>
        /// Runs on Return key-up and on mouse clicks. It opens the tile only on non-HTV products,
        /// and only when no edit, long press, handled Return or submenu click is pending. The four
        /// flags are then cleared whatever happened, so each applies to one click.
        /// </summary>
        private void ProcessItemClick(int groupIndex, int itemIndex)
        {
            CommLogger.Error($"LongPress: {IsLongPressed}, Item:{groupIndex},{itemIndex}, listEditMode {listEditMode}, SubmitEdit {IsSubmitEdit}, Menu Clicked: {SubMenuUtil.Instance.IsMenuItemClicked}");
            OnEndLongPressTimer();

            /* Note: If list is being editting, don't click!  List Edit Mode is always false from CBK! */
            // 'Return' behavior is different from normal to edit mode and has already been handled!
            TileButton tileButton = null;
            if (!TVProductCheck.IsHTV() && listEditMode == false && IsLongPressed == false && IsSubmitEdit == false && SubMenuUtil.Instance.IsMenuItemClicked == false)
            {
                if (!listEditMode && (tileButton = settingList.GetLoadedItemView(groupIndex, itemIndex) as TileButton) != null)
                {
                    OnItemClick(tileButton, itemIndex);
                }
            }

            SubMenuUtil.Instance.IsMenuItemClicked = false;
            IsLongPressed = false;
            IsSubmitEdit = false;
            IsRequestMenu = false;
        }

        /// <summary>
        /// Returns false without handling when nothing is focused (either index -1) or the key is
        /// missing. Key-up and key-down handling are fully separate.
        /// </summary>
        private bool KeyEventProcesser(ListH listH, SettingsListBridge listBridge, View.KeyEventArgs e)
        {
            listH.GetFocusedItemIndex(out int focusedGroupIndex, out int focusedItemIndex);
            if (focusedGroupIndex == -1 || focusedItemIndex == -1)
            {
                CommLogger.Error("Error group or itemIndex!");
                return false;
            }

            if (e?.Key == null)
            {
                CommLogger.Error("Empty key event arg");
                return false;
            }
            CommLogger.Error($"{e.Key.KeyPressedName}, {focusedGroupIndex}, {focusedItemIndex}");

            if (e.Key.State == Key.StateType.Up)
            {
                /* Do key up event process! */
                return ProcessKeyUpState(listH, listBridge, e, focusedGroupIndex, focusedItemIndex);
            }

            /* Do key down event process! */
            return ProcessKeyDownState(listH, listBridge, e, focusedGroupIndex, focusedItemIndex);
        }

        /// <summary>
        /// Execute clicks mark the remote type as Touch. If the submenu is shown and the click is
        /// outside ResourceDef.ListEditGroup, the bound item gets menu focus and any other item
        /// gets focus with the submenu rebound at it. Otherwise focus moves and the mouse-click
        /// event is raised, which returns here through OnMouseClickItemEvnet.
        /// </summary>
        private void OnListHItemClickEvent(object sender, ListBase.ItemClickEventArgs e)
        {
            /* Indicate item is clicked! */
            CommLogger.Error($"[CLICK]: Type: {e.Type}, Group: {e.GroupIndex}, Item: {e.ItemIndex}");
            if (e.Type == "Execute")
            {
                CommLogger.Error($"[CLICK]: OnListHItemClickEvent {e.GroupIndex}, {e.ItemIndex}, MenuShow: {SubMenuUtil.Instance.IsShow}");

                // 1. Click from touch event
                CobaExten.remoteType = RemoteType.Touch;

                if (SubMenuUtil.Instance.IsShow && e.GroupIndex != ResourceDef.ListEditGroup)
                {
                    /* Show submenu when is not moveable item */
                    BindItemInfo bindItem = SubMenuUtil.Instance.GetBindItem();

                    CommLogger.Error($"{e.GroupIndex}:{e.ItemIndex} {bindItem?.groupIndex}:{bindItem?.itemIndex}");
                    // bindItem may be null when nothing has been bound. That case falls to the
                    // else branch and rebinds at the clicked item.
                    if (bindItem != null && e.GroupIndex == bindItem.groupIndex && e.ItemIndex == bindItem.itemIndex)
                    {
                        SubMenuUtil.Instance.SetFocus();
                        return;
                    }
                    else
                    {
                        EventMgr.Instance.OnSettingSetFocusEventHandler(e.GroupIndex, e.ItemIndex);

                        if (settingList.GetLoadedItemView(e.GroupIndex, e.ItemIndex) is TileButton tileButton)
                        {
                            PopupSubMenuByView(e.GroupIndex, e.ItemIndex, tileButton);
                            ExitTimer.Instance.OnStartTimer(ResourceDef.ExitSeconds, ExitTimer.TimerExitType.NORMAL_EXIT);
                        }
                    }
                }
                else
                {
                    /* Hotspot setting is always disabled! : (G,3) */
                    EventMgr.Instance.OnSettingSetFocusEventHandler(e.GroupIndex, e.ItemIndex);

                    /* Process Mouse click here! - Set move mode! Set Edit mode!*/
                    EventMgr.Instance.OnMouseClickItemEvent(e.GroupIndex, e.ItemIndex);
                }
            }
            else if (e.Type == "LongPressExecute")
            {
                // Touch long press mirrors OnLongPressTimerTick, using the clicked indices instead
                // of the focused ones. It is ignored while a submenu is bound for editing.
                CommLogger.Error($"[CLICK]: OnListHItemClickEvent {e.GroupIndex}, {e.ItemIndex}");
                if (!listEditMode)
                {
                    if (settingList == null)
                    {
                        return;
                    }
                    IsLongPressed = true;

                    CommLogger.Error($"Edit DataList Count: {DataList.Count}");
                    settingList.SetEditableRange(ResourceDef.EditableGroup, 0, DataList.Count - 1);
                    TileButton tileButton = settingList.GetLoadedItemView(e.GroupIndex, e.ItemIndex) as TileButton;
                    if (tileButton != null)
                    {
                        from_index = e.ItemIndex;
                        CommLogger.Error($"Popup Menu: {e.ItemIndex}, {from_index}, {tileButton?.ItemData?.entity?.ID}");

                        StartMove();
                        ExitTimer.Instance.OnStartTimer(ResourceDef.ExitSeconds, ExitTimer.TimerExitType.NORMAL_EXIT);
                        PlayMoveItemVoiceGuide(tileButton);
                    }
                }
            }
        }

        /// <summary>
        /// Ignored unless a requested menu is bound. True makes the tile at the list-edit position
        /// unfocusable. False makes it focusable again and clears the request indices, which ends
        /// this handler's effect.
        /// </summary>
        private void OnListEditEvent(bool flag)
        {
            if (requestMenuGroupIndex == -1 || requestMenuItemIndex == -1)
            {
                return;
            }

            listEditMode = flag;
            CommLogger.Error($"[Focus]: {requestMenuGroupIndex}, {requestMenuItemIndex}, {ResourceDef.ListEditGroup}, {ResourceDef.ListEditItemIndex}");

            TileButton tileButton = settingList.GetLoadedItemView(ResourceDef.ListEditGroup, ResourceDef.ListEditItemIndex) as TileButton;
            if (tileButton != null && tileButton != null)
            {
                if (!flag)
                {
                    CommLogger.Error($"[Focus]: Focusable! {tileButton?.ItemData?.entity?.ID}, {flag}");
                    tileButton.Focusable = true;
                    requestMenuGroupIndex = -1;
                    requestMenuItemIndex = -1;
                }
                else
                {
                    CommLogger.Error($"[Focus]: UnFocusable! {tileButton?.ItemData?.entity?.ID}, {flag}");
                    tileButton.Focusable = false;
                }
            }
        }

        /// <summary>
        /// ItemFocused reads the group from param[2], the item from param[3] and the tile from
        /// element 1 of data. It speaks the tile, moves an unfocused submenu along in edit mode,
        /// and initializes the submenu the first time focus reaches the list-edit group.
        /// FocusMoveOut cancels a pending long press. User input restarts the exit timer, and an
        /// automatic edit move finishes the move.
        /// </summary>
        private void OnListHListEvent(object sender, ListBase.ListEventArgs e)
        {
            if (sender is ListH list)
            {
                CommLogger.Error($"------ {SubMenuUtil.Instance.IsMenuFocused}, {SubMenuUtil.Instance.IsShow}, {e.EventType}");
                switch (e.EventType)
                {
                    case ListBase.ListEventType.ItemFocused:
                        {
                            int groupIndex = e.param[2];
                            int itemIndex = e.param[3];

                            /* Play hover ment! */
                            PlayItemVoiceGuide(groupIndex, itemIndex);

                            if (!SubMenuUtil.Instance.IsMenuFocused && SubMenuUtil.Instance.IsShow)
                            {
                                TileButton tile = (TileButton)((object[])e.data)[1];
                                CommLogger.Error($"GroupIndex:{groupIndex}, itemIndex:{itemIndex}");

                                if (groupIndex == -1 || itemIndex == -1 || tile == null)
                                {
                                    CommLogger.Error($"don't need to process!");
                                    break;
                                }
                                else if (groupIndex == ResourceDef.EditableGroup && listEditMode)
                                {
                                    CommLogger.Error($"Popup subMenu: {groupIndex}, {itemIndex}");
                                    // IsFocusChange is true here, so the submenu keeps its
                                    // existing binding and only moves.
                                    PopupSubMenuByView(groupIndex, itemIndex, tile, true);
                                }
                            }

                            if (groupIndex == ResourceDef.ListEditGroup && !SubMenuUtil.Instance.IsInitialized)
                            {
                                CommLogger.Error($"GroupIndex:{groupIndex}, itemIndex:{itemIndex}");
                                // Initialization happens lazily and once, guarded by
                                // IsInitialized. It registers OnSubMenuItemClickEvent as the
                                // submenu's click handler.
                                SubMenuUtil.Instance.Initialize(subMenuDatas, OnSubMenuItemClickEvent, 0x26);
                            }

                            break;
                        }

                    case ListBase.ListEventType.FocusMoveOut:
                        if (longPressTimer != null)
                        {
                            CommLogger.Error("FocusMoveOut,need to stop long press timer!");
                            OnEndLongPressTimer();
                        }
                        IsLongPressed = false;
                        break;

                    case ListBase.ListEventType.NotControlledByUserInput:
                        break;

                    case ListBase.ListEventType.OnUserInputv2:
                        ExitTimer.Instance.OnStartTimer(ResourceDef.ExitSeconds, ExitTimer.TimerExitType.NORMAL_EXIT);
                        break;

                    case ListBase.ListEventType.AutoEditMoveAndUpdated:
                        if (longPressTimer != null)
                        {
                            OnEndLongPressTimer();
                        }
                        IsLongPressed = false;
                        // Submits the move using from_index and the new focus, as the Return path
                        // does.
                        FinishMove();
                        break;
                }
            }
        }
    }
}
