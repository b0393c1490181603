/*
 * Hosts an account list page. It builds a background, creates one layer view of type "accountlist"
 * inside the background's "layer" layout, and refreshes that view whenever the model notifies, the
 * page is shown, or the focused tile changes. Show, hide, focus transitions, visibility and
 * destruction are forwarded to both the list view and the background. CreateViews must run first,
 * because later calls use the background without a null check. Start and Stop pair up the model
 * observer registration through the vmStart flag.
 */
using System;
using Tizen.TV.Broadcast.TVService;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.FLUX.Component.Extension;
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.TV.System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.Service.CoBA;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.UIFW.UIConfig;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    internal class AccountView: PageViewBase
    {

        protected MultiLayerViewModel vm;
        protected Layout rootLayout;
        private AccountBackground backgroundView = null;

        private bool onShow = false;
        private bool vmStart = false;

        /// <summary>
        /// A counter shared by all instances: each new view takes the current value and then
        /// increments it, so the first view gets 0 and its LogTag reads "[Accountview_0]".
        /// </summary>
        private static int lastSerial;
        internal readonly int Serial = lastSerial++;
        protected string LogTag;
        private LayerView currentPreviewListView = null;

        private bool usingShowInterval = false;


        private Tile currentFocusedTile = null;
        private readonly string defaultlayerType = "accountlist";
        public AccountView(MultiLayerViewModel vm)
        {
            LogTag = $"[Accountview_{Serial}]";
            FSLogger.DebugC("%s1.ctor", LogTag);
            this.vm = vm;
        }


         internal string GetLayerType(Tile tile)
         {
            return defaultlayerType;
         }

        public override void CreateViews(object parent)
        {
            // Any parent that is not a Layout leaves rootLayout null, and the method returns
            // before the background is built.
            rootLayout = parent as Layout;
            if (rootLayout == null)
            {
                FSLogger.ErrorC("parent is null!");
                return;
            }
            backgroundView = new AccountBackground(rootLayout);
            // The key handler is attached here and detached in OnDestroy before the background is
            // destroyed.
            backgroundView.GetBgLayout().KeyEvent += OnKeyEvent; 
        }

        internal void ResetView(bool withAnimation)
        {
            LoadPage();
        }

        internal void LoadPage()
        {
            UpdateAccountList();
            backgroundView.UpdateLayout();
        }

        private void UpdateAccountList(bool withTimer = false)
        {
            using (CheckTime cc = new CheckTime($"UpdateAccountList. withTimer = {withTimer}, focusedTile = {currentFocusedTile?.ID}, showInterval= {usingShowInterval}"))
            {
                var dataModel = vm;
                // The list view is created once and then reused. If Create returns null, the field
                // stays null, so a later call tries again.
                if (currentPreviewListView == null)
                {
                    var type = "accountlist";
                    var bg = Singleton<LayerTypeManager>.GetInstance().Create(type, dataModel);
                    currentPreviewListView = bg;
                    if (bg != null)
                    {
                        bg.ForcedLayerStyle = "accountlist01";
                        currentPreviewListView.CreateViews(backgroundView.GetLayout("layer"));
                        currentPreviewListView.SyncRow = true;

                        currentPreviewListView.ResetViews(true);
                        backgroundView.GetLayout("layer")?.UpdateLayout();
                    }
                }

                // This runs on every call, whether or not a list view was just created, passing
                // the latest focused tile and whether the background is on screen within
                // rootLayout.
                CheckVisibility(backgroundView.GetBgLayout().IsOnScreen(rootLayout));
            }

        }

        private void CheckVisibility(bool visible)
        {
            currentPreviewListView?.NotifyVisibilityChange(currentFocusedTile, visible);
        }

        private bool OnKeyEvent(object sender, View.KeyEventArgs e)
        {
            if (e.Key.State == Key.StateType.Down)
            {
                FSLogger.DebugC("Key : %s1", e.Key.KeyPressedName);
                switch (e.Key.KeyPressedName)
                {
                    case "Up":
                    case "Down":
                    case "Right":
                    case "Left":
                        break;
                }
            }
            return false;
        }

        private bool TrySetFocus(Tile focusTile)
        {
            if (focusTile == null)
            {
                FSLogger.DebugC("focusTile is null");
            }

            // A non-negative group index means the model knows the tile. The list then takes focus
            // with no tile, and true is returned even when no list view exists.
            int groupIndex = vm.FindGroupIndex(focusTile);
            if (groupIndex >= 0)
            {
                currentPreviewListView?.SetFocus(false, null, false);
                return true;
            }
            return false;
        }



        public override bool SetFocus(bool defaultFocus, Tile curr, bool withAni)
        {
            FSLogger.DebugC("");
            // Focus is taken only while the window is focused and the page is shown; otherwise the
            // method returns false.
            if (CurrentState.WindowFocused && CurrentState.Shown)
            {
                if (curr != null)
                {
                    return TrySetFocus(curr);
                }
                else
                {
                    // Without a tile, defaultFocus chooses InitFocus over AutoFocus and index -1
                    // is passed on as is. A missing list view yields false.
                    var focusType = defaultFocus ? SetFocusType.InitFocus : SetFocusType.AutoFocus;
                    return currentPreviewListView?.TrySetFocus(focusType, -1) ?? false;
                }
            }
            else return false;
        }

        public override void Start()
        {
            FSLogger.DebugC("");
            // The vmStart flag stops repeated Start calls from adding the observer twice; Stop and
            // OnDestroy clear it.
            if (!vmStart)
            {
                vm.AddObserver(this);
                vmStart = true;
            }
        }

        public override void Stop(bool keepVM)
        {
            FSLogger.DebugC("");
            if (vmStart)
            {
                vm.RemoveObserver(this);
                vmStart = false;
            }
        }

        public override void OnNotify(PageViewModelEventArgs args)
        {
            FSLogger.DebugC("");
            LoadPage();
        }

        public override void OnShow(bool withAni) {
            FSLogger.DebugC("");
            // The onShow flag turns repeat calls into no-ops until OnHide clears it. LoadPage runs
            // first so the list view exists before it is shown.
            if (onShow) return;
            onShow = true;
            LoadPage();

            currentPreviewListView?.OnShow(false); 
            backgroundView.OnShow();
            CheckVisibility(backgroundView.GetBgLayout().IsOnScreen(rootLayout));
            CurrentState.PageLoadingCompletedInvoke();
        }
        public override void OnFocusTransition(FocusState oldFocus, FocusState newFocus, bool animate)
        {
            FSLogger.DebugC("oldFocus = %s1, newFocus =%s2", FSLogger.GetEnumName(oldFocus.Type), FSLogger.GetEnumName(newFocus.Type));

            currentPreviewListView?.OnFocusTransition(oldFocus, newFocus, animate);
        }

        public override void OnHide()
        {
            FSLogger.DebugC("");
            // Clearing the flag lets the next OnShow reload the page. Visibility false is sent
            // regardless of screen position.
            onShow = false;
            currentPreviewListView?.OnHide();
            backgroundView.OnHide();
            CheckVisibility(false);
        }

        public override void OnDestroy()
        {
            FSLogger.DebugC("");
            // The observer, the list view and then the background are released in this order.
            // After this, backgroundView is null, so LoadPage, OnShow, OnHide and angle changes
            // must not follow.
            if (vm != null && vmStart)
            {
                vm.RemoveObserver(this);
                vmStart = false;
            }

            if(currentPreviewListView != null)
            {
                currentPreviewListView.OnDestroy();
                currentPreviewListView = null;
            }
            if (backgroundView != null)
            {
                FSLogger.InfoC("");
                backgroundView.GetBgLayout().KeyEvent -= OnKeyEvent;
                backgroundView.OnDestroy();
                backgroundView = null;
            }
        }

        public override Tile GetFocusedTile()
        {
            return null;
        }

        private void OnAngleChanged()
        {
            // The window size is reset before the background relayouts, and the background is told
            // whether the page is currently shown.
            VPGUIConfig.ResetWindowSize();
            backgroundView.OnAngleChanged(onShow);
        }

        public override void OnStateChanged(string state, object param1, object param2 = null)
        {
            switch (state)
            {
                case "OnAngleChanged":
                    // param1 must be a UnitSize for the angle change to be handled; its value is
                    // not read otherwise.
                    var size = param1 as UnitSize;
                    if (size != null)
                    {
                        FSLogger.InfoC("%s1.OnAngleChanged", LogTag);
                        OnAngleChanged();
                    }
                    break;
                case "CurrentFocusTile":
                    // A param1 that is not a Tile stores null. The list is then refreshed so the
                    // new tile reaches the visibility notice.
                    currentFocusedTile = param1 as Tile;
                    UpdateAccountList();
                    break;
            }
            FSLogger.DebugC("AccountView OnStateChanged : %s1", state);
        }
    }


}
