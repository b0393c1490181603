/*
 * Builds a numeric keypad screen for the TV virtual remote. It is a vertical stack of a top row
 * (input field beside a Done button), a center frame holding a NumericNListView grid of menu
 * items, and an optional bottom area. Key events on the Done button and on the list move focus
 * between the two, play navigation or select sounds, speak the focused item through TTS, and
 * restart the caller-supplied exit and channel-tune timers. Item clicks and Done presses are
 * reported as MenuItemId values through ButtonClickedHandler. On first launch the list stays
 * invisible until UI resource tasks complete, and the first focus entry into the list fires
 * BlurviewShowHandler once.
 */
using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.FLUX.Component.Extension;
using VirtualRemoteControl.Core.Infrastructures;
using VirtualRemoteControl.Core.Shared;
using VirtualRemoteControl.TextResources;
using VirtualRemoteControl.TizenTV.Commons.Views;
using VirtualRemoteControl.TizenTV.Utils;
using VirtualRemoteControl.TizenTV.Shared;

namespace VirtualRemoteControl.TizenTV.Views
{
    /// <summary>
    /// Root FlexV container; its child views exist only between the constructor and an explicit
    /// Dispose, and every other public member assumes they are present.
    /// </summary>
    internal class NumericView : Layout
    {
        /*      Donut mode Main UI structure

        _10Layout                                     <== Flex_v
            |
            ---- _11LayoutInput                        <== Flex_v

            |
            ---- _12LayoutCenter                       <== Flex_v

            |       |
            |       ---- _12LayoutCenterFrame           <== Flex_h(Size fixed)
            |                |
            |                ---- _12LayoutNlist        <== Flex_v

            |
            ---- _13LayoutDown                         <== Flex_v

        */

        /// <summary>
        /// The Aligns of inputview.
        /// </summary>
        private Aligns _inputAligns = Aligns.TopCenter; //BackKeyInfo : 2531582

        /// <summary>
        /// The Aligns of doneview.
        /// </summary>
        private Aligns _doneAligns = Aligns.RightCenter; //BackKeyInfo : 2531582

        /// <summary>
        /// Delay passed to the channel-tune timer on each restart; UpdateChannelTuneStartTime picks
        /// the external-device value when the system reports an external source, otherwise the DTV
        /// value.
        /// </summary>
        private const uint DtvChannelTuneStartTimeInMS = 3000;
        private const uint ExternalDevicesChannelTuneStartTimeInMS = 2000;

        /// <summary>
        /// The constructor copies one of these two into ExitAppTimeInMS; ComplexExitAppTimeInMS is
        /// also reused as the timeout argument for the resource-task callback in
        /// OnLastItemBindRequested.
        /// </summary>
        private const uint SoloExitAppTimeInMS = 60000;   // Lifecycle gurideline - operation timeout (1min, Homescreen call to bring up virtual remote solo app)
        private const uint ComplexExitAppTimeInMS = 10000; // operation timeout (10s, normally cases)

        /// <summary>
        /// Current delays handed to ReStart on every navigation key; ChannelTuneStartTimeInMS can
        /// change after construction, ExitAppTimeInMS is fixed once the constructor runs.
        /// </summary>
        private uint ExitAppTimeInMS = ComplexExitAppTimeInMS;
        private uint ChannelTuneStartTimeInMS = DtvChannelTuneStartTimeInMS;

        private ISystemInfoManager _sysMgr;
        private IServiceManager _svcMgr;
        private ITtsService _tts;
        private ILogger _logger;
        private IKPILogger _kpi;
        private IAudioFeedbackManager _audioMgr;

        /// <summary>
        /// The top layout of Main View.
        /// </summary>
        private Layout _layoutTop;
        /// <summary>
        /// The layout of done button.
        /// </summary>
        private Layout _layoutDone;
        /// <summary>
        /// The layout of numeric of Main View.
        /// </summary>
        private Layout _layoutInput;
        /// <summary>
        /// The center layout of Main View.
        /// </summary>
        private Layout _layoutCenter;
        /// <summary>
        /// The center frame layout of Main View.
        /// </summary>
        private Layout _layoutCenterFrame;
        /// <summary>
        /// The layout of NList.
        /// </summary>
        private Layout _layoutNlist;
        /// <summary>
        /// The bottom layout of Main View.
        /// </summary>
        private Layout _layoutBottom;

        /// <summary>
        /// The button of Done.
        /// </summary>
        private ButtonBasicText _doneBtn;
        /// <summary>
        /// The input field.
        /// </summary>
        private InputFieldView _inputField;
        /// <summary>
        /// The NList.
        /// </summary>
        private NumericNListView _nlist;

        /// <summary>
        /// Initial unit width of the center frame; UpdateNumericViewWidth later changes the frame
        /// directly and leaves this field untouched.
        /// </summary>
        private int _mainPadsWidth;

        /// <summary>
        /// The channel tune timer of Main view.
        /// </summary>
        private ITimer _channeltuneTimer;

        /// <summary>
        /// The exit timer of Main view.
        /// </summary>
        private ITimer _exitTimer;

        /// <summary>
        /// The UIDirection.
        /// </summary>
        private UIDirection _direction;

        /// <summary>
        /// gets the InputFieldView
        /// </summary>
        public InputFieldView InputFieldView => _inputField;

        /// <summary>
        /// Sets the done button text.
        /// </summary>
        public string DoneText { set => _doneBtn.Text = value; }

        /// <summary>
        /// The callback for Done/Yellow/Blue/ChUp/ChDown button clicked event.
        /// </summary>
        public Action<MenuItemId> ButtonClickedHandler;

        /// <summary>
        /// Fired at most once: on the first FocusMoveIn into the list while the system reports a
        /// first launch, after which OnNListEvent sets it to null.
        /// </summary>
        public Action BlurviewShowHandler;

        /// <summary>
        /// Service fields are filled before UpdateChannelTuneStartTime because it uses _sysMgr and
        /// _logger. The Create* calls must follow CreateLayouts, since each adds its view to a
        /// layout made there.
        /// </summary>
        public NumericView(ISystemInfoManager sysMgr, IServiceManager svcMgr, ITimer channeltuneTimer, ITimer exitTimer, int mainPadsWidth, Aligns inputAligns, Aligns doneAligns, int topHeight, int centerHeight, int bottomHeight, bool isFromSolo = false) : base(default(LayoutTypes))
        {
            _sysMgr = sysMgr;
            _svcMgr = svcMgr;
            _logger = _svcMgr.Logger;
            _tts = _svcMgr.TtsService;
            _audioMgr = _svcMgr.AudioFeedbackManager;
            _kpi = _svcMgr.KPILogger;
            _mainPadsWidth = mainPadsWidth;
            Name = "_1L_FlexV";
            LayoutParam.Align = Aligns.Center;
            LayoutParam.ItemGap = 0;
            LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;

            _inputAligns = inputAligns;
            _doneAligns = doneAligns;
            _channeltuneTimer = channeltuneTimer;
            _exitTimer = exitTimer;

            // For example, isFromSolo true gives a 60000 ms exit delay; the default false gives
            // 10000 ms.
            ExitAppTimeInMS = isFromSolo ? SoloExitAppTimeInMS : ComplexExitAppTimeInMS;

            UpdateChannelTuneStartTime();

            // CreateLayouts must run first: CreateInputFieldView adds to _layoutInput,
            // CreateDoneButton to _layoutDone, and CreateNList to _layoutCenterFrame.
            CreateLayouts(topHeight, centerHeight, bottomHeight);
            CreateInputFieldView();
            CreateDoneButton();
            CreateNList();

        }

        /// <summary>
        /// The Disposed check makes repeated calls return early. Child views are destroyed only for
        /// an explicit dispose; any other dispose type goes straight to the base class.
        /// </summary>
        protected override void Dispose(DisposeTypes type)
        {
            // Release your own managed resources here.
            if (Disposed)
            {
                return;
            }

            if (type == DisposeTypes.Explicit)
            {
                // Leaf views are destroyed and unhooked before DestroyLayouts removes the
                // containers that hold them.
                DestroyInputFieldView();

                DestroyNList();

                DestroyDoneButton();
                DestroyLayouts();
            }

            // You must call base.Dispose(type) just before return.
            base.Dispose(type);
        }

        /// <summary>
        /// Can be called again after construction. The new value is used the next time a key
        /// handler restarts the channel-tune timer; a timer already running keeps its old delay.
        /// </summary>
        public void UpdateChannelTuneStartTime()
        {
            ChannelTuneStartTimeInMS = _sysMgr.IsExternalDevices() ? ExternalDevicesChannelTuneStartTimeInMS : DtvChannelTuneStartTimeInMS;
            _logger.Info($"ChannelTuneStartTimeInMS : {ChannelTuneStartTimeInMS}");
        }

        /// <summary>
        /// Updates all group of list items.
        /// </summary>
        /// <param name="groups">All group of list items.</param>
        /// <param name="focusedItem">Sets focus on this item.</param>
        /// <returns>A group which between 0 and the total count of groups.</returns>
        public int UpdateItems(List<List<MenuItemId>> groups, MenuItemId focusedItem)
        {
            // Items are replaced first so that SetFocusedItem looks up focusedItem in the new
            // groups; the group index comes straight from the list.
            int groupIndex = _nlist.UpdateItems(groups);
            _nlist.SetFocusedItem(focusedItem);
            return groupIndex;
        }

        /// <summary>
        /// gets the NList width.
        /// </summary>
        /// <returns></returns>
        public int GetListWidth()
        {
            // Reports the list's unit width, not the width of the center frame around it.
            return _nlist.UnitSizeWidth;
        }

        public void SetFakeFocus()
        {
            // Moves real focus to the list, so key presses go to OnListKeyEvent.
            FocusManager.Instance.SetCurrentFocusView(_nlist);
        }

        public void KillFakeFocus()
        {

        }

        /// <summary>
        /// Sets the orientation.
        /// </summary>
        /// <param name="orientation">The orientation.</param>
        public void SetOrientation(ContentPageOrientation orientation)
        {
            // Only the list reacts to orientation; the surrounding layouts keep their sizes.
            _nlist.OnOrientationChanged(orientation);
        }

        /// <summary>
        /// Shows the Done button..
        /// </summary>
        public void ShowDoneButton()
        {
            // The text is reset to the default Done string on every show, overriding any value set
            // through DoneText.
            _doneBtn.Text = Resources.COM_SID_DONE;
            _doneBtn.Show();
        }

        /// <summary>
        /// Hides the Done button..
        /// </summary>
        public void HideDoneButton()
        {
            _doneBtn.Hide();
        }

        public void ResetNlistData()
        {
            _nlist.ResetBridgeData();
        }

        /// <summary>
        /// Creates the main layouts.
        /// </summary>
        /// <param name="centerHeight">The center height.</param>
        /// <param name="bottomHeight">The bottom height.</param>
        private void CreateLayouts(int topHeight, int centerHeight, int bottomHeight)
        {
            // The top row is horizontal, with a fixed unit height, and holds the input area and
            // the Done area side by side; Rearrange is off for this row and for the center and
            // bottom rows.
            _layoutTop = new Layout(LayoutTypes.FlexH)
            {
                Name = "_11LayoutUp",
                UnitSizeHeight = topHeight
            };
            _layoutTop.LayoutParam.ItemGap = 0;
            _layoutTop.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            _layoutTop.LayoutParam.Rearrange = RearrangeRules.Off;
            this.Add(_layoutTop);

            _layoutInput = new Layout(LayoutTypes.FlexV)
            {
                Name = "_11LayoutInput"
            };
            _layoutInput.LayoutParam.ItemGap = 0;
            _layoutInput.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            _layoutInput.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            _layoutInput.LayoutParam.Align = _inputAligns; //BackKeyInfo : 1265029
            _layoutTop.Add(_layoutInput);

            // Default layout type; it only positions the Done button with _doneAligns inside the
            // space it fills.
            _layoutDone = new Layout(default(LayoutTypes))
            {
                Name = "_11LayoutDone"
            };
            _layoutDone.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            _layoutDone.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            _layoutDone.LayoutParam.Align = _doneAligns;
            _layoutDone.LayoutParam.Padding.Bottom = 2; //BackKeyInfo : 1099018
            _layoutTop.Add(_layoutDone);

            _layoutCenter = new Layout(LayoutTypes.FlexV)
            {
                Name = "_12LayoutCenter",
                UnitSizeHeight = centerHeight
            };
            _layoutCenter.LayoutParam.Align = Aligns.TopCenter; //BackKeyInfo : 1265029
            _layoutCenter.LayoutParam.Padding.Left = 4; //BackKeyInfo : 1754702
            _layoutCenter.LayoutParam.ItemGap = 0;
            _layoutCenter.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            _layoutCenter.LayoutParam.Rearrange = RearrangeRules.Off;
            this.Add(_layoutCenter);

            // Fixed unit width taken from the constructor argument, while its height fills the
            // center row; UpdateNumericViewWidth can resize it later.
            _layoutCenterFrame = new Layout(LayoutTypes.FlexH)
            {
                Name = "_12LayoutCenterFrame",
                UnitSizeWidth = _mainPadsWidth //BackKeyInfo : 2402510
            };
            _layoutCenterFrame.LayoutParam.ItemGap = 0;
            _layoutCenterFrame.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            // The handler returns true, so touches on the frame are consumed there.
            _layoutCenterFrame.TouchEvent += OnLayoutCenterFrameTouchEvent;
            _layoutCenter.Add(_layoutCenterFrame);

            // With a bottomHeight of zero or less, no bottom row is made and _layoutBottom stays
            // null, leaving two rows in the stack.
            if (bottomHeight > 0)
            {
                _layoutBottom = new Layout(LayoutTypes.FlexV)
                {
                    Name = "_13LayoutDown",
                    UnitSizeHeight = bottomHeight
                };
                _layoutBottom.LayoutParam.Align = Aligns.Center; //BackKeyInfo : 1265029
                _layoutBottom.LayoutParam.ItemGap = 0;
                _layoutBottom.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
                _layoutBottom.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Reserved;
                _layoutBottom.LayoutParam.Rearrange = RearrangeRules.Off;
                this.Add(_layoutBottom);
            }
        }

        public void UpdateNumericViewWidth(int width)
        {
            // Changes only the center frame; the list inside fills it through its own resize
            // policy.
            _layoutCenterFrame.UnitSizeWidth = width;
        }

        /// <summary>
        /// Called when the layout center frame takes a touch event.
        /// </summary>
        /// <param name="source">The source of the event.</param>
        /// <param name="e">The primary touch</param>
        private bool OnLayoutCenterFrameTouchEvent(object source, View.TouchEventArgs e)
        {
            // Logs and returns true so the touch is marked consumed and goes no further.
            _logger.Info("");
            return true;
        }

        /// <summary>
        /// Deletes the main layouts.
        /// </summary>
        private void DestroyLayouts()
        {
            // The touch handler is detached before destruction. Children go before their parents:
            // input and Done before the top row, and the frame before the center row.
            _layoutCenterFrame.TouchEvent -= OnLayoutCenterFrameTouchEvent;
            FluxDestroyUtility.DestroyView(ref _layoutInput);
            FluxDestroyUtility.DestroyView(ref _layoutDone);
            FluxDestroyUtility.DestroyView(ref _layoutBottom);
            FluxDestroyUtility.DestroyView(ref _layoutCenterFrame);
            FluxDestroyUtility.DestroyView(ref _layoutCenter);
            FluxDestroyUtility.DestroyView(ref _layoutTop);
        }

        /// <summary>
        /// Called when the input field takes a touch event.
        /// </summary>
        /// <param name="source">The source of the event.</param>
        /// <param name="e">The primary touch</param>
        private bool OnInputFieldTouchEvent(object source, View.TouchEventArgs e)
        {
            // Same as the frame handler: it logs and consumes the touch.
            _logger.Info("");
            return true;
        }

        /// <summary>
        /// Creates the numeric view.
        /// </summary>
        private void CreateInputFieldView()
        {
            // High-contrast mode is read only here and in UpdateInputFieldView, so a later change
            // shows up only after UpdateInputFieldView is called.
            _inputField = new InputFieldView(_sysMgr.IsHighContrast(), _inputAligns);
            _inputField.TouchEvent += OnInputFieldTouchEvent;
            _layoutInput.Add(_inputField);
        }

        public void UpdateInputFieldView()
        {
            _logger.Info("UpdateFieldView");
            // Rebuilds the field's look with the current high-contrast flag and the alignment
            // fixed at construction.
            _inputField.UpdateFieldView(_sysMgr.IsHighContrast(), _inputAligns);
        }

        /// <summary>
        /// Deletes the input field.
        /// </summary>
        private void DestroyInputFieldView()
        {
            // Unsubscribes before destruction so the handler cannot run on a destroyed view.
            _inputField.TouchEvent -= OnInputFieldTouchEvent;
            FluxDestroyUtility.DestroyView(ref _inputField);
        }

        /// <summary>
        /// Creates the Done button.
        /// </summary>
        private void CreateDoneButton()
        {
            // RTL direction places the icon on the opposite side from left-to-right order; the
            // maximum unit size is 30 by 7 units.
            _doneBtn = new ButtonBasicText("C_ButtonBasicText_02", null)
            {
                Name = "Done_button",
                Text = Resources.COM_SID_DONE,
                MaximumUnitSize = new Tizen.TV.FLUX.UnitSize(30, 7),
                IconResourceURL = ImagePathUtility.GetFilePath("number_buttons/control_icon_done.svg"),
                UIDirection = UIDirection.RTL,
            };
            _doneBtn.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control290";
            // The icon element may be missing or of another type; the null check skips recoloring
            // in that case.
            var icon = _doneBtn.GetElement("Icon") as ImageBox;
            if (icon != null)
            {
                icon.ThemeColor["OverlayColor"].ColorPreset = "CP_Info1100"; //BackKeyInfo : 1100 (CP_Info1100)
            }
            // The OK key release is handled in OnDoneButtonKeyEvent, which reports Numeric_Done
            // itself; Execute reports the same id.
            _doneBtn.KeyEvent += OnDoneButtonKeyEvent;
            _doneBtn.Execute += OnDoneButtonClicked;

            _layoutDone.Add(_doneBtn);
        }

        /// <summary>
        /// Deletes the Done button.
        /// </summary>
        private void DestroyDoneButton()
        {
            _doneBtn.KeyEvent -= OnDoneButtonKeyEvent;
            _doneBtn.Execute -= OnDoneButtonClicked;
            FluxDestroyUtility.DestroyView(ref _doneBtn);
        }

        /// <summary>
        /// Called when the Done button takes a key event.
        /// </summary>
        /// <param name="source">The source of the event.</param>
        /// <param name="e">The key event</param>
        private bool OnDoneButtonKeyEvent(object source, View.KeyEventArgs e)
        {
            // Key presses are all marked handled with no action, and the work happens on release.
            // OK reports Numeric_Done. Down moves focus to the list and speaks its focused item.
            // Up, Left and Right keep focus here and only restart the timers. Any other key
            // returns false.
            _logger.TraceBegin();
            var keyName = e.Key.KeyPressedName;
            var handled = false;

            if (e.Key.State == Key.StateType.Down)
            {
                switch (keyName)
                {
                    case TizenTVConstants.KeyOk:
                        handled = true;
                        break;
                    case TizenTVConstants.KeyDown:
                        handled = true;
                        break;
                    case TizenTVConstants.KeyUp:
                    case TizenTVConstants.KeyLeft:
                    case TizenTVConstants.KeyRight:
                        handled = true;
                        break;
                }
            }
            else if (e.Key.State == Key.StateType.Up)
            {
                switch (keyName)
                {
                    case TizenTVConstants.KeyOk:
                        ButtonClickedHandler?.Invoke(MenuItemId.Numeric_Done);
                        handled = true;
                        break;
                    case TizenTVConstants.KeyDown:
                        // Focus is moved before the focused index is read, so the spoken text
                        // names the item the user lands on.
                        FocusManager.Instance.SetCurrentFocusView(_nlist);
                        _nlist.GetFocusedItemIndex(out int gIndex, out int iIndex);
                        // For example, if the focused item is Numeric_5, the button template is
                        // filled with the TV_SID_POPUP_INDEX_FIVE string and read aloud.
                        string textDown = string.Format(Resources.COM_SID_CONTROLUI_MIX_CCOCT_BUTTON, GetItemText(gIndex, iIndex));
                        _tts.Read(textDown);
                        _exitTimer?.ReStart(ExitAppTimeInMS); //BackKeyInfo : 791629
                        // The timers are null-checked because the constructor accepts them without
                        // checks.
                        _channeltuneTimer?.ReStart(ChannelTuneStartTimeInMS); //Reset timer for timer issue
                        handled = true;
                        break;
                    case TizenTVConstants.KeyUp:
                    case TizenTVConstants.KeyLeft:
                    case TizenTVConstants.KeyRight:
                        _exitTimer?.ReStart(ExitAppTimeInMS); //BackKeyInfo : 791629
                        _channeltuneTimer?.ReStart(ChannelTuneStartTimeInMS); //Reset timer for timer issue
                        handled = true;
                        break;
                }
            }
            return handled;
        }

        /// <summary>
        /// Called when the Done button is clicked.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The event data.</param>
        private void OnDoneButtonClicked(object sender, ExecuteEventArgs e)
        {
            // Reports the same Numeric_Done id as the OK key path.
            ButtonClickedHandler?.Invoke(MenuItemId.Numeric_Done);
        }

        /// <summary>
        /// Creates the NList.
        /// </summary>
        private void CreateNList()
        {
            // A FlexV wrapper inside the center frame, centered and filling it, that hosts the
            // list.
            _layoutNlist = new Layout(LayoutTypes.FlexV)
            {
                Name = "_12LayoutNlist"
            };
            _layoutNlist.LayoutParam.Align = Aligns.Center; //BackKeyInfo : 1265029
            _layoutNlist.LayoutParam.ItemGap = 0;
            _layoutNlist.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            _layoutNlist.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            _layoutNlist.LayoutParam.Rearrange = RearrangeRules.Off;
            _layoutCenterFrame.Add(_layoutNlist);

            _nlist = new NumericNListView(_logger, _sysMgr);
            // ItemClickedHandler is a single assignment, replacing any earlier handler, while the
            // other hooks are added as subscriptions.
            _nlist.ItemClickedHandler = OnItemClicked;
            _nlist.KeyEvent += OnListKeyEvent;
            _nlist.AddLastItemBindRequestedCallback(OnLastItemBindRequested);
            _nlist.ListEvent += OnNListEvent;
            _layoutNlist.Add(_nlist);

            // On first launch the list wrapper starts fully transparent; OnLastItemBindRequested
            // restores opacity once resources are ready.
            if (_sysMgr.IsFirstLaunch())
            {
                _layoutNlist.Opacity = 0.0f;
            }
        }

        /// <summary>
        /// Registers a callback, with a 10000 ms timeout argument, for UI resource tasks; when it
        /// runs it makes the list wrapper fully opaque. Each request adds another callback.
        /// </summary>
        private void OnLastItemBindRequested(NList sender)
        {
            _logger.Error("OnLastItemBindRequested");
            FluxApplication.AddResourceTaskCompletedCallback(id =>
            {
                _logger.Error("SDH AddResourceTaskCompletedCallback");
                _layoutNlist.Opacity = 1.0f;
                _logger.Error("[SDH_TEST] _sysMgr.InitializeFirstLaunchStatus(false)......");
            }, ComplexExitAppTimeInMS, FluxApplication.ResourceTaskType.UI);
        }

        private void OnNListEvent(object sender, NList.ListEventArgs e)
        {
            // The event payload is read as four ints: source group and item, then target group and
            // item. Only the event type is acted on; the indices are just logged.
            int gIndex = e.param[0];
            int iIndex = e.param[1];
            int gTargetIndex = e.param[2];
            int iTargetIndex = e.param[3];
            _logger.Info($"[SDH_TEST] {_sysMgr.IsFirstLaunch()} {e.EventType} from [{gIndex},{iIndex}] to [{gTargetIndex},{iTargetIndex}]");
            // Only FocusMoveIn during a first launch does anything; every other list event is
            // logged and ignored.
            if (e.EventType == NList.ListEventType.FocusMoveIn)
            {
                _logger.Info($"[SDH_TEST]  FocusMoveIn {_sysMgr.IsFirstLaunch()}");
                if (_sysMgr.IsFirstLaunch())
                {
                    _logger.Error("[SDH_TEST] SDH Active BlurView ......");
                    BlurviewShowHandler?.Invoke();
                    // The handler is cleared after one invocation so later focus entries cannot
                    // fire it again, and the system manager is told to leave the first-launch
                    // state.
                    BlurviewShowHandler = null;
                    _sysMgr.InitializeFirstLaunchStatus(false);
                }
            }
        }

        /// <summary>
        /// Deletes the NList.
        /// </summary>
        private void DestroyNList()
        {
            // Handlers are detached before the wrapper layout and the list are destroyed.
            _nlist.KeyEvent -= OnListKeyEvent;
            _nlist.ItemClickedHandler = null;
            _nlist.ListEvent -= OnNListEvent;
            FluxDestroyUtility.DestroyView(ref _layoutNlist);
            FluxDestroyUtility.DestroyView(ref _nlist);
        }

        /// <summary>
        /// Called when NList key event.
        /// </summary>
        /// <param name="source">The source of the event.</param>
        /// <param name="e">The key event.</param>
        private bool OnListKeyEvent(object source, View.KeyEventArgs e)
        {
            // Ignores keys while the view is hidden. Reads the focused position, then handles the
            // key on press or release. On press, Up and Down are claimed only when the Done button
            // is visible, so the list handles them itself when it is hidden. OK plays the select
            // sound, and Left and Right are claimed with a navigation sound. Actions run on
            // release: focus moves to Done, the item is executed, or the focused item is read
            // aloud. The timers restart or stop depending on Done's visibility.
            _logger.Info($"{e.Key.KeyPressedName}, {e.Key.State}, {this.Visibility}");

            // A hidden view returns false at once: no sound, no timers and no TTS.
            if (this.Visibility == false)
            {
                _logger.Error("window has hidden, return.");
                return false;
            }

            var keyName = e.Key.KeyPressedName;
            var handled = false;
            var readString = "";

            int groupIndex = 0;
            int itemIndex = 0;
            // The position is read once, before any switch, so execution and speech both use the
            // item focused when the event arrived.
            _nlist.GetFocusedItemIndex(out groupIndex, out itemIndex);

            if (e.Key.State == Key.StateType.Down)
            {
                switch (keyName)
                {
                    case TizenTVConstants.KeyUp:
                        // With Done hidden, the press falls through unhandled so the list can move
                        // focus, but the navigation sound still plays.
                        if (_doneBtn.Visibility == true)
                        {
                            handled = true;
                        }
                        _audioMgr.PlaySoundForNavigation();
                        break;
                    case TizenTVConstants.KeyDown:
                        if (_doneBtn.Visibility == true)
                        {
                            handled = true;
                        }
                        _audioMgr.PlaySoundForNavigation();
                        break;
                    case TizenTVConstants.KeyOk:
                        handled = true;
                        _audioMgr.PlaySoundForSelect();
                        break;
                    case TizenTVConstants.KeyLeft:
                    case TizenTVConstants.KeyRight:
                        _audioMgr.PlaySoundForNavigation();
                        handled = true;
                        break;
                }
            }
            else if (e.Key.State == Key.StateType.Up)
            {
                switch (keyName)
                {
                    case TizenTVConstants.KeyUp:
                        if (_doneBtn.Visibility == true)
                        {
                            // With Done visible, Up jumps to the Done button, restarts the tune
                            // countdown and announces Done.
                            FocusManager.Instance.SetCurrentFocusView(_doneBtn);
                            handled = true;
                            _channeltuneTimer?.ReStart(ChannelTuneStartTimeInMS); //Reset timer for timer issue
                            readString = string.Format(Resources.COM_SID_CONTROLUI_MIX_CCOCT_BUTTON, Resources.COM_SID_DONE);
                            _tts.Read(readString);
                        }
                        else
                        {
                            // With Done hidden, the tune countdown is stopped rather than
                            // restarted, while the exit timer below is still restarted.
                            _channeltuneTimer?.Stop();
                        }
                        // The exit timer restarts on every Up release, whichever branch ran.
                        _exitTimer?.ReStart(ExitAppTimeInMS);
                        break;
                    case TizenTVConstants.KeyDown:
                        if (_doneBtn.Visibility == true)
                        {
                            handled = true;
                            _channeltuneTimer?.ReStart(ChannelTuneStartTimeInMS); //Reset timer for timer issue
                        }
                        else
                        {
                            _channeltuneTimer?.Stop();
                        }
                        _exitTimer?.ReStart(ExitAppTimeInMS);
                        // Down is always announced with the item read before handling; the release
                        // is claimed only when Done is visible.
                        readString = string.Format(Resources.COM_SID_CONTROLUI_MIX_CCOCT_BUTTON, GetItemText(groupIndex, itemIndex));
                        _tts.Read(readString);
                        break;
                    case TizenTVConstants.KeyOk:
                        // Executes the item at the focused position; the list's ItemClickedHandler
                        // then reports it through OnItemClicked.
                        _nlist.ExecuteItem(groupIndex, itemIndex);
                        handled = true;
                        break;
                    case TizenTVConstants.KeyLeft:
                    case TizenTVConstants.KeyRight:
                        // Left and Right always claim the key and restart the exit timer; the tune
                        // timer restarts only when Done is visible and stops otherwise.
                        _exitTimer?.ReStart(ExitAppTimeInMS);
                        if (_doneBtn.Visibility == true)
                        {
                            _channeltuneTimer?.ReStart(ChannelTuneStartTimeInMS); //Reset timer for timer issue
                        }
                        else
                        {
                            _channeltuneTimer?.Stop();
                        }
                        readString = string.Format(Resources.COM_SID_CONTROLUI_MIX_CCOCT_BUTTON, GetItemText(groupIndex, itemIndex));
                        _tts.Read(readString);
                        handled = true;
                        break;
                }
            }

            return handled;
        }

        /// <summary>
        /// Called when an item is clicked.
        /// </summary>
        /// <param name="item"></param>
        private void OnItemClicked(MenuItemId item)
        {
            // Forwards list item clicks to the same handler the Done button uses, so the owner
            // sees one stream of MenuItemId values.
            this.ButtonClickedHandler?.Invoke(item);
        }

        /// <summary>
        /// Gets the name of the item.
        /// </summary>
        /// <param name="groupIndex">The index of the group.</param>
        /// <param name="itemIndex">The index of the item.</param>
        /// <returns></returns>
        private string GetItemText(int groupIndex, int itemIndex)
        {
            // Maps the item at a grid position to its localized spoken name; digit items 0 through
            // 9 and each control key have their own resource string.
            var item = _nlist.GetItem(groupIndex, itemIndex);
            switch (item)
            {
                case MenuItemId.Numeric_TTX:
                    return Resources.COM_SID_VG_TELETEXT;
                case MenuItemId.Numeric_SecureInput:
                    return Resources.TV_SID_SECURE_INPUT;
                case MenuItemId.Numeric_0:
                    return Resources.TV_SID_TTS_ZERO;
                case MenuItemId.Numeric_1:
                    return Resources.TV_SID_POPUP_INDEX_ONE;
                case MenuItemId.Numeric_2:
                    return Resources.TV_SID_POPUP_INDEX_TWO;
                case MenuItemId.Numeric_3:
                    return Resources.TV_SID_POPUP_INDEX_THREE;
                case MenuItemId.Numeric_4:
                    return Resources.TV_SID_POPUP_INDEX_FOUR;
                case MenuItemId.Numeric_5:
                    return Resources.TV_SID_POPUP_INDEX_FIVE;
                case MenuItemId.Numeric_6:
                    return Resources.COM_MAPP_SID_REMOTE_SIX;
                case MenuItemId.Numeric_7:
                    return Resources.COM_MAPP_SID_REMOTE_SEVEN;
                case MenuItemId.Numeric_8:
                    return Resources.COM_MAPP_SID_REMOTE_EIGHT;
                case MenuItemId.Numeric_9:
                    return Resources.COM_MAPP_SID_REMOTE_NINE;
                case MenuItemId.Numeric_Dash:
                    return Resources.TV_SID_DASH;
                case MenuItemId.Numeric_Delete:
                    return Resources.COM_SID_DELETE;
                case MenuItemId.Numeric_Left:
                    return Resources.TV_SID_MOVE_FOCUS_LEFT;
                case MenuItemId.Numeric_Right:
                    return Resources.TV_SID_MOVE_FOCUS_RIGHT;
                case MenuItemId.Numeric_Done:
                    return Resources.COM_SID_DONE;
                default:
                    // Unmapped items are logged and yield a single space, so the spoken template
                    // still formats without a name.
                    _logger.Error($"{item}");
                    return " ";
            }
        }
    }
}
