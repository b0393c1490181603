// Stand-in for the TV's media player (Tizen.TV.Multimedia.Player): the OS player stand-in (states and settings kept, nothing played) with the TV's extras: the app it plays for, the rate read back, seeking, a cancellable prepare, subtitle events (none decoded, so none raised).
using System;
using System.Threading;
using System.Threading.Tasks;
using Tizen.Multimedia;

namespace Tizen.TV.Multimedia
{
    public class Player : Tizen.Multimedia.Player
    {
        private float playbackRate = 1f;
        private string applicationId;

        /// <summary>Raised with each subtitle the player shows; no subtitle is decoded here.</summary>
        public event EventHandler<SubtitleExtentionUpdatedEventArgs> SubtitleUpdated;

        /// <summary>Whether the source can be seeked: any prepared source here (nothing is streamed).</summary>
        public bool IsSeekAvailable => State == PlayerState.Ready || State == PlayerState.Playing || State == PlayerState.Paused;

        /// <summary>Names the app the player plays for (its resource and policy owner); kept.</summary>
        public void SetApplicationId(string appId) => applicationId = appId;

        public new void SetPlaybackRate(float rate)
        {
            base.SetPlaybackRate(rate);
            playbackRate = rate;
        }

        /// <summary>Prepares the source, unless the token is already cancelled (then the task is cancelled).</summary>
        public Task PrepareAsync(CancellationToken cancellationToken)
        {
            if (cancellationToken.IsCancellationRequested) return Task.FromCanceled(cancellationToken);
            return PrepareAsync();
        }

        /// <summary>The rate last set (1 until set).</summary>
        public float GetPlaybackRate() => playbackRate;
    }
}
