/*
 * Coordinates the main remote pads, a numeric pad and an option pad, by keeping an ordered
 * two-entry category list and a parallel layout list indexed by the current category index. Create
 * builds the list from the run mode and creates the two child view models, so it must run before
 * any property or method that reads CurrentCategory. Show requests from the app or tests apply the
 * requested category directly; other callers restore the last saved category or the pad type
 * stored in system state, looking up the stored layout for "number" or "option" in the switch view
 * manager. Up/down switching moves the index by one and rebuilds the target pad from that stored
 * layout, while each applied state is written back to system state as "number" or "option".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Tizen.TV.FLUX;
using VirtualRemoteControl.Core.Infrastructures;
using VirtualRemoteControl.Core.Shared;
using VirtualRemoteControl.TextResources;

namespace VirtualRemoteControl.Core.ViewModels
{
    /// <summary>
    /// MainPadsViewModel
    /// </summary>
    public class MainPadsViewModel
    {
        private IServiceManager _svcMgr;
        private ILogger _logger;
        private IVirtualKeyManager _vkMgr;
        private ISystemInfoManager _sysMgr;
        /// <summary>
        /// Set in Create and read by SetShowReasonForSwitch to choose the toggling show reason.
        /// </summary>
        private RunModeKind _runMode;
        /// <summary>
        /// _categoryList and _layoutList are parallel: the same index selects a category and its
        /// layout. Both are null until Create runs.
        /// </summary>
        private List<CategoryKind> _categoryList;
        private int _currentCategoryIndex;
        private List<LayoutKind> _layoutList;
        /// <summary>
        /// Both timers are not used here directly; they are handed to the NumericViewModel built in
        /// Create.
        /// </summary>
        private ITimer _channelTuneTimer;
        private ITimer _exitTimer;
        private NumericViewModel _numericViewModel;
        private OptionViewModel _optionViewModel;

        /// <summary>
        /// CurrentCategory
        /// </summary>
        public CategoryKind CurrentCategory {
            get
            {
                // Throws if Create has not run yet, because _categoryList is still null.
                return _categoryList[_currentCategoryIndex];
            }
        }

        /// <summary>
        /// CurrentLayout
        /// </summary>
        public LayoutKind CurrentLayout
        {
            get
            {
                return _layoutList[_currentCategoryIndex];
            }
        }

        /// <summary>
        /// CurrentMenuItemId
        /// </summary>
        public MenuItemId CurrentMenuItemId { get; }

        /// <summary>
        /// Snapshot written by SaveLastStatus; only _lastCategory drives the restore decision in
        /// ProcessLastMemoryShowRequest.
        /// </summary>
        private CategoryKind _lastCategory;
        private LayoutKind _lastLayout;
        /// <summary>
        /// Filled in while a category switch is in progress and reset to defaults after every show
        /// request.
        /// </summary>
        private ShowReason _nextShowReason;
        private CategoryKind _nextCategory;
        private LayoutKind _nextLayout;

        private CallerKind _currCaller;
        private ShowReason _currShowReason;

        /// <summary>
        /// InputFieldVisibleChangedHandler
        /// </summary>
        public Action<bool> InputFieldVisibleChangedHandler;

        /// <summary>
        /// InputFieldContentChangedHandler
        /// </summary>
        public Action<string> InputFieldContentChangedHandler;

        /// <summary>
        /// PadChangedHandler
        /// </summary>
        public Action PadChangedHandler;

        /// <summary>
        /// AppearTTSText
        /// </summary>
        public string AppearTTSText
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                string textKey;
                // Delegates to the child view model of the current pad. The default case gives "
                // ", so the result is always the chosen text followed by one space, for example
                // two spaces for an unknown category.
                switch (CurrentCategory)
                {
                    case CategoryKind.NumericPad:
                        textKey = _numericViewModel.AppearTTSText;
                        break;
                    case CategoryKind.OptionPadWithColor:
                    case CategoryKind.OptionPadWithoutColor:
                        textKey = _optionViewModel.AppearTTSText;
                        break;
                    default:
                        textKey = " ";
                        break;
                }
                sb.Append(textKey);
                sb.Append(" ");
                return sb.ToString();
            }
        }

        /// <summary>
        /// NumericViewModel
        /// </summary>
        public NumericViewModel NumericViewModel
        {
            get
            {
                return _numericViewModel;
            }
        }

        /// <summary>
        /// OptionViewModel
        /// </summary>
        public OptionViewModel OptionViewModel
        {
            get
            {
                return _optionViewModel;
            }
        }

        /// <summary>
        /// ctor
        /// </summary>
        public MainPadsViewModel(IServiceManager svcMgr, ITimer channelTuneTimer, ITimer exitTimer)
        {
            _svcMgr = svcMgr;
            _logger = _svcMgr.Logger;
            _vkMgr = _svcMgr.VirtualKeyManager;
            _sysMgr = _svcMgr.SystemInfoManager;
            _channelTuneTimer = channelTuneTimer;
            _exitTimer = exitTimer;
            ResetLastStatus();
            ResetCurrStatus();
            ResetNextStatus();
        }

        /// <summary>
        /// GetFocusedMenuItemId
        /// </summary>
        public MenuItemId GetFocusedMenuItemId()
        {
            // Option pads, with or without color, share one OptionViewModel, so both cases return
            // its focused item.
            switch (CurrentCategory)
            {
                case CategoryKind.NumericPad:
                    return _numericViewModel.GetFocusedMenuItemId();
                case CategoryKind.OptionPadWithColor:
                case CategoryKind.OptionPadWithoutColor:
                    return _optionViewModel.CurrentFocusedMenuItemId;
                default:
                    _logger.Error("unknown CategoryKind");
                    break;
            }
            // Reached only for a category outside the three known kinds, after logging an error.
            return MenuItemId.None;
        }

        /// <summary>
        /// GetItems
        /// </summary>
        public List<List<MenuItemId>> GetItems()
        {
            switch (CurrentCategory)
            {
                case CategoryKind.NumericPad:
                    return _numericViewModel.GetItems();
                case CategoryKind.OptionPadWithColor:
                case CategoryKind.OptionPadWithoutColor:
                    return _optionViewModel.GetItems();
                default:
                    _logger.Error("unknown CategoryKind");
                    break;
            }
            // For an unknown category the numeric pad's items are returned after the error is
            // logged, so callers always get a list.
            return _numericViewModel.GetItems();
        }

        /// <summary>
        /// Create
        /// </summary>
        public void Create()
        {
            // Builds the category list and the starting index before the child view models exist;
            // the children are created right after.
            _runMode = _svcMgr.SystemInfoManager.GetRunModeKind();
            BuildCategoryList(_runMode);
            _numericViewModel = new NumericViewModel(_svcMgr, _channelTuneTimer, _exitTimer);
            // The numeric pad's input-field events are forwarded through this view model's own
            // public handlers.
            _numericViewModel.InputFieldContentChangedHandler = OnInputFieldContentChanged;
            _numericViewModel.InputFieldVisibleChangedHandler = OnInputFieldVisibleChanged;
            _optionViewModel = new OptionViewModel(_svcMgr);
        }

        /// <summary>
        /// Destroy
        /// </summary>
        public void Destroy()
        {
        }

        /// <summary>
        /// ProcessShowRequest
        /// </summary>
        public void ProcessShowRequest(ShowReason showReason, CallerKind caller, CategoryKind category, LayoutKind layout)
        {
            _logger.TraceBegin();
            _logger.Info(string.Format("request:{0},{1},{2},{3}", showReason, caller, category, layout));
            _logger.Info(string.Format("last:{0},{1}", _lastCategory, _lastLayout));
            _logger.Info(string.Format("curr:{0},{1},{2},{3}", _currShowReason, _currCaller, CurrentCategory, CurrentLayout));
            _logger.Info(string.Format("next:{0},{1},{2}", _nextShowReason, _nextCategory, _nextLayout));
            // App and Test callers get exactly the requested category and layout; any other caller
            // goes through the last-memory path, which can ignore the requested pad.
            if (caller == CallerKind.App || caller == CallerKind.Test)
            {
                UpdateCurrStatus(showReason, caller, category, layout);
            }
            else
            {
                ProcessLastMemoryShowRequest(showReason, caller, category, layout);
            }
            // The next-switch fields are cleared once the request has been applied, whichever path
            // was taken.
            ResetNextStatus();
            _logger.TraceEnd();
        }

        private void UpdateCurrStatus(ShowReason showReason, CallerKind caller, CategoryKind category, LayoutKind layout)
        {
            // The child pad is built before the index changes, so its layout is ready when
            // CurrentCategory starts pointing at it.
            BuildCategoryAndLayout(category, layout);
            // If the category is not in the list, this only logs and the index stays unchanged,
            // but the show reason and caller below are still overwritten.
            SetCurrentCategoryLayout(category, layout);
            _currShowReason = showReason;
            _currCaller = caller;
            // Reads CurrentCategory after the index update, so the system state written here
            // reflects the pad that is actually current.
            switch (CurrentCategory)
            {
                case CategoryKind.NumericPad:
                    _sysMgr.SetState("number");
                    break;
                case CategoryKind.OptionPadWithColor:
                case CategoryKind.OptionPadWithoutColor:
                    _sysMgr.SetState("option");
                    break;
                default:
                    break;
            }
            _logger.Info(string.Format("{0},{1},{2},{3}", _currShowReason, _currCaller, CurrentCategory, CurrentLayout));
        }

        private void ProcessLastMemoryShowRequest(ShowReason showReason, CallerKind caller, CategoryKind category, LayoutKind layout)
        {
            _logger.TraceBegin();
            // A saved last category takes priority over the pad type stored in system state.
            if (_lastCategory != CategoryKind.None)
            {
                // Each branch uses the layout stored in the switch view manager under "number" or
                // "option", not the requested one. A non-None category other than these three
                // matches no case, and the current status is then left unchanged.
                switch (_lastCategory)
                {
                    case CategoryKind.NumericPad:
                        {
                            MainPadLayout translayout = _svcMgr.SwitchViewManger.GetLayoutKind("number");
                            UpdateCurrStatus(showReason, caller, translayout.category, translayout.layoutKind);
                            break;
                        }
                    case CategoryKind.OptionPadWithColor:
                    case CategoryKind.OptionPadWithoutColor:
                        {
                            MainPadLayout translayout = _svcMgr.SwitchViewManger.GetLayoutKind("option");
                            UpdateCurrStatus(showReason, caller, translayout.category, translayout.layoutKind);
                            break;
                        }
                }
            }
            else
            {
                // Without a saved category, the pad type last written by UpdateCurrStatus through
                // SetState decides; any other value falls back to the requested category and
                // layout.
                _sysMgr.GetState(out string padType);
                switch (padType)
                {
                    case "number":
                        {
                            MainPadLayout translayout = _svcMgr.SwitchViewManger.GetLayoutKind("number");
                            UpdateCurrStatus(showReason, caller, translayout.category, translayout.layoutKind);
                        }
                        break;
    
                    case "option":
                        {
                            MainPadLayout translayout = _svcMgr.SwitchViewManger.GetLayoutKind("option");
                            UpdateCurrStatus(showReason, caller, translayout.category, translayout.layoutKind);
                        }
                        break;

                    default:
                        UpdateCurrStatus(showReason, caller, category, layout);
                        break;
                }
            }

            _logger.TraceEnd();
        }

        /// <summary>
        /// BuildCategoryAndLayout
        /// </summary>
        public void BuildCategoryAndLayout(CategoryKind category, LayoutKind layout)
        {
            // Only the child view model for the given category is rebuilt; unknown categories are
            // ignored.
            switch (category)
            {
                case CategoryKind.NumericPad:
                    _numericViewModel.BuildLayout(layout);
                    break;
                case CategoryKind.OptionPadWithColor:
                case CategoryKind.OptionPadWithoutColor:
                    _optionViewModel.BuildLayout(category, layout);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// SetCurrentCategoryLayout
        /// </summary>
        public void SetCurrentCategoryLayout(CategoryKind category, LayoutKind layout)
        {
            _logger.Info(string.Join(',', _categoryList));
            // Example: in CombinedColorMode the list is [NumericPad, OptionPadWithColor], so
            // OptionPadWithColor gives index 1 and the layout is stored in _layoutList[1].
            int index = _categoryList.IndexOf(category);
            if (index == -1)
            {
                _logger.Error("unknown " + category);
                return;
            }
            _currentCategoryIndex = index;
            _layoutList[_currentCategoryIndex] = layout;
            _logger.Info(string.Join(',', _layoutList));
        }

        /// <summary>
        /// OnUIDirectionChanged
        /// </summary>
        public void OnUIDirectionChanged()
        {
            LayoutKind currentLayout = CurrentLayout;
            _logger.Info($"Current Layout : {currentLayout}");
            // Only the numeric pad has direction-specific layouts; any other pad is left as it is.
            if (CurrentCategory != CategoryKind.NumericPad)
            {
                _logger.Info("not number pad");
                return;
            }
            // LTR Layout 가 RTL Layout 보다 LayoutKind 가 작으므로 UI Direction 변경 시 기존 LayoutKind 에서 +1/-1 하여 새로운 Layout 을 구한다.
            if (SystemProperty.Instance.UIDirection == UIDirection.RTL)
            {
                // The shift is relative: the RTL branch adds 1 to the layout value and the LTR
                // branch subtracts 1. It therefore relies on CurrentLayout still being the layout
                // of the previous direction when this runs.
                currentLayout += 1;
                _logger.Info($"RTL Layout : {currentLayout}");
            }
            else
            {
                currentLayout -= 1;
                _logger.Info($"LTR Layout : {currentLayout}");
            }

            MainPadLayout translayout = new MainPadLayout() { category = CurrentCategory, layoutKind = currentLayout };
            // Storing the shifted layout under "number" makes later restores and switches to the
            // numeric pad pick up the new direction.
            _svcMgr.SwitchViewManger.AddLayoutKind("number", translayout);
            // Rebuilds the pad with the unchanged show reason and caller, so only the layout
            // differs.
            UpdateCurrStatus(_currShowReason, _currCaller, CurrentCategory, currentLayout);
        }

        /// <summary>
        /// GetCategoryList
        /// </summary>
        public List<CategoryKind> GetCategoryList()
        {
            // Returns the live list, not a copy.
            return _categoryList;
        }

        /// <summary>
        /// OnRequsetSwitchToPreviousCategory
        /// </summary>
        public bool OnRequsetSwitchToPreviousCategory()
        {
            // With the two-entry list, moving back is possible only from index 1 to index 0.
            if (CanSwitchToPreviousCategory())
            {
                RequestLayout(_currentCategoryIndex, _currentCategoryIndex - 1, false);
                return true;
            }
            return false;
        }

        /// <summary>
        /// OnRequestSwitchToNextCategory
        /// </summary>
        public bool OnRequestSwitchToNextCategory()
        {
            // With the two-entry list, moving forward is possible only from index 0 to index 1.
            if (CanSwitchToNextCategory())
            {
                RequestLayout(_currentCategoryIndex, _currentCategoryIndex + 1, false);
                return true;
            }
            return false;
        }

        /// <summary>
        /// CanSwitchToPreviousCategory
        /// </summary>
        public bool CanSwitchToPreviousCategory()
        {
            int index = _currentCategoryIndex - 1;
            return (index >= 0);
        }

        /// <summary>
        /// CanSwitchToNextCategory
        /// </summary>
        public bool CanSwitchToNextCategory()
        {
            int index = _currentCategoryIndex + 1;
            // Example: with a count of 2, index 0 gives 1 <= 1 (true), while index 1 gives 2 <= 1
            // (false).
            return (index <= _categoryList.Count - 1);
        }

        /// <summary>
        /// RequestLayout
        /// </summary>
        private void RequestLayout(int currIndex, int nextIndex, bool loop)
        {
            // Both indexes must be valid; the public callers check this first with
            // CanSwitchToPreviousCategory or CanSwitchToNextCategory.
            CategoryKind from = _categoryList[currIndex];
            CategoryKind to = _categoryList[nextIndex];
            _logger.Info(string.Format("from={0}, to={1}", from, to));

            if (from == CategoryKind.NumericPad &&
                (to == CategoryKind.OptionPadWithColor ||
                    to == CategoryKind.OptionPadWithoutColor))
            {
                // Both shown callers pass loop as false, so these paths record
                // SwitchingPadByUpDownButton as the show reason.
                SetShowReasonForSwitch(ref _nextShowReason, loop);
                _nextCategory = to;
                _nextLayout = LayoutKind.None;
                // option pad 에서 각 color pad, remote pad 로 switch 하지 않고
                // option pad 로 변경한다.
                MainPadLayout translayout = _svcMgr.SwitchViewManger.GetLayoutKind("option");
                // The layout comes from the switch view manager, so the option pad reappears with
                // its stored layout and category. The caller of the current show request is kept.
                UpdateCurrStatus(_nextShowReason, _currCaller, translayout.category, translayout.layoutKind);
            }
            else if ((from == CategoryKind.OptionPadWithColor ||
                    from == CategoryKind.OptionPadWithoutColor) && to == CategoryKind.NumericPad)
            {
                SetShowReasonForSwitch(ref _nextShowReason, loop);
                _nextCategory = to;
                _nextLayout = LayoutKind.None;

                // When the current caller is TVVIEWER, the system info manager is notified of the
                // number option type before the numeric pad is rebuilt.
                if (_currCaller == CallerKind.TVVIEWER)
                {
                    _sysMgr.SetTVViewMoreKeyOptionTypeNumber();
                }

                MainPadLayout translayout = _svcMgr.SwitchViewManger.GetLayoutKind("number");
                UpdateCurrStatus(_nextShowReason, _currCaller, translayout.category, translayout.layoutKind);
            }
            else
            {
                // A switch between two identical categories ends here: the pending switch is
                // cleared and nothing is rebuilt.
                ResetNextStatus();
                _logger.Error("can not go here");
            }
        }

        private void BuildCategoryList(RunModeKind runMode)
        {
            // Every mode puts NumericPad at index 0 and an option pad at index 1. The three color
            // modes start on the option pad (index 1), while NoneColorMode and unknown modes start
            // on the numeric pad (index 0).
            switch (runMode)
            {
                case RunModeKind.SperatedColorMode:
                    _categoryList = new List<CategoryKind>{
                        CategoryKind.NumericPad,
                        CategoryKind.OptionPadWithoutColor,
                    };
                    _currentCategoryIndex = 1;
                    break;
                case RunModeKind.CombinedColorMode:
                    _categoryList = new List<CategoryKind>{
                        CategoryKind.NumericPad,
                        CategoryKind.OptionPadWithColor,
                    };
                    _currentCategoryIndex = 1;
                    break;
                case RunModeKind.CombinedColorModeInEUAUNZNL:
                    _categoryList = new List<CategoryKind>{
                        CategoryKind.NumericPad,
                        CategoryKind.OptionPadWithoutColor,
                    };
                    _currentCategoryIndex = 1;
                    break;

                case RunModeKind.NoneColorMode:
                    _categoryList = new List<CategoryKind>{
                        CategoryKind.NumericPad,
                        CategoryKind.OptionPadWithColor,
                    };
                    _currentCategoryIndex = 0;
                    break;
                default:
                    _categoryList = new List<CategoryKind>{
                        CategoryKind.NumericPad,
                        CategoryKind.OptionPadWithColor,
                    };
                    _currentCategoryIndex = 0;
                    break;
            }
            // One slot per category, both starting as None until SetCurrentCategoryLayout fills
            // them.
            _layoutList = new List<LayoutKind> { LayoutKind.None, LayoutKind.None };
        }

        private void OnInputFieldContentChanged(string text)
        {
            // The null-conditional call makes the forward a no-op when nothing is subscribed.
            InputFieldContentChangedHandler?.Invoke(text);
        }

        private void OnInputFieldVisibleChanged(bool visible)
        {
            InputFieldVisibleChangedHandler?.Invoke(visible);

        }

        /// <summary>
        /// OnKeyMoreReleased
        /// </summary>
        public void OnKeyMoreReleased()
        {
        }

        private void SetShowReasonForSwitch(ref ShowReason showReason, bool loop)
        {
            // Example: with loop set in SperatedColorMode the reason is DigitButtonToggling; in
            // every other mode it is DigitColorButtonToggling.
            if (loop)
            {
                if(_runMode == RunModeKind.SperatedColorMode)
                {
                    showReason = ShowReason.DigitButtonToggling;
                }
                else
                {
                    showReason = ShowReason.DigitColorButtonToggling;
                }
            }
            else
            {
                showReason = ShowReason.SwitchingPadByUpDownButton;
            }
        }

        /// <summary>
        /// ResetLastStatus
        /// </summary>
        public void ResetLastStatus()
        {
            _lastCategory = CategoryKind.None;
            _lastLayout = LayoutKind.None;
        }

        /// <summary>
        /// SaveLastStatus
        /// </summary>
        public void SaveLastStatus()
        {
            // Captures the current pad so that a later non-app show request can restore it through
            // ProcessLastMemoryShowRequest.
            _lastCategory = CurrentCategory;
            _lastLayout = CurrentLayout;
            _logger.Info(string.Format("{0},{1},{2}", _currCaller, _lastCategory, _lastLayout));
        }

        private void ResetCurrStatus()
        {
            // Defaults: no caller, and CallByApp as the show reason until a show request is
            // applied.
            _currCaller = CallerKind.None;
            _currShowReason = ShowReason.CallByApp;
        }

        private void ResetNextStatus()
        {
            // Clearing _nextCategory to None marks that no switch is pending.
            _nextShowReason = ShowReason.CallByApp;
            _nextCategory = CategoryKind.None;
            _nextLayout = LayoutKind.None;
        }
    }
}
