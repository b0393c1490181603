/*
 * Wraps one view-plugin page, made by the shared ViewPluginPageManager, inside a full-size
 * vertical flex layout placed on a background layout. CreateView comes first: it builds the
 * layout, creates the page for the tile, records the element type, increments the global page
 * count and initialises page state. UpdateViewPluginPage reuses the page when the tile ID and
 * element type match; otherwise it destroys and recreates the page, and can optionally restart and
 * reshow it. Most other members forward lifecycle, focus and state notifications to the current
 * page and do nothing when there is none. The onShow and skipUpdateLayout fields let a rotation
 * that arrives while the view is hidden put off the background relayout until the next OnShow.
 */
using System;

using Tizen.TV.FLUX.Component;
using Tizen.TV.FLUX;

using Tizen.TV.Service.CoBA.Common;

using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.TV.Service.ViewPlugin.Page;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    /// <summary>
    /// PageView class which contains ViewPluginPage and related layer
    /// </summary>
    internal class PageView
    {
        /// <summary>
        /// PageView Extension element information
        /// </summary>
        public class PageViewExtension
        {
            public string type { get; set; } = null;
        }

        /// <summary>
        /// This shared singleton creates, updates and destroys the pages.
        /// </summary>
        protected ViewPluginPageManager vpPageManager = null;
        protected ViewPluginPageBase currentPage = null;

        private Layout bgLayout = null;
        private Layout pageLayout = null;
        private Tile parentTile = null;
        /// <summary>
        /// True between OnShow and OnHide. UpdateViewPluginPage and OnAngleChanged read it.
        /// </summary>
        private bool onShow = false;
        /// <summary>
        /// Set when a rotation arrives while the view is hidden, so that OnShow can run the
        /// relayout that was put off.
        /// </summary>
        private bool skipUpdateLayout = false;
        /// <summary>
        /// Element type of the tile the current page was made for. IsSameTypePage compares against
        /// it, and DestroyView clears it.
        /// </summary>
        private string currentViewPluginType = null;

        public PageView()
        {
            vpPageManager = Tizen.TV.Service.CoBA.Common.Singleton<ViewPluginPageManager>.GetInstance();
        }

        internal Layout GetPageLayout()
        {
            return pageLayout;
        }

        internal Tile GetParentTile()
        {
            return parentTile;
        }

        /// <summary>
        /// Only the element type is compared. A null tile or element gives a null type, which
        /// counts as a match when no type is recorded, for example after DestroyView (null == null
        /// is true).
        /// </summary>
        internal bool IsSameTypePage(Tile updateTile)
        {
            FSLogger.InfoC("CurrentType[%s1] =? updateType[%s2]", s1: currentViewPluginType, s2: updateTile?.CurrentElement?.Type);
            if( updateTile?.CurrentElement?.Type == currentViewPluginType )
            {
                return true;
            }
            return false;
        }

        internal bool CreateView(Layout bgLayout, Tile parentTile)
        {
            this.bgLayout = bgLayout;
            this.parentTile = parentTile;

            pageLayout = new Layout(LayoutTypes.FlexV);
            pageLayout.Name = "bgFrame_" + parentTile.ID;
            pageLayout.LayoutParam.ItemGap = 0;
            pageLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            pageLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            pageLayout.LayoutParam.Align = Aligns.Center;

            bgLayout.Add(pageLayout);
            bgLayout.UpdateLayout();

            currentPage = vpPageManager.Create(pageLayout, parentTile);
            // On failure, DestroyView disposes the layout. The page count is not incremented,
            // which matches DestroyView decrementing it only when a page exists.
            if( currentPage == null )
            {
                DestroyView();
                return false;
            }
            else
            {
                // This increment is paired with the decrement in DestroyView.
                currentViewPluginType = parentTile.CurrentElement?.Type;
                CurrentState.ViewPluginPageCount++;
            }

            // Passing true sends InitTabIndex before InitState.
            InitState(true);

            return true;
        }

        /// <summary>
        /// A page is reusable only when the tile has the current parent tile's ID and the same
        /// element type. The method returns false when there is no parent tile or its ID is blank.
        /// </summary>
        internal bool CheckPageReusability(Tile checkTile)
        {
            string currentTileID = GetParentTile()?.ID;
            if( checkTile == null || String.IsNullOrWhiteSpace(currentTileID) )
            {
                return false;
            }

            if( currentTileID == checkTile.ID && IsSameTypePage(checkTile) )
            {
                FSLogger.InfoC("IsSameTypePage");
                return true;
            }

            return false;
        }
        internal void UpdateViewPluginPage(Tile parentTile, bool withState = false)
        {
            if( parentTile == null )
            {
                return;
            }

            // Example: same ID with types "A" and "A" updates the page in place through the
            // manager. Same ID with types "A" and "B" destroys the page and creates a new one.
            if( CheckPageReusability(parentTile) )
            {
                FSLogger.InfoC("Reuse CurrentPage");
                Update(parentTile);
            }
            else
            {
                // Replacing one page with another leaves ViewPluginPageCount unchanged.
                if( currentPage != null )
                {
                    vpPageManager.Destroy(currentPage);
                    currentPage = null;
                }

                // If Create returns null, currentPage stays null and the null-conditional
                // forwarders below do nothing.
                currentPage = vpPageManager.Create(pageLayout, parentTile);
                currentViewPluginType = parentTile.CurrentElement?.Type;

                // With withState, the new page is started. If the view is currently shown, the
                // page is also shown and the layout's opacity is reset.
                if( withState )
                {
                    Start();
                    if( onShow )
                    {
                        FSLogger.InfoC("CurrentPage is shown");
                        OnShow();
                        if( pageLayout != null )
                        {
                            pageLayout.Opacity = 1f;
                        }

                        // Focus moves to the page only for the LastTile or RestoreToSource focus
                        // types. The request is passed through FSEventManager at mid priority
                        // rather than sent directly.
                        if( CurrentState.ReturnFocusType() == FocusType.LastTile ||
                            CurrentState.ReturnFocusType() == FocusType.RestoreToSource )
                        {
                            FSEventManager.Send<FSEventManager.Object>(q => {
                                FSLogger.InfoC("TrySetFocus to Page");
                                ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_SET_FOCUS_TO_PAGE, true);
                            }, priority: FSEventManager.Priority.Mid);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Teardown is handed to FSEventManager.Send as a callback at mid priority rather than done
        /// inline.
        /// </summary>
        internal void DestroyView()
        {
            FSEventManager.Send<FSEventManager.Object>(q => {
                EraseUtil.DisposeAndEraseLayout(ref pageLayout);

                if( currentPage != null )
                {
                    if( currentPage.RootTile == null )
                    {
                        FSLogger.DebugC("Destory, RootTile is null");
                    }
                    else
                    {
                        FSLogger.DebugC("Destory, %s1", s1: currentPage.RootTile.ID);
                    }

                    // The count is decremented only when a page exists, balancing the increment in
                    // CreateView.
                    CurrentState.ViewPluginPageCount--;
                    vpPageManager.Destroy(currentPage);
                    currentPage = null;
                    currentViewPluginType = null;
                }
            }, priority: FSEventManager.Priority.Mid);
        }

        internal void Start()
        {
            currentPage?.Start();
        }

        internal void Stop(bool keepVM)
        {
            currentPage?.Stop(keepVM);
        }

        /// <summary>
        /// parentTile is replaced even when there is no page to update.
        /// </summary>
        internal void Update(Tile tile)
        {
            parentTile = tile;
            if( currentPage != null )
            {
                vpPageManager.Update(currentPage, tile);
            }
        }

        /// <summary>
        /// This and the request methods below return false when there is no page or when the page
        /// returns false. The ?? false turns a missing page into false.
        /// </summary>
        internal bool SetFocus(bool defaultFocus, Tile currentTile, bool withAni)
        {
            if( currentPage?.SetFocus(defaultFocus, currentTile, withAni) ?? false )
            {
                return true;
            }

            return false;
        }

        internal bool RequestMove(Tile tile, bool timeout = false)
        {
            if( currentPage?.RequestMove(tile, timeout) ?? false )
            {
                return true;
            }

            return false;
        }

        internal bool RequestMenu(Tile tile)
        {
            if( currentPage?.RequestMenu(tile) ?? false )
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Forwarded as the "ShowLauncherToastPopup" state change, with the popup as its argument.
        /// </summary>
        internal void ShowLauncherToastPopup(PopupToast popup)
        {
            currentPage?.OnStateChanged("ShowLauncherToastPopup", popup);
        }

        internal bool CancelMoveMode()
        {
            if( currentPage?.CancelMoveMode() ?? false )
            {
                return true;
            }
            return false;
        }

        internal void OnFocusTransition(FocusState oldFocus, FocusState newFocus, bool animate)
        {
            currentPage?.OnFocusTransition(oldFocus, newFocus, animate);
        }

        /// <summary>
        /// Clears the low-memory state before showing, then runs the relayout that OnAngleChanged
        /// put off.
        /// </summary>
        internal void OnShow(bool withAni = true)
        {
            LowMemory(false);

            pageLayout?.Show();
            currentPage?.Show(withAni);
            onShow = true;
            if( skipUpdateLayout )
            {
                bgLayout?.UpdateLayout();
                skipUpdateLayout = false;
            }
        }

        /// <summary>
        /// Clearing onShow makes later rotations put off their relayout.
        /// </summary>
        internal void OnHide(bool skipHide = false)
        {
            pageLayout?.Hide();
            currentPage?.Hide();
            onShow = false;
        }

        internal void LowMemory(bool lowMemory)
        {
            currentPage?.OnStateChanged("LowMemory", lowMemory);
        }

        /// <summary>
        /// Transfer the highcontrast change state info.
        /// </summary>
        internal void OnHighContrastChanged()
        {
            currentPage?.OnStateChanged("OnHighContrastChanged");
        }

        internal void OnEnlargeChanged()
        {
            currentPage?.OnStateChanged("OnEnlargeChanged");
        }

        /// <summary>
        /// Example: a rotation while hidden sets skipUpdateLayout. The next OnShow then calls
        /// bgLayout.UpdateLayout once and clears the flag.
        /// </summary>
        internal void OnAngleChanged(UnitSize windowSize)
        {
            currentPage?.OnStateChanged("OnAngleChanged", windowSize);
            if( onShow )
            {
                bgLayout?.UpdateLayout();
            }
            else
            {
                skipUpdateLayout = true;
            }
        }

        internal void OnMoveModeChanged(bool start)
        {
            currentPage?.OnStateChanged("OnMoveModeChanged", start);
        }

        internal void OnDimStateChanged(bool isDim)
        {
            currentPage?.OnStateChanged("OnDimStateChanged", isDim);
        }

        internal void OnItemClick(Tile tile)
        {
            currentPage?.OnStateChanged("OnItemClick", tile);
        }

        /// <summary>
        /// In portrait mode the widget manager's image toast popup is updated first. The page is
        /// notified in both cases.
        /// </summary>
        internal void OnPartialChanged(bool enable)
        {
            if( CurrentState.PortraitMode )
            {
                WidgetManager widgetManager = Singleton.Resolve<WidgetManager>();
                widgetManager.UpdateImageToastPopup(enable);
            }
            currentPage?.OnStateChanged("OnPartialChanged", enable);
        }

        /// <summary>
        /// Passing true sends InitTabIndex and then InitState; passing false sends only InitState.
        /// </summary>
        internal void InitState(bool withTab)
        {
            if( withTab )
            {
                currentPage?.OnStateChanged("InitTabIndex");
                currentPage?.OnStateChanged("InitState");
            }
            else
            {
                currentPage?.OnStateChanged("InitState");
            }
        }

        /// <summary>
        /// The focused tile is forwarded to the page as the "CurrentFocusTile" state change.
        /// </summary>
        internal void CurrentFocusTile(Tile tile)
        {
            currentPage?.OnStateChanged("CurrentFocusTile", tile);
        }

        internal void ShowToastPopupState()
        {
            currentPage?.OnStateChanged("ShowToastPopupState");
        }
    }
}
