// Stand-in for the OS voice-control widget client (Tizen.Uix.VoiceControlWidget.VoiceControlWidget): no voice engine here.
using System;

namespace Tizen.Uix.VoiceControlWidget
{
    /// <summary>Initialize, Prepare and back; no speech is heard here, so its events are never raised.</summary>
    public class VoiceControlWidget
    {
        public State State { get; private set; } = State.None;

        public event EventHandler<RecognitionResult> RecognitionResult;

        public event EventHandler<CurrentCommandListEventArgs> CurrentCommandList;

        public void Initialize()
        {
            State = State.Initialized;
        }

        public void Deinitialize()
        {
            State = State.None;
            RecognitionResult = null;
            CurrentCommandList = null;
        }

        public void Prepare()
        {
            if (State != State.Initialized)
            {
                throw new InvalidOperationException("not initialized");
            }
            State = State.Ready;
        }

        public void Unprepare()
        {
            if (State != State.Ready)
            {
                throw new InvalidOperationException("not prepared");
            }
            State = State.Initialized;
        }
    }
}
