/*
 * An eagerly created singleton that reads text aloud through a Tizen TtsClient in screen reader
 * mode. PlayVoiceGuide filters each request and debounces it with a 300 ms one-shot timer, so only
 * the latest string is spoken. The tick calls Play, which awaits Run. Run brings the client to
 * Ready by preparing or stopping it, waiting up to about ten seconds if needed, then queues the
 * text and plays it. The Client property creates the client lazily and attaches its handlers.
 * OnTerminate or the finalizer releases it.
 */
using System;
using System.Threading.Tasks;
using Tizen.NUI;
using Tizen.Uix.Tts;

namespace Tizen.Tv.App.CoBA.QSView.NUI
{
    /// <summary>
    /// Helper class for TTS
    /// </summary>
    internal class TTSHelper
    {
        /// <summary>
        /// Created once when the type initializes. The private constructor keeps this the only
        /// instance.
        /// </summary>
        private static readonly TTSHelper instance = new TTSHelper();
        /// <summary>
        /// Backing field. Reads go through the Client property so the client is created on demand.
        /// </summary>
        private TtsClient client = null;
        private bool isPending = false;
        private State previousState;
        /// <summary>
        /// True from utterance start to utterance completion.
        /// </summary>
        private bool isUttPlaying = false;
        private bool isReadColorPadBtns = false;
        string CurrentFocusReadBtn = "";
        /// <summary>
        /// A one-shot skip flag. If it equals ResourceDef.SKIP_TTS, the next request that reaches
        /// that check is dropped and the flag is cleared.
        /// </summary>
        public string TTSSkip { get; set; }
        /// <summary>
        /// Created on the first accepted request and reused afterwards.
        /// </summary>
        private Timer ttsTimer = null;
        /// <summary>
        /// Read when the timer fires, not when it was started, so a newer request overwrites an
        /// older one that has not yet been spoken.
        /// </summary>
        private static string ttsString = null;
        private TTSHelper()
        {
            CommLogger.Error("------ <<TTSHelper>> ------");
        }
        /// <summary>
        /// Destructor
        /// </summary>
        ~TTSHelper()
        {
            CommLogger.Info("------ << ~TTSHelper >> ---------");
            try
            {
                if (client != null)
                {
                    // Unprepare is called only when the client has left the Created and
                    // Unavailable states.
                    if ((client.CurrentState != State.Created) && (client.CurrentState != State.Unavailable))
                    {
                        CommLogger.Debug("client.CurrentState: " + client.CurrentState.ToString());
                        client.Unprepare();
                    }
                    client.Dispose();
                    client = null;
                }
            }
            catch (Exception e)
            {
                CommLogger.Error(e.Message ?? "");
            }
        }

        public void OnTerminate()
        {
            CommLogger.Info("------ << OnTerminate >> ---------");
            try
            {
                if (client != null)
                {
                    if ((client.CurrentState != State.Created) && (client.CurrentState != State.Unavailable))
                    {
                        CommLogger.Debug("client.CurrentState: " + client.CurrentState.ToString());
                        client.Unprepare();
                    }
                    // Unlike the finalizer, termination also stops any playback before disposing.
                    client.Stop();
                    client.Dispose();
                    client = null;
                }
            }
            catch (Exception e)
            {
                CommLogger.Error(e.Message ?? "");
            }
        }

        /// <summary>
        /// Event for start utterance
        /// </summary>
        /// <param name="sender"> sender </param>
        /// <param name="e"> param </param>
        private void OnUtteranceStarted(object sender, UtteranceEventArgs e)
        {
            this.isUttPlaying = true;
            CommLogger.Info("Start");
        }
        /// <summary>
        /// Event for Finish utterance
        /// </summary>
        /// <param name="sender"> sender </param>
        /// <param name="e"> param </param>
        private void OnUtteranceCompleted(object sender, UtteranceEventArgs e)
        {
            CommLogger.Info("Completed");
            this.isUttPlaying = false;
            // Lets other parts of the app react when a reading ends.
            EventMgr.Instance.OnTtsReadCompleteEvent();
            if (CheckApi.IsExit)
            {
                CommLogger.Info("already exit");
            }
        }
        private void OnVoiceGuideStateChanged(object sender, StateChangedEventArgs e)
        {
            CommLogger.Info($"Current : {e.Current} Prev : {e.Previous}");
            // Records the state the client just left.
            previousState = e.Previous;
            if (e.Current == State.Playing)
            {
                CommLogger.Info("VoiceGuide was Playing");
            }
            else if (e.Current == State.Ready && e.Previous == State.Playing)
            {
                CommLogger.Info("VoiceGuide was canceled");
            }
        }
        /// <summary>
        /// play tts 
        /// </summary>
        /// <param name="tts"> tts content </param>
        public void PlayVoiceGuide(string tts)
        {
            // Checks run in order: preload mode, TTS setting off, skip flag, then empty text. The
            // first match ends the request, so the skip flag is only consumed when TTS is on
            // outside preload.
            if (EntryParameters.launch_mode == "init")
            {
                CommLogger.Error("app is preloading, do not read string");
            }
            else if (!EnviromentCheck.IsTtsOn())
            {
                CommLogger.Error("tts On is false do nothing");
            }
            else if (Instance.TTSSkip == ResourceDef.SKIP_TTS)
            {
                CommLogger.Error("tts skip no need to reading");
                Instance.TTSSkip = null;
            }
            else if (string.IsNullOrEmpty(tts))
            {
                CommLogger.Error("tts On is false do nothing");
            }
            else
            {
                // Stopping and restarting resets the 300 ms delay. Requests at 0 ms and 200 ms
                // produce one reading of the second text at about 500 ms.
                ttsTimer?.Stop();
                ttsString = tts;
                if (ttsTimer == null)
                {
                    ttsTimer = new Timer(300);
                    // The handler is attached only once, when the timer is created. It returns
                    // false, so each Start produces one tick.
                    ttsTimer.Tick += (object source, Timer.TickEventArgs args) =>
                    {
                        Play(ttsString);
                        return false;
                    };
                }
                ttsTimer.Start();
            }
        }

        /// <summary>
        /// Catches whatever escapes Run, since nothing awaits this method.
        /// </summary>
        private async void Play(String toSpeak)
        {
            try
            {
                await Run(toSpeak);
            }
            catch (Exception e)
            {
                CommLogger.Error(e.Message ?? "");
            }
        }
        private async Task Run(string contents)
        {
            try
            {
                CommLogger.Info(contents);
                CommLogger.Info("currentState: " + Client.CurrentState.ToString());
                State state = Client.CurrentState;
                // Created is prepared, and Playing, Paused and every other state are stopped. All
                // three paths aim to leave the client in Ready.
                switch (state)
                {
                    case State.Created:
                        Client.Prepare();
                        break;
                    case State.Playing:
                    case State.Paused:
                        Client.Stop();
                        break;
                    default:
                        Client.Stop();
                        break;
                }

                // Prepare and Stop may not reach Ready immediately, so the method polls before
                // giving up.
                if (Client.CurrentState != State.Ready)
                {
                    await WaitFlag(10);
                }

                if (Client.CurrentState == State.Ready)
                {
                    // Language, voice type and speed are left unset (null and zeros) when queuing
                    // the text.
                    Client.AddText(contents, null, 0, 0);
                    Client.Play();
                }
                else
                {
                    // The text is dropped here and is not retried.
                    CommLogger.Debug("tts is not played in current state: " + Client.CurrentState.ToString());
                }
            }
            catch (Exception e)
            {
                CommLogger.Error(e.Message);
            }
        }

        /// <summary>
        /// wait for tts reaady
        /// </summary>
        /// <param name="times"> wait times </param>
        /// <returns> status </returns>
        private async Task WaitFlag(int times)
        {
            // Polls once per second and checks the state only after each delay, so it always waits
            // at least one second. With times = 10 it gives up after about ten seconds if Ready
            // never comes.
            int count = 0;
            while (true)
            {
                CommLogger.Debug("Wait currentState: " + Client.CurrentState.ToString() + " /count: " + count.ToString());
                await Task.Delay(1000);
                count++;
                if (Client.CurrentState == State.Ready)
                {
                    break;
                }
                if (count == times)
                {
                    CommLogger.Debug("count : " + times.ToString() + "   expired");
                    break;
                }
            }
        }

        /// <summary>
        /// Open Client of tts
        /// </summary>
        private TtsClient Client
        {
            get
            {
                // The client is created even when TTS is turned off. That case only produces a
                // warning.
                if (client == null)
                {
                    if (EnviromentCheck.IsTtsOn() == false)
                    {
                        CommLogger.Warn("the VoiceGuide option is not enabled.");
                    }
                    try
                    {
                        // Prepare is called right after creation, so Run may find the client
                        // already past Created on first use.
                        client = new TtsClient { CurrentMode = Mode.ScreenReader };
                        client.StateChanged += OnVoiceGuideStateChanged;
                        client.UtteranceStarted += OnUtteranceStarted;
                        client.UtteranceCompleted += OnUtteranceCompleted;
                        client.Prepare();
                        CommLogger.Error("New Client!!");
                    }
                    catch (Exception e)
                    {
                        // If construction fails, client stays null and the next access tries
                        // again. If Prepare fails, the created client is kept.
                        CommLogger.Error(e.Message);
                    }
                }

                return client;
            }
            set
            {
                // Replaces the field without disposing the previous client.
                client = value;
            }
        }

        internal static TTSHelper Instance
        {
            get
            {
                return instance;
            }
        }
    }
}
