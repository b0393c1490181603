/*
 * Lays out an option bar as a horizontal layout holding a frame of fixed height 11 and width
 * mainPadsWidth, which holds a centred list layout, which holds an OptionNListView. The
 * constructor has to build them in that order because each one is added to the one before it. Item
 * clicks from the list reach ButtonClickedHandler, and item updates, orientation, data reset and
 * fake focus are passed on to the list. On first launch the list layout starts transparent and
 * turns opaque once resource tasks complete after the last item is bound. The first focus-in on
 * first launch calls BlurviewShowHandler and clears the first-launch status.
 */
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Constants;
using Tizen.NUI.Components;
using Tizen.NUI;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.FLUX.Component.Extension;
using VirtualRemoteControl.Core.Infrastructures;
using VirtualRemoteControl.Core.Shared;
using VirtualRemoteControl.TextResources;
using VirtualRemoteControl.TizenTV.Utils;

namespace VirtualRemoteControl.TizenTV.Commons.Views
{
    class OptionView : Layout
    {
        private ILogger _logger;
        private ISystemInfoManager _sysMgr;
        private IServiceManager _svcMgr;
        private OptionNListView? _nlist;
        private Layout? _layoutFrame;
        private Layout? _layoutList;

        private int _mainPadsWidth;

        public Action<MenuItemId>? ButtonClickedHandler;
        /// <summary>
        /// Cleared after its first call, so each assignment fires at most once.
        /// </summary>
        public Action? BlurviewShowHandler;

        private ITimer _exitTimer;

        /// <summary>
        /// 10000 ms, passed to AddResourceTaskCompletedCallback in OnLastItemBindRequested.
        /// </summary>
        private const uint ExitAppTimeInMS = 10000;

        public OptionView(
            ISystemInfoManager sysMgr,
            IServiceManager svcMgr,
            ITimer exitTimer,
            int mainPadsWidth)
            : base(LayoutTypes.FlexH)
        {
            _svcMgr = svcMgr;
            _logger = _svcMgr.Logger;
            _sysMgr = sysMgr;
            _mainPadsWidth = mainPadsWidth;
            _exitTimer = exitTimer;

            Name = "_1L_FlexH";
            LayoutParam.Align = Aligns.TopLeft;
            LayoutParam.Padding.Top = 16;
            LayoutParam.Padding.Left = 4;
            LayoutParam.ItemGap = 0;
            LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;

            CreateLayoutFrame();
            CreateLayoutList();
            CreateNListView();
            // List clicks are routed through OnItemClicked to ButtonClickedHandler.
            _nlist!.ItemClickedHandler = OnItemClicked;
        }

        /// <summary>
        /// Both the frame and this view take the new width; the list layout fills its parent.
        /// </summary>
        public void UpdateOptionViewWidth(int width)
        {
            _layoutFrame!.UnitSizeWidth = width;
            UnitSizeWidth = width;
        }

        /// <summary>
        /// The list is destroyed first, which also removes its event handler; the list layout is
        /// destroyed before the frame that contains it.
        /// </summary>
        protected override void Dispose(DisposeTypes type)
        {
            if (Disposed)
            {
                return;
            }

            if (type == DisposeTypes.Explicit)
            {
                DestroyNListView();

                _layoutFrame!.TouchEvent -= OnlayoutFrameTouchEvent;
                FluxDestroyUtility.DestroyView<Layout>(ref _layoutList);
                FluxDestroyUtility.DestroyView<Layout>(ref _layoutFrame);
            }

            base.Dispose(type);
        }

        /// <summary>
        /// The width is returned as measured before focus is restored; if focusedItem is no longer
        /// in the groups, focus is not moved.
        /// </summary>
        public int UpdateItems(List<List<MenuItemId>> groups, MenuItemId focusedItem)
        {
            int width = _nlist!.UpdateItems(groups);
            _nlist.SetFocusedItem(focusedItem);
            return width;
        }
        public int GetListWidth()
        {
            return _nlist!.UnitSizeWidth;
        }
        /// <summary>
        /// Moves framework focus to the list, then shows its text box, which appears only while the
        /// focus effect is enabled.
        /// </summary>
        public void SetFakeFocus()
        {
            FocusManager.Instance.SetCurrentFocusView(_nlist!);
            _nlist!.ShowTextBox();
        }
        public void SetOrientation(ContentPageOrientation orientation)
        {
            _nlist!.OnOrientationChanged(orientation);
        }
        public void ResetNlistData()
        {
            _nlist!.ResetBridgeData();
        }
        private void CreateNListView()
        {
            _nlist = new OptionNListView(_sysMgr, _svcMgr);
            _nlist.AddLastItemBindRequestedCallback(OnLastItemBindRequested);
            _layoutList!.Add(_nlist);
            _nlist.ListEvent += OnNListEvent;
        }
        private void OnNListEvent(object? sender, NList.ListEventArgs e)
        {
            int groupIndex = e.param[0];
            int itemIndex = e.param[1];
            int newGroupIndex = e.param[2];
            int newItemIndex = e.param[3];
            _logger.Info($"[SDH_TEST] " + $"{_sysMgr.IsFirstLaunch()} {e.EventType} from [{groupIndex},{itemIndex}] to [{newGroupIndex},{newItemIndex}]");
            if (e.EventType == NList.ListEventType.FocusMoveIn)
            {
                _logger.Info($"[SDH_TEST]  FocusMoveIn {_sysMgr.IsFirstLaunch()}");
                // On first launch, the blur view is shown once and the first-launch flag is
                // cleared, so later focus-ins skip this branch.
                if (_sysMgr.IsFirstLaunch())
                {
                    _logger.Error("[SDH_TEST] SDH Active BlurView ......");
                    BlurviewShowHandler?.Invoke();
                    BlurviewShowHandler = null;
                    _logger.Error("[SDH_TEST] _sysMgr.InitializeFirstLaunchStatus(false)......");
                    _sysMgr.InitializeFirstLaunchStatus(false);
                }
            }
        }

        /// <summary>
        /// Each call registers a new callback for all resource tasks; when it runs, the list layout
        /// becomes fully opaque, whether or not this is the first launch.
        /// </summary>
        private void OnLastItemBindRequested(NList sender)
        {
            _logger.Error("OnLastItemBindRequested");
            FluxApplication.AddResourceTaskCompletedCallback((uint id) =>
            {
                _logger.Error("SDH AddResourceTaskCompletedCallback");
                _layoutList!.Opacity = 1.0f;
            },
            ExitAppTimeInMS,
            FluxApplication.ResourceTaskType.All);
        }
        private void DestroyNListView()
        {
            _nlist!.ListEvent -= OnNListEvent;
            FluxDestroyUtility.DestroyView<OptionNListView>(ref _nlist);
        }
        /// <summary>
        /// Returning true consumes touches on the frame so they are not passed further.
        /// </summary>
        private bool OnlayoutFrameTouchEvent(object source, Tizen.NUI.BaseComponents.View.TouchEventArgs e)
        {
            _logger.Info("");
            return true;
        }

        private void CreateLayoutFrame()
        {
            _layoutFrame = new Layout(LayoutTypes.FlexH);
            _layoutFrame.Name = "_11LayoutFrame";
            _layoutFrame.UnitSizeWidth = _mainPadsWidth;
            _layoutFrame.UnitSizeHeight = 11;
            _layoutFrame.TouchEvent += OnlayoutFrameTouchEvent;
            this.Add(_layoutFrame);
        }

        private void CreateLayoutList()
        {
            _layoutList = new Layout(LayoutTypes.FlexH);
            _layoutList.LayoutParam.ItemGap = 0;
            _layoutList.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            _layoutList.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            _layoutList.LayoutParam.Align = Aligns.Center;
            _layoutFrame!.Add(_layoutList);
            // Hidden on first launch until the resource callback from OnLastItemBindRequested sets
            // opacity to 1.
            if (_sysMgr.IsFirstLaunch())
            {
                _layoutList.Opacity = 0.0f;
            }
        }

        private void OnItemClicked(MenuItemId id)
        {
            ButtonClickedHandler?.Invoke(id);
        }
    }
}
