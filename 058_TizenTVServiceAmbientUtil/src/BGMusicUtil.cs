/*
 * Keeps at most one Player: each play request stops and disposes the current player first, and the
 * end of playback stops it too. Start and end are reported through UtilEventHandler as
 * ContentAppEventArgs, and natural completion also raises MusicPlaybackCompleted.
 */
using System;
using Tizen.Multimedia;

namespace Tizen.TV.Service.Ambient.Util
{
    /// <summary>Background music of a content app: one player, start/end reported as util events.</summary>
    public class BGMusicUtil
    {
        public delegate void MusicPlaybackCompleteHandler();

        public event EventHandler<ContentAppEventArgs> UtilEventHandler;
        public event MusicPlaybackCompleteHandler MusicPlaybackCompleted;

        public bool MusicFeasibility { get; set; }

        private Player player;

        public void RequestAudioPlay(string path, bool isLooping)
        {
            // If a player was already running, this raises E_EVENT_BG_MUSIC_END before the new
            // start.
            RequestAudioStop();
            try
            {
                player = new Player();
                player.SetSource(new MediaUriSource(path));
                player.IsLooping = isLooping;
                player.PlaybackCompleted += OnPlaybackCompleted;
                // Blocks the caller until the source is prepared; a failure surfaces as an
                // AggregateException and is handled below.
                player.PrepareAsync().Wait();
                player.Start();
                Raise(EContentAppEvent.E_EVENT_BG_MUSIC_START);
            }
            catch (Exception e)
            {
                // On failure the half-built player is disposed and no start event is raised.
                SerialLog.E("music play failed: " + e.Message);
                player?.Dispose();
                player = null;
            }
        }

        public void PlayWithVolumeIncrease()
        {
            // Restarts only an existing player that is not playing; with no player it does
            // nothing.
            if (player != null && player.State != PlayerState.Playing)
            {
                player.Start();
                Raise(EContentAppEvent.E_EVENT_BG_MUSIC_START);
            }
        }

        public void RequestAudioStop()
        {
            if (player == null)
            {
                return;
            }
            // Detached before disposal so that this player no longer calls OnPlaybackCompleted.
            player.PlaybackCompleted -= OnPlaybackCompleted;
            player.Stop();
            player.Dispose();
            player = null;
            Raise(EContentAppEvent.E_EVENT_BG_MUSIC_END);
        }

        public void StopWithVolumeDecrease()
        {
            RequestAudioStop();
        }

        private void OnPlaybackCompleted(object sender, EventArgs e)
        {
            // Stops first, so E_EVENT_BG_MUSIC_END comes before MusicPlaybackCompleted.
            RequestAudioStop();
            MusicPlaybackCompleted?.Invoke();
        }

        private void Raise(EContentAppEvent type)
        {
            UtilEventHandler?.Invoke(this, new ContentAppEventArgs { eventType = type });
        }
    }
}
