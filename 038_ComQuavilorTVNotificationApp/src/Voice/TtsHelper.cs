/*
 * Speaks notification banner text through a Tizen TTS client in screen-reader mode and keeps the
 * banner's hide timer paused while speech plays. A static shared instance creates and prepares the
 * client the first time Client is read, and subscribes to its state and utterance events at that
 * point. PlayVoiceGuide checks the TTS setting and then calls Run. Run brings the client to Ready
 * by preparing it, stopping current speech, or polling for up to ten seconds, and then queues the
 * text and plays it. The event handlers stop the hide timer when speech starts and reset it when
 * an utterance completes or playback is cancelled. BuildVoiceText assembles the comma-separated
 * text from the notification and the banner's focused button.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using NotificationAppTextResources;
using Com.Quavilor.TV.NotificationApp.Models;
using Com.Quavilor.TV.NotificationApp.UI;
using Tizen.Uix.Tts;
using Tizen.TV.Logger;
using static Com.Quavilor.TV.NotificationApp.UI.BannerContent;

namespace Com.Quavilor.TV.NotificationApp.Voice
{
    internal class TtsHelper
    {
        private static readonly TtsHelper instance = new TtsHelper();

        /// <summary>
        /// Backing field for Client, and null until Client is first read. StopTTS and the finalizer
        /// read this field directly, so they never create a client.
        /// </summary>
        private TtsClient client = null;
        private State previousState;
        /// <summary>
        /// Set by UtteranceStarted and cleared by UtteranceCompleted. It lets the state handler
        /// restart the hide timer only when the utterance has not already reported completion.
        /// </summary>
        private bool isUttPlaying;

        internal static TtsHelper Instance
        {
            get
            { return instance; }
        }

        public TtsHelper()
        {
        }

        /// <summary>
        /// Unprepares the client only when it has left Created and is not Unavailable, then
        /// disposes it.
        /// </summary>
        ~TtsHelper()
        {
            if (client != null)
            {
                if (client.CurrentState != State.Created && client.CurrentState != State.Unavailable)
                {
                    NotiLogger.Debug("client.CurrentState: " + client.CurrentState.ToString());
                    client.Unprepare();
                }

                client.Dispose();
                client = null;
            }
        }

        private TtsClient Client
        {
            get
            {
                // The client is created even when the TTS setting is off; that case is only
                // logged. If the constructor throws, the field stays null and the next read tries
                // again. If Prepare throws, an unprepared client is kept, and Run prepares it
                // again from Created.
                if (this.client == null)
                {
                    if (!SystemConfig.IsTTSON)
                    {
                        NotiLogger.Warn($"the VoiceGuide option is not enabled.");
                    }

                    try
                    {
                        client = new TtsClient() { CurrentMode = Mode.ScreenReader };
                        client.StateChanged += OnVoiceGuideStateChanged;
                        client.UtteranceStarted += OnUtteranceStarted;
                        client.UtteranceCompleted += OnUtteranceCompleted;
                        // Run does not assume the client is Ready right after this call; it checks
                        // the state and polls for it.
                        client.Prepare();
                    }
                    catch (Exception e)
                    {
                        NotiLogger.Error(e.Message);
                    }
                }

                return this.client;
            }

            set
            {
                this.client = value;
            }
        }

        private void OnUtteranceStarted(object sender, UtteranceEventArgs e)
        {
            isUttPlaying = true;
            
            NotiLogger.Info("Start");

            //Stop the Banner time out before sound out, Restart your time when sound complete.
            ViewManager.Instance.HideTimer.Stop();
        }

        private void OnUtteranceCompleted(object sender, UtteranceEventArgs e)
        {
            NotiLogger.Info($"Completed");

            isUttPlaying = false;

            // Only a stopped timer is reset; a timer in any other state is left as it is.
            if (ViewManager.Instance.HideTimer.State == ViewManager.ViewHideTimer.TimerState.Stop)
            {
                ViewManager.Instance.HideTimer.Reset();
            }
        }

        private void OnVoiceGuideStateChanged(object sender, StateChangedEventArgs e)
        {
            NotiLogger.Info($"Current : {e.Current} Prev : {e.Previous}");

            previousState = e.Previous;

            // Any transition into Playing also stops the timer, not only UtteranceStarted.
            if (e.Current == State.Playing)
            {
                ViewManager.Instance.HideTimer.Stop();
            }
            else if (e.Current == State.Ready && e.Previous == State.Playing)
            {
                NotiLogger.Info($"VoiceGuide was canceled");

                if (isUttPlaying)
                {
                    if (ViewManager.Instance.HideTimer.State == ViewManager.ViewHideTimer.TimerState.Stop)
                    {
                        ViewManager.Instance.HideTimer.Reset();
                    }
                }
            }

        }

     
        /// <summary>
        /// Because this method is async void, callers cannot await it. Run catches its own
        /// exceptions.
        /// </summary>
        public async void PlayVoiceGuide(string toSpeak)
        {
            if (!SystemConfig.IsTTSON)
            {
                NotiLogger.Debug("ttsOn is false do nothing");
                return;
            }

            // Null or empty text becomes a single space, so AddText always receives a non-empty
            // string.
            if (toSpeak == null || toSpeak == "")
            {
                toSpeak = " ";
            }

            await Run(toSpeak);
        }

        private async Task Run(string contents)
        {
            NotiLogger.Info(contents);
            try
            {
                NotiLogger.Info("currentState: " + Client.CurrentState.ToString());
                State currentState = Client.CurrentState;
                // From Created the client is prepared. From Playing or Paused, speech is stopped
                // so the new text replaces it. Ready and any other state pass through unchanged.
                switch (currentState)
                {
                    case State.Created:
                        Client.Prepare();
                        break;
                    case State.Playing:
                    case State.Paused:
                        Client.Stop();
                        break;
                    default:
                        break;

                }

                // wait flag within 10 seconds.
                if (Client.CurrentState != State.Ready)
                {
                    await WaitFlag(10);
                }

                // If the client is still not Ready after waiting, the text is dropped and only
                // logged.
                if (Client.CurrentState == State.Ready)
                {
                    // Passes a null language and zero voice type and speed.
                    Client.AddText(contents, null, 0, 0);
                    Client.Play();
                }
                else
                {
                    NotiLogger.Debug("tts is not played in current state: " + Client.CurrentState);
                }

            }
            catch (Exception e)
            {
                NotiLogger.Error(e.Message);
            }

        }

        /// <summary>
        /// Only a client that is Playing or Paused is stopped; if no client exists yet, nothing
        /// happens.
        /// </summary>
        public async void StopTTS()
        {
            if (client != null)
            {
                if (client.CurrentState == State.Playing || client.CurrentState == State.Paused)
                {
                    NotiLogger.Debug("client.CurrentState: " + client.CurrentState.ToString());
                    client.Stop();
                }
            }
        }

        /// <summary>
        /// Checks the state after each one-second delay. For example, times = 10 returns at the
        /// first Ready check or after the tenth check, about ten seconds.
        /// </summary>
        private async Task WaitFlag(int times)
        {
            int count = 0;

            while (true)
            {
                NotiLogger.Debug("Wait currentState: " + Client.CurrentState.ToString() + " /count: " + count);
                await Task.Delay(1000);

                ++count;

                if (Client.CurrentState == State.Ready)
                {
                    break;
                }

                if (count == times)
                {
                    NotiLogger.Debug("count : " + times + "   expired");

                    break;
                }
            }
        }

        /// <summary>
        /// Returns an empty string if either argument is null. The text starts with a comma, and
        /// each part is followed by one. For example, title "Update" and description "Done", with
        /// no optional parts and no buttons, gives ",Update,Done,".
        /// </summary>
        internal static string BuildVoiceText(NotificationInfo info, BannerGUI banner, int focusedItemIndex = 0)
        {
            if (info == null || banner == null)
            {
                NotiLogger.Info("Invalid param : " + info + banner);
                return string.Empty;
            }

            StringBuilder strBuilder = new StringBuilder(",");

            strBuilder.Append(info.TitleText).Append(",");
            strBuilder.Append(info.DescriptionText).Append(",");

            if (info.HasPinInfo)
            {
                strBuilder.Append(info.PinText);
                strBuilder.Append(",");
            }

            if (info.HasAdditionInfo)
            {
                strBuilder.Append(info.AdditionMessage);
                strBuilder.Append(",");
            }

            if (info.BannerType == BannerViewType.Progress)
            {
                if (info.ItemValueType == NotificationInfo.ItemValueTypeEnum.Percent)
                {
                    // The cast to double avoids integer division. For example, 30 of 120 gives 25,
                    // which is appended as "25%,".
                    strBuilder.Append(((double)info.CurrentProgressValue / info.MaxProgressValue) * 100).Append("%,");
                    strBuilder.Append(NotificationAppTextResources.Resources.COM_SID_PLEASE_WAIT_DOT_KR_MEDIA).Append(",");
                }
                else if (info.ItemValueType == NotificationInfo.ItemValueTypeEnum.Time)
                {
                    strBuilder.Append(info.ProgressTime).Append(",");
                    strBuilder.Append(Resources.COM_SID_PLEASE_WAIT_DOT_KR_MEDIA).Append(",");
                }
            }

            bool hasBtnContent = false;
            if (banner.btnContent != null && banner.btnContent.FocusableItems != null &&
                banner.btnContent.FocusableItems.Length > 0)
            {
                hasBtnContent = true;
            }

            // The focused button's voice text is appended only when focusedItemIndex falls within
            // FocusableItems; an out-of-range index is skipped.
            if (hasBtnContent && focusedItemIndex >= 0 && focusedItemIndex < banner.btnContent.FocusableItems.Length)
            {
                strBuilder.Append(banner.btnContent.GetFocusableItemVoiceText(focusedItemIndex)).Append(",");
            }
            
            return strBuilder.ToString();
        }

        public string BuildVoiceGuideSelectionText(string targetText, bool isChecked)
        {
            // Joins the target text and the checked or unchecked resource string with ", ".
            return targetText + ", " + (isChecked ? Resources.COM_TV_SID_CHECKED: Resources.COM_TV_SID_UNCHECKED_KR_UN);
        }
    }
}
