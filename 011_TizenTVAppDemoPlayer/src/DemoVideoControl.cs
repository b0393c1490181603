/*
 * Owns the one TV media player used for demo video. CreatePlayer builds it on the application
 * window and hooks its events, and it must run before PlayVideoContent, ControlPlayBack or
 * SetPlaybackRate use the player. PlayVideoContent sets source, subtitle and rotation, then
 * prepares asynchronously and starts playback in a continuation. That continuation shares a
 * CancellationTokenSource with DestroyTokenSource, so a stop during preparation prevents the
 * start. Completion asks for the next content through DemoEventManager. Interruption or a player
 * error sets the playback status to error and asks the player to exit.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Tizen;
using Tizen.Multimedia;
using Tizen.TV.Multimedia;
using Tizen.NUI;


namespace Tizen.TV.App.DemoPlayer
{
    internal class DemoVideoControl
    {
        /// <summary>
        /// Null until CreatePlayer succeeds and again after Destroy; PlayVideoContent,
        /// ResetVideoRotation and SetPlaybackRate use it with no null check.
        /// </summary>
        private Tizen.TV.Multimedia.Player VideoPlayer = null;
        /// <summary>
        /// Non-null only while a preparation is pending; either the prepare continuation or
        /// DestroyTokenSource clears it.
        /// </summary>
        private CancellationTokenSource TokenSource = null;


        public void CreatePlayer()
        {
            DemoLog.Info();

            try
            {
                VideoPlayer = new Tizen.TV.Multimedia.Player();
                VideoPlayer.Display = new Display(Window.Instance);
                VideoPlayer.DisplaySettings.SetVisibleAtPreparing(true);
                VideoPlayer.SetApplicationId(DemoCommon.DEMO_PACKAGE_NAME);

                VideoPlayer.PlaybackCompleted += OnPlayCompleteCB;
                VideoPlayer.PlaybackInterrupted += OnPlaybackInterrupted;
                VideoPlayer.SubtitleUpdated += OnSubtitleUpdated;
                VideoPlayer.ErrorOccurred += OnPlayerErrorCB;
            }
            catch (global::System.Exception e)
            {
                // A failed creation ends the demo: the status is set to error and the exit event
                // is sent.
                DemoLog.Error("create video player failed :" + e.Message);
                DemoUtil.SetDemoPlayBackStatus(DemoCommon.ENDEMO_PLAYBACK_STATUS.DEMO_PLAYBACK_ERROR);
                DemoEventManager.SendEvent(DEMO_EVENT_ID.DEMO_EVENT_EXIT_DEMO_PLAYER);
            }

        }

        public bool PlayVideoContent(string videoPath, string subtitlePath, bool Looping = false)
        {
            DemoLog.Info($"PlayerState = {VideoPlayer.State},videoPath = {videoPath}, subtitlePath = {subtitlePath}");

            try
            {
                VideoPlayer.SetSource(new MediaUriSource(videoPath));

                if (!string.IsNullOrEmpty(subtitlePath))
                {
                    VideoPlayer.SetSubtitle(subtitlePath);
                }

                // The window orientation is read again for every item, so an orientation change
                // takes effect from the next item loaded.
                ResetVideoRotation();

                // A new source is made for each call; a stop in Idle or Preparing cancels it
                // through DestroyTokenSource.
                TokenSource = new CancellationTokenSource();
                DemoLog.Info("Start Preparing");
                // FromCurrentSynchronizationContext throws when the calling thread has no
                // synchronization context, and the catch below turns that into an error status and
                // false.
                VideoPlayer.PrepareAsync(TokenSource.Token).ContinueWith((task) =>
                {
                    // Destroy or DestroyTokenSource may have cleared these while preparation ran,
                    // and in that case nothing is started.
                    if (VideoPlayer != null && TokenSource != null)
                    {
                        if (VideoPlayer.IsSeekAvailable)
                        {
                            VideoPlayer.IsLooping = Looping;
                        }

                        // Playback starts only if preparation reached Ready and no stop cancelled
                        // it; a failed or cancelled prepare leaves the player unstarted and the
                        // playback status unchanged.
                        if (VideoPlayer.State == PlayerState.Ready && !TokenSource.IsCancellationRequested)
                        {
                            DemoLog.Info("Start Playing");

                            VideoPlayer.Start();
                            DemoUtil.SetDemoPlayBackStatus(DemoCommon.ENDEMO_PLAYBACK_STATUS.DEMO_PLAYBACK_PLAYING);
                        }

                        // Once the source is released here, a later stop in Idle or Preparing
                        // finds nothing to cancel.
                        TokenSource.Dispose();
                        TokenSource = null;
                    }

                }, TaskScheduler.FromCurrentSynchronizationContext());
            }
            catch (global::System.Exception e)
            {
                DemoUtil.SetDemoPlayBackStatus(DemoCommon.ENDEMO_PLAYBACK_STATUS.DEMO_PLAYBACK_ERROR);
                DemoLog.Error("Prepare video failed :" + e.Message);
                return false;
            }

            // True means preparation was started, not that playback began.
            return true;
        }

        /// <summary>
        /// Acts only on the listed pairs of state and request; any other pair, such as PLAY while
        /// Playing or PAUSE while Ready, does nothing.
        /// </summary>
        public void ControlPlayBack(DemoCommon.ENDEMO_PLAYER_STATE enControlState)
        {
            if (VideoPlayer != null)
            {
                PlayerState enState = VideoPlayer.State;
                DemoLog.Info($"enControlState = {enControlState}, PlayerState = {enState}");

                try
                {
                    switch (enState)
                    {
                        case PlayerState.Ready:

                            switch (enControlState)
                            {
                                case DemoCommon.ENDEMO_PLAYER_STATE.DEMO_PLAYER_PLAY:

                                    VideoPlayer.Start();

                                    break;

                                // From Ready a stop only unprepares, because playback has not
                                // started.
                                case DemoCommon.ENDEMO_PLAYER_STATE.DEMO_PLAYER_STOP:

                                    VideoPlayer.Unprepare();

                                    break;
                            }

                            break;

                        case PlayerState.Playing:

                            switch (enControlState)
                            {
                                case DemoCommon.ENDEMO_PLAYER_STATE.DEMO_PLAYER_PAUSE:
                                case DemoCommon.ENDEMO_PLAYER_STATE.DEMO_PLAYER_PLAY_PAUSE:

                                    VideoPlayer.Pause();

                                    break;

                                case DemoCommon.ENDEMO_PLAYER_STATE.DEMO_PLAYER_STOP:

                                    VideoPlayer.Stop();
                                    VideoPlayer.Unprepare();

                                    break;
                            }

                            break;
                        case PlayerState.Paused:
                            switch (enControlState)
                            {
                                case DemoCommon.ENDEMO_PLAYER_STATE.DEMO_PLAYER_PLAY:
                                case DemoCommon.ENDEMO_PLAYER_STATE.DEMO_PLAYER_PLAY_PAUSE:
                                    VideoPlayer.Start();
                                    // Resuming also returns to normal speed; SetPlaybackRate skips
                                    // the call when the rate is already within 0.1 of 1.0.
                                    SetPlaybackRate(1.0f);
                                    break;
                                case DemoCommon.ENDEMO_PLAYER_STATE.DEMO_PLAYER_STOP:
                                    VideoPlayer.Stop();
                                    VideoPlayer.Unprepare();
                                    break;
                            }

                           
                            break;
                        // Idle shares the Preparing branch, where a stop only cancels a pending
                        // preparation through the token.
                        case PlayerState.Idle:

                        case PlayerState.Preparing:

                            if (enControlState == DemoCommon.ENDEMO_PLAYER_STATE.DEMO_PLAYER_STOP)
                            {
                                DestroyTokenSource();
                            }

                            break;
                    }

                }
                catch (Exception e)
                {
                    DemoLog.Error(e.Message);
                }

            }

        }

        /// <summary>
        /// Sets the picture rotation from the window orientation. Portrait uses Rotate270; the two
        /// inverse orientations leave the current rotation as it is.
        /// </summary>
        public void ResetVideoRotation()
        {
            DemoCommon.ENDEMO_WINDOW_ORIENTATION enWindowOrientation = DemoWindowManager.GetInstance().GetWindowOrientation();

            switch (enWindowOrientation)
            {
                case DemoCommon.ENDEMO_WINDOW_ORIENTATION.DEMO_WINDOW_LANDSCAPE:
                    VideoPlayer.DisplaySettings.Rotation = Tizen.Multimedia.Rotation.Rotate0;
                    break;
                case DemoCommon.ENDEMO_WINDOW_ORIENTATION.DEMO_WINDOW_PORTRAIT:
                    VideoPlayer.DisplaySettings.Rotation = Tizen.Multimedia.Rotation.Rotate270;
                    break;
                case DemoCommon.ENDEMO_WINDOW_ORIENTATION.DEMO_WINDOW_LANDSCAPE_INVERSE:

                    break;
                case DemoCommon.ENDEMO_WINDOW_ORIENTATION.DEMO_WINDOW_PORTRAIT_INVERSE:
                    break;
            }

        }

        /// <summary>
        /// Stops and unprepares through ControlPlayBack before disposing; clearing the field makes
        /// a second call do nothing.
        /// </summary>
        public void Destroy()
        {
            if (VideoPlayer != null)
            {
                ControlPlayBack(DemoCommon.ENDEMO_PLAYER_STATE.DEMO_PLAYER_STOP);

                VideoPlayer.Dispose();
                VideoPlayer = null;
            }
        }

        public void SetPlaybackRate(float PlayBackSpeed)
        {
            DemoLog.Info($"PlayBackSpeed = {PlayBackSpeed}");

            // The rate changes only when it differs by more than 0.1: from 1.0, a request of 1.05
            // is ignored and a request of 2.0 is applied.
            if (MathF.Abs((float)VideoPlayer.GetPlaybackRate() - PlayBackSpeed) > 0.1f)
            {
                VideoPlayer.SetPlaybackRate(PlayBackSpeed);
            }
        }

        private void DestroyTokenSource()
        {
            if (TokenSource != null)
            {
                DemoLog.Info("Cancel Token");
                // Cancelling before disposal lets the prepare continuation see the cancellation,
                // and clearing the field makes its null check skip the start.
                TokenSource.Cancel();
                DemoLog.Info("Destroy Token");

                TokenSource.Dispose();
                TokenSource = null;
            }
        }
        /// <summary>
        /// Interruption is handled like a player error: the status is set to error and the player
        /// is asked to exit.
        /// </summary>
        private void OnPlaybackInterrupted(object sender, Tizen.Multimedia.PlaybackInterruptedEventArgs e)
        {
            DemoLog.Error($"$Playback Error : {e.Reason}");

            DemoUtil.SetDemoPlayBackStatus(DemoCommon.ENDEMO_PLAYBACK_STATUS.DEMO_PLAYBACK_ERROR);
            DemoEventManager.SendEvent(DEMO_EVENT_ID.DEMO_EVENT_EXIT_DEMO_PLAYER);
        }

        private void OnPlayCompleteCB(object sender, EventArgs e)
        {
            DemoLog.Info(e.ToString());
            DemoEventManager.SendEvent(DEMO_EVENT_ID.DEMO_EVENT_PLAY_NEXT_CONTENT);
        }

        private void OnPlayerErrorCB(object sender, PlayerErrorOccurredEventArgs e)
        {
            DemoLog.Error($"$Playback Error : {e.Error}");

            DemoUtil.SetDemoPlayBackStatus(DemoCommon.ENDEMO_PLAYBACK_STATUS.DEMO_PLAYBACK_ERROR);
            DemoEventManager.SendEvent(DEMO_EVENT_ID.DEMO_EVENT_EXIT_DEMO_PLAYER);
        }

        private void OnSubtitleUpdated(object sender, Tizen.TV.Multimedia.SubtitleExtentionUpdatedEventArgs e)
        {
            DemoLog.Info("Duration: " + e.Duration.ToString());
        }
    }
}
