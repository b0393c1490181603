/*
 * Connects the sidebar list to its tile views: it builds a view per item type, passes focus
 * changes to the views with spoken text and IPC index reports, and sets dividers, dimming and app
 * preloading at bind time. The focus handlers call the owner's three lookup delegates without null
 * checks, so those delegates must be set before any tile gains or loses focus. One
 * CompositeTileView is remembered, SystemTileViews created after it attach to it, and DisposeItem
 * detaches them or forgets the composite.
 */
using System;
using System.Collections.Generic;
using Tizen.Applications;
using Tizen.Applications.Exceptions;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.TV.Service.ViewPlugin.Page;
using Tizen.Tv.App.CoBA.Edenview.ResourceGUI;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    internal class SideBarListBridge : FluxTileViewBridge
    {
        internal Func<Tizen.TV.FLUX.Component.Component, TileViewModel> GetTileViewModelByComponent;
        internal Func<int> GetTotalItemCount;
        internal Func<Tizen.TV.FLUX.Component.Component, int> GetFocusedItemIndex;
        /// <summary>
        /// True until the first handled focus gain; it selects first-play speech and keeps the
        /// remote key guide hidden on that first focus.
        /// </summary>
        internal bool FirstFocus { get; set; } = true;
        /// <summary>
        /// The first CompositeTileView created; while it is set, the focus handler counts one item
        /// fewer.
        /// </summary>
        private CompositeTileView compositeTileView = null;

        public SideBarListBridge(IReadOnlyList<IReadOnlyList<TileViewModel>> viewData, IReadOnlyList<TileViewModel> groupList) : base(viewData, groupList)
        {
            RemoteKeyGuideView.Instance.Initialize();
        }

        public void Dispose()
        {
        }

        internal void DiffFinished()
        {
        }

        /// <summary>
        /// Blank types give null. "Global" prefixes and "SystemTileView" become SystemTileView, but
        /// only "SystemTileView" attaches to the composite, and only if a composite already exists.
        /// SSO and floating-page types get the circle preset, "SysMultiLayer" gives a composite,
        /// and any other type gives a CategoryTileView.
        /// </summary>
        protected override TileView CreateViewForType(string type)
        {
            FSLogger.DebugC("CreateViewForType = %s1", type);
            if (string.IsNullOrWhiteSpace(type))
            {
                return null;
            }

            SideBarItemTileView tileView = null;
            if (type.StartsWith("Global") || type == "SystemTileView")
            {
                tileView = new SystemTileView(type, "SideBarItemTileViewPreset");
                if (type == "SystemTileView")
                {
                    compositeTileView?.AddSubTileView(tileView as SystemTileView);
                }
            }
            else if (type.Equals(GUIDef.SSO_VIEW_TYPE) || type.Equals(GUIDef.FLOATING_PAGE_TYPE))
            {
                tileView = new SsoTileView(type, "SidebarItemCircleTileViewPreset");
            }
            else if (type.Equals("SysMultiLayer"))
            {
                tileView = new CompositeTileView("SideBarItemTileViewPreset");
                if (compositeTileView == null)
                {
                    compositeTileView = tileView as CompositeTileView;
                }
            }
            else
            {
                tileView = new CategoryTileView("SideBarItemTileViewPreset");
            }
            if (tileView != null)
            {
                tileView.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
                tileView.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Wrap;
            }
            return tileView;
        }

        /// <summary>
        /// Ignores senders that are not tile views; the view is told first, and then the tile's
        /// unfocused event fires.
        /// </summary>
        protected override void Tile_FocusLost(object sender, EventArgs e)
        {
            if (!(sender is TileView tileView))
                return;
            FSLogger.CheckTimeC("focus lost START");
            var viewData = GetTileViewModelByComponent(tileView);
            if (viewData != null)
            {
                FSLogger.InfoC("tile=%s1", viewData.Tile?.ID);
                tileView.OnUnfocused(viewData);
                viewData.Tile?.InvokeUnfocused();
            }
        }

        protected override void Tile_FocusGained(object sender, EventArgs e)
        {
            // Focus gains are dropped while the window lacks focus, except in maintenance mode.
            if (!CurrentState.WindowFocused && !GUIDef.MAINTENANCE_MODE)
            {
                FSLogger.DebugC("CurrentState.WindowFocused ignore it");
                return;
            }
            if (!(sender is TileView tileView))
                return;

            tileView.RaiseToTop();
            var viewData = GetTileViewModelByComponent(tileView);
            if (viewData != null)
            {
                string tileId = viewData.Tile?.ID ?? "";
                FSLogger.InfoC("tile=%s1, FirstFocus = %s2", tileId, FirstFocus ? "T" : "F");
                // The settings tile shows the remote key guide on every focus but the first; any
                // other tile hides the image toast popup.
                if (string.Equals(tileId, GUIDef.SETTING_TILE_ID))
                {
                    if (!FirstFocus)
                    {
                        RemoteKeyGuideView.Instance.Show();
                    }
                }
                else
                {
                    Singleton.Resolve<WidgetManager>().HideImageToastPopup();
                }

                // The composite, which BindData makes unfocusable, is left out of the spoken
                // count, so 8 items with a composite are announced as 7.
                var totalItemCount = GetTotalItemCount() - (compositeTileView != null ? 1 : 0);
                var focusedItemIndex = GetFocusedItemIndex(tileView);
                Singleton<IPCManager>.GetInstance().FocusedLayerIndex(0);
                Singleton<IPCManager>.GetInstance().FocusedItemIndex(focusedItemIndex);
                // FirstFocus is cleared only after the text is built, so the first focus speaks in
                // FirstPlay mode and later ones in ContentInfo.
                tileView.OnFocused(viewData, MakeTTS.MakeTtsString(viewData, FirstFocus ? TtsPlayer.Mode.FirstPlay : TtsPlayer.Mode.ContentInfo, totalItemCount, focusedItemIndex));
                FirstFocus = false;
                viewData.Tile?.InvokeFocused();
            }
            FSLogger.CheckTimeC("focus gained END");
        }

        public override bool IsNeedGroupDivider(int groupIndex)
        {
            FSLogger.Assert(groupIndex != GetGroupCount() - 1, "Error group index, it's the last group!");
            return false;
        }

        public override void GetItemDividerProperty(int groupIndex, int itemIndex, Dictionary<string, object> propertyMap)
        {
            base.GetItemDividerProperty(groupIndex, itemIndex, propertyMap);
            // Item dividers stay in place but are fully transparent; Dictionary.Add throws if the
            // base already added an Opacity key.
            propertyMap.Add("Opacity", 0.0f);
        }

        /// <summary>
        /// Only items whose type starts with "Global" get a divider, and a missing type gives
        /// false.
        /// </summary>
        public override bool IsNeedItemDivider(int groupIndex, int itemIndex)
        {
            var type = GetDataItem(groupIndex, itemIndex)?.CurrentElement?.Type;
            if (type != null && type.StartsWith("Global"))
            {
                return true;
            }
            return false;
        }

        public override void DisposeItem(TileView view)
        {
            // Detaching system views, or forgetting the composite, keeps later SystemTileViews
            // from attaching to a disposed view.
            if (view is SystemTileView)
            {
                compositeTileView?.RemoveSubTileView(view as SystemTileView);
            }
            else if (view == compositeTileView)
            {
                compositeTileView = null;
            }
            view.UnbindData();
            view.DisposeItem();
            view = null;
        }

        /// <summary>
        /// The divider shows when the next group's item has a tile; the method reads groupIndex +
        /// 1, which is why it asserts that this is not the last group.
        /// </summary>
        public bool IsGroupDividerVisible(int groupIndex)
        {
            FSLogger.Assert(groupIndex != GetGroupCount() - 1, "Error group index, it's the last group!");
            return GetGroupItem(groupIndex + 1)?.Tile != null;
        }

        protected override void BindData(TileView view, TileViewModel data)
        {
            base.BindData(view, data);

            // Opacity is reset to 1 first, so only maintenance mode dims a view: there, every type
            // but "SystemTileView" drops to 0.1 and cannot take focus.
            view.Opacity = 1.0f;
            if (GUIDef.MAINTENANCE_MODE && data.Type != "SystemTileView")
            {
                view.Focusable = false;
                view.Opacity = 0.1f;
            }
            if (view is CompositeTileView)
            {
                view.Focusable = false;
            }

            PreloadApp((view as SideBarItemTileView)?.bpId);
        }

        /// <summary>
        /// Sends a launch request only when the app id is non-empty and the controller's DB check
        /// fails. The request is not awaited and has no reply callback, and exceptions thrown by
        /// the call are logged.
        /// </summary>
        private void PreloadApp(string appId)
        {
            if (string.IsNullOrEmpty(appId) || Singleton<ViewPluginDataController>.GetInstance().CheckDBValidity(appId))
            {
                return;
            }

            FSLogger.InfoC("Need to preload app: %s1", appId);
            try
            {
                var appControl = new AppControl();
                appControl.ApplicationId = appId;
                AppControl.SendLaunchRequestAsync(appControl, null);
            }
            catch (LaunchRejectedException)
            {
                FSLogger.ErrorC("%s1 is rejected", appId);
            }
            catch (TimeoutException)
            {
                FSLogger.InfoC("%s1 launch timeout", appId);
            }
            catch (Exception exception)
            {
                FSLogger.Exception(exception);
            }
        }
    }
}
