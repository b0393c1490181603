/*
 * Hosts one inner layer view, picked by LayerTypeManager from the bound tile's layer type and
 * built inside a background layout, and bridges the page to it. BindData decides whether to
 * create, refresh, re-target or replace that view, then sizes the wrapper from the view's
 * unfocused height plus its layer gap and reports the change through WrapperSizeChanged. Most
 * other public members forward to the inner view and fall back to false, 0 or no action when none
 * exists, while ControlLayer turns command values into view calls. SetSwapAnimation fades and
 * slides only the background layout. Creating a view raises CurrentState.ViewPluginLayerCount and
 * destroying one lowers it, either at once or later through the FSEventManager queue.
 */
using System;
using Tizen.TV.FLUX;
using Tizen.NUI;
using Tizen.TV.FLUX.Component;
using Tizen.TV.UIFW.UIConfig;
using Tizen.TV.FLUX.Data;
using Tizen.TV.FLUX.Base;
using Tizen.TV.FLUX.Component.Extension;
using Tizen.Applications.Common;
using Tizen.TV.Service.CoBA;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.ViewPlugin.Common;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    /// <summary>
    ///  Layer View Wrapper to communicate with CBS
    /// </summary>
    public class LayerViewWrapper : Layout
    {
        /// <summary>
        /// The inner view for the current layer type, built inside bgLayout. It stays null until
        /// BindData receives a tile and becomes null again after destruction; most forwarding
        /// members test it for null.
        /// </summary>
        private LayerView layerView = null;
        public int LayerHeight { get; set; } = 0;
        /// <summary>
        /// Invoked by SizeChanged with this wrapper as the argument, after every size update done
        /// by UpdateUnitSize.
        /// </summary>
        public Action<ComponentBase> WrapperSizeChanged = null;

        /// <summary>
        /// Passed to the inner view only when a view is created with
        /// LastItemBindRequestedMode.Request. The deferred destroy path clears it and the immediate
        /// path keeps it.
        /// </summary>
        public Action<NList> OnLastItemBindRequested = null;

        public Action<Tile> OnDestroy = null;

        /// <summary>
        /// The visibility last recorded with updateFlag true. BindData sends it again to the newly
        /// bound view, so a rebind keeps the visible state the layer had before.
        /// </summary>
        private bool layerVisible = false;

        /// <summary>
        /// The data of the last successful BindData. BindData compares it with == against new data
        /// to tell a plain refresh from a change of content.
        /// </summary>
        private TileViewModel currentRootData = null;

        /// <summary>
        /// The layer type the current view was created for. BindData compares it with the new
        /// tile's type to choose between reusing the view and replacing it.
        /// </summary>
        private string currentLayerType = null;

        /// <summary>
        /// The container the inner view builds into and the only element the swap animation moves
        /// and fades.
        /// </summary>
        private Layout bgLayout = null;

        /// <summary>
        /// One animation reused for every swap. SetSwapAnimation stops and clears it before adding
        /// new tracks.
        /// </summary>
        FluxAnimation swapAni = null;
        /// <summary>
        /// The result the inner view returned when the last-item callback was registered.
        /// RegisterLastBindItemCallback reports it.
        /// </summary>
        private bool requestLastItemBind = false;

        /// <summary>
        ///  Layer View Wrapper Constructor
        /// </summary>
        public LayerViewWrapper() : base(LayoutTypes.FlexH)
        {
            this.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            this.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            this.Name = "LayerViewWrapper";

            bgLayout = new Layout(LayoutTypes.FlexH);
            bgLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            bgLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Wrap;
            // Until a view is bound, the wrapper takes its height from the default layer height.
            // UpdateUnitSize replaces this with the view's own height.
            bgLayout.UnitSizeHeight = VPGUIConfig.DEFAULT_LAYER_HEIGHT;
            UnitSize.Height = bgLayout.UnitSize.Height;
            UnitSize.Width = VPGUIConfig.CONTENT_WIDTH;

            Add(bgLayout);
            bgLayout.UpdateLayout();
            UpdateLayout();

            // The 500 ms total covers the longest track, the 500 ms slide used for swap-out. With
            // StopFinal, a Stop call jumps the properties to their target values instead of
            // leaving them half animated.
            swapAni = new FluxAnimation(500)
            {
                EndAction = Animation.EndActions.StopFinal
            };
        }

        ///
        /// <summary> Set swap animation of layer.</summary>
        ///
        /// <param name="opacityValue"> Value of opacity</param>
        /// <param name="unitPositionX"> Value of x posion</param>
        /// <param name="withAni"> Whether to change with animation. Immediately if false.</param>
        /// <param name="swapIn">Whether to control animation for swap in.</param>
        public void SetSwapAnimation(float opacityValue, int unitPositionX, bool withAni, bool swapIn)
        {
            // Stop and Clear come first so that tracks from an earlier swap never run alongside
            // the new ones.
            swapAni.Stop();
            swapAni.Clear();

            // A layout that is not on the window is set directly, because there is nothing to show
            // an animation on.
            if (!GetBGLayout().IsOnWindow)
            {
                withAni = false;
            }

            if (withAni)
            {
                if (swapIn)
                {
                    // Swap-in fades over 200 ms and slides over 400 ms, so the layer is opaque
                    // before it settles. Swap-out uses 100 ms and 500 ms.
                    swapAni.AnimateTo(GetBGLayout(), "Opacity", opacityValue, 0, 200);
                    swapAni.AnimateTo(GetBGLayout(), "UnitPositionX", unitPositionX, 0, 400, VPGUIConfig.ALPHAFUNCTION_FLUX_BASIC);
                    swapAni.Play();
                }
                else
                {
                    swapAni.AnimateTo(GetBGLayout(), "Opacity", opacityValue, 0, 100);
                    swapAni.AnimateTo(GetBGLayout(), "UnitPositionX", unitPositionX, 0, 500, VPGUIConfig.ALPHAFUNCTION_FLUX_BASIC);
                    swapAni.Play();
                }
            }
            else
            {
                // Without animation both values apply at once. BindData and UnBindData use this
                // with (1, 0) to undo any pending swap offset.
                GetBGLayout().Opacity = opacityValue;
                GetBGLayout().UnitPositionX = unitPositionX;
            }
        }

        /// <summary>
        /// Binds a tile to the wrapper. A disposed wrapper or data without a tile is ignored and no
        /// state changes. The flags reach the inner view only when a new view is created.
        /// </summary>
        public void BindData(TileViewModel data, MultiLayerViewModel vm, bool requesetSetBridge, LastItemBindRequestedMode requesetMode)
        {
            if (Disposed)
            {
                return;
            }

            if (data?.Tile == null)
            {
                return;
            }

            if (layerView == null)
            {
                CreateLayerView(data, vm, requesetSetBridge, requesetMode);
            }
            else
            {
                // 변경되는, 혹은 동일한 inner layer view로 변경 될때 체크
                if (currentRootData == data)
                {
                    // The same data object is bound again: only the layer properties are applied
                    // to the existing view, and no reset happens.
                    UpdateLayerView(data);
                }
                else
                {
                    // When the new tile maps to a different layer type, the old view is replaced.
                    // The replacement is always created with requesetSetBridge true.
                    if (currentLayerType != Singleton<LayerTypeManager>.GetInstance().GetLayerType(data?.Tile))
                    {
                        // With usingEvent false the old view is released at once, so the
                        // create below makes the view of the new type.
                        DestroyLayerView(false);
                        CreateLayerView(data, vm, true, requesetMode);
                    }
                    else
                    {
                        // Same type but different data: the existing view is re-targeted instead
                        // of rebuilt.
                        ChangeLayerView(data, vm);
                    }
                }
            }

            currentRootData = data;

            // SwapIn is called on every path where a view exists, including a plain refresh of the
            // same data.
            layerView?.SwapIn();

            UpdateUnitSize();

            // Sends the stored visibility to the current view. updateFlag stays true, but the
            // value stored does not change because it is the same value.
            NotifyVisibilityChange(layerVisible, false, true);

            SetSwapAnimation(1, 0, false, false);
        }

        private void UpdateUnitSize()
        {
            if (layerView == null)
            {
                return;
            }

            // Example: an unfocused height of 30 and a layer gap of 3 give bgLayout 30 and the
            // wrapper 33, so the gap sits below the background inside the wrapper.
            bgLayout.UnitSize.Height = layerView.GetUnFocusedHeight();
            UnitSize.Height = bgLayout.UnitSize.Height + layerView.GetLayerGap();
            UnitSize.Width = VPGUIConfig.CONTENT_WIDTH;

            UpdateLayout();
            SizeChanged();
        }

        private void CreateLayerView(TileViewModel data, MultiLayerViewModel vm, bool requesetSetBridge, LastItemBindRequestedMode requesetMode)
        {
            // Does nothing when a view already exists. BindData and DestroyLayerView(false) make
            // sure this is not the case before the call.
            if (layerView == null)
            {
                FSLogger.InfoC("[%s1]", data.Tile?.ID);

                currentLayerType = Singleton<LayerTypeManager>.GetInstance().GetLayerType(data.Tile);

                layerView = Singleton<LayerTypeManager>.GetInstance().Create(currentLayerType, vm);

                if (layerView != null)
                {
                    // Counts live views; the count is lowered when the view is destroyed.
                    ++CurrentState.ViewPluginLayerCount;
                    // The order matters: views are created in bgLayout first, then the tile
                    // properties are set, and only then are the views reset.
                    layerView.CreateViews(bgLayout);
                    layerView.SetLayerProperty(data.Tile);
                    // The third ResetViews argument is true when a bridge is requested or any
                    // last-item mode other than None is given, and false otherwise.
                    if (requesetSetBridge || requesetMode != LastItemBindRequestedMode.None)
                    {
                        /* for AppsButtons */
                        AddLastItemBindRequestedCallback(requesetMode);
                        layerView.ResetViews(true, null, true);
                    }
                    else
                    {
                        layerView.ResetViews(true, null, false);
                    }
                }
                else
                {
                    FSLogger.ErrorC("LayerView is null");
                }
            }
        }

        /// <summary>
        /// Reports whether the inner view accepted the last-item callback. It stays false when no
        /// Request mode was used.
        /// </summary>
        public bool RegisterLastBindItemCallback()
        {
            return requestLastItemBind;
        }

        /// <summary>
        ///  Add LastItemBindRequestedCallback
        /// </summary>
        public bool AddLastItemBindRequestedCallback(LastItemBindRequestedMode requesetMode)
        {
            /* for Appsbuttons */
            if (requesetMode == LastItemBindRequestedMode.Request)
            {
                // Needs an existing layerView. Only the Request mode registers the callback; the
                // method returns true whatever the mode.
                requestLastItemBind = layerView.AddLastItemBindRequestedCallback(OnLastItemBindRequested);
            }

            return true;
        }

        /// <summary>
        ///  Change layer view with other data when current Layer type is equal to changed Layer type
        /// </summary>
        /// <param name="data">Changed data from existing one</param>
        private void ChangeLayerView(TileViewModel data, MultiLayerViewModel vm)
        {
            if (layerView != null)
            {
                FSLogger.InfoC("[%s1]", data.Tile?.ID);

                // The view model is replaced before the tile properties, so the reset that follows
                // rebuilds against the new model.
                layerView.UpdateViewModel(vm);
                layerView.SetLayerProperty(data.Tile);
                layerView.ResetViews(true, null, true);
            }
        }

        private void UpdateLayerView(TileViewModel data)
        {
            if (layerView != null)
            {
                FSLogger.InfoC("[%s1]", data.Tile?.ID);

                layerView.SetLayerProperty(data.Tile);
            }
        }

        public ListViewModel.Position GetListPosition()
        {
            return layerView.GetListPosition();
        }

        public void UnBindData()
        {
            if (layerView != null)
            {
                // Sends visible false to the view but leaves layerVisible unchanged (updateFlag
                // false), so the next BindData can restore the earlier state.
                NotifyVisibilityChange(false, false, false);

                /* Call Stop player, but not release player when swapping an item from NList */
                layerView.Stop(false);
                SetSwapAnimation(1, 0, false, false);
            }
        }

        protected void SizeChanged()
        {
            if (WrapperSizeChanged != null)
            {
                // The log and the invoke run only when a listener is attached.
                FSLogger.InfoC($"WrapperSizeChanged[%d1][%d2]", this.UnitSizeWidth, this.UnitSizeHeight);
                WrapperSizeChanged?.Invoke(this);
            }
        }

        public Tile GetRootTile()
        {
            return layerView?.GetRootTile();
        }

        public ComponentBase BaseComponent()
        {
            return layerView?.BaseComponent();
        }

        /// <summary>
        /// Request to end long press moiton
        /// </summary>
        public void LongPressEnd()
        {
            layerView?.LongPressEnd();
        }

        public bool SetFocus(bool defaultFocus, Tile curr, bool withAni)
        {
            FSLogger.InfoC("SetFocusTo");

            // Returns false when no view is bound.
            return layerView?.SetFocus(defaultFocus, curr, withAni) ?? false;
        }

        public void LayerVisibleOffset(out int topOffset, out int bottomOffset)
        {
            topOffset = 0;
            bottomOffset = 0;

            var styleData = layerView?.StyleData;

            if (styleData != null)
            {
                // Example: TopPadding 2, ListTopPadding 3, title height 4 and TitleGap 1 give 10.
                // When the title height is 0, the title gap is ignored as well, which gives 5.
                topOffset = styleData.TopPadding + styleData.ListTopPadding + ((styleData.TitleData.Height == 0) ? 0 : styleData.TitleData.Height + styleData.TitleGap);

                // 상단 여백 + Padding + Title + Title Gap + Content + ListLeftPadding (Top + Bottom) + Layer Gap
                bottomOffset = styleData.LayerHeight - topOffset - styleData.ContentHeight + styleData.LayerGap;
            }
        }

        public bool RequestMenu(Tile tile)
        {
            // The wrapper is raised among its siblings before the menu or move request, so the
            // view's feedback is drawn above the neighbouring layers.
            RaiseToTop();
            return layerView?.RequestMenu(tile) ?? false;
        }

        public bool RequestMove(Tile tile, bool timeout = false)
        {
            RaiseToTop();
            return layerView?.RequestMove(tile, timeout) ?? false;
        }

        public bool CancelMoveMode()
        {
            return layerView?.CancelMoveMode() ?? false;
        }

        internal bool TrySetFocus(SetFocusType focusType, int preFocusPositionX = -1)
        {
            return layerView?.TrySetFocus(focusType, preFocusPositionX) ?? false;
        }

        internal bool GetInitState()
        {
            return layerView?.GetInitState() ?? false;
        }

        public int GetMorphingHeight(out bool morphing)
        {
            morphing = false;
            // morphing is set to false first, so it has a defined value when no view exists;
            // otherwise the view sets it.
            return layerView?.GetMorphingHeight(out morphing) ?? 0;
        }

        public bool IsNeedDelayMorphingWithLongPress()
        {
            return layerView?.IsNeedDelayMorphingWithLongPress() ?? false;
        }
        public bool ControlLayer(Command command, CommandArgs commandArgs = null)
        {
            // CheckVisibility is the only command accepted without a view, because
            // NotifyVisibilityChange can still record the flag. Every other command returns early.
            if (command != Command.CheckVisibility && layerView == null)
            {
                return false;
            }

            switch (command)
            {
                case Command.UnSubscribeKeyEvent:
                    break;

                case Command.Reset:
                    layerView.ResetLayerList();
                    break;

                case Command.OnShow:
                    layerView.OnShow(false);
                    break;

                case Command.OnHide:
                    layerView.OnHide();
                    // After hiding, visibility false is stored (updateFlag true), so a later
                    // BindData keeps the layer hidden.
                    NotifyVisibilityChange(false, false, true);
                    break;

                case Command.OnRelayout:
                    layerView.OnRelayout();
                    // The view may change height on relayout, so the wrapper size is recomputed
                    // and listeners are told.
                    UpdateUnitSize();
                    break;

                case Command.OnReloadLayer:
                    layerView.ReloadView();
                    break;

                case Command.OnHideAfterAnimation:
                    layerView.OnHideAfterAnimation();
                    break;

                case Command.OnEnlargeChanged:
                    layerView.OnEnlargeChanged();
                    break;

                case Command.OnHighContrastChanged:
                    layerView.OnHighContrastChanged();
                    break;

                case Command.CheckVisibility:
                    // param1 is the visibility and param2 the bridge flag, both false when absent.
                    // Both must be boolean values or the casts throw.
                    NotifyVisibilityChange((bool)(commandArgs?.param1 ?? false), (bool)(commandArgs?.param2 ?? false));
                    break;

                case Command.UpdateDummyResource:
                    layerView.UpdateDummyResource((bool)(commandArgs?.param1 ?? false));
                    break;

                case Command.Destroy:
                    layerView.OnHide();
                    break;

                case Command.PaddingChanged:
                    layerView.PaddingChanged();
                    break;

                case Command.SetDim:
                    layerView.SetDim((bool)(commandArgs?.param1 ?? false));
                    break;

                case Command.NeedUpdateLayout:
                    // Runs only when arguments are given. param1 must then hold a boolean.
                    if (commandArgs != null)
                    {
                        layerView.NeedUpdateLayout((bool)commandArgs.param1);
                    }

                    break;

                case Command.CancelMoveMode:
                    layerView.CancelMoveMode();
                    break;
                
                case Command.Stop:
                    layerView.Stop(false);
                    break;
                
                case Command.Start:
                    layerView.Start();
                    break;
                
                case Command.ScrollStarted:
                    layerView.ScrollStarted();
                    break;
                
                case Command.ScrollFinished:
                    layerView.ScrollFinished();
                    break;
              
                case Command.ShowInformation:
                    {
                        // Views of other types ignore this command.
                        CommonNListLayerView commonListLayerView = layerView as CommonNListLayerView;
                        if (commonListLayerView != null)
                        {
                            commonListLayerView.ShowInformation(true);
                        }
                        break;
                    }

                case Command.HideInformation:
                    {
                        CommonNListLayerView commonListLayerView = layerView as CommonNListLayerView;
                        if (commonListLayerView != null)
                        {
                            commonListLayerView.HideInformation(true);
                        }
                        break;
                    }

                case Command.OnFocusTransition:
                    // Runs only when both param1 and param2 hold FocusState values. param3
                    // defaults to true.
                    if (commandArgs?.param1 is FocusState from && commandArgs?.param2 is FocusState to)
                    {
                        layerView?.OnFocusTransition(from, to, (bool)(commandArgs?.param3 ?? true));
                    }
                    break;

                case Command.RequestTabChange:
                    if (layerView is TabNListLayerView tabView)
                    {
                        // Missing arguments become group 0, item 0 and animation on.
                        tabView.RequestTabChange((int)(commandArgs?.param1 ?? 0), (int)(commandArgs?.param2 ?? 0), (bool)(commandArgs?.param3 ?? true));
                    }
                    break;
            }
            // The result is false on every path, including handled commands.
            return false;
        }

        public void OnItemClick(Tile tile)
        {
            layerView?.OnItemClick(tile);
        }

        public bool CheckBottomLayer()
        {
            // A root tile whose ID starts with this prefix counts as the bottom layer.
            if (layerView.GetRootTile()?.ID != null && layerView.GetRootTile().ID.StartsWith("s/terra.bottom"))
            {
                return true;
            }

            return false;
        }

        public void NotifyVisibilityChange(bool visible, bool controlBridge = false, bool updateFlag = true)
        {
            // The flag is stored before the null check, so visibility set while no view exists is
            // kept for the next BindData.
            if (updateFlag)
            {
                layerVisible = visible;
            }

            if (layerView == null)
            {
                return;
            }

            if (controlBridge)
            {
                // The bridge call runs before the visibility notice and is always made with true.
                layerView.ControlBridge(true);
            }

            layerView.NotifyVisibilityChange(GetRootTile(), visible);
        }

        public void StopImmersiveBanner()
        {
            if (layerView is TopImmersiveBannerLayerView topView)
            {
                // ScrollStarted is the call used to stop the top immersive banner.
                topView.ScrollStarted();
            }
        }

        public bool IsReadyMoveMode(Tile tile)
        {
            if (layerView is EditModeNListLayerView editView)
            {
                // Move mode is ready only for edit-mode views that already have an item view
                // loaded for this tile.
                if (editView.GetLoadedItemView(tile) != null)
                {
                    return true;
                }
            }
            return false;
        }

        public bool IsSelectMode()
        {
            if (layerView is AppEditNListLayerView appEditView)
            {
                return appEditView.IsSelectedMode();
            }
            return false;
        }

        public void ShowToastPopupOnBaseComponent(PopupToast toastPopup)
        {
            if (layerView is AppEditNListLayerView appEditView)
            {
                // The toast is attached to the base component only while the app-edit view is in
                // select mode.
                if(appEditView.IsSelectedMode())
                {
                    FSLogger.InfoC("Attach ToastPopup");
                    appEditView.BaseComponent()?.Attach(toastPopup);
                    toastPopup.UpdateLayout();
                }
            }
        }

        protected override void Dispose(DisposeTypes type)
        {
            if (Disposed)
            {
                return;
            }

            // Owned children are released only on explicit disposal, and a disposed wrapper
            // returns at once.
            if (type == DisposeTypes.Explicit)
            {
                DisposeItem();
            }
            base.Dispose(type);
        }

        public void DisposeItem()
        {
            // The inner view is stopped first, then bgLayout and the animation are disposed and
            // their fields erased.
            DestroyLayerView();

            EraseUtil.DisposeAndErase(ref bgLayout);
            EraseUtil.DisposeAndEraseAni(ref swapAni);
        }

        public void SetMorphingWidth()
        {
            layerView?.SetMorphingWidth();
        }

        public Layout GetBGLayout()
        {
            return bgLayout;
        }

        public void RequestTabChange(int groupIndex, int itemIndex, bool withAni = false)
        {
            if (layerView is TabNListLayerView tabView)
            {
                tabView.RequestTabChange(groupIndex, itemIndex, withAni);
            }
        }

        private void DestroyLayerView(bool usingEvent = true)
        {
            if (layerView != null)
            {
                FSLogger.InfoC("DestroyLayerView %s1", currentRootData?.Tile?.ID);

                // Stopped now; the release itself is left to the event queue unless usingEvent is false.
                layerView.Stop(false);

                if (usingEvent)
                {
                    // Queued release: the count, OnDestroy, the null assignment and the clearing
                    // of the callback happen later. Until then layerView still points to the
                    // stopped view.
                    FSEventManager.Send<FSEventManager.Object>(o => { --CurrentState.ViewPluginLayerCount; layerView?.OnDestroy(); layerView = null; OnLastItemBindRequested = null; }, null, FSEventManager.Priority.Mid);
                }
                else
                {
                    // Released at once for the rebind that follows; the callback its caller has
                    // just set is kept for the new view.
                    --CurrentState.ViewPluginLayerCount; layerView.OnDestroy(); layerView = null;
                }

                // These are cleared at once on both paths, so a BindData issued before the queued
                // release runs finds no current data or type.
                currentLayerType = null;
                currentRootData = null;
            }
        }

        public bool IsLayerInEditMode()
        {
            if (layerView == null) 
            {
                return false;
            }

            return layerView.IsLayerInEditMode();
        }
    }
}
