/*
 * Builds and runs the category page area of a full view, keeping one PageView per category Tile
 * and swapping between them as the view model's current tile changes. CreateController must run
 * first: it sets parentVM and builds the layout tree that LoadPage, SetDim and the other calls
 * rely on. LoadPage either refreshes the page already shown or calls SwapPage, which moves the old
 * page into swapPage and picks a cached or new page. SwapPage then either shows that page at once
 * or starts a 100 ms polling timer that waits for CurrentState's page-loading-completed event, and
 * falls back to the old page after a tick limit. Old pages are released later by a second timer
 * that works one way when ANDROID_TV_FLAG is set and another way when it is not. A floating page
 * can sit above the current page, and a dim overlay, a touch layer and lifecycle forwarding to
 * both pages are handled here too.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.UIFW.UIConfig;
using Tizen.TV.FLUX;
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.TV.Service.ViewPlugin.Page;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Service.ViewPlugin.Data;
using Tizen.Tv.App.CoBA.Edenview.NUI;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Layout = Tizen.TV.FLUX.Component.Layout;
using Timer = Tizen.NUI.Timer;
namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    internal class CategoryController : PageControllerBase
    {
        /// <summary>
        /// Supplies the current and focused tile; assigned in CreateController, and LoadPage,
        /// Switch, SwitchFocus, HideLoading and DestroyAllPage dereference it without a null check.
        /// </summary>
        private FullViewModel parentVM = null;
        /// <summary>
        /// Cache of pages keyed by category Tile. SwapPage adds an entry only when it has to create
        /// a new page; DestroyPage and DestroySwapPage remove entries, so a tile with an entry can
        /// be shown again without building its view.
        /// </summary>
        private Dictionary<Tile, PageView> categoryPageView = new Dictionary<Tile, PageView>();
        /// <summary>
        /// FIFO of tiles whose pages left the screen, filled only when ANDROID_TV_FLAG is off. It
        /// is drained one tile per destroySwapPageTimer tick, or all at once by DestroyAllPage.
        /// </summary>
        private Queue<Tile> destroyCateogryList = new Queue<Tile>();
        /// <summary>
        /// Overlay page created by LoadFloatingPage; it is never put in categoryPageView, so
        /// destroying it does not touch the category cache.
        /// </summary>
        private PageView floatingPage = null;
        /// <summary>
        /// The page that is shown or being loaded; during an animated swap it stays transparent
        /// until OnLoadCurrentPage reveals it.
        /// </summary>
        private PageView currentPage = null;
        /// <summary>
        /// The previously current page, kept after a swap so it can be hidden once the new page is
        /// ready or restored if loading times out.
        /// </summary>
        private PageView swapPage = null;
        private Layout bgLayout = null;
        private Layout categoryBGDimLayout = null;
        private Layout categoryDimLayout = null;
        private PageLoadingView loadingView = null;
        private Layout pageBGFlexH = null;
        private Layout touchBgLayout = null;
        private Layout touchLayout = null;
        private Layout pageLayout = null;
        /// <summary>
        /// Polling timer whose Tick handler OnLoadCurrentPage returns true to keep ticking. If
        /// LAUNCH_TIMEOUT_TICK were 30, tickCount would first exceed it on tick 31, about 3.1 s
        /// after Start.
        /// </summary>
        private Timer pageLoadingTimer = new Timer(100);
        private FluxAnimation spreadAnimation = null;
        /// <summary>
        /// Created in the constructor; its interval and tick action depend on ANDROID_TV_FLAG.
        /// </summary>
        private Timer destroySwapPageTimer = null;
        /// <summary>
        /// True while a newly swapped-in page has not reported completion. InitFlag sets it;
        /// PageLoadingCompleted, SwapPage and the timeout branch of OnLoadCurrentPage clear it.
        /// </summary>
        private bool unLoadedCurrentPage = false;
        /// <summary>
        /// Number of polls since the last InitFlag or ShowCurrentPage; compared against
        /// GUIDef.LAUNCH_TIMEOUT_TICK.
        /// </summary>
        private int tickCount = 0;
        /// <summary>
        /// Set when a delayed page is revealed, so that with ANDROID_TV_FLAG on, FocusChanged knows
        /// swapPage still has to be destroyed; DestroySwapPage clears it.
        /// </summary>
        private bool needToDestroy = false;
        /// <summary>
        /// Last dim state applied by SetDim, which ignores requests that match it.
        /// </summary>
        private bool shownDim = false;
        /// <summary>
        /// Picks the release strategy for old pages: with ANDROID_TV_FLAG a one-shot 2000 ms timer
        /// destroys the single swapPage, otherwise a 5000 ms timer drains destroyCateogryList.
        /// </summary>
        public CategoryController()
        {
            if( DataDef.ANDROID_TV_FLAG)
            {
                if (destroySwapPageTimer == null)
                {
                    destroySwapPageTimer =new Timer(2000);
                    // Returning false stops the timer after one tick, so each Start yields at most
                    // one DestroySwapPage call.
                    destroySwapPageTimer.Tick += (source, e) =>
                    {
                        DestroySwapPage();
                        return false;
                    };
                }
            }
            else
            {
              if (destroySwapPageTimer == null)
              {
                  destroySwapPageTimer = new Timer(5000);
                  // The timer repeats while DestroyOtherCategoryPage finds a queued tile. With
                  // three tiles queued, the ticks at 5, 10 and 15 s each remove one, and the tick
                  // at 20 s finds the queue empty and stops the timer.
                  destroySwapPageTimer.Tick += (source, e) =>
                  {
                      return DestroyOtherCategoryPage();
                  };
              }
            }
        }

        /// <summary>
        /// The layout tree is bgLayout &gt; pageBGFlexH &gt; pageLayout, and pageLayout holds the
        /// dim layers, the loading view, page views and touchBgLayout &gt; touchLayout. The
        /// pageLoadingCompleted subscription comes before the null check, so it stays in place even
        /// when the early return leaves the layouts null.
        /// </summary>
        internal override void CreateController(ListViewModel vm, object parent, object secendParent)
        {
            CurrentState.pageLoadingCompleted += PageLoadingCompleted;

            parentVM = vm as FullViewModel;
            bgLayout = parent as Layout;
            if (parentVM == null || bgLayout == null)
            {
                FSLogger.Exception(new Exception("parentVM == null || bgLayout == null !!!!"));
                return;
            }

            pageBGFlexH = new Layout(LayoutTypes.FlexH)
            {
                Name = "pagebgFlexH",
            };
            pageBGFlexH.LayoutParam.Rearrange = RearrangeRules.Horizontal;
            pageBGFlexH.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            pageBGFlexH.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            pageBGFlexH.LayoutParam.ItemGap = 0;

            bgLayout.Add(pageBGFlexH);

            pageLayout = new Layout(LayoutTypes.Absolute)
            {
                Name = "contentLayout",
                UnitSize = new UnitSize(GUIDef.WINDOW_UNIT_WIDTH, GUIDef.WINDOW_UNIT_HEIGHT),
            };
            pageLayout.LayoutParam.ItemGap = 0;
            pageLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            pageLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            pageLayout.LayoutParam.Align = Aligns.TopCenter;
            // pageLayout does not dispatch touch or gesture events itself; its key events go to
            // OnKeyEvent, and touch is taken by the inner touchLayout.
            pageLayout.DispatchTouchEvents = false;
            pageLayout.DispatchGestureEvents = false;
            pageLayout.KeyEvent += OnKeyEvent;

            // Must run after pageLayout is created, because CreateDimLayout adds the dim layers
            // into pageLayout.
            CreateDimLayout();

            pageBGFlexH.Add(pageLayout);

            // Only subscribed here; SwapPage starts the timer when an animated swap begins.
            pageLoadingTimer.Tick += OnLoadCurrentPage;
            loadingView = new PageLoadingView(pageLayout);

            CurrentState.FocusChanged += FocusChanged;

            touchBgLayout = new Layout(LayoutTypes.FlexV)
            {
                Name = "touchBgLayout",
                UnitSize = GUIDef.DEFAULT_CONTENT_VIEW_UNITSIZE
            };
            touchBgLayout.LayoutParam.ItemGap = 0;
            // The background layer does not dispatch touches itself. OnFocusTransition shows it
            // and raises it to the top only while the page has focus, so its child touchLayout
            // receives taps over the page.
            touchBgLayout.DispatchTouchEvents = false;
            touchBgLayout.DispatchGestureEvents = false;
            touchBgLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            touchBgLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            touchBgLayout.LayoutParam.Align = Aligns.TopCenter;
            touchBgLayout.UpdateLayout();
            pageLayout.Add(touchBgLayout);

            touchLayout = new Layout(LayoutTypes.FlexV)
            {
                Name = "touchLayout",
                UnitSize = GUIDef.DEFAULT_CONTENT_VIEW_UNITSIZE
            };
            touchLayout.LayoutParam.ItemGap = 0;
            touchLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            touchLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            touchLayout.LayoutParam.Align = Aligns.TopCenter;
            touchLayout.TouchEvent += TouchLayoutTouchEvent;
            touchLayout.UpdateLayout();
            touchBgLayout.Add(touchLayout);
        }

        /// <summary>
        /// Consumes a primary-button press-down only when the page is already focused, and re-sends
        /// focus-to-page; any other touch returns false and continues to other handlers.
        /// </summary>
        private bool TouchLayoutTouchEvent(object source, View.TouchEventArgs e)
        {
            if (e.Touch.GetMouseButton(0) == MouseButton.Primary)
            {
                if (e.Touch.GetState(0) == PointStateType.Down)
                {
                    if (CurrentState.IsFocused(FocusType.Page))
                    {
                        ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_SET_FOCUS_TO_PAGE, null);
                        return true;
                    }
                }
            }

            return false;
        }

        public PageView GetFloatingPage()
        {
            return floatingPage;
        }

        /// <summary>
        /// Any focus change with a focused tile sends a boost request. The rest decides when old
        /// pages are released: with ANDROID_TV_FLAG a pending swapPage is destroyed at once if the
        /// page has focus, and otherwise 2 s after the last focus change. Without the flag, focus
        /// on the page or system bar pushes back the 5 s queue-draining timer.
        /// </summary>
        private void FocusChanged()
        {
            FSLogger.DebugC("FocusChanged - START");
            if (CurrentState.FocusedTile != null)
            {
                BoostingControl.GetInstance().BoostRequestByKey(0, false);
            }

            if ( DataDef.ANDROID_TV_FLAG )
            {
                if ( needToDestroy )
                {
                    FSLogger.DebugC("Destroy SwapPage");
                    if (CurrentState.IsFocused(FocusType.Page))
                    {
                        DestroySwapPage();
                    }
                    else
                    {
                        // Stop followed by Start restarts the countdown from the full interval
                        // instead of continuing an earlier one.
                        destroySwapPageTimer.Stop();
                        destroySwapPageTimer.Start();
                    }
                }
            }
            else
            {
             if (CurrentState.IsFocused(FocusType.Page) || CurrentState.IsFocused(FocusType.SystemBar))
             {
                  FSLogger.DebugC("Reset DestroySwapPageTimer");
                  destroySwapPageTimer.Stop();
                  destroySwapPageTimer.Start();
             }
            }
            FSLogger.DebugC("FocusChanged - End");
        }

        /// <summary>
        /// Handles key-down only. A return of true consumes the key; most branches close an open
        /// floating page first.
        /// </summary>
        private bool OnKeyEvent(object sender, View.KeyEventArgs e)
        {
            if (e.Key.State == Key.StateType.Down)
            {
                FSLogger.DebugC("OnKeyEvent.ContentView Key : %s1", e.Key.KeyPressedName);
                switch (e.Key.KeyPressedName)
                {
                    // Home closes the floating page and focuses the page with the Accelerator
                    // focus type, always consuming the key.
                    case "XF86Home":
                        {
                            if (floatingPage != null)
                            {
                                DestroyFloatingPage();
                            }

                            ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_SET_FOCUS_TO_PAGE, SetFocusToPageType.Accelerator);
                            return true;
                        }
                    // Back is consumed only when it closes a floating page; with no floating page
                    // it returns false so other handlers can act.
                    case "XF86Back":
                        {
                            if (floatingPage != null)
                            {
                                DestroyFloatingPage();

                                ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_SET_FOCUS_TO_PAGE, null);
                                return true;
                            }
                            return false;
                        }
                    case "XF86AndroidMenu":
                        {
                            if (floatingPage != null)
                            {
                                DestroyFloatingPage();
                            }

                            ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_SET_FOCUS_TO_SIDEBAR, GUIDef.SETTING_TILE_ID);
                            return true;
                        }
                    case "XF86KeyQuickSetting":
                        {
                            if (floatingPage != null)
                            {
                                DestroyFloatingPage();
                            }
                            ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_KEY, new ViewEventArgs("quicksetting_key"));
                            return true;
                        }
                    // Display closes the floating page but returns false, so the key still reaches
                    // other handlers.
                    case "XF86Display":
                        {
                            if (floatingPage != null)
                            {
                                DestroyFloatingPage();
                            }
                            return false;
                        }
                    case "Right":
                    case "Left":
                        {
                            return FocustoSideBar(e.Key.KeyPressedName);
                        }
                    // Up and Down are consumed with no action, so they do not travel past the page
                    // layer.
                    case "Up":
                    case "Down":
                        {
                            return true;
                        }
                }
            }

            return false;
        }

        /// <summary>
        /// Moves focus to the sidebar only for the key that points toward it: Left in LTR, Right in
        /// RTL. It returns true in every case, so the opposite horizontal key is swallowed too.
        /// </summary>
        private bool FocustoSideBar(string key)
        {
            if (SystemProperty.Instance.UIDirection == UIDirection.RTL && key == "Right" ||
                SystemProperty.Instance.UIDirection == UIDirection.LTR && key == "Left")
            {
                ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_SET_FOCUS_TO_SIDEBAR, null);
            }

            return true;
        }

        /// <summary>
        /// Clearing unLoadedCurrentPage is the signal that OnLoadCurrentPage polls for; on its next
        /// tick the new page is revealed.
        /// </summary>
        private void PageLoadingCompleted()
        {
            FSLogger.DebugC("PageLoadingCompleted");

            if (unLoadedCurrentPage)
            {
                unLoadedCurrentPage = false;
            }
        }

        /// <summary>
        /// Refreshes the page only when the updated tile is the current page's parent tile; updates
        /// for other tiles are ignored.
        /// </summary>
        public void UpdateCategory(Tile updateTile)
        {
            FSLogger.InfoC("[%s1]", updateTile?.ID);
            if (currentPage != null && currentPage.GetParentTile() == updateTile)
            {
                currentPage.UpdateViewPluginPage(updateTile, true);
            }

        }

        /// <summary>
        /// Runs every 100 ms after an animated swap and has three outcomes. Once the load is
        /// reported it hides swapPage, reveals the new page and moves focus, then returns false to
        /// stop. Past the tick limit it restores the previous page and also stops. Otherwise it
        /// returns true and polls again.
        /// </summary>
        bool OnLoadCurrentPage(object o, Timer.TickEventArgs args)
        {
            tickCount++;
            FSLogger.DebugC("OnLoadCurrentPage tickCount : %d1", tickCount);
            if (!unLoadedCurrentPage)
            {
                FSLogger.InfoC("Success OnLoadCurrentPage. Show next page.");
                // The old page is hidden and reset but not destroyed; DestroySwapPage or the queue
                // timer releases it later.
                swapPage?.OnHide(true);
                swapPage?.InitState(true);

                ShowCurrentPage();
                HideLoading();

                // Default focus is used unless the launch app-control arguments contain an "appId"
                // key.
                bool isDefaultPage = true;
                if (GUIDef.ArgsAppControl?.control?.ContainsKey("appId") == true)
                {
                    isDefaultPage = false;
                }
                FSLogger.InfoC("default focus: %s1", isDefaultPage ? "T" : "F");

                needToDestroy = true;
                if (!GUIDef.CATEGORY_TAB_MODE)
                {
                    // NEXT_FOCUS_ID is used once: after the focus event carries it, it is set back
                    // to null.
                    if (string.IsNullOrEmpty(GUIDef.NEXT_FOCUS_ID))
                    {
                        ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_SET_FOCUS_TO_PAGE, isDefaultPage);
                    }
                    else
                    {
                        FSLogger.InfoC("GUIDef.NEXT_FOCUS_ID: %s1", GUIDef.NEXT_FOCUS_ID );
                        ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_SET_FOCUS_TO_PAGE, new ViewEventArgs(false, GUIDef.NEXT_FOCUS_ID));
                        GUIDef.NEXT_FOCUS_ID = null;
                    }
                }

                return false;
            }
            else if (tickCount > GUIDef.LAUNCH_TIMEOUT_TICK)
            {
                FSLogger.ErrorC("Fail OnLoadCurrentPage.");
                unLoadedCurrentPage = false;
                currentPage = swapPage;
                swapPage = null;
                ShowCurrentPage();
                currentPage?.Start();
                // A restored page with a tile ID is announced as the default selection and
                // focused; when there is none, for example when no earlier page existed, focus
                // goes to the sidebar.
                if(currentPage?.GetParentTile()?.ID != null)
                {
                    ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.DefaultSelectedComponent, currentPage?.GetParentTile()?.ID);
                    if (!GUIDef.CATEGORY_TAB_MODE)
                    {
                        ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_SET_FOCUS_TO_PAGE, true);
                    }
                }
                else
                {
                    ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_SET_FOCUS_TO_SIDEBAR, null);
                }
                return false;
            }

            return true;
        }

        /// <summary>
        /// Releases the previous page: removes its cache entry so the next visit builds a fresh
        /// view, destroys the view, and asks the data controller to drop that tile's items.
        /// needToDestroy is cleared even when there was no swapPage.
        /// </summary>
        private void DestroySwapPage()
        {
            if (swapPage != null)
            {
                ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_HIDE_SIDEBAR, new ViewEventArgs("BreakEventManager", "3000"));
                Tile parentTile = swapPage.GetParentTile();
                if (parentTile != null)
                {
                    if (categoryPageView.ContainsKey(parentTile))
                    {
                        categoryPageView.Remove(parentTile);
                    }
                }
                swapPage.DestroyView();
                swapPage = null;
                Singleton<ViewPluginDataController>.GetInstance().DestroyPreCateogryItems(parentTile);
            }
            needToDestroy = false;
        }

        /// <summary>
        /// Acts only on tiles that have a cache entry. It releases the tile's data items before
        /// destroying the view, then removes the entry.
        /// </summary>
        private void DestroyPage(Tile preTile)
        {
            if (preTile != null && categoryPageView.ContainsKey(preTile))
            {
                FSLogger.InfoC("DestroyPage[%s1]", preTile.ID);
                PageView destroyView;
                categoryPageView.TryGetValue(preTile, out destroyView);
                Singleton<ViewPluginDataController>.GetInstance().DestroyPreCateogryItems(preTile);
                destroyView?.DestroyView();
                destroyView = null;
                if (categoryPageView.ContainsKey(preTile))
                {
                    categoryPageView.Remove(preTile);
                }
            }
        }

        /// <summary>
        /// Handles one queued tile per call. A tile that belongs to the current page is dequeued
        /// and dropped without being destroyed or re-queued. The return value tells the timer
        /// whether to tick again.
        /// </summary>
        private bool DestroyOtherCategoryPage()
        {
            if (destroyCateogryList.Count > 0)
            {
                Tile tile = destroyCateogryList.Dequeue();
                if (tile != null && tile != currentPage?.GetParentTile())
                {
                    DestroyPage(tile);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Makes the current page visible by setting its layout to full opacity, the counterpart of
        /// the transparency applied in the animated path of SwapPage. It also sets the show state
        /// to "full" and clears ShownWithRecentApp unless the page is the media tile; tickCount is
        /// reset even when there is no current page.
        /// </summary>
        private void ShowCurrentPage()
        {
            if (currentPage != null)
            {
                FSLogger.DebugC("Page: %s1, ShownWithRecentApp: %s2", currentPage.GetParentTile()?.ID ?? "null", FSLogger.GetEnumName(CurrentState.ShownWithRecentApp));

                CurrentState.CurrentShowState = "full";

                if (currentPage.GetParentTile()?.ID != GUIDef.MEDIA_TILE_ID)
                {
                    CurrentState.ShownWithRecentApp = RecentAppSupportType.None;
                }

                if (currentPage.GetPageLayout() != null )
                {
                    currentPage.GetPageLayout().Opacity = 1.0f;
                }
            }

            FSLogger.InfoC("ShowCurrentPage");
            tickCount = 0;
        }

        internal void OnItemClick(Tile tile)
        {
            currentPage?.OnItemClick(tile);
        }

        /// <summary>
        /// The null check makes this build the dim layers only once. The outer layer starts fully
        /// transparent, and its left padding of SIDEBAR_FOLDED_WIDTH insets the inner colored layer
        /// from the left edge.
        /// </summary>
        private void CreateDimLayout()
        {
            if (categoryBGDimLayout == null)
            {
                categoryBGDimLayout = new Layout(LayoutTypes.FlexH)
                {
                    Name = "categoryBGDimLayout"
                };

                categoryBGDimLayout.LayoutParam.Rearrange = RearrangeRules.Horizontal;
                categoryBGDimLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
                categoryBGDimLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
                categoryBGDimLayout.LayoutParam.ExpandWidthToUIArea = true;
                categoryBGDimLayout.LayoutParam.Padding.Left = GUIDef.SIDEBAR_FOLDED_WIDTH;

                pageLayout.Add(categoryBGDimLayout);
                categoryBGDimLayout.Opacity = 0.0f;

                categoryDimLayout = new Layout(LayoutTypes.FlexH)
                {
                    Name = "categoryDimLayout",
                    UnitSize = new UnitSize(GUIDef.WINDOW_UNIT_WIDTH, GUIDef.WINDOW_UNIT_HEIGHT),
                    ThemeBackgroundColorChip = GetDimColor(),
                };

                categoryDimLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
                categoryDimLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
                categoryBGDimLayout.Add(categoryDimLayout);
            }
        }

        /// <summary>
        /// Prefers the dedicated dim color chip when the theme table has it and falls back to a
        /// generic background chip otherwise; NIKEL_CHIPSET selects which pair is used.
        /// </summary>
        private string GetDimColor()
        {
            if( GUIDef.NIKEL_CHIPSET )
            {
                return ColorChipTable.Instance.ExistColorChip("CC_Home_BG_Dim_NikeL-only") ? "CC_Home_BG_Dim_NikeL-only" : "CC_BG290";
            }else{
                return ColorChipTable.Instance.ExistColorChip("CC_Home_BG_Dim") ? "CC_Home_BG_Dim" : "CC_BG250";
            }
        }

        /// <summary>
        /// Reuses the floating page when the tile ID matches, updating it and firing the
        /// loading-completed event. For a different tile it destroys the old floating page and
        /// builds a new one in pageLayout, shows it at full opacity and raises it to the top. The
        /// global FLOATING_PAGE_VISIBLE flag is set so SetDim can take the floating page into
        /// account.
        /// </summary>
        internal void LoadFloatingPage(Tile floatingPageTile)
        {
            if (floatingPageTile == null)
            {
                FSLogger.Error("floatingPageTile is null");
                return;
            }

            if (floatingPage != null && floatingPage.GetParentTile()?.ID == floatingPageTile.ID)
            {
                FSLogger.InfoC("Update floatingPage");
                floatingPage.Update(floatingPageTile);
                CurrentState.PageLoadingCompletedInvoke();
            }
            else
            {
                if (floatingPage != null)
                {
                    floatingPage.DestroyView();
                    floatingPage = null;
                }

                if (floatingPage == null)
                {
                    FSLogger.InfoC("CreateFloatingPage[%s1]", floatingPageTile.ID);

                    floatingPage = new PageView();
                    floatingPage.CreateView(pageLayout, floatingPageTile);
                    floatingPage.Start();
                    floatingPage.OnShow(true);

                     if (floatingPage.GetPageLayout() != null )
                     {
                        floatingPage.GetPageLayout().Opacity = 1.0f;
                        floatingPage.GetPageLayout().RaiseToTop();
                     }
                       GUIDef.FLOATING_PAGE_VISIBLE = true;
                }
            }
        }

        /// <summary>
        /// Clearing FLOATING_PAGE_VISIBLE here is what lets SetDim remove the dim again.
        /// </summary>
        internal void DestroyFloatingPage()
        {
            if( floatingPage != null )
            {
               floatingPage.GetPageLayout().Opacity = 0.0f;
               FSLogger.InfoC("DestroyFloatingPage");
               floatingPage.DestroyView();
               floatingPage = null;
               GUIDef.FLOATING_PAGE_VISIBLE = false;
            }
        }

        /// <summary>
        /// Stops the release timer first so that no pending destroy tick runs while pages are being
        /// rearranged. The page is only updated when currentPage can be reused for the tile;
        /// otherwise the call goes through SwapPage.
        /// </summary>
        internal void LoadPage(bool withAni = true, bool withoutfocus = false)
        {
            destroySwapPageTimer.Stop();
            Tile parentTile = parentVM.GetCurrentTile();
            if (parentTile == null)
            {
                FSLogger.DebugC("ViewModel is null");
                return;
            }

            FSLogger.DebugC("LoadPage withAni = %s1, parentTile = %s2", withAni ? "T" : "F", parentTile.ID);

            if (currentPage != null && currentPage.CheckPageReusability(parentTile))
            {
                FSLogger.DebugC("Already %s1 page was loaded. Update", parentTile.ID);
                currentPage.Update(parentTile);
                CurrentState.PageLoadingCompletedInvoke();

                // Focus moves to the page unless the caller passes both withAni false and
                // withoutfocus true; tab mode never moves it.
                if (withAni || !withoutfocus)
                {
                    if (!GUIDef.CATEGORY_TAB_MODE)
                    {
                        ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_SET_FOCUS_TO_PAGE, null);
                    }
                }
            }
            else
            {
                FSLogger.InfoC("parentTile.CurrentElement.Type : %s1 , AoT Flag : %s2",parentTile?.CurrentElement?.Type, DataDef.ANDROID_TV_FLAG ? "T" : "F");
                // With ANDROID_TV_FLAG on, an animated switch to a CNMediaPage shows the loading
                // view first. SwapPage is then posted through FSEventManager.Send from a
                // continuation that runs 10 ms later, instead of being called directly.
                if (DataDef.ANDROID_TV_FLAG && withAni != false  && parentTile?.CurrentElement?.Type == "CNMediaPage")
                {
                   ShowLoading(parentTile);
                   Task.Delay(10).ContinueWith(task =>
                   {
                       FSEventManager.Send<FSEventManager.Object>(unused => SwapPage(parentTile, withAni, withoutfocus), null);
                   });
                }
                else
                {
                   if (withAni && CurrentState.Shown)
                   {
                      ShowLoading(parentTile);
                   }

                   // In every other case, the sidebar is hidden with a break value of "6000" on
                   // low and mid performance models and "3000" otherwise, and the swap runs
                   // synchronously.
                   ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_HIDE_SIDEBAR, new ViewEventArgs("BreakEventManager", ((DataDef.LOW_PERF_MODEL || DataDef.MID_PERF_MODEL) ? "6000" : "3000")));
                   SwapPage(parentTile, withAni, withoutfocus);
                }
            }
        }

        public void ShowLauncherToastPopup(PopupToast popup)
        {
            currentPage?.ShowLauncherToastPopup(popup);
        }

        /// <summary>
        /// Moves currentPage into swapPage, picks the new page (the same object, a cached page or a
        /// new one), and then either shows it at once or hands it to the polling timer.
        /// </summary>
        private void SwapPage(Tile parentTile, bool withAni, bool withoutfocus)
        {
            // Called before any page for the new tile is created or updated.
            Singleton<ViewPluginDataController>.GetInstance().WaitLoadViewPlugin();
            if (parentTile.CurrentElement == null)
            {
                FSLogger.DebugC("Switch to %s1 id = %s2, keep_view = null", parentTile.CurrentElement?.Title, parentTile.ID);
            }
            else
            {
                FSLogger.DebugC("Switch to %s1 id = %s2, keep_view =%s3", parentTile.CurrentElement?.Title, parentTile.ID, parentTile.CurrentElement.KeepView ? "T" : "F");
            }

            // With no previous page there is nothing to cross over from, so the immediate path is
            // used.
            if (currentPage == null)
            {
                withAni = false;
            }


            // With ANDROID_TV_FLAG on, only one old page is kept, so a leftover swapPage is
            // destroyed before it is overwritten.
            if( DataDef.ANDROID_TV_FLAG )
            {
                  if( swapPage != null )
                  {
                      DestroySwapPage();
                  }
            }

            swapPage = currentPage;

            // Without the flag, the outgoing page stays in categoryPageView and its tile is queued
            // once for later destruction. Going back to that tile before the timer reaches it
            // reuses the cached page.
            if ( !DataDef.ANDROID_TV_FLAG &&  swapPage != null && swapPage.GetParentTile() != null && !destroyCateogryList.Contains(swapPage.GetParentTile()))
            {
                FSLogger.InfoC("DestroyCategroyList Enqueue [%s1]", swapPage.GetParentTile().ID);
                destroyCateogryList.Enqueue(swapPage.GetParentTile());
            }
            currentPage = null;

            // Cancels any polling left over from an earlier swap, so it cannot reveal or restore
            // the wrong page.
            unLoadedCurrentPage = false;
            pageLoadingTimer.Stop();

            string appId = Singleton<ViewPluginDataController>.GetInstance().GetAppID(parentTile);
            Singleton<ViewPluginDataController>.GetInstance().CheckDBPath(appId);
            Singleton<ViewPluginDataController>.GetInstance().DBChanged(appId, Singleton<ViewPluginDataController>.GetInstance().GetRootID(parentTile), 0);
            BoostingControl.GetInstance().BoostingRequestByAppId(appId, CurrentState.IsColdBoot);

            bool isCategroyCached = false;
            // Reloading the tile that is already shown keeps the same PageView. For example,
            // loading tile "A" while "A" is current sets swapPage to A's page, makes it current
            // again and nulls swapPage, so nothing is hidden.
            if (!string.IsNullOrWhiteSpace(swapPage?.GetParentTile()?.ID) && swapPage?.GetParentTile()?.ID == parentTile.ID)
            {
                currentPage = swapPage;
                currentPage.UpdateViewPluginPage(parentTile, false);
                swapPage = null;
            }
            else
            {
                // A cached page fires the completion event itself a few lines below, which clears
                // unLoadedCurrentPage so the next poll tick reveals it.
                if (categoryPageView.ContainsKey(parentTile))
                {
                    currentPage = categoryPageView[parentTile];
                    currentPage.UpdateViewPluginPage(parentTile, false);
                    isCategroyCached = true;
                }
                else
                {
                    currentPage = new PageView();
                    currentPage.CreateView(pageLayout, parentTile );
                    categoryPageView.Add(parentTile, currentPage);
                }
            }

            // Animated path: InitFlag marks the page as loading, the new page starts fully
            // transparent, and revealing it is left to OnLoadCurrentPage. GUIDef.DUMMY_FOCUS
            // forces the immediate path.
            if (withAni && !GUIDef.DUMMY_FOCUS)
            {
                InitFlag();
                swapPage?.Stop(false);
                if (currentPage != null)
                {
                    if (currentPage.GetPageLayout() == null)
                    {
                        FSLogger.ErrorC("currentPage.GetPageLayout() is null");
                    }
                    else
                    {
                        currentPage.GetPageLayout().Opacity = 0.0f;
                    }
                    currentPage.Start();
                    currentPage.OnShow(true);
                    if (isCategroyCached)
                    {
                        CurrentState.PageLoadingCompletedInvoke();
                    }
                }
                pageLoadingTimer.Start();
            }
            else
            {
                // Immediate path: the old page is hidden, reset and stopped, and the new page is
                // shown and focused right away unless withoutfocus or tab mode prevents it.
                swapPage?.OnHide(true);
                swapPage?.InitState(true);
                swapPage?.Stop(false);
                if (currentPage != null)
                {
                    currentPage.Start();
                    currentPage.OnShow(true);
                    if (isCategroyCached)
                    {
                        CurrentState.PageLoadingCompletedInvoke();
                    }

                    ShowCurrentPage();

                    if (!withoutfocus)
                    {
                        if (!GUIDef.CATEGORY_TAB_MODE)
                        {
                            ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_SET_FOCUS_TO_PAGE, true);
                        }
                    }
                }
            }

            // Starts the 5 s queue-draining timer; LoadPage stopped it at the beginning of the
            // switch.
            if ( !DataDef.ANDROID_TV_FLAG )
            {
               destroySwapPageTimer.Start();
            }
          
        }

        /// <summary>
        /// Rejects a null tile with a logged exception; otherwise it only updates the view model's
        /// current tile.
        /// </summary>
        internal void Switch(Tile selected)
        {
            if (selected == null)
            {
                FSLogger.Exception(new Exception("Can't switch accelerator to null parent"));
                return;
            }

            FSLogger.DebugC("Select Tile = %s1", selected.ID);
            parentVM.SetCurrentTile(selected);
        }

        internal void SwitchFocus(Tile focused)
        {
            if (focused == null)
            {
                FSLogger.Exception(new Exception("Can't switch accelerator to null parent"));
                return;
            }

            FSLogger.DebugC("Focused Tile = %s1", focused.ID);
            parentVM.SetFocusedTile(focused);
        }

        /// <summary>
        /// Arms the polling: the page counts as not loaded and the timeout count restarts at zero.
        /// </summary>
        void InitFlag()
        {
            unLoadedCurrentPage = true;
            tickCount = 0;
        }

        /// <summary>
        /// The floating page takes priority over the current page. If whichever page is used cannot
        /// take focus, or there is no current page, focus goes to the sidebar and false is
        /// returned. The current page uses default focus when no focusLayer is given.
        /// </summary>
        internal override bool AutoFocus(Tile focusLayer = null, bool withAni = true)
        {
            if (floatingPage != null)
            {
                if (!floatingPage?.SetFocus(false, null, true) ?? false)
                {
                    ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_SET_FOCUS_TO_SIDEBAR, null);
                    return false;
                }
                return true;
            }
            if (!(currentPage?.SetFocus(focusLayer == null, focusLayer, withAni) ?? false))
            {
                ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_SET_FOCUS_TO_SIDEBAR, null);
                return false;
            }
            return true;
        }
        /// <summary>
        /// These delegations return false when there is no current page.
        /// </summary>
        internal override bool RequestMove(Tile tile, bool timeout = false)
        {
            return currentPage?.RequestMove(tile, timeout) ?? false;
        }

        internal override bool RequestMenu(Tile tile)
        {
            return currentPage?.RequestMenu(tile) ?? false;
        }

        internal override bool CancelMoveMode()
        {
            return currentPage?.CancelMoveMode() ?? false;
        }

        /// <summary>
        /// Forwards the transition to both pages and, without ANDROID_TV_FLAG, restarts the release
        /// timer. The touch layer is shown and raised only while the new focus is on the page, and
        /// hidden otherwise.
        /// </summary>
        internal override void OnFocusTransition(FocusState oldFocus, FocusState newFocus, bool animate)
        {
            floatingPage?.OnFocusTransition(oldFocus, newFocus, animate);
            currentPage?.OnFocusTransition(oldFocus, newFocus, animate);

            if ( !DataDef.ANDROID_TV_FLAG )
            {
                FSLogger.DebugC("Reset DestroySwapPageTimer");
                destroySwapPageTimer.Stop();
                destroySwapPageTimer.Start();
            }

            if( newFocus.Type == FocusType.Page )
            {
               touchBgLayout.Show();
               touchBgLayout.UpdateLayout();
               touchBgLayout.RaiseToTop();
            }else{
               touchBgLayout.Hide();
            }
        }

        /// <summary>
        /// Initializes the IPC proxy for the selected page tile's app before showing the current
        /// page; the floating page is shown even when there is no current page.
        /// </summary>
        internal override void OnShow(bool withAni = true, bool init = false)
        {
            FSLogger.DebugC("withAni:%s1, init:%s2", withAni ? "T" : "F", init ? "T" : "F");

            if (currentPage != null)
            {
                Singleton<IPCManager>.GetInstance().ProxyInit(Singleton<ViewPluginDataController>.GetInstance().GetAppID(CurrentStateManager.SelectedPageTile));
                currentPage.OnShow(withAni);
            }
            floatingPage?.OnShow(withAni);
        }

        internal override void LowMemory(bool lowMemory)
        {
            FSLogger.InfoC("LowMemory !!! = %s1", lowMemory ? "T" : "F");
            currentPage?.LowMemory(lowMemory);
        }

        internal override void OnHide()
        {
            floatingPage?.OnHide(false);
            currentPage?.OnHide(false);
        }

        internal override void OnHighContrastChanged()
        {
            currentPage?.OnHighContrastChanged();
            floatingPage?.OnHighContrastChanged();
        }

        internal override void OnEnlargeChanged()
        {
            currentPage?.OnEnlargeChanged();
            floatingPage?.OnEnlargeChanged();
        }

        /// <summary>
        /// Does nothing when the dim layers are missing or the state is unchanged; this check also
        /// keeps the hover and wheel handlers from being added twice in a row. A single 500 ms
        /// animation object is stopped and cleared before each reuse.
        /// </summary>
        internal void SetDim(bool isDim, bool withAni, bool focusToSystem)
        {
            if (categoryBGDimLayout == null || isDim == shownDim)
                return;

            spreadAnimation?.Stop();
            spreadAnimation?.Clear();

            if (spreadAnimation == null)
            {
                spreadAnimation = new FluxAnimation(500);
            }

            if (isDim)
            {
                // PartialUI mode always dims without animation.
                withAni = (CurrentState.CurrentMode == ShowMode.PartialUI) ? false : withAni;
                shownDim = true;
                categoryBGDimLayout.RaiseToTop();
                // The dim layer is raised first and the visible floating page after it, so the
                // floating page stays above the dim.
                if (GUIDef.FLOATING_PAGE_VISIBLE == true)
                {
                    floatingPage?.GetPageLayout()?.RaiseToTop();
                }
                if (withAni && CurrentState.Shown)
                {
                    spreadAnimation.AnimateTo(categoryBGDimLayout, "Opacity", 1.0f, 0, 100);
                    spreadAnimation.Play();
                }
                else
                {
                    categoryBGDimLayout.Opacity = 1.0f;
                }

                // While dimmed, the hover and wheel handlers consume those events so they do not
                // reach the pages under the dim.
                categoryBGDimLayout.HoverEvent += CategoryBGDimLayout_HoverEvent;
                categoryBGDimLayout.WheelEvent += CategoryBGDimLayout_WheelEvent;
            }
            else
            {
                // Undimming is refused while a floating page is visible, and shownDim stays true.
                if (GUIDef.FLOATING_PAGE_VISIBLE == true)
                {
                    return;
                }
                shownDim = false;
                if (withAni && CurrentState.Shown)
                {
                    // focusToSystem selects the 499 to 500 range of the 500 ms animation instead
                    // of 0 to 100.
                    if (focusToSystem)
                    {
                        spreadAnimation.AnimateTo(categoryBGDimLayout, "Opacity", 0.0f, 499, 500);
                    }
                    else
                    {
                        spreadAnimation.AnimateTo(categoryBGDimLayout, "Opacity", 0.0f, 0, 100);
                    }

                    spreadAnimation.Play();
                }
                else
                {
                    categoryBGDimLayout.Opacity = 0.0f;
                    categoryBGDimLayout.HoverEvent -= CategoryBGDimLayout_HoverEvent;
                    categoryBGDimLayout.WheelEvent -= CategoryBGDimLayout_WheelEvent;
                }
            }
        }

        /// <summary>
        /// Returning true consumes the wheel event at the dim layer.
        /// </summary>
        private bool CategoryBGDimLayout_WheelEvent(object source, View.WheelEventArgs e)
        {
            return true;
        }
        /// <summary>
        /// Drains the whole release queue, skipping the current page's tile, then destroys the
        /// current page through its tile and clears the view model's current tile. swapPage is only
        /// set to null here.
        /// </summary>
        internal void DestroyAllPage()
        {
            while (destroyCateogryList.Count > 0)
            {
                Tile tile = destroyCateogryList.Dequeue();
                if (tile != null && tile != currentPage?.GetParentTile())
                {
                    DestroyPage(tile);
                }
            }
            if (currentPage != null)
            {
                DestroyPage(currentPage.GetParentTile());
                currentPage = null;
            }

            parentVM.SetCurrentTile(null);
            swapPage = null;
        }

        private bool CategoryBGDimLayout_HoverEvent(object source, View.HoverEventArgs e)
        {
            return true;
        }

        /// <summary>
        /// Resets the inner dim layer's width to GUIDef.WINDOW_WIDTH and passes the window unit
        /// size to both pages.
        /// </summary>
        internal override void OnAngleChanged()
        {
            if (categoryDimLayout != null)
            {
                categoryDimLayout.UnitSizeWidth = GUIDef.WINDOW_WIDTH;
            }
            currentPage?.OnAngleChanged(new UnitSize(GUIDef.WINDOW_UNIT_WIDTH, GUIDef.WINDOW_UNIT_HEIGHT));
            floatingPage?.OnAngleChanged(new UnitSize(GUIDef.WINDOW_UNIT_WIDTH, GUIDef.WINDOW_UNIT_HEIGHT));
        }

        internal override void OnMoveModeChanged(bool start)
        {
            currentPage?.OnMoveModeChanged(start);
        }

        internal override void OnDimStateChanged(bool isDim)
        {
            currentPage?.OnDimStateChanged(isDim);
            floatingPage?.OnDimStateChanged(isDim);
        }

        /// <summary>
        /// Unsubscribes the handlers and destroys the current, swap, floating and cached views. It
        /// then disposes the timers, the animation and the dim and touch layouts, and releases the
        /// loading view's items.
        /// </summary>
        internal override void OnDestroy()
        {
            pageBGFlexH.KeyEvent -= OnKeyEvent;
            CurrentState.FocusChanged -= FocusChanged;
            CurrentState.pageLoadingCompleted -= PageLoadingCompleted;

            //Destroy view
            currentPage?.DestroyView();
            swapPage?.DestroyView();
            floatingPage?.DestroyView();
            foreach (PageView categoryView in categoryPageView.Values)
            {
                categoryView?.DestroyView();
            }
            destroyCateogryList?.Clear();

            if (pageLoadingTimer != null)
            {
                pageLoadingTimer.Tick -= OnLoadCurrentPage;
                EraseUtil.DisposeAndEraseTimer(ref pageLoadingTimer);

            }

            EraseUtil.DisposeAndEraseTimer(ref destroySwapPageTimer);
            EraseUtil.DisposeAndEraseAni(ref spreadAnimation);

            EraseUtil.DisposeAndErase(ref touchBgLayout);
            EraseUtil.DisposeAndErase(ref categoryBGDimLayout);
            EraseUtil.DisposeAndErase(ref categoryDimLayout);

            touchLayout.TouchEvent -= TouchLayoutTouchEvent;
            EraseUtil.DisposeAndErase(ref touchLayout);

            loadingView?.DestroyItems();
            loadingView = null;
        }
        /// <summary>
        /// Hides the loading view only when the current page belongs to the view model's current
        /// tile, so a finished load for an older selection does not hide loading for a newer one.
        /// </summary>
        internal void HideLoading()
        {
            FSLogger.InfoC("current tile : %s1", parentVM.GetCurrentTile()?.ID);
            FSLogger.InfoC("current page tile : %s1", currentPage?.GetParentTile()?.ID);
            if (currentPage?.GetParentTile()?.ID == parentVM.GetCurrentTile()?.ID)
            {
                CurrentState.ShowLoading = false;
                loadingView?.Hide();
            }else
            {
                FSLogger.InfoC("current page don't load completely , ignore hide loading .");
            }
        }
        /// <summary>
        /// Shows the loading view for the tile and records the loading state in CurrentState.
        /// </summary>
        internal void ShowLoading(Tile tile)
        {
            FSLogger.InfoC("");
            loadingView?.Show(tile);
            CurrentState.ShowLoading = true;
        }

        internal void InitState(bool withTab)
        {
            FSLogger.InfoC("");
            currentPage?.InitState(withTab);
            floatingPage?.InitState(withTab);
        }
        /// <summary>
        /// Tells both pages about partial mode: true when the sidebar is hidden here, false in
        /// ShowSideBar.
        /// </summary>
        internal void HideSideBar()
        {
            FSLogger.InfoC("");
            currentPage?.OnPartialChanged(true);
            floatingPage?.OnPartialChanged(true);
        }
        internal void ShowSideBar()
        {
            FSLogger.InfoC("");
            currentPage?.OnPartialChanged(false);
            floatingPage?.OnPartialChanged(false);

        }
    }
}
