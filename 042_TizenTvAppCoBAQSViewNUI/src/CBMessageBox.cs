/*
 * Drives the single message box. Show copies a MessageBox's title, contents and button labels into
 * the shared MessageBoxView, shows it, focuses the primary button and hooks up the buttons and
 * keys. A click on either button, or a short Back release, runs that button's handler, hides the
 * view, removes the key-detach registration and puts a transition property map on the root view.
 * The click and key handlers are subscribed once and read the message field when they run, so they
 * act for the box shown most recently.
 */
using System;
using System.Linq;
using Tizen.NUI;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.Tv.App.CoBA.QSView.NUI.BaseUtils;
using Tizen.Tv.App.CoBA.QSView.NUI.VPop;
using Tizen.NUI.BaseComponents;

namespace Tizen.Tv.App.CoBA.QSView.NUI
{
    public class CbMessageBox : Singleton<CbMessageBox>
    {
        /// <summary>
        /// Written to the secondary button's Opacity when a box has exactly one button.
        /// </summary>
        private const float VIEW_INIT = -1;
        /// <summary>
        /// Target value of the opacity transition that SendMsgToUI puts on the root view.
        /// </summary>
        private const float VIEW_GARBAGE = 1000;

        /// <summary>
        /// The box last passed to Show; the button and Back handlers look up their button handlers
        /// here.
        /// </summary>
        MessageBox message;
        /// <summary>
        /// Set once the handlers are attached, so repeated Show calls do not stack duplicate
        /// subscriptions that would run a button's handler several times per click.
        /// </summary>
        private bool boxEventsSet = false;

        public void Show(MessageBox msgBox)
        {
            CommLogger.InfoC($"[PERFORMANCE_TEST] Show()");

            message = msgBox;

            MessageBoxView.Instance.MessageBoxContent.Text = msgBox.Contents();
            MessageBoxView.Instance.MessageBoxTitle.Text = msgBox.Title();

            // Show expects at least one button, since entry 0 is read directly; entry 1 is read
            // only when Count is 2.
            MessageBoxView.Instance.MessageBoxPrimaryButton.Text = msgBox.ListButtons()[0].Text();
            MessageBoxView.Instance.RootView.Show();
            MessageBoxView.Instance.RootView.BackgroundColor = ResourceDef.message_box_bg_color;
            
            // Any other number of buttons leaves the secondary button text and opacity as they were set by the
            // previous message box.
            switch (msgBox.ListButtons().Count)
            {
                case 1:
                    MessageBoxView.Instance.MessageBoxSecondaryButton.Text = "";
                    MessageBoxView.Instance.p_btn_secondary.Opacity = VIEW_INIT;
                    break;
                case 2:
                    MessageBoxView.Instance.MessageBoxSecondaryButton.Text = msgBox.ListButtons()[1].Text();
                    MessageBoxView.Instance.p_btn_secondary.Opacity = 1.0f;
                    break;
                default:
                    break;
            }
            // set focus on primary button
            ResetFocus();
            // Both buttons are first painted in their unfocused colors so that a highlight left by
            // the previous box does not stay on the secondary button; only then does the primary
            // take focus.
            MessageBoxView.Instance.p_btn_primary.HasFocus = true;
            this.SetBoxFocusEvent();
            LongPressView.ScreenBlocking(ResourceDef.screen_blocking_timer);
        }

        /// <summary>
        /// Uses the same transparent background and white text as the Unfocused callbacks in
        /// MessageBoxView.
        /// </summary>
        private void ResetFocus()
        {
            MessageBoxView.Instance.p_btn_primary.BackgroundColor = Color.Transparent;
            MessageBoxView.Instance.MessageBoxPrimaryButton.TextColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            MessageBoxView.Instance.p_btn_secondary.BackgroundColor = Color.Transparent;
            MessageBoxView.Instance.MessageBoxSecondaryButton.TextColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        }

        // Button Event callback
        private void SetBoxFocusEvent()
        {
            if (!boxEventsSet)
            {
                boxEventsSet = true;

                // Entry 0 of the current box's list; ElementAtOrDefault and ?. turn a missing
                // button or handler into a no-op, and the box still closes.
                MessageBoxView.Instance.p_btn_primary.Clicked+= ((s, _p)=>
                {
                    CommLogger.InfoC($"[PERFORMANCE_TEST] Focus index PRIMARY_BUTTON");
                    message.ListButtons().ElementAtOrDefault(0)?.Handler()?.Invoke();
                    this.CloseMsgBox();
                    this.SendMsgToUI();
                });

                MessageBoxView.Instance.p_btn_secondary.Clicked+=((s, _p)=>
                {
                    CommLogger.InfoC($"[PERFORMANCE_TEST] Focus index SECONDARY_BUTTON");
                    message.ListButtons().ElementAtOrDefault(1)?.Handler()?.Invoke();
                    this.CloseMsgBox();
                    this.SendMsgToUI();
                });

                MessageBoxView.Instance.RootView.KeyDetachedEvent += this.KeyDetached;
                // The release of the key that closed the box gives the focus back to the selected tile, as after a
                // hidden widget (1: the network tile's too, the panel stays); its press went to the box, not the tile.
                MessageBoxView.Instance.RootView.KeyEvent += (s, e) =>
                {
                    if (e.Key.State == Key.StateType.Up && !MessageBoxView.Instance.RootView.Visibility) EventMgr.Instance.OnSettingFocusInEventHandler(1);
                    return false;
                };
            }
            // Registration runs on every Show, outside the once-only block, because CloseMsgBox
            // removes it each time the box closes.
            NUIApp.Instance.RegisterKeyDetachListener(MessageBoxView.Instance.RootView);
        }

        // KeyDetached callback
        private void KeyDetached(KeyDetachedEventArgs KeyDetachedEvent)
        {
            CommLogger.InfoC("[PERFORMANCE_TEST] 1");
            CompleteLongPressResult Result = KeyDetachedEvent.CompleteResult; 
            // Only a short XF86Back press answers here (OK is the buttons' own); this path runs the
            // Cancel button's handler and closes the box as it does.
            if (Result.KeyName == "XF86Back" && Result.IsLonKeyPress == false)
            {
            CommLogger.InfoC("[PERFORMANCE_TEST] Key Release");
                MessageBoxView.Instance.p_btn_secondary.Leave();
                message.ListButtons().ElementAtOrDefault(1)?.Handler()?.Invoke();
                this.CloseMsgBox();
                this.SendMsgToUI();
            }
        }

        /// <summary>
        /// Opacity transition from 1 to VIEW_GARBAGE with a linear curve; both values of its Time
        /// pair are msg_popup_delay_time.
        /// </summary>
        private void SendMsgToUI() {
            CommLogger.InfoC($"SendMsgToUI VPopRootView");
            (MessageBoxView.Instance.RootView as View).SetProperty(View.Property.Transition, new global::System.Collections.Generic.Dictionary<string, object>
            {
                {"Type", "NotifyUI"},
                { "TargetProperty", "opacity" },
                { "Initial", 1 },
                { "Target", VIEW_GARBAGE },
                { "EaseFunc", new AlphaFunction(AlphaFunction.BuiltinFunctions.Linear) },
                { "Time", new Tuple<int, int>(ResourceDef.msg_popup_delay_time, ResourceDef.msg_popup_delay_time) },
            });
        }

        /// <summary>
        /// Pairs with Show: the view is hidden and its key-detach registration is removed, so the
        /// Back path does not answer again until the next Show.
        /// </summary>
        private void CloseMsgBox() {
            MessageBoxView.Instance.RootView.Hide();
            NUIApp.Instance.UnregisterKeyDetachListener(MessageBoxView.Instance.RootView);
        }
    }
}
