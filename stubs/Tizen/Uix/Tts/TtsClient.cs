// Stand-in for the OS text-to-speech client (Tizen.Uix.Tts.TtsClient): Play logs what would be spoken; the screen reader is the
// Voice Guide setting in vconf.
using System;
using System.Collections.Generic;

namespace Tizen.Uix.Tts
{
    /// <summary>
    /// Created, Prepare makes it Ready; Play logs each text added ("TTS: text") with its utterance events and
    /// returns to Ready; Pause and Stop as the states say. State changes raise StateChanged.
    /// </summary>
    public class TtsClient : IDisposable
    {
        private readonly List<KeyValuePair<int, string>> texts = new List<KeyValuePair<int, string>>();
        private int lastId;

        public event EventHandler<StateChangedEventArgs> StateChanged;

        public event EventHandler<UtteranceEventArgs> UtteranceStarted;

        public event EventHandler<UtteranceEventArgs> UtteranceCompleted;

        public event EventHandler<ErrorOccurredEventArgs> ErrorOccurred;

        public State CurrentState { get; private set; } = State.Created;

        public Mode CurrentMode { get; set; } = Mode.Default;

        /// <summary>The screen reader is the TV's Voice Guide: on while vconf db/setting/accessibility/tts is 1, read
        /// through the settings store (Tizen.TV's Vconf, found by name: that library references this one).</summary>
        public bool IsScreenReaderOn
        {
            get
            {
                object[] args = { "db/setting/accessibility/tts", false };
                Type.GetType("Tizen.TV.System.Vconf, Tizen.TV", true).GetMethod("GetBool").Invoke(null, args);
                return (bool)args[1];
            }
        }

        public uint MaxTextSize => 2000;

        private void SetState(State state)
        {
            State previous = CurrentState;
            CurrentState = state;
            if (previous != state)
            {
                StateChanged?.Invoke(this, new StateChangedEventArgs(previous, state));
            }
        }

        private void Need(params State[] states)
        {
            if (Array.IndexOf(states, CurrentState) < 0)
            {
                throw new InvalidOperationException("not in this state: " + CurrentState);
            }
        }

        public void Prepare()
        {
            Need(State.Created);
            SetState(State.Ready);
        }

        public void Unprepare()
        {
            Need(State.Ready);
            SetState(State.Created);
        }

        public int AddText(string text, string language, int voiceType, int speed)
        {
            Need(State.Ready, State.Playing, State.Paused);
            if (text == null || text.Length > MaxTextSize)
            {
                throw new ArgumentException("no text, or a text over MaxTextSize");
            }
            texts.Add(new KeyValuePair<int, string>(++lastId, text));
            return lastId;
        }

        public void Play()
        {
            Need(State.Ready, State.Paused);
            SetState(State.Playing);
            while (texts.Count > 0 && CurrentState == State.Playing)
            {
                var text = texts[0];
                texts.RemoveAt(0);
                UtteranceStarted?.Invoke(this, new UtteranceEventArgs(text.Key));
                Log.Info("TTS", text.Value);
                UtteranceCompleted?.Invoke(this, new UtteranceEventArgs(text.Key));
            }
            if (CurrentState == State.Playing)
            {
                SetState(State.Ready);
            }
        }

        public void Pause()
        {
            Need(State.Playing);
            SetState(State.Paused);
        }

        public void Stop()
        {
            Need(State.Ready, State.Playing, State.Paused);
            texts.Clear();
            SetState(State.Ready);
        }

        public void Dispose()
        {
            texts.Clear();
        }
    }
}
