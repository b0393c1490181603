/*
 * Speaks text through a Tizen TTS client in screen-reader mode, joining split "front" and "back"
 * fragments into one utterance and holding speech until the client is ready. Play filters by power
 * state, focus and the TTS config flag, then pairs fragments. On first use it creates and prepares
 * the client once the session bus is up, then posts Run through FSEventManager. Run stops any
 * current speech and either speaks at once or parks the text in waitingContents, which
 * TtsStateChanged speaks when the client reaches Ready. AddTextAndPlay checks the screen-reader
 * setting and feeds text in chunks below the per-call size limit.
 */
using Tizen.NUI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.Uix.Tts;
using Tizen.TV.System.SysEvent;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Threading.Tasks;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    internal class TtsWrapper : IConfigBoolListener, FSPowerManager.IListener
    {
        internal static TtsWrapper GetInstance()
        {
            return instance;
        }

        /// <summary>
        /// Single shared instance, built eagerly; its constructor starts the fragment timer setup
        /// and registers for TTS config changes.
        /// </summary>
        private static readonly TtsWrapper instance = new TtsWrapper();

        private TtsClient client = null;
        private Timer waitFrontContentTimer = null;

        /// <summary>
        /// frontContent and backContent each hold half of a Front/Back pair until its partner
        /// arrives; both are cleared whenever Play gets past the pairing step.
        /// </summary>
        private string frontContent = null;
        private string backContent = null;

        /// <summary>
        /// Text that Run could not speak because the client was not Ready; TtsStateChanged speaks
        /// and clears it, and each Play that passes the standby check clears it first.
        /// </summary>
        private string waitingContents = "";
        /// <summary>
        /// True from the moment a Run is posted until it finishes; a Play arriving in that span
        /// posts nothing.
        /// </summary>
        private bool waitTtsPlay = false;

        /// <summary>
        /// Cached TTS setting: null means not read yet. It is filled by FlagEnable or OnChange, and
        /// forced to false when AddTextAndPlay finds the screen reader off.
        /// </summary>
        private bool? ttsOn = null;
        private readonly uint maxTextSize = 1900;   // Max size limit is 2000 bytes for each add_text operation
		/// <summary>
		/// Text from the latest Play made during first focus in standby, replayed by OnPowerChange
		/// once power is On.
		/// </summary>
		private string standbyTtsString = null;
        private FSPowerManager pm = null;

        private TtsWrapper()
        {
            // The 500 ms window in which a lone Back fragment waits for its Front before the tick
            // speaks it alone.
            waitFrontContentTimer = new Timer(500);
            waitFrontContentTimer.Tick += WaitFrontContentTimerTick;
            FSConfigAdapter.GetInstance().RegisterConfigBoolChanged(FSConfigAdapter.BoolKey.Tts, this);
        }

        /// <summary>
        /// Finalizer: unprepares the client unless it is still Created or Unavailable, detaches the
        /// state handler, disposes the client and stops listening for config changes.
        /// </summary>
        ~TtsWrapper()
        {
            if (client != null)
            {
                if (client.CurrentState != State.Created && client.CurrentState != State.Unavailable)
                {
                    FSLogger.DebugC("client.CurrentState: %s1", FSLogger.GetEnumName(client.CurrentState));
                    client.Unprepare();
                }
                client.StateChanged -= TtsStateChanged;

                client.Dispose();
                client = null;
            }
            FSConfigAdapter.GetInstance().UnregisterConfigBoolChanged(FSConfigAdapter.BoolKey.Tts, this);
        }

        /// <summary>
        /// Config callback: only the Tts key updates the cache, so the next FlagEnable returns the
        /// new value without rereading config.
        /// </summary>
        public void OnChange(FSConfigAdapter.BoolKey key, bool changedValue)
        {
            if (key == FSConfigAdapter.BoolKey.Tts)
            {
                ttsOn = changedValue;
                FSLogger.ErrorC("tts = %s1", changedValue ? "TRUE" : "FALSE");
            }
        }

        /// <summary>
        /// Reads the config value only while the cache is null; after that it returns whatever
        /// OnChange or AddTextAndPlay last stored.
        /// </summary>
        internal bool FlagEnable()
        {
            if (ttsOn == null)
            {
                bool value;
                FSConfigAdapter.GetInstance().GetConfigBool(FSConfigAdapter.BoolKey.Tts, out value);
                ttsOn = value;
                FSLogger.ErrorC("tts = %s1", value ? "TRUE" : "FALSE");
            }
            return (bool)ttsOn;
        }

        internal void Play(string contents, TtsPlayer.ContentPosition position = TtsPlayer.ContentPosition.Total)
        {
            // When CSFS is booted at the standby, TTS is not played.
            // This is to fix that problem.
            pm = new FSPowerManager();
            // While still on first focus in standby, the text is kept and replayed from
            // OnPowerChange once power becomes On; each call overwrites the kept text.
            if (CurrentState.FirstFocus && pm.PowerState() == FSPowerManager.State.Standby)
            {
                standbyTtsString = contents;
                // The listener is registered on FSParallelThread, and Play returns without
                // speaking.
                FSParallelThread.Task((o) =>
                {
                    pm.SetListener(this);
                    return null;
                });
                return;
            }
            else
                CurrentState.FirstFocus = false;

            FSLogger.InfoC("play %s1", contents);
            // Any text parked by an earlier Run is dropped, so only the newest request can be
            // spoken later.
            waitingContents = "";

            if (!CurrentState.TtsEnabled)
            {
                FSLogger.DebugC("csfs isn't focused, no need play tts");
                return;
            }

            if (!FlagEnable())
            {
                FSLogger.DebugC("ttsOn is false do nothing");
                return;
            }

            // Null or empty text becomes a single space so the request still reaches Run, which
            // stops current speech and speaks the space.
            if (contents == null || contents == "")
            {
                contents = " ";
            }

            // Example: Front "A" with no saved back waits. A later Back "B" finds frontContent and
            // becomes "A, B". If Back "B" comes first it is saved and the timer starts; a Front
            // "A" within 500 ms then becomes "A, B", otherwise the tick plays "B" alone.
            if (position == TtsPlayer.ContentPosition.Front)
            {
                if (backContent == null)
                { // if there is no back content, save front content and wait back content
                    FSLogger.DebugC("Wait back content, current content is %s1", contents);
                    frontContent = contents;
                    return;
                }
                else
                {
                    contents = contents + ", " + backContent;
                }
            }
            else if (position == TtsPlayer.ContentPosition.Back)
            {
                if (backContent != null)
                { // in this case, we has unexpected problem. just ignore....
                }
                else
                {
                    if (frontContent == null)
                    { // if there is no front content, save back content and wait front content
                        FSLogger.DebugC("Wait front content, current content is %s1", contents);
                        backContent = contents;
                        waitFrontContentTimer.Start();
                        return;
                    }
                    else
                    {
                        contents = frontContent + ", " + contents;
                    }
                }
            }
            else
            {
                FSLogger.DebugC("Current call plays total content = %s1", contents);
            }
            // Every path reaching here uses up any pending fragments and cancels the Back timer.
            frontContent = null;
            backContent = null;
            waitFrontContentTimer.Stop();

            // The client is created once, lazily. If WaitDbusReady returns 0 for the session bus,
            // Play returns without speaking and a later call tries again. StateChanged is attached
            // before Prepare so reaching Ready can speak parked text.
            if (client == null)
            {
                using (CheckTime check = new CheckTime("CT:Wait SESSION_BUS ready"))
                {
                    if (SysEvent.WaitDbusReady(SysEvent.BusType.Session) == 0)
                    {
                        FSLogger.ErrorC("SESSION_BUS is not ready!!");
                        return;
                    }
                }

                try
                {
                    client = new TtsClient();
                    client.CurrentMode = Mode.ScreenReader;
                    client.StateChanged += TtsStateChanged;
                    FSLogger.ErrorC("Request to prepare by client creation");
                    client.Prepare();
                }
                catch (InvalidOperationException e)
                {
                    FSLogger.ErrorC("InvalidOperation[State=%s1], msg:%s2", FSLogger.GetEnumName(client?.CurrentState), e.Message);
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                }
            }

            // The flag is reset only after the posted Run completes.
            if (!waitTtsPlay)
            {
                waitTtsPlay = true;
                FSEventManager.Send<FSEventManager.Object>(async (o) => {
                    await Run(contents);
                    waitTtsPlay = false;
                });
            }
        }

        /// <summary>
        /// Power callback: once power is On while still in first focus, the kept standby text goes
        /// to TtsPlayer.Play and the listener is removed, so one registration replays at most once.
        /// </summary>
        public void OnPowerChange(FSPowerManager.State current, FSPowerManager.State previous)
        {
            if (CurrentState.FirstFocus && pm.PowerState() == FSPowerManager.State.On)
            {
                TtsPlayer.Play(standbyTtsString);
                pm.RemoveListener(this);
            }
        }

        /// <summary>
        /// Runs as the posted task, so it rechecks the flag and the client, either of which may
        /// have changed since Play posted it.
        /// </summary>
        private async Task Run(string contents)
        {
            FSLogger.InfoC("run %s1", contents);

            if (!FlagEnable())
            {
                FSLogger.ErrorC("tts off!");
                return;
            }

            if (client == null)
            {
                FSLogger.ErrorC("Client is not created!");
                return;
            }

            try
            {
                FSLogger.DebugC("state=[%s1], Contents=[%s2]", FSLogger.GetEnumName(client.CurrentState), contents);
                // A Created client is asked to prepare again; playing or paused speech is stopped
                // so the new text replaces it. Speech starts here only if the state is Ready after
                // these calls.
                switch (client.CurrentState)
                {
                    case State.Created:
                        FSLogger.ErrorC("Request to prepare by Created state");
                        client.Prepare();
                        break;
                    case State.Playing:
                    case State.Paused:
                        client.Stop();
                        break;
                }

                if (client.CurrentState == State.Ready && !String.IsNullOrEmpty(contents))
                {
                    AddTextAndPlay(contents);
                }
                else
                {
                    // TtsStateChanged speaks this text when the client next moves to Ready, unless
                    // a newer Play clears it first.
                    waitingContents = contents;
                    FSLogger.ErrorC("tts is not played current state: %s1", FSLogger.GetEnumName(client.CurrentState));
                }
            }
            catch (InvalidOperationException e)
            {
                FSLogger.ErrorC("InvalidOperation[State=%s1], msg:%s2", FSLogger.GetEnumName(client.CurrentState), e.Message);
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }

        /// <summary>
        /// Fires 500 ms after a lone Back fragment. Play with the default Total position speaks it
        /// alone and clears both fragments; returning false keeps the timer from repeating.
        /// </summary>
        private bool WaitFrontContentTimerTick(object o, EventArgs args)
        {
            Play(backContent);
            return false;
        }

        /// <summary>
        /// StateChanged handler: on each change that leaves the client Ready, speaks any parked
        /// text once and empties it.
        /// </summary>
        private void TtsStateChanged(object sender, StateChangedEventArgs e)
        {
            if (client == null)  // for cs warning
            {
                FSLogger.ErrorC("tts client null");
                return;
            }

            if (client.CurrentState == State.Ready)
            {
                if (!String.IsNullOrEmpty(waitingContents))
                {
                    AddTextAndPlay(waitingContents);
                    waitingContents = "";
                }
            }
        }

        /// <summary>
        /// Callers have already checked that client is non-null. If the screen reader is off, ttsOn
        /// becomes false, and FlagEnable then blocks Play and Run until OnChange stores a new
        /// value. Otherwise text under 1900 characters goes in one AddText, longer text in chunks,
        /// and Play starts everything queued.
        /// </summary>
        private void AddTextAndPlay(string contents)
        {
            if (client.IsScreenReaderOn == false)
            {
                FSLogger.ErrorC("VoiceGuide Off");
                ttsOn = false;
            }
            else
            {
                try
                {
                    if (contents.Length < maxTextSize)
                    {
                        client.AddText(contents, null, 0, 0);
                    }
                    else
                    {
                        IEnumerable<string> splitStringArray;
                        if (getSplitStringArray(contents, out splitStringArray))
                        {
                            foreach (string chunk in splitStringArray)
                            {
                                FSLogger.InfoC("---CHUNK[%s1]CHUNK---", chunk);
                                client.AddText(chunk, null, 0, 0);
                            }
                        }
                    }
                    client.Play();
                }
                catch (InvalidOperationException e)
                {
                    FSLogger.ErrorC("InvalidOperation[State=%s1], msg:%s2", FSLogger.GetEnumName(client.CurrentState), e.Message);
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                }
            }
        }

        /// <summary>
        /// Cuts the string into consecutive 1800-character chunks, the last one shorter. Example:
        /// 4000 characters gives chunkCount (4000 + 1799) / 1800 = 3 and chunks of 1800, 1800 and
        /// 400. The Substring calls run lazily during the caller's foreach. It returns false with a
        /// null output only when client is null.
        /// </summary>
        private bool getSplitStringArray(string longString, out IEnumerable<string> splitStringArray)
        {
            splitStringArray = null;
            if (client == null) // for cs warning
            {
                FSLogger.ErrorC("tts client null");
                return false;
            }
            int chunkSize = (int)maxTextSize - 100; // to add sentence
            int chunkCount = (longString.Length + chunkSize - 1) / chunkSize;
            splitStringArray = Enumerable.Range(0, chunkCount).Select(i => longString.Substring(i * chunkSize, Math.Min(chunkSize, longString.Length - i * chunkSize)));
            return true;
        }
    }
}
