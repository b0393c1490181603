/*
 * Adapts a list of groups of tile view models to the base NListBridge, so a layer view can create,
 * bind, recycle and title its tile views. GetItemType picks a view type key for each item, and
 * CreateViewForType builds a view for that key. BindData attaches focus handlers and menu
 * callbacks, and OnUnBindItemView detaches them. Focus changes build text-to-speech context from
 * the layer's style data, call the view and tile focus callbacks, and update playback key grabbing
 * and the window hint state. Shared state is the last focused tile and a layer-wide first-focus
 * flag, which works together with per-group first-focus flags kept by the base.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.NUI;
using SystemSettingsAdapter = Tizen.TV.System.Config;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    /// <summary>
    /// Most members read the layer view's StyleData, counts and layer type, so its style data
    /// should be in place before items are bound or focused.
    /// </summary>
    public class FSNListBridge : NListBridge<TileViewModel, TileView>
    {
        /// <summary>
        /// Source of style data, child counts, layer type and the focused position; most methods
        /// dereference it without a null check.
        /// </summary>
        private readonly NListBaseLayerView layerView;
        public int Index { get; set; } = -1;

        /// <summary>
        /// Passed to the constructor of each new view and assigned again in BindData; while it is
        /// null, BindData builds a default attribute from VPGUIConfig constants.
        /// </summary>
        protected TileViewAttribute tileViewAttribute = null;

        internal event Action LayerVisibilityChanged;

        internal event Action ShowFocusedItemMenu;

        /// <summary>
        /// Raised with group index, source index and target index before the base class handles the
        /// move.
        /// </summary>
        internal event Action<int, int, int> ItemMovedEvent = null;

        internal event Action<bool> VisibilityChanged;

        /// <summary>
        /// Key that GetItemType returns for every verified type that passes UseRecycler, so all
        /// such items share one view type, which CreateViewForType builds as a ViewPluginWrapper.
        /// </summary>
        private readonly string VPTileViewType = "VPTileViewType";

        /// <summary>
        /// Set on focus gain and cleared at the end of every focus loss. It is the fallback model
        /// when a wrapper loses focus with no tvm, and the key-grab and window-hint logic reads it.
        /// </summary>
        private TileViewModel lastFocusedTile = null;
        private TileViewModel lastFocusedTileForFocus = null;
        private bool firstFocus = true;

        /// <summary>
        /// Setting true also resets the per-group first-focus flags. GetDefaultTtsMode sets it
        /// false, and GetLayerTitle reads it, so the layer title is only included until a
        /// default-mode focus happens.
        /// </summary>
        internal bool FirstFocus
        {
            get { return firstFocus; }
            set
            {
                firstFocus = value;
                if (value)
                {
                    ResetFirstFocusOnGroup();
                }
            }
        }

        public FSNListBridge(NListBaseLayerView layerView, IReadOnlyList<IReadOnlyList<TileViewModel>> viewData, IReadOnlyList<TileViewModel> groupList) : base(viewData, groupList)
        {
            this.layerView = layerView;
        }
        public void Dispose()
        {
        }
        /// <summary>
        /// Null when either the stored model or its Tile is null.
        /// </summary>
        public string GetLastFocusedTileID()
        {
            return lastFocusedTileForFocus?.Tile?.ID;
        }

        internal void SetTileViewAttribute(TileViewAttribute attribute)
        {
            tileViewAttribute = attribute;
        }

        /// <summary>
        /// A type reaches the ViewPluginWrapper branch either as VPTileViewType or as a verified
        /// type that UseRecycler rejects. For example, a verified "HomeVideoRecentPreview" keeps
        /// its own type name but still gets a wrapper. "MultiTileView" gets a MultiTileView, and
        /// any other type gets an EmptyTileView.
        /// </summary>
        protected override TileView CreateViewForType(string type)
        {
            using (new CheckTime("CreateView", "CreateViewForType"))
            {
                TileView view = null;
                FSLogger.Debug("CreateViewForType = {0}", type);
                if (type == VPTileViewType || (Singleton<ViewPluginManager>.GetInstance().Verification(type) && !UseRecycler(type)))
                {
                    view = new ViewPluginWrapper(tileViewAttribute);
                }

                else if (type == "MultiTileView")
                {
                    view = new MultiTileView(tileViewAttribute);
                }
                else
                {
                    view = new EmptyTileView(tileViewAttribute);
                }
                // Every branch ends here: the view records its type and has default focus and
                // select motion and focusability turned off.
                view.TileType = type;
                view.DefaultFocusMotionEnabled = false;
                view.DefaultSelectMotionEnabled = false;
                view.Focusable = false;
                return view;
            }
        }

        /// <summary>
        /// Null data is treated as type "Undefined". A verified type that passes UseRecycler
        /// collapses to VPTileViewType; any other type is returned unchanged and handled by
        /// CreateViewForType.
        /// </summary>
        protected override string GetItemType(TileViewModel data)
        {
            string type = data?.Type ?? "Undefined";
            if (Singleton<ViewPluginManager>.GetInstance().Verification(type) && UseRecycler(type))
            {
                //use VPTileViewType when rendering VMF-availlable tile.
                return VPTileViewType;
            }

            return type;
        }

        /// <summary>
        /// Only "HomeVideoRecentPreview" is kept out of the shared VPTileViewType key; every other
        /// type returns true.
        /// </summary>
        private static bool UseRecycler(string type)
        {
            switch (type)
            {
                case "HomeVideoRecentPreview":
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Resolves the data item at the group and item position and maps it through GetItemType,
        /// which logs the resulting key.
        /// </summary>
        public override string GetItemViewType(int groupIndex, int itemIndex)
        {
            string type = GetItemType(GetDataItem(groupIndex, itemIndex));
            FSLogger.Debug("({0}, {1} => type: {2})", groupIndex, itemIndex, type);
            return type;
        }

        /// <summary>
        /// Only TileViewWrapper senders are handled; any other sender just clears lastFocusedTile.
        /// </summary>
        protected override void Tile_FocusLost(object sender, EventArgs e)
        {
            TileViewWrapper tileView = sender as TileViewWrapper;

            if (tileView == null)
            {
                lastFocusedTile = null;
                return;
            }
            FSLogger.CheckTime("focus lost START");
            var tile = tileView.tvm;
            // A wrapper may already have lost its model by the time focus leaves, so the model
            // remembered at focus gain is used for the unfocus callbacks.
            if (tile == null && lastFocusedTile != null)
            {
                tile = lastFocusedTile;
            }
            if (tile != null)
            {
                FSLogger.Error("tile={0}",tile.Tile?.ID);
                TileViewUnFocused(tileView, tile);
            }

            // Cleared on every path, so the fallback covers only the focus loss that directly
            // follows a focus gain.
            lastFocusedTile = null;
        }

        /// <summary>
        /// With a position, it builds full speech context: layer title, group title and subtitle,
        /// mode and position. Without one, it sets only the mode. In both cases the view is focused
        /// with the generated speech string before the tile's Focused event fires.
        /// </summary>
        public void TileViewFocused(TileView tileview, int groupIndex, int itemIndex, TileViewModel tile, bool withPosition = false, string fixedAreaTitle = null)
        {
            if (withPosition)
            {
                string layerTitle;
                GetLayerTitle(out layerTitle);

                string groupTitle;
                string groupSubTitle;
                GetGroupTitle(groupIndex, out groupTitle, out groupSubTitle);

                // Group-titled layouts track first focus per group index; other layouts pass 0, so
                // the whole layer shares group 0's first-focus flag.
                TtsPlayer.Mode mode = (layerView.StyleData.TitleData.Type == "group" || layerView.StyleData.TitleData.Type == "layerwithgroup") ? GetTtsModeFromType(groupIndex,tile) : GetTtsModeFromType(0,tile);
                FSLogger.Info("mode={0}, tile={1}", FSLogger.GetEnumName(mode), tile.Tile?.ID);
                TTSItemPosition position;
                // Grouped layouts other than "systemeditlist" report a group-relative item index
                // and that group's visible child count. Others report a flattened index from
                // GetStaticItemIndex, with 0 as the count.
                if ((layerView.StyleData.TitleData.Type == "group" || layerView.StyleData.TitleData.Type == "layerwithgroup") && layerView.GetLayerType() != "systemeditlist")
                {

                    position = new TTSItemPosition(true, layerView.GetTotalChildCount(), groupIndex, itemIndex, layerView.GetVisibleChildCount(groupIndex));
                }
                else
                {
                    position = new TTSItemPosition(false, layerView.GetTotalChildCount(), groupIndex, GetStaticItemIndex(groupIndex, itemIndex), 0);
                }
                // For "dynamiclist" layers the group subtitle comes from the root tile, with a
                // single space when it has none.
                if (layerView.GetLayerType() == "dynamiclist")
                {
                    groupSubTitle = layerView.GetRootTile()?.CurrentElement?.Subtitle ?? " ";
                }

                LayerView.ttsData.SetTTSData(mode, position, layerTitle, groupTitle, groupSubTitle, fixedAreaTitle);
                tileview.OnFocused(tile, MakeTTS.MakeTtsString(tile, LayerView.ttsData, layerView is PartialUINListLayerView));
            }
            else
            {
                TtsPlayer.Mode mode = GetTtsModeFromType(0, tile);
                FSLogger.Info("tile={0}, mode={1}", tile.Tile?.ID, FSLogger.GetEnumName(mode));
                LayerView.ttsData.SetTTSData(mode, null, null, null, null);
                tileview.OnFocused(tile, MakeTTS.MakeTtsString(tile, LayerView.ttsData, layerView is PartialUINListLayerView));
            }

            tile.Tile?.InvokeFocused();
        }

        /// <summary>
        /// Flattens a grouped position by adding the visible child counts of all earlier groups.
        /// Example: visible counts 3 and 4, group 2, item 1 gives 1 + 3 + 4 = 8.
        /// </summary>
        private int GetStaticItemIndex(int groupIndex, int itemIndex)
        {
            int accumulatedChildCount = 0;
            for (int i = 0; i < groupIndex; i++)
            {
                accumulatedChildCount += layerView.GetVisibleChildCount(i);
            }
            return itemIndex + accumulatedChildCount;
        }
        /// <summary>
        /// The view is unfocused before the model's Unfocused event is raised, mirroring the order
        /// used in TileViewFocused.
        /// </summary>
        public void TileViewUnFocused(TileView tileview, TileViewModel tile)
        {
            tileview.OnUnfocused(tile);
            tile.Tile?.InvokeUnfocused();

        }

        /// <summary>
        /// Handles only TileViewWrapper senders. It raises the wrapper, restores its resource,
        /// sends focus and speech data, records the model, and then updates key grabbing and the
        /// window hint for the focused tile's parent layer.
        /// </summary>
        protected override void Tile_FocusGained(object sender, EventArgs e)
        {
            TileViewWrapper tileView = sender as TileViewWrapper;

            if (tileView == null)
            {
                return;
            }

            // this aims at keeping the focused one on top
            tileView.RaiseToTop();
            // this aims at releasing the nulled resource
            tileView.UpdateDummyResource(false);

            var tile = tileView.tvm;
            if (tile != null)
            {
                //for tts
                var position = layerView.GetFocusedComponetIndex();
                // When the layer reports no focused position, the call falls back to group 0, item
                // 0 and the short path without position.
                TileViewFocused(tileView, position?.Group ?? 0, position?.Item ?? 0, tile, position != null);

                // Must be set before the two updates below, because both read lastFocusedTile.
                lastFocusedTile = tile;
                // The parent tile returned for CurrentState.FocusedTile is treated as the layer
                // tile; when none is found, the key and window hint state are left unchanged.
                Tile parentTile = NewPageModel.GetInstance().GetParent(CurrentState.FocusedTile, 2);
                if (parentTile != null)
                {
                    FSLogger.Error("Layer: {0}, Tile: {1}[{2}]", parentTile.ID, tile.Tile?.ID, tile.Type);
                    //if go to home, enable PBKey Grab
                    UpdateGrabKeyList(IsSystemLayer(parentTile.ID));
                    UpdateWindowHintTvsState(parentTile);
                }
            }
            FSLogger.CheckTime("focus gained END");
        }

        /// <summary>
        /// An unfocused window always releases the playback keys. Otherwise the keys are grabbed
        /// for a recent-app tile, a system layer, or an auto-play tab while shown with recent apps,
        /// and released in every other case.
        /// </summary>
        private void UpdateGrabKeyList(bool isSystemLayer = false)
        {
            if (!CurrentState.WindowFocused)
            {
                FSLogger.Info("Current Window is not focused , UnGrab the PlayBack keys");
                PlayBackKeyManager.GetInstance().UnGrabPlaybackKeyList();
            }
            else if (IsRecentAppTileFocused(lastFocusedTile) || isSystemLayer || (CurrentState.ShownWithRecentApp != RecentAppSupportType.None && IsAutoPlayTabFocused(lastFocusedTile)))
            {
                PlayBackKeyManager.GetInstance().GrabPlaybackKeyList();
            }
            else
            {
                PlayBackKeyManager.GetInstance().UnGrabPlaybackKeyList();
            }
        }

        /// <summary>
        /// On an on-now layer, a focused recent-app tile sets the hint to "0". The specific recent
        /// tile ID may connect video when the power state is Off, or Standby with the window
        /// focused, and the config flag is false. Non-preview tiles set "0". Elsewhere, the
        /// auto-play time is reset and the hint is set to "0" unless the layer is a system layer or
        /// the tile is an auto-play tab.
        /// </summary>
        private void UpdateWindowHintTvsState(Tile parentTile)
        {
            if (IsOnNowLayer(parentTile))
            {
                var isRecentAppTileFocused = IsRecentAppTileFocused(lastFocusedTile);
                FSLogger.Info($"IsOnNowLayer, ShownWithRecentApp: {FSLogger.GetEnumName(CurrentState.ShownWithRecentApp)}, isRecentAppTileFocused: {(isRecentAppTileFocused ? "T" : "F" )}");
                if (isRecentAppTileFocused)
                {
                    CurrentState.WindowHintTvsState = "0";
                }
                else
                {
                    // lastFocusedTile was assigned just before this call in Tile_FocusGained, so
                    // it is non-null here.
                    if (lastFocusedTile.Tile?.ID == "s/livetv.recent_pig@Recent")
                    {
                        // Note: There is a hint with tvs that preload the broadcast when Livetv's recentapp covers all the screen.
                        // If supporting mango, we doesn't have to preload the broadcast, but we need further layout work such as H12 flexguide PIG
                        if (SystemSettingsAdapter.system_info.GetCustomBoolean("com.quavilor/featureconf/cncontentsbrowser.mango_support") == false)
                        {
                            FSPowerManager fsPowerManager = new FSPowerManager();

                            if (fsPowerManager.PowerState() == FSPowerManager.State.Off
                                ||
                                (fsPowerManager.PowerState() == FSPowerManager.State.Standby && CurrentState.WindowFocused)
                                )
                            {
                                Singleton<TVServiceController>.GetInstance().ConnectToVideo(true, true);
                            }
                        }
                    }
                    else if (lastFocusedTile.Type != "HomeVideoPreview" && lastFocusedTile.Type != "HomeVideoRecentPreview")
                    {
                        /* Set tvs mode as recentapp if Not tv status */
                        CurrentState.WindowHintTvsState = "0";
                    }
                }
            }
            else
            {
                CurrentState.AutoPlayTimeForTV = CurrentState.AutoPlayType.Default;
                if (!IsSystemLayer(parentTile.ID) && !IsAutoPlayTabFocused(lastFocusedTile))
                {
                    /* Set tvs mode as recentapp if Not tv status */
                    CurrentState.WindowHintTvsState = "0";
                }
            }
        }

        /// <summary>
        /// True for a null-safe match on three fixed IDs, or when the tile's UiExtensionObject
        /// parses as JSON whose "layer_style" is "onnow01" or "onnow02". The JSON map is disposed
        /// on both return paths.
        /// </summary>
        public bool IsOnNowLayer(Tile tile)
        {
            if (tile == null)
            {
                return false;
            }
            FSLogger.Info("Tile Id : {0}", tile.ID);
            if (tile.ID == "s/livetv.row@OnNow" || tile.ID == "d/dhcategory@TerraCategory_GROUP_ID_ONNOW" || tile.ID == "d/dhcategory@TerraCategory_GROUP_ID_LIVETV_SETUP")
            {
                return true;
            }

            List<string> layerStyles = new List<string>() { "onnow01", "onnow02" };
            JsonMap json = new JsonMap();

            if (tile?.CurrentElement?.UiExtensionObject != null && json.Parse(tile.CurrentElement.UiExtensionObject))
            {
                var uiExtensionObjectStyle = json.GetValueStr(json.GetNode("layer_style"));
                if (layerStyles.Contains(uiExtensionObjectStyle))
                {
                    FSLogger.Info("Tile UIExtensionObject.layer_style : {0}", uiExtensionObjectStyle);
                    json.Dispose();
                    return true;
                }
            }
            json.Dispose();
            return false;

        }

        private bool IsSystemLayer(string id)
        {
            return (id == "d/menu.category") || (id == "s/source") || (id == "s/setting");
        }

        /// <summary>
        /// Expects a non-null model and requires the window to be shown with recent-app support as
        /// well as the fixed recent tile ID.
        /// </summary>
        private bool IsRecentAppTileFocused(TileViewModel tile)
        {
            return CurrentState.ShownWithRecentApp != RecentAppSupportType.None && tile.Tile?.ID == "s/livetv.recent_pig@Recent";
        }

        /// <summary>
        /// False when there is no UiExtensionObject, when parsing fails, or when "auto_play_tab" is
        /// missing or not a bool.
        /// </summary>
        private bool IsAutoPlayTabFocused(TileViewModel tile)
        {
            bool auto_play_tab = false;
            if (tile?.CurrentElement?.UiExtensionObject != null)
            {
                JsonMap json = new JsonMap();
                if (json.Parse(tile?.CurrentElement?.UiExtensionObject))
                {
                    auto_play_tab = json.GetValueBool(json.GetNode("auto_play_tab")) ?? false;
                }
                json.Dispose();
            }
            return auto_play_tab;
        }

        /// <summary>
        /// The groupCount argument is a group index used for first-focus tracking. The
        /// Focus/ExtraFocus and default branches clear that group's flag, so the same call can
        /// return a different mode the next time. Example: the first "Content" tile focused in a
        /// group gets ExtraFocus, and the next one gets Focus.
        /// </summary>
        public TtsPlayer.Mode GetTtsModeFromType(int groupCount, TileViewModel tile)
        {
            TtsPlayer.Mode mode = TtsPlayer.Mode.Normal;
            switch (tile.Type)
            {
                case "TopBannerImageView":
                case "TopBannerSetupView":
                case "TopBannerVideoView":
                case "AdTopBannerView":
                    mode = TtsPlayer.Mode.TopBanner;
                    break;
                case "HomeVideoPreview":
                case "HomeVideoRecentPreview":
                case "VirtualScreenView":
                    mode = tile.Tile?.ID == "s/livetv.recent_pig@Recent" ? TtsPlayer.Mode.Recent : GetDefaultTtsMode(groupCount);
                    break;
                case "ButtonPreview":
                    mode = TtsPlayer.Mode.Button;
                    break;
                case "AdsLauncher":
                case "Content":
                case "HomeEditView":
                case "IconTitleLauncher":
                case "SourceLauncherIcon":
                case "WebAppLauncher":
                case "SourceLauncherMovable":
                case "HomeMenuView":
                    mode = GetFirstFocusOnGroup(groupCount) ? TtsPlayer.Mode.ExtraFocus : TtsPlayer.Mode.Focus;
                    SetFirstFocusOnGroup(groupCount, false);
                    break;
                case "SetupPreview":
                case "PreferenceSetupView":
                case "OnNowSetupView":
                case "MVSetupPreview":
                    mode = TtsPlayer.Mode.Settings;
                    break;
                default:
                    mode = GetDefaultTtsMode(groupCount);
                    break;
            }
            return mode;
        }

        /// <summary>
        /// Default mode on a group's first focus, Normal after that. It also clears the layer-wide
        /// FirstFocus; the setter resets group flags only when it is given true.
        /// </summary>
        private TtsPlayer.Mode GetDefaultTtsMode(int groupCount)
        {
            TtsPlayer.Mode mode = TtsPlayer.Mode.Normal;
            mode = GetFirstFocusOnGroup(groupCount) ? TtsPlayer.Mode.Default : TtsPlayer.Mode.Normal;
            SetFirstFocusOnGroup(groupCount, false);
            FirstFocus = false;
            return mode;
        }

        /// <summary>
        /// Undoes what BindData attached. The base unbinds first, then the wrapper's size callback
        /// is cleared and the focus handlers are removed from the view itself.
        /// </summary>
        public override void OnUnBindItemView(string itemViewType, Component itemView)
        {
            FSLogger.Info("UnBindData {0}", itemViewType);

            base.OnUnBindItemView(itemViewType, itemView);

            TileViewWrapper wrapper = itemView as TileViewWrapper;
            if (wrapper != null)
            {
                FSLogger.Info("TileViewWrapper ID {0}", wrapper.tvm?.Tile?.ID);
                // With the local recycler, the wrapper switches to its dummy resource while it
                // waits for reuse; Tile_FocusGained and BindData switch it back.
                if (ListInfo.UseLocalRecycler == true)
                {
                    wrapper.UpdateDummyResource(true);
                }
                // release the action delegate
                // otherwise, it will lead to leak
                wrapper.WrapperSizeChanged = null;
            }

            if (itemView != null)
            {
                // we can't make relation only with wrapper
                // such as wrapper is gained the focus but it has no relation with the real view
                itemView.FocusGained -= Tile_FocusGained;
                itemView.FocusLost -= Tile_FocusLost;
            }

        }

        /// <summary>
        /// Layer types starting with "system" get a fixed divider height of 18 units; all others
        /// use the style's content height.
        /// </summary>
        public override void GetGroupDividerProperty(int groupIndex, Dictionary<string, object> propertyMap)
        {
            base.GetGroupDividerProperty(groupIndex, propertyMap);
            //remove divider padding of system tab
            if (layerView.GetLayerType()?.StartsWith("system") ?? false)
            {
                propertyMap.Add("UnitSizeHeight", 18);
            }
            else
            {
                propertyMap.Add("UnitSizeHeight", layerView.StyleData.ContentHeight);
            }
        }

        /// <summary>
        /// Passed to each group title as a delegate, so the title reads the layer's focus at the
        /// time it asks rather than at creation.
        /// </summary>
        private bool HasFocus()
        {
            return layerView?.Focused ?? false;
        }

        public override Component OnCreateGroupTitle(string titleType)
        {
            FSLogger.Debug("OnCreateGroupTitle = {0}", titleType);
            // The subtitle mode is enabled only for "layerwithsub" and "groupwithsub" title types.
            bool layerSubTitleCommand = layerView?.StyleData?.TitleData?.Type == "layerwithsub" || layerView?.StyleData?.TitleData?.Type == "groupwithsub";
            return new CustomGroupTitle(new CustomGroupTitle.DelegateLayerFocus(HasFocus), layerSubTitleCommand, layerView?.StyleData?.TitleData?.ShowAttribute);
        }

        /// <summary>
        /// After base handling, a CustomGroupTitle runs its own teardown and is then disposed;
        /// other component types get only the base handling.
        /// </summary>
        public override void OnDestroyGroupTitle(Component titleView)
        {
            base.OnDestroyGroupTitle(titleView);
            var title = titleView as CustomGroupTitle;
            if (title != null)
            {
                title.OnDestroy();
                title.Dispose();
                title = null;
            }
        }

        /// <summary>
        /// Text comes from GetGroupTitle for the group, and only CustomGroupTitle views are
        /// updated.
        /// </summary>
        public override void OnBindGroupTitle(Component titleView, int groupIndex)
        {
            string title;
            string subtitle;
            GetGroupTitle(groupIndex, out title, out subtitle);
            FSLogger.Debug("GetOnBindGroupTitle groupIndex {0}, {1} ,{2}", groupIndex, title, subtitle);
            var script = titleView as CustomGroupTitle;

            if (script != null)
            {
                script.UpdateText(title, subtitle, layerView.StyleData);
            }
        }

        /// <summary>
        /// Only "layerwithgroup" yields a layer title, and only while FirstFocus is set; every
        /// other case leaves it null.
        /// </summary>
        private void GetLayerTitle(out string layertitle)
        {
            layertitle = null;
            switch (layerView.StyleData.TitleData.Type)
            {
                case "layerwithgroup":
                    if (FirstFocus)
                    {
                        layertitle = layerView.StyleData.TitleData.Title;
                    }
                    break;
                default: break;
            }
        }

        /// <summary>
        /// "layer" and "dynamiclist" use the layer title, "layerwithsub" adds the style subtitle,
        /// and group-based types read the group item's element. Empty group values become a single
        /// space, so the title still has text.
        /// </summary>
        private void GetGroupTitle(int groupIndex, out string title, out string subtitle)
        {
            TileViewModel groupItem = GetGroupItem(groupIndex);
            title = null;
            subtitle = null;
            switch (layerView.StyleData.TitleData.Type)
            {
                case "layer":
                case "dynamiclist":
                    title = layerView.StyleData.TitleData.Title;
                    break;
                case "layerwithsub":
                    title = layerView.StyleData.TitleData.Title;
                    subtitle = layerView.StyleData.SubtitleData.Title;
                    break;
                case "groupwithsub":
                    title = string.IsNullOrEmpty(groupItem?.CurrentElement?.Title) ? " " : groupItem.CurrentElement.Title;
                    subtitle = string.IsNullOrEmpty(groupItem?.CurrentElement?.Subtitle) ? " " : groupItem.CurrentElement.Subtitle;
                    break;
                case "layerwithgroup":
                case "group":
                    title = string.IsNullOrEmpty(groupItem?.CurrentElement?.Title) ? " " : groupItem.CurrentElement.Title;
                    break;
                default: break;
            }
        }

        /// <summary>
        /// Releases the view's own resources through DisposeItem.
        /// </summary>
        public override void DisposeItem(TileView view)
        {
            view.DisposeItem();
            view = null;
        }

        /// <summary>
        /// Called for every group except the last, which the assert checks. The divider shows only
        /// when the next group's item carries a Tile.
        /// </summary>
        public bool IsGroupDividerVisible(int groupIndex)
        {
            FSLogger.Assert(groupIndex != this.GetGroupCount() - 1, "Error group index, it's the last group!");

            TileViewModel nextGroupItem = GetGroupItem(groupIndex + 1);
            if (nextGroupItem?.Tile != null)
            {
                return true;
            }

            return false;
        }

        internal void OnVisibilityChanged(bool isVisible)
        {
            FSLogger.Debug("background visibility changed to {0}", isVisible ? "T" : "F");
            VisibilityChanged?.Invoke(isVisible);
        }

        internal void OnLayerVisibilityChanged()
        {
            FSLogger.Debug("OnLayerVisibilityChanged");
            LayerVisibilityChanged?.Invoke();
        }


        /// <summary>
        /// Listeners see the move before the base class applies it.
        /// </summary>
        public override void OnItemMoved(int groupIndex, int fromIndex, int toIndex)
        {
            ItemMovedEvent?.Invoke(groupIndex, fromIndex, toIndex);
            base.OnItemMoved(groupIndex, fromIndex, toIndex);
        }

        /// <summary>
        /// Every view gets an attribute and focus handlers, which are added on each bind and
        /// removed in OnUnBindItemView. Only TileViewWrapper views get list mode, the size and menu
        /// callbacks, data binding, and the dummy-resource update.
        /// </summary>
        protected override void BindData(TileView view, TileViewModel data)
        {
            view.Attribute = tileViewAttribute ?? new TileViewAttribute(VPGUIConfig.DEFAULT_FOCUSED_SCALE, VPGUIConfig.DEFAULT_SELECTED_SCALE, VPGUIConfig.DEFAULT_CONTENT_HEIGHT);
            // bind focus changed event, in order to track the focus state
            view.FocusGained += Tile_FocusGained;
            view.FocusLost += Tile_FocusLost;

            FSLogger.Debug("BindData {0}", data?.Type);

            /// all tile views inherit from TileView, 
            /// but each of them need some special domain-special setting.
            /// e.g. ViewPluginWrapper has to distinguish between nlist mode and non-nlist-mode. 
            TileViewWrapper wrapper = view as TileViewWrapper;
            if (wrapper != null)
            {
                wrapper.NListMode = true;

                // record the size events
                // distinguish viewpluginwrapper from others
                // call them only in viewpluginwrapper
                if (SizeChanged != null)
                {
                    wrapper.WrapperSizeChanged = SizeChanged;
                }

                wrapper.ShowMenuByExcute = ShowMenu;
                wrapper.ShowMenuByTouch = ShowMenuByTouch;
                view.BindData(data);
                // if the tile doesn't know that it has to create a nulled resource, at all.
                if (!layerView.UseNulledResource)
                {
                    wrapper.UpdateDummyResource(false);
                }
            }
        }
        /// <summary>
        /// Focus is moved to the touched tile first, so the menu event applies to that tile rather
        /// than the previously focused one.
        /// </summary>
        private void ShowMenuByTouch(Tile tile)
        {
            layerView.SetFocus(false, tile, true);
            ShowMenu(); 
        }
        private void ShowMenu()
        {
            ShowFocusedItemMenu?.Invoke();
        }
        /// <summary>
        /// One size reported for every item, starting at zero until UpdateExpectedSize sets it.
        /// </summary>
        private UnitSize expectedItemSize = new UnitSize(0, 0);

        public void UpdateExpectedSize(int width, int height)
        {
            expectedItemSize.Height = height;
            expectedItemSize.Width = width;
        }

        /// <summary>
        /// Ignores the indices and converts the style's expected width from units to pixels.
        /// </summary>
        public override int GetExpectedWidth(int groupIndex, int itemIndex)
        {
            return DisplayMetrics.Instance.UnitToPixel(layerView.StyleData.ExpectedWidth);
        }

        public override UnitSize ExpectedItemUnitSize(int groupIndex, int itemIndex)
        {
            return expectedItemSize;
        }
    }
}
