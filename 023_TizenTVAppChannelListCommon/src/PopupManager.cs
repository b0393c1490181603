using System;
using System.Collections.Generic;
using System.Threading;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX.Component;
using Tizen.TV.App.ChannelList.ChannelListTextResources.TextResources;
using Timer = System.Timers.Timer;

namespace Tizen.TV.App.ChannelList.Common
{
    /// <summary>
    /// This class manages all types of popups shown in the App
    /// </summary>
    public class PopupManager
    {
        /// <summary>
        /// Button indices coming from PopupBase.ButtonEventArgs are cast straight to this enum, so
        /// index 0 maps to OK and index 1 to Cancel; the Button0/Button1 aliases share those values
        /// and add no new keys.
        /// </summary>
        public enum ButtonType
        {
            OK = 0,
            Button0 = ButtonType.OK,
            Cancel = 1,
            Button1 = ButtonType.Cancel
        }

        public enum PopupType
        {
            GenericPopup = 0,
            RecordingOnEditChannelClicked = 1,
            RecordingOnAntennaClicked = 2,
            RenameChannelIME = 3
        }

        /// <summary>
        /// Popups close on their own after one minute without a key press; each key press while the
        /// timer runs restarts the full minute.
        /// </summary>
        private const int millisecondsToClosePopup = 60*1000;
        /// <summary>
        /// Toasts use a much shorter three second timeout on the same shared timer.
        /// </summary>
        private const int millisecondsToCloseToast = 3*1000;

        private static SynchronizationContext synchronizationContext
        {
            get;
            set;
        }

        private Dictionary<ButtonType, Event> eventSendOnButtonClicked = new Dictionary<ButtonType, Event>();
        private Event timeoutEvent;
        private ICustomPopupCreator customPopupCreator = null;
        private Layer popupLayer = null;
        private PopupBase popup = null;
        private Layout popupLayout = null;
        private View PreviousFocus = null;
        private Object additionalInformation = null;
        private Timer timer = new Timer(millisecondsToClosePopup);

        /// <summary>
        /// Constructor of <c>PopupManager</c>. Called from <c>ChannelListModel.Create()</c>
        /// </summary>
        public PopupManager()
        {
            Logger.Debug("");

            // Captured from the thread that constructs the manager; TimerElapsed posts back
            // through this context, so construction must happen on the UI thread or the Post has
            // nowhere meaningful to go.
            synchronizationContext = SynchronizationContext.Current;
            timer.Elapsed += TimerElapsed;
        }

        public void DisposePopup()
        {
            Logger.Debug("");

            timeoutEvent = Event.NotDefined;

            // When a custom creator built the popup, it owns the views and frees them in its own
            // DisposePopup below; here only the handlers are detached so no callback reaches this
            // manager afterwards.
            if (popup != null)
            {
                if (customPopupCreator == null)
                {
                    popup.Dispose();
                }

                popup.ButtonEvent -= OnPopupButtonEvent;
                popup = null;
            }

            if (popupLayout != null)
            {
                if (customPopupCreator == null)
                {
                    popupLayout.Dispose();
                }
                
                popupLayout.KeyEvent -= OnKeyEvent;
                popupLayout = null;
            }

            // The layer is removed from the window before disposal so the window holds no
            // reference to a disposed layer.
            if (popupLayer != null)
            {
                Window.Instance.RemoveLayer(popupLayer);
                popupLayer.Dispose();
                popupLayer = null;
            }

            if(customPopupCreator != null)
            {
                customPopupCreator.DisposePopup();
                customPopupCreator = null;
            }
        }

        /// <summary>
        /// Performs all necessary cleanup in the PopupManager.
        /// </summary>
        public void Dispose()
        {
            Logger.Debug("");

            // The Elapsed handler is detached and the field cleared, but the timer is not stopped
            // first, so a pending elapse can still fire and post a Hide; any later call that
            // reaches timer.Stop() or timer.Start() would then throw on the null field.
            if (timer != null)
            {
                timer.Elapsed -= TimerElapsed;
                timer = null;
            }

            DisposePopup();
            PreviousFocus = null;
        }

        // Checks whether Popup is displayed
        public bool IsAnyPopupVisible()
        {
            // Visibility is tracked only through popupLayout, so a toast also counts as a visible
            // popup.
            return popupLayout != null;
        }

        /// <summary>
        /// Creates a popup root  layer at the uppermost position
        /// </summary>
        private void CreatePopupLayer()
        {
            if (popupLayer != null)
            {
                Logger.Debug("Already created");
                return;
            }

            popupLayer = new Layer() { Name = "popupLayer" };
            // RaiseToTop is applied before the layer joins the window, which keeps popups above
            // every other layer.
            popupLayer.RaiseToTop();
            Window.Instance.AddLayer(popupLayer);
            // Consuming touch and hover stops input from reaching views beneath the popup.
            popupLayer.SetTouchConsumed(true);
            popupLayer.SetHoverConsumed(true);
        }

        /// <summary>
        /// This method is called by client (eg.<c>ChannelListModel</c>) to build and populate the popupLayout in Model class.
        /// Note: The popup includes a <c>RootLayout</c> and a <c>PopupBottom</c>.
        /// </summary>
        /// <param name="popupType">Type of popup to be created.</param>
        public void CreatePopup(PopupType popupType, Object additionalInformation = null)
        {
            Logger.Debug("");

            // Only one popup exists at a time; creating a new one first tears down the previous
            // one.
            DisposePopup();

            SetAdditionalInformation(additionalInformation);

            // Focus is captured before the popup takes it so Hide can return focus to the view
            // that had it.
            PreviousFocus = FocusManager.Instance.GetCurrentFocusView();
            Logger.Debug($"PreviousFocus is {PreviousFocus} {PreviousFocus?.Name}");

            // The root view must exist first, because the main layout adds the popup into
            // popupLayout.
            RenderRootView(popupType, additionalInformation);
            RenderMainLayout(popupType, additionalInformation);
        }

        public void CreateCustomToast(ICustomToastCreator toastCreator, Object additionalInformation = null)
        {
            Logger.Debug("");

            // Unlike the popup paths, no earlier popup is disposed here, and no timeoutEvent or
            // button events are set, so any leftover values from an earlier popup stay in place.
            SetAdditionalInformation(additionalInformation);

            PreviousFocus = FocusManager.Instance.GetCurrentFocusView();

            popupLayout = toastCreator.CreateToast(additionalInformation);
            popupLayout.KeyEvent += OnKeyEvent;

            timer.Interval = millisecondsToCloseToast;
            timer.Start();
        }

        /// <summary>
        /// This method is called by client (eg.<c>ChannelListModel</c>) to build and populate a specific custom popupLayout in Model class.
        /// </summary>
        public void CreateCustomPopup(ICustomPopupCreator popupCreator, Object additionalInformation = null)
        {
            Logger.Debug("");

            DisposePopup();

            // Stored before the views are created so DisposePopup can tell that the creator, not
            // this manager, owns them.
            customPopupCreator = popupCreator;

            CreatePopupLayer();

            SetAdditionalInformation(additionalInformation);

            PreviousFocus = FocusManager.Instance.GetCurrentFocusView();
            Logger.Debug($"PreviousFocus is {PreviousFocus} {PreviousFocus?.Name}");

            ValueTuple<Layout, PopupBase> popupLayoutAndPopup = popupCreator.CreatePopup(popupLayer, additionalInformation);
            popupLayout = popupLayoutAndPopup.Item1;
            popup = popupLayoutAndPopup.Item2;

            popupLayout.KeyEvent += OnKeyEvent;

            popup.ButtonEvent += OnPopupButtonEvent;
            popup.FocusedButtonIndex = 0;

            timer.Interval = millisecondsToClosePopup;
            timer.Start();

            // The creator's events fill the button map used by OnPopupButtonEvent; a missing key
            // would throw on lookup there.
            eventSendOnButtonClicked[ButtonType.OK] = popupCreator.Button0Event;
            eventSendOnButtonClicked[ButtonType.Cancel] = popupCreator.Button1Event;
        }

        private void SetAdditionalInformation(Object additionalInformation)
        {
            this.additionalInformation = additionalInformation;
        }

        /// <summary>
        /// This method is called by client (eg.<c>ChannelListModel</c>) to show popup with all kinds of popup content as defined in the Create... functions.
        /// </summary>
        public void Show()
        {
            Logger.Debug("");

            // Only generic popup data carries a message, so text-to-speech is used for those
            // alone.
            if (additionalInformation is IGenericPopupData)
            {
                TTSManager.Instance.Speak(((IGenericPopupData) additionalInformation).Message);
            }
            // Throws if no Create method has set popupLayout first.
            popupLayout.Show();
        }

        /// <summary>
        /// This method is called by client (eg.<c>ChannelListModel</c>) to hide a popupView.
        /// The method should be called after the client finishes what it was expected to do with the popupView.
        /// </summary>
        public void Hide()
        {
            Logger.Debug($"PreviousFocus={PreviousFocus}");

            // The button map is cleared so a late button event from the closing popup finds no
            // stale entry.
            eventSendOnButtonClicked.Clear();
            if (PreviousFocus != null)
            {
                Logger.Debug($"focus set to {PreviousFocus} - {PreviousFocus?.Name}");
                // Focus goes back before disposal so there is never a moment with no focused view.
                FocusManager.Instance.SetCurrentFocusView(PreviousFocus);
                PreviousFocus = null;
            }
            timer.Stop();
            DisposePopup();
        }

        /// <summary>
        /// When the timer is elapsed, sends an event (if any) associated the timeout and also hides the popup.
        /// WARNING: The method may be called from a worker thread other than the main thread so it needs to call Hide method in main thread.
        /// WARNING: There is possibly a possibility of race condition between the main thread (eg. handing key events) and the worker thread (eg. hiding when the timer is elapsed).
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TimerElapsed(object sender, global::System.Timers.ElapsedEventArgs e)
        {
            Logger.Debug("Timeout occured");

            // Stop the timer so that the TimerElapsed event handler does not get invoked regardless how closing popup by timeout is going on.
            // Otherwise, the possibility that the TimerElapsed event handler gets called before main thread gets time to stop it results in unpredictable output.
            timer.Stop();

            // Calls Hide() in main thread because this event can be called in a worker thread.
            BeginInvokeOnMainThread(() =>
            {
                // timeoutEvent is set only by the generic popup; it is reset whenever a popup is
                // disposed.
                if (timeoutEvent != Event.NotDefined)
                {
                    Logger.Debug("Send timeout event");
                    EventManager.Instance.SendEvent(timeoutEvent, null);
                }

                Logger.Debug("Hide from main thread");
                Hide();
            });
        }

        /// <summary>
        /// Post an action on the main thread
        /// </summary>
        /// <param name="action">The action to invoke</param>
        private void BeginInvokeOnMainThread(Action action)
        {
            synchronizationContext.Post(o => action.Invoke(), null);
        }

        /// <summary>
        /// Handles key events by handling the 'Back' key.
        /// Note: This is used as precautionary code. We could also let the View handle keyevent and act as per user input.
        /// </summary>
        protected bool OnKeyEvent(object source, View.KeyEventArgs e)
        {
            if (e.Key.State == Key.StateType.Down)
            {
                Logger.Debug("key name: " + e.Key.KeyPressedName);

                // Any key press counts as activity and restarts the countdown, but only when a
                // timeout is actually running.
                if (timer.Enabled)
                {
                    Logger.Debug("timer enabled. Reset timer");
                    timer.Stop();
                    timer.Start();
                }

                // Back closes the popup and consumes the key so the view underneath never sees it.
                if (e.Key.KeyPressedName != null && e.Key.KeyPressedName.Equals("XF86Back"))
                {
                    Hide();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// This method configures the individual popupLayout for a particular PopupType
        /// </summary>
        /// <param name="popupType"></param>
        protected void RenderMainLayout(PopupType popupType, Object additionalInformation = null)
        {
            Logger.Debug("");

            switch (popupType)
            {
                case PopupType.GenericPopup:
                    GenericPopup(additionalInformation);
                    break;
                case PopupType.RecordingOnEditChannelClicked:
                    MainLayoutRecordingOnEditChannelClicked(additionalInformation);
                    break;
                case PopupType.RecordingOnAntennaClicked:
                    MainLayoutRecordingOnAntennaClicked(additionalInformation);
                    break;
                // RenameChannelIME has no layout here, which leaves the dimmed root view empty.
                default:
                    Logger.Error($"No popup configuration for popupType={popupType}");
                    break;
            }
        }

        /// <summary>
        /// Creates the root layout, this layout dims the background. 
        /// </summary>
        private void RenderRootView(PopupType popupType, Object additionalInformation = null)
        {
            Logger.Debug("");

            CreatePopupLayer();

            // The full-width root layout with a 50% dim chip darkens the screen behind the popup
            // and receives the key events.
            popupLayout = new RootLayout(popupLayer, LayoutTypes.Absolute)
            {
                Name = "channelList_popupLayout",
                ThemeBackgroundColorChip = "CC_Dim50",
                LayoutParam =
                    {
                        Align = Aligns.Center,
                        ExpandWidthToUIArea = true
                    }
            };
            popupLayout.KeyEvent += OnKeyEvent;
        }
        
        /// <summary>
        /// This method handles ButtonEvents from popup by sending the designated event
        /// WARNING: It should not be called directly by the client. It should only be called from an event (e.g. OnPopupButtonEvent).
        /// </summary>
        /// <param name="e">Object containing the EventType and ButtonIndex</param>
        private void OnPopupButtonEvent(object sender, PopupBase.ButtonEventArgs e)
        {
            Logger.Debug("");

            var popup = sender as PopupBase;
            if (popup != null)
            {
                if (e.EventType == PopupBase.EventTypes.ButtonClicked)
                {
                    Logger.Debug($"(ButtonType)e.ButtonIndex={(ButtonType)e.ButtonIndex}");
                    // If the pressed index has no entry, for example button 1 on the one-button
                    // antenna popup, the dictionary lookup throws KeyNotFoundException.
                    EventManager.Instance.SendEvent(eventSendOnButtonClicked[(ButtonType)e.ButtonIndex], null);
                }
            }
        }
        
        /// <summary>
        /// This configures the LayoutPopup when key OK is clicked in Edit Channel UI for recordings in progress.
        /// </summary>
        private void MainLayoutRecordingOnEditChannelClicked(Object additionalInformation = null)
        {
            Logger.Debug("");

            popup = new PopupBottom("P_PopupSmallBottom_01")
            {
                Name = "channelList_popupBottom",
                ButtonCount = 2,
            };
            // A null state leaves the popup unattached and starts no timer, so only the dim layer
            // is shown.
            if (additionalInformation == null)
            {
                Logger.Error($"additionalInformation is null {additionalInformation}");
            }
            else
            {
                // The cast throws unless additionalInformation is a boxed RecordingPopupState.
                RecordingPopupState recordingPopupState = (RecordingPopupState) additionalInformation;
                Logger.Debug($"recordingPopupState={recordingPopupState}");

                switch (recordingPopupState)
                {
                    case RecordingPopupState.RecordingOnFavorites:
                    case RecordingPopupState.RecordingOnChannels:
                        // Recording and timeshift share their title and button but differ in
                        // message according to the list being edited.
                        if (recordingPopupState == RecordingPopupState.RecordingOnFavorites)
                        {
                            popup.MessageText = Resources.TV_SID_CHANNEL_LIST_RECORDING_STOP_EDIT_FAVORITE_CONTINUE;
                        }
                        else
                        {
                            popup.MessageText = Resources.TV_SID_CHANNEL_LIST_RECORDING_STOP_EDIT_CH_CONTINUE;
                        }
                        popup.TitleText = Resources.COM_SID_STOP_RECORDING_KR_STOP;
                        popup.SetButtonText(0, Resources.COM_SID_STOP_RECORDING_KR_STOP);
                        break;
                    case RecordingPopupState.TimeshiftingOnFavorites:
                    case RecordingPopupState.TimeshiftingOnChannels:
                        if (recordingPopupState == RecordingPopupState.TimeshiftingOnFavorites)
                        {
                            popup.MessageText = Resources.TV_SID_CHANNEL_LIST_TIMESHIFT_STOP_EDIT_FAVORITES_CONTINUE;
                        }
                        else
                        {
                            popup.MessageText = Resources.TV_SID_CHANNEL_LIST_TIMESHIFT_STOP_EDIT_CH_CONTINUE;
                        }
                        popup.TitleText = Resources.SID_STOP_TIMESHIFT_KR_17;
                        popup.SetButtonText(0, Resources.SID_STOP_TIMESHIFT_KR_17);
                        break;
                }

                popup.SetButtonText(1, Resources.UID_CANCEL);
                popup.ButtonEvent += OnPopupButtonEvent;
                // The popup is added and laid out before focus is set, so the focused button index
                // applies to buttons that already exist.
                popupLayout.Add(popup);
                popupLayout.UpdateLayout();
                popup.FocusedButtonIndex = 0;

                eventSendOnButtonClicked[ButtonType.OK] = Event.PopupStopRecordingStopClicked;
                eventSendOnButtonClicked[ButtonType.Cancel] = Event.PopupStopRecordingCancelClicked;
                
                timer.Interval = millisecondsToClosePopup;
                timer.Start();
            }
        }

        /// <summary>
        /// This configures the LayoutPopup when key explore Antenna is clicked in the settings UI for recordings in progress.
        /// </summary>
        private void MainLayoutRecordingOnAntennaClicked(Object additionalInformation)
        {
            popup = new PopupBottom("P_PopupSmallBottom_01")
            {
                Name = "channelList_popupBottom",
                ButtonCount = 1
            };
            // No null check here, unlike the edit path; a null value makes the unboxing cast
            // throw.
            RecordingPopupState recordingPopupState = (RecordingPopupState) additionalInformation;
            Logger.Debug($"recordingPopupState={recordingPopupState}");
            popup.TitleText = Resources.COM_SID_NOT_AVAILABLE_KR_CHANNEL;
            popup.SetButtonText(0, Resources.SID_OK);
            switch (recordingPopupState)
            {
                case RecordingPopupState.RecordingOnChannels:
                case RecordingPopupState.RecordingOnFavorites:
                    popup.MessageText = Resources.COM_SID_OPTION_NOT_AVAILABLE_WHILE_RECORDING;
                    break;
                case RecordingPopupState.TimeshiftingOnChannels:
                case RecordingPopupState.TimeshiftingOnFavorites:
                    popup.MessageText = Resources.SID_NOT_AVAILABLE_WHILE_TIMESHIFT;
                    break;
            }

            popup.ButtonEvent += OnPopupButtonEvent;
            popupLayout.Add(popup);
            popupLayout.UpdateLayout();
            popup.FocusedButtonIndex = 0;

            // Only OK is mapped because this notice has a single button.
            eventSendOnButtonClicked[ButtonType.OK] = Event.PopupStopRecordingOKClicked;

            timer.Interval = millisecondsToClosePopup;
            timer.Start();
        }
        
        /// <summary>
        /// This configures a generic popup from the <c>IGenericPopupData</c> passed as additional information.
        /// </summary>
        private void GenericPopup(object additionalInformation)
        {
            if (additionalInformation is IGenericPopupData)
            {
                IGenericPopupData data = (IGenericPopupData) additionalInformation;
                popup = new PopupBottom("P_PopupSmallBottom_01")
                {
                    Name = data.Name,
                    ButtonCount = data.NumOfButtons,
                };

                popup.TitleText = data.Title;
                popup.SetButtonText(0, data.Button0Text);
                // Button 1 text is set even when NumOfButtons is 1.
                popup.SetButtonText(1, data.Button1Text);
                popup.MessageText = data.Message;

                popup.ButtonEvent += OnPopupButtonEvent;
                popupLayout.Add(popup);
                popupLayout.UpdateLayout();
                // The initial focus comes from the caller, so a generic popup can open with Cancel
                // focused.
                popup.FocusedButtonIndex = data.PopupButtonIndex;

                eventSendOnButtonClicked[ButtonType.OK] = data.Button0Event;
                eventSendOnButtonClicked[ButtonType.Cancel] = data.Button1Event;
                timeoutEvent = data.TimeoutEvent;

                timer.Interval = millisecondsToClosePopup;
                timer.Start();
            }
            else
            {
                Logger.Error("additionalInformation is wrong type");
            }
        }
    }
}
