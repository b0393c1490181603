/*
 * Runs a four-digit PIN entry popup. CreatePopup builds a PinPopupLayout, hooks the PIN input and
 * visibility events plus a TTS focus callback, and picks title and message text from the
 * PinPopupKind. Each input event counts the entered digits and compares that count with the
 * previous one to tell a typed digit from a deleted one, then speaks a status through TTSManager.
 * At four digits the entry is compared with the PIN stored under a Vconf key. On a match, a 100 ms
 * timer hides the number pad on the main thread and sends ChannelManagerOnPinIsValid with the
 * kind. On a mismatch the pins are reset and a retry message is shown. DisposePopup undoes the
 * hooks, and Dispose also releases the timer.
 */
using System;
using System.ComponentModel;
using System.Runtime.Intrinsics.Arm;
using System.Text;
using Tizen.TV.FLUX.Component;
using Tizen.TV.UIFW.UIConfig;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.System;
using Tizen.NUI.Binding;
using Tizen.TV.Application.Window;
using Tizen.TV.App.ChannelList.Common;
using TextResources = Tizen.TV.App.ChannelList.ChannelManagerTextResources.TextResources.Resources;

namespace Tizen.TV.App.ChannelList.ChannelManager
{
    class PinPopupViewModel : CustomPopupViewModel
    {
        private const int PINLength = 4;
        private PinPopupLayout popupLayout = null;
        /// <summary>
        /// Digit count seen at the previous input event. Starting at -1 means the first event
        /// always counts as a typed digit, even when it reports 0 digits, and the count then
        /// becomes 0.
        /// </summary>
        private int previousIndex;
        private PinPopupKind kind;
        /// <summary>
        /// Vconf key whose string value is the PIN that the entry must equal.
        /// </summary>
        string VCONF_KEY_PIN = "db/menu/system/change_pin";
        private OneShotTimer oneShotTimer = null;
        private bool isValid = false;

        public PinPopupViewModel() : base(Event.OnCustomPopupCancel, 0)
        {
            Logger.Debug("");
            previousIndex = -1;
        }

        private void OnPropertySet(object sender, PropertyChangedEventArgs e)
        {
            Logger.Debug($"PinInputEvent {sender} PropertyChangedEventArgs:{e}");
        }

        private void OnPinPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Logger.Debug($"PinInputEvent {sender} PropertyChangedEventArgs:{e}");
        }

        /// <summary>
        /// The finalizer routes into Dispose, so the layout's event hooks and TTS callback are
        /// released even if Dispose was never called.
        /// </summary>
        ~PinPopupViewModel()
        {
            Logger.Debug("");
            Dispose();
        }

        public override void Dispose()
        {
            Logger.Debug("");
            base.Dispose();
            DisposePopup();
            oneShotTimer?.Dispose();
        }

        public override void DisposePopup()
        {
            Logger.Debug("");
            // Nulling popupLayout afterwards makes a second call skip this block. The removals
            // mirror the subscriptions made in CreatePopup.
            if (popupLayout != null)
            {
                TTSManager.Instance.RemoveTSCallback(popupLayout.Pin.Name);
                popupLayout.Pin.PinInputEvent -= OnPinInputEvent;
                popupLayout.VisibilityChanged -= OnVisibilityChanged;
                popupLayout.Dispose();
                popupLayout = null;
            }
        }

        protected override void HandleOnButton0(object eventData, object userData)
        {
            Logger.Debug("");
            base.HandleOnButton0(eventData, userData);
        }

        /// <summary>
        /// Counts the filled slots from the start until the first -1 or PINLength. For example,
        /// [1,2,-1,-1] gives 2, and [1,2,3,4] gives 4 without reading past index 3.
        /// </summary>
        private static int PinDigitsEntered(int[] digits)
        {
            int pinEntered = 0;
            while (pinEntered < PINLength && digits[pinEntered] != -1)
            {
                pinEntered++;
            }
            return pinEntered;
        }

        private void OnPinInputEvent(object sender, int index)
        {
            Logger.Debug($"PinInputEvent {sender} PIN:{index}");
            int[] pinValue = null;
            PinBase pinBase = sender as PinBase;
            if (pinBase != null)
            {
                pinValue = pinBase.GetInputtedPins();
                if (pinValue == null)
                {
                    Logger.Error("Fail to GetInputtedPins");
                    return;
                }

                Logger.Debug($"pinValue={pinValue}");
                int pinEntered = PinDigitsEntered(pinValue);
                Logger.Debug($"PinInputEvent {sender} PinDigitsEntered:{pinEntered}");

                string statusText = string.Empty;
                // Digit typed. For example, going from 2 to 3 speaks a star and stores 3. Reaching
                // 4 triggers the comparison instead.
                if (pinEntered > previousIndex)
                {
                    statusText += TextResources.COM_SID_STAR;
                    if (pinEntered == PINLength)
                    {
                        string pin = GetPin();
                        // Every element is concatenated, so [1,2,3,4] becomes "1234", which is
                        // compared with the stored string.
                        string value = PinToString(pinValue);
                        Logger.Debug("Vconf pin length: " + (pin?.Length ?? 0));
                        Logger.Debug("value pin length: " + value.Length);
                        if (pin.Equals(value))
                        {
                            Logger.Debug("Pin is valid");
                            isValid = true;
                            // The timer action posts HidePinPopup to the main thread because it
                            // touches UI. The return skips the Speak call, so nothing is spoken on
                            // success.
                            oneShotTimer = new OneShotTimer(DurationStartToEnd: 100, OnTimerActionMethod: () =>
                            {
                                ChannelManagerApp.BeginInvokeOnMainThread(new Action(() => HidePinPopup()));
                            });
                            oneShotTimer.Start();
                            previousIndex = 0;
                            return;
                        }
                        else
                        {
                            Logger.Debug("Pin is invalid");
                            // Clearing the pins and setting previousIndex to 0 restarts entry. The
                            // spoken status becomes the star followed by the incorrect-PIN
                            // message.
                            pinBase.ResetPins();
                            popupLayout.PopupBottom.MessageText = TextResources.TV_SID_NAGSAM_PIN_ENTERED_INCORRECT_TRY_AGAIN_KR_PRINCIPLE;
                            statusText += ", " + popupLayout.PopupBottom.MessageText;
                            previousIndex = 0;
                        }
                    }
                    else
                    {
                        previousIndex = pinEntered;
                    }
                }
                else if (pinEntered < previousIndex)
                {
                    statusText += TextResources.TV_SID_CMS_DELETED;

                    if (pinEntered == 0)
                    {
                        statusText += ". " + TextResources.COM_SID_ENTER_YOUR_PIN_DEFAULT_0000;
                    }
                    previousIndex = pinEntered;
                }
                else
                {
                    // The count is unchanged, so statusText stays empty when it reaches Speak.
                    Logger.Warning("");
                }

                TTSManager.Instance.Speak(statusText);
            }
        }

        private string PinToString(int[] pinValue)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < pinValue.Length; i++)
            {
                sb.Append(pinValue[i].ToString());
            }
            return sb.ToString();
        }
        /// <summary>
        /// Spoken when the Pin view gains focus: the current message followed by the length hint,
        /// formatted with PINLength.
        /// </summary>
        private string OnSetFocusPinPopup(Tizen.TV.FLUX.Component.Component component, dynamic data)
        {
            return popupLayout.PopupBottom.MessageText + " " + string.Format(TextResources.TV_SID_BIXBY_CLIENT_MIX_PIN_MUST_BE_DIGITS_IN_LENGTH, PINLength);
        }

        private string GetPin()
        {
            return Vconf.GetString(VCONF_KEY_PIN);
        }

        public override (Layout, PopupBase) CreatePopup(Layer popupLayer, dynamic additionalInformation)
        {
            Logger.Debug("");

            // Binding context and subscriptions are set up before the text, so input events and
            // TTS focus reach this instance as soon as the layout exists.
            popupLayout = new PinPopupLayout(popupLayer);
            popupLayout.BindingContext = this;

            // Subscribe PIN input event to change internal buttons
            popupLayout.Pin.PinInputEvent += OnPinInputEvent;
            TTSManager.Instance.AddTTSCallback(popupLayout.Pin.Name, OnSetFocusPinPopup);

            popupLayout.PopupBottom.FocusedButtonIndex = 1;
            popupLayout.PopupBottom.ButtonCount = 1;

            popupLayout.VisibilityChanged += OnVisibilityChanged;

            // PINLock gets lock texts, PINConfirmDelete gets delete texts, and any other kind gets
            // unlock texts. Information that is not a PinPopupKind sets only the lock title and
            // leaves the message unset.
            if (additionalInformation is PinPopupKind information)
            {
                kind = information;
                if (kind == PinPopupKind.PINLock)
                {
                    popupLayout.PopupBottom.TitleText = TextResources.SID_LOCK;
                    popupLayout.PopupBottom.MessageText = TextResources.COM_TV_SID_ENTER_PIN_LOCK_SELECTED_ITEM;
                }
                else if (kind == PinPopupKind.PINConfirmDelete)
                {
                    popupLayout.PopupBottom.TitleText = TextResources.SID_DELETE;
                    popupLayout.PopupBottom.MessageText = TextResources.TV_SID_TO_DELETE_LOCKED_CHANNEL_ENTER_PIN_MSG;
                }
                else
                {
                    popupLayout.PopupBottom.TitleText = TextResources.SID_UNLOCK;
                    popupLayout.PopupBottom.MessageText = TextResources.COM_TV_SID_ENTER_PIN_UNLOCK_SELECTED_ITEM;
                }
            }
            else
            {
                Logger.Error("Unknown additional information");
                popupLayout.PopupBottom.TitleText = TextResources.SID_LOCK;
            }

            popupLayout.PopupBottom.SetButtonText(0, TextResources.SID_CANCEL);
            return (popupLayout, popupLayout.PopupBottom);
        }

        private void OnVisibilityChanged(object sender, View.VisibilityChangedEventArgs e)
        {
            Logger.Debug($"OnVisibilityChanged {e.Visibility}");
            // Moving focus to the Pin view once the popup is visible lets key input reach it.
            // SetFocusToPinView does the same on demand.
            if (e.Visibility)
            {
                Logger.Debug($"SetFocus");
                FocusManager.Instance.SetCurrentFocusView(popupLayout.Pin);
            }
        }

        internal void SetFocusToPinView()
        {
            Logger.Debug($"SetFocus");
            FocusManager.Instance.SetCurrentFocusView(popupLayout.Pin);
        }

        private void HidePinPopup()
        {
            Logger.Debug("call HideNumberPad");
            popupLayout.Pin.HideNumberPad();
            Logger.Debug("after HideNumberPad");
            // Sending the stored kind lets listeners tell which action (lock, unlock or delete)
            // the valid PIN approved.
            EventManager.Instance.SendEvent(Event.ChannelManagerOnPinIsValid, this.kind);
        }

    }
}
