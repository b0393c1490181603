/*
 * Wraps one media player, drawn on the application window, that plays the video at VideoUri when
 * asked. Create builds the player with its audio and video streams turned off. Play prepares the
 * source from VideoUri while the player is idle, then starts it and turns the streams on. Stop and
 * SetVideoUri take the player back to idle, so the next Play loads the current URI again. Destroy
 * stops and disposes the player, and methods that check for a player return early when Create has
 * not made one.
 */
using System;
using System.Threading.Tasks;
using Tizen.Multimedia;
using Tizen.TV.NUI.VideoWindowControl;
using Tizen.TV.Multimedia;
using Tizen.NUI;
using Tizen.TV.Service.CoBA.Common;
using Player = Tizen.TV.Multimedia.Player;
using Rotation = Tizen.Multimedia.Rotation;

namespace Tizen.TV.Service.ViewPlugin
{
    internal class MediaVideoController
    {
        internal event Action OnPlaybackCompleted;
        /// <summary>
        /// Prepare reads this only while the player is idle, so a new value takes effect only after
        /// the player has been stopped and unprepared.
        /// </summary>
        public string VideoUri { get; private set; } = null;
        private Player player;

        internal void Create()
        {
            FSLogger.DebugC("");
            try
            {
                // If building the player throws, the error is only logged and player stays null,
                // which the null checks in later methods treat as nothing to do.
                player = new Player()
                {
                    Display = new Display(Window.Instance),
                    IsLooping = false
                };
                // The streams stay off until Play calls Start and turns them on.
                player.StreamControl.Audio.Deactivate();
                player.StreamControl.Video.Deactivate();
                player.PlaybackCompleted += PlayerOnPlaybackCompleted;
            }
            catch (Exception e)
            {
                FSLogger.ErrorC("Exception : %s1", s1: e.Message);
            }
        }
        /// <summary>
        /// if media player is not needed anymore, please call Destroy()
        /// </summary>
        internal async Task Destroy()
        {
            FSLogger.DebugC("");
            if (player == null) return;
            // Stop runs first so that a playing or paused player is stopped and unprepared before
            // the handler is removed and the player is disposed.
            await Stop();
            player.PlaybackCompleted -= PlayerOnPlaybackCompleted;
            player.Dispose();
            player = null;
        }
        public void UpdatePlayerWindowOrientation(Window.WindowOrientation orientation)
        {
            FSLogger.DebugC("");

            if (player == null)
            {
                FSLogger.ErrorC("Player Instance was null!");
                return;
            }

            try
            {
                // Landscape and any other value give Rotate0, LandscapeInverse gives Rotate180,
                // Portrait gives Rotate270 and PortraitInverse gives Rotate90.
                switch (orientation)
                {
                    case Window.WindowOrientation.LandscapeInverse:
                        {
                            player.DisplaySettings.Rotation = Rotation.Rotate180;
                            break;
                        }
                    case Window.WindowOrientation.Portrait:
                        {
                            player.DisplaySettings.Rotation = Rotation.Rotate270;
                            break;
                        }
                    case Window.WindowOrientation.PortraitInverse:
                        {
                            player.DisplaySettings.Rotation = Rotation.Rotate90;
                            break;
                        }
                    case Window.WindowOrientation.Landscape:
                        {
                            player.DisplaySettings.Rotation = Rotation.Rotate0;
                            break;
                        }

                    default:
                        {
                            player.DisplaySettings.Rotation = Rotation.Rotate0;
                            break;
                        }
                }
            }
            catch(InvalidOperationException e)
            {
                FSLogger.ErrorC("Update Player Display Rotation >> InvalidOperationException %s1", s1: e.Message);
            }
            
        }
        internal async Task Prepare()
        {
            FSLogger.DebugC("");
            if (player == null) return;

            FSLogger.InfoC("video state: %s1", s1: player.State.ToString());
            // Only an idle player gets a new source; in Ready, Paused or Playing the current
            // preparation is kept, so a changed VideoUri needs Stop first.
            if (player.State == PlayerState.Idle)
            {
                player.SetSource(new MediaUriSource(VideoUri));
                await player.PrepareAsync();
            }
        }
        internal async Task<bool> Play()
        {
            FSLogger.DebugC("");
            try
            {
                // An exception from Prepare lands in the catch below and makes Play return false.
                await Prepare();

                if (player == null) return false;

                FSLogger.InfoC("video state: %s1", s1: player.State.ToString());

                var state = player.State;
                // A player that is already Playing returns false, so calling Play twice in a row
                // gives true and then false.
                if (state == PlayerState.Paused || state == PlayerState.Ready)
                {
                    player.Start();
                    player.StreamControl.Audio.Activate();
                    player.StreamControl.Video.Activate();
                    return true;
                }
            }
            catch (Exception exception)
            {
                FSLogger.ErrorC("%s1", s1: exception.Message);
            }
            return false;
        }

        internal async Task Stop()
        {
            FSLogger.DebugC("");
            try
            {
                if (player != null)
                {
                    var state = player.State;
                    // After Stop the player is in Ready, so the local state is set rather than
                    // read again, and the Ready branch unprepares it in the same call, leaving it
                    // idle for the next Prepare.
                    if (state == PlayerState.Playing || state == PlayerState.Paused)
                    {
                        player.Stop();
                        state = PlayerState.Ready;
                    } 
                    if (state == PlayerState.Ready)
                    {
                        player.Unprepare();
                    }
                }
            }
            catch (Exception exception)
            {
                FSLogger.ErrorC(" Exception : %s1", s1: exception.Message);
            }
        }

        internal async void SetVideoUri(string videoUri)
        {
            FSLogger.DebugC("video uri : %s1", s1: videoUri);
            // The same URI keeps the current preparation; a different one stops and unprepares the
            // player, so the next Play sets the new source.
            if (VideoUri == videoUri)
            {
                FSLogger.DebugC("video uri is same");
                return;
            }

            VideoUri = videoUri;
            await Stop();
        }
        
        internal IVideoWindowControl GetVideoWindowControl()
        {
            FSLogger.DebugC("");
            if (player == null)
            {
                FSLogger.ErrorC("Player Instance was null!");
                return null;
            }
            return player.DisplaySettings.GetVideoWindowControl();
        }

        /// <summary>
        /// Passes the player's completion event on to any OnPlaybackCompleted subscribers; with
        /// IsLooping false, this follows the end of a play-through.
        /// </summary>
        private void PlayerOnPlaybackCompleted(object o, EventArgs eventArgs)
        {
            FSLogger.DebugC("");
            OnPlaybackCompleted?.Invoke();
        }
    }
}
