// Stand-in for the OS media player (Tizen.Multimedia.Player): its states and settings, logged; nothing is decoded or shown.
using System;
using System.Threading.Tasks;

namespace Tizen.Multimedia
{
    /// <summary>
    /// Idle; SetSource then PrepareAsync make it Ready; Start Playing, Pause Paused, Stop Ready, Unprepare Idle. No
    /// media plays here, so playback never completes by itself. A call in the wrong state throws
    /// InvalidOperationException.
    /// </summary>
    public class Player : IDisposable
    {
        private MediaUriSource source;

        public event EventHandler<EventArgs> PlaybackCompleted;

        public event EventHandler<PlaybackInterruptedEventArgs> PlaybackInterrupted;

        public event EventHandler<PlayerErrorOccurredEventArgs> ErrorOccurred;

        public PlayerState State { get; private set; } = PlayerState.Idle;

        public Display Display { get; set; }

        public PlayerDisplaySettings DisplaySettings { get; } = new PlayerDisplaySettings();

        public StreamControl StreamControl { get; } = new StreamControl();

        public bool IsLooping { get; set; }

        internal float PlaybackRate { get; private set; } = 1f;

        internal string Subtitle { get; private set; }

        private void Need(params PlayerState[] states)
        {
            if (Array.IndexOf(states, State) < 0)
            {
                throw new InvalidOperationException("the player is " + State);
            }
        }

        public void SetSource(MediaUriSource source)
        {
            Need(PlayerState.Idle);
            this.source = source ?? throw new ArgumentNullException(nameof(source));
        }

        public void SetSubtitle(string path)
        {
            Need(PlayerState.Idle, PlayerState.Ready, PlayerState.Playing, PlayerState.Paused);
            Subtitle = path;
        }

        public void SetPlaybackRate(float rate)
        {
            Need(PlayerState.Ready, PlayerState.Playing, PlayerState.Paused);
            // Any rate is kept here. Tizen's Player throws ArgumentOutOfRangeException for a rate
            // above 5, below -5 or equal to zero.
            PlaybackRate = rate;
        }

        public Task PrepareAsync()
        {
            Need(PlayerState.Idle);
            if (source == null)
            {
                throw new InvalidOperationException("no source set");
            }
            Log.Info("Player", "prepared " + source.Uri);
            State = PlayerState.Ready;
            return Task.CompletedTask;
        }

        public void Start()
        {
            Need(PlayerState.Ready, PlayerState.Paused, PlayerState.Playing);
            Log.Info("Player", "playing " + source?.Uri);
            State = PlayerState.Playing;
        }

        public void Pause()
        {
            Need(PlayerState.Playing, PlayerState.Paused);
            State = PlayerState.Paused;
        }

        public void Stop()
        {
            Need(PlayerState.Playing, PlayerState.Paused, PlayerState.Ready);
            State = PlayerState.Ready;
        }

        public void Unprepare()
        {
            if (State != PlayerState.Idle)
            {
                State = PlayerState.Idle;
            }
        }

        public void Dispose()
        {
            // This only returns the player to Idle and drops the source, so the player can be used
            // again. Tizen's Player throws ObjectDisposedException on calls after Dispose.
            State = PlayerState.Idle;
            source = null;
        }
    }
}
