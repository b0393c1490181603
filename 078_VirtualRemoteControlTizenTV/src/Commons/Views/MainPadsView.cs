/*
 * Builds a fixed-height horizontal strip inside a full-size vertical layout, holding an entry/end
 * indicator, a numeric pad and an option pad, and turns arrow keys and indicator clicks into
 * previous/next requests. Up and Down key releases, like clicks on the up and down indicators,
 * call RequestSwitchToPreviousHandler and RequestSwitchToNextHandler. Key releases also restart
 * the shared exit timer. InitShowCategoryView picks which pad is visible, and UpdateMainPadWidth
 * resizes the strip. GrabKeys and UnGrabKeys register and release the same remote keys with
 * matching modes. Disposal tears the children down in reverse order before the strip itself.
 */
using System;
using Tizen.NUI;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using VirtualRemoteControl.Core.Infrastructures;
using VirtualRemoteControl.Core.Shared;
using VirtualRemoteControl.TizenTV.Shared;
using VirtualRemoteControl.TizenTV.Utils;
using VirtualRemoteControl.TizenTV.Views;
using NUIKey = Tizen.NUI.Key;
using View = Tizen.NUI.BaseComponents.View;

namespace VirtualRemoteControl.TizenTV.Commons.Views
{
    class MainPadsView : Layout
    {
        private IServiceManager _svcMgr;
        private ISystemInfoManager _sysMgr;
        private ILogger _logger;

        /// <summary>
        /// The strip that holds the three child views; arrow keys are handled by its key handler
        /// rather than by each pad.
        /// </summary>
        private Layout _padsContainer;

        private EntryIndicationEndView _entryIndicationEndView;
        public EntryIndicationEndView EntryIndicationEndView => _entryIndicationEndView;

        private NumericView _numericView;
        public NumericView NumericView => _numericView;

        private OptionView _optionView;
        public OptionView OptionView => _optionView;

        /// <summary>
        /// Invoked by an Up key release and by an up-indicator click; when null, the request is
        /// dropped.
        /// </summary>
        public Action RequestSwitchToPreviousHandler;
        public Action RequestSwitchToNextHandler;

        /// <summary>
        /// Minimum pad width in layout units; UpdateMainPadWidth never goes below it.
        /// </summary>
        private const int MainPadsWidth = 107;
        /// <summary>
        /// Current pad width. The strip is always set to this plus 4, and NumericView and
        /// OptionView receive its value at construction.
        /// </summary>
        private int _mainPadsWidth = MainPadsWidth;

        /// <summary>
        /// Only forwarded to NumericView; the exit timer is shared with both pads and restarted by
        /// the key handler below.
        /// </summary>
        private ITimer _channeltuneTimer;
        private ITimer _exitTimer;
        /// <summary>
        /// 10 * 1000 = 10000 ms, passed to ReStart after each handled arrow release.
        /// </summary>
        private const uint ExitAppTimeInMS = 10 * 1000;

        public MainPadsView(IServiceManager svcMgr, ISystemInfoManager sysMgr, ITimer channeltuneTimer, ITimer exitTimer) : base(LayoutTypes.FlexV)
        {
            _svcMgr = svcMgr;
            _logger = _svcMgr.Logger;
            _sysMgr = sysMgr;
            Name = "_1L_FlexV";
            LayoutParam.Align = Aligns.Center;
            LayoutParam.ItemGap = 0;
            LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            LayoutParam.ExpandWidthToUIArea = true;
            _channeltuneTimer = channeltuneTimer;
            _exitTimer = exitTimer;
            CreatePadsContainer();
        }

        protected override void Dispose(DisposeTypes type)
        {
            if (Disposed)
            {
                return;
            }

            if (type == DisposeTypes.Explicit)
            {
                //Called by User
                //Release your own managed resources here.
                //You should release all of your own disposable objects here.
                DestroyPadsContainer();
            }

            // Call Dispose in the base class.
            base.Dispose(type);
        }

        /// <summary>
        /// Adds 6 to the list width, keeps the larger of that and MainPadsWidth, then sets the
        /// strip to that plus 4. Example: a listWidth of 90 gives 96, so 107 is kept and the strip
        /// is 111; a listWidth of 120 gives 126 and a strip of 130. Only the strip is resized here;
        /// the returned width is left for the caller.
        /// </summary>
        public int UpdateMainPadWidth(int listWidth)
        {
            _mainPadsWidth = (listWidth + 6 > MainPadsWidth) ? listWidth + 6 : MainPadsWidth;
            _padsContainer.UnitSizeWidth = _mainPadsWidth + 4;
            _logger.Error($"UpdateMainPadWidth: {listWidth}, {_mainPadsWidth}, {_padsContainer.UnitSizeWidth}");
            return _mainPadsWidth;
        }

        private void CreatePadsContainer()
        {
            // Height is fixed at 44 units; width is the pad width plus 4, so 111 with the default
            // 107.
            _padsContainer = new Layout(LayoutTypes.FlexH)
            {
                Name = "PadsContainer",
                UnitSizeHeight = 44,
                UnitSizeWidth = _mainPadsWidth + 4,
            };
            _padsContainer.LayoutParam.ItemGap = 0;
            _padsContainer.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Fixed;
            _padsContainer.KeyEvent += OnPadContainerKeyEvent;
            Add(_padsContainer);

            // In this horizontal layout the Add order decides placement from left to right:
            // indicator, numeric pad, option pad.
            CreateEntryIndicationEndView();
            CreateNumericView();
            CreateOptionView();
        }

        private void DestroyPadsContainer()
        {
            // Children go in reverse creation order, and the strip's key handler is detached
            // before the strip is destroyed.
            DestroyOptionView();
            DestroyNumericView();
            DestroyEntryIndicationEndView();
            _padsContainer.KeyEvent -= OnPadContainerKeyEvent;
            FluxDestroyUtility.DestroyView(ref _padsContainer);
        }

        public void GrabKeys()
        {
            // Back is grabbed in Exclusive mode and every other key in TopmostPositionGrab;
            // UnGrabKeys releases each key with the same mode, so the two have to be used as a
            // pair.
            TVWindow.GrabKey(Window.Instance, TizenTVConstants.KeyBack, TVKeyGrabModes.Exclusive);
            TVWindow.GrabKey(Window.Instance, TizenTVConstants.KeyExit, TVKeyGrabModes.TopmostPositionGrab);

            TVWindow.GrabKey(Window.Instance, TizenTVConstants.KeyHome, TVKeyGrabModes.TopmostPositionGrab);

            TVWindow.GrabKey(Window.Instance, TizenTVConstants.KeyNetFlix, TVKeyGrabModes.TopmostPositionGrab);
            TVWindow.GrabKey(Window.Instance, TizenTVConstants.KeyAmazon, TVKeyGrabModes.TopmostPositionGrab);
            TVWindow.GrabKey(Window.Instance, TizenTVConstants.KeyWWW, TVKeyGrabModes.TopmostPositionGrab);
            TVWindow.GrabKey(Window.Instance, TizenTVConstants.KeyTVPlus, TVKeyGrabModes.TopmostPositionGrab);

            TVWindow.GrabKey(Window.Instance, TizenTVConstants.KeyLowerChannel, TVKeyGrabModes.TopmostPositionGrab);
            TVWindow.GrabKey(Window.Instance, TizenTVConstants.KeyRaiseChannel, TVKeyGrabModes.TopmostPositionGrab);
            TVWindow.GrabKey(Window.Instance, TizenTVConstants.KeyBTVoice, TVKeyGrabModes.TopmostPositionGrab);
            TVWindow.GrabKey(Window.Instance, TizenTVConstants.KeyChannelGuide, TVKeyGrabModes.TopmostPositionGrab);
        }

        public void UnGrabKeys()
        {
            // Mirrors GrabKeys key for key and mode for mode.
            TVWindow.UnGrabKey(Window.Instance, TizenTVConstants.KeyBack, TVKeyGrabModes.Exclusive);
            TVWindow.UnGrabKey(Window.Instance, TizenTVConstants.KeyExit, TVKeyGrabModes.TopmostPositionGrab);

            TVWindow.UnGrabKey(Window.Instance, TizenTVConstants.KeyHome, TVKeyGrabModes.TopmostPositionGrab);

            TVWindow.UnGrabKey(Window.Instance, TizenTVConstants.KeyNetFlix, TVKeyGrabModes.TopmostPositionGrab);
            TVWindow.UnGrabKey(Window.Instance, TizenTVConstants.KeyAmazon, TVKeyGrabModes.TopmostPositionGrab);
            TVWindow.UnGrabKey(Window.Instance, TizenTVConstants.KeyWWW, TVKeyGrabModes.TopmostPositionGrab);
            TVWindow.UnGrabKey(Window.Instance, TizenTVConstants.KeyTVPlus, TVKeyGrabModes.TopmostPositionGrab);

            TVWindow.UnGrabKey(Window.Instance, TizenTVConstants.KeyLowerChannel, TVKeyGrabModes.TopmostPositionGrab);
            TVWindow.UnGrabKey(Window.Instance, TizenTVConstants.KeyRaiseChannel, TVKeyGrabModes.TopmostPositionGrab);
            TVWindow.UnGrabKey(Window.Instance, TizenTVConstants.KeyBTVoice, TVKeyGrabModes.TopmostPositionGrab);
            TVWindow.UnGrabKey(Window.Instance, TizenTVConstants.KeyChannelGuide, TVKeyGrabModes.TopmostPositionGrab);
        }

        private bool OnPadContainerKeyEvent(object source, View.KeyEventArgs e)
        {
            _logger.Info($"{e.Key.KeyPressedName}, {e.Key.State}, {Visibility}");

            // While hidden, nothing is consumed and the timer is left untouched, so the event can
            // reach ancestor views.
            if (!Visibility)
            {
                _logger.Error("window has hidden, return.");
                return false;
            }

            string name = e.Key.KeyPressedName;
            bool processed = false;

            switch (e.Key.State)
            {
                // Arrow presses are consumed but trigger nothing; every action happens on the
                // release.
                case NUIKey.StateType.Down:
                    {
                        switch (name)
                        {
                            case "Up":
                            case "Down":
                            case "Right":
                            case "Left":
                                processed = true;
                                break;
                            default:
                                break;
                        }
                    }
                    break;
                case NUIKey.StateType.Up:
                    {
                        switch (name)
                        {
                            case "Up":
                                {
                                    RequestSwitchToPreviousHandler?.Invoke();
                                    processed = true;
                                    // Each handled arrow release restarts the exit timer, so the
                                    // ten seconds count from the last arrow key.
                                    _exitTimer?.ReStart(ExitAppTimeInMS);
                                }
                                break;
                            case "Down":
                                {
                                    RequestSwitchToNextHandler?.Invoke();
                                    processed = true;
                                    _exitTimer?.ReStart(ExitAppTimeInMS);
                                }
                                break;
                            // Left and Right switch nothing: they are consumed and reset the timer
                            // only.
                            case "Right":
                            case "Left":
                                {
                                    processed = true;
                                    _exitTimer?.ReStart(ExitAppTimeInMS);
                                }
                                break;
                            default:
                                break;
                        }
                    }
                    break;
                default:
                    break;
            }

            _logger.Info($"{e.Key.KeyPressedName}, {e.Key.State}, processed={processed}");
            // Unmatched keys, such as Back or Exit, return false and stay unconsumed, so they can
            // reach the page-level key handler of the owning view.
            return processed;
        }

        private void CreateEntryIndicationEndView()
        {
            _entryIndicationEndView = new EntryIndicationEndView(_logger, _sysMgr);
            _entryIndicationEndView.UpdateColorChip(false);
            _padsContainer.Add(_entryIndicationEndView);
            // Indicator clicks use the same previous/next handlers as the Up and Down keys, but
            // they do not restart the exit timer.
            _entryIndicationEndView.UpIndicator.ClickedHandler = OnUpIndicatorClicked;
            _entryIndicationEndView.DownIndicator.ClickedHandler = OnDownIndicatorClicked;
        }

        private void DestroyEntryIndicationEndView()
        {
            // Click handlers are cleared before destruction, so the indicators hold no reference
            // to this view.
            _entryIndicationEndView.UpIndicator.ClickedHandler = null;
            _entryIndicationEndView.DownIndicator.ClickedHandler = null;
            FluxDestroyUtility.DestroyView(ref _entryIndicationEndView);
        }

        private void OnUpIndicatorClicked()
        {
            RequestSwitchToPreviousHandler?.Invoke();
        }

        private void OnDownIndicatorClicked()
        {
            RequestSwitchToNextHandler?.Invoke();
        }

        private void CreateNumericView()
        {
            // The numeric pad gets both timers and the current pad width; the remaining alignment,
            // number and flag arguments are passed on as they stand.
            _numericView = new NumericView(_sysMgr, _svcMgr, _channeltuneTimer, _exitTimer, _mainPadsWidth,Aligns.TopCenter, Aligns.BottomCenter, 16, 11, 17, false);
            _padsContainer.Add(_numericView);
        }

        public void UpdateInputFieldView()
        {
            _numericView.UpdateInputFieldView();
        }

        private void DestroyNumericView()
        {
            FluxDestroyUtility.DestroyView(ref _numericView);
        }

        private void CreateOptionView()
        {
            // The option pad gets only the exit timer, plus the pad width current at creation.
            _optionView = new OptionView(_sysMgr, _svcMgr, _exitTimer, _mainPadsWidth);
            _padsContainer.Add(_optionView);
        }

        private void DestroyOptionView()
        {
            FluxDestroyUtility.DestroyView(ref _optionView);
        }

        /// <summary>
        /// For a numeric category, the option pad is hidden and the numeric pad is shown without
        /// its done button. Both option kinds show the option pad instead. Any other category
        /// leaves both pads as they were.
        /// </summary>
        public void InitShowCategoryView(CategoryKind category, bool withAnimation)
        {
            switch (category)
            {
                case CategoryKind.NumericPad:
                    OptionView.Hide();
                    NumericView.HideDoneButton();
                    NumericView.Show();
                    break;
                case CategoryKind.OptionPadWithColor:
                case CategoryKind.OptionPadWithoutColor:
                    NumericView.Hide();
                    OptionView.Show();
                    break;
                default:
                    break;
            }
            // The numeric input field is hidden and the indicators are updated for every category,
            // including unmatched ones.
            NumericView.InputFieldView.Hide();

            EntryIndicationEndView.UpdateIndicators(category);
        }
    }
}
