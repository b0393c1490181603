/*
 * Shows one still image through a Unipicture player, moving from parse to decode to render in
 * response to its events. CreatePlayer must run first. PlayPhoto binds the window, loads the path,
 * registers one handler for three event types and starts parsing. A successful parse event starts
 * Decode, and the render-ready event renders the image and rotates it to the window orientation.
 * Failures set error status and send an exit or next-content event. With slideshow on, a DemoTimer
 * timer sends next-content when it fires. Stop releases the handles, and Destroy also disposes the
 * player.
 */
using System;
using Tizen.TV.Multimedia;

namespace Tizen.TV.App.DemoPlayer
{
    class DemoPhotoControl : DemoTimer
    {
        //unipiture
        private Unipicture PicturePlayer = null;
        /// <summary>
        /// Set at the start of PlayPhoto, before any call that can throw. It lets Stop tear down
        /// only once per PlayPhoto.
        /// </summary>
        private bool IsRunning = false;
        /// <summary>
        /// Created once in CreatePlayer and reused for each registration, so the same handler
        /// object stays referenced while the player can call it.
        /// </summary>
        private UnipictureEventHandler EventCallback;

        public void CreatePlayer()
        {
            DemoLog.Info("");

            // If the Unipicture constructor throws, PicturePlayer stays null. A later PlayPhoto
            // then throws on InitDisplayForNUI and lands in its catch.
            try
            {
                PicturePlayer = new Unipicture();
                EventCallback = new UnipictureEventHandler(UniEventHandler);
            }
            catch (Exception ex)
            {
                DemoLog.Error("create photo player failed :" + ex.Message);
                DemoUtil.SetDemoPlayBackStatus(DemoCommon.ENDEMO_PLAYBACK_STATUS.DEMO_PLAYBACK_ERROR);
                // Exits rather than moving on, since no later content could be shown without a
                // player.
                DemoEventManager.SendEvent(DEMO_EVENT_ID.DEMO_EVENT_EXIT_DEMO_PLAYER, null);
            }
        }

        public void PlayPhoto(string imagePath, bool EnableSliderShowTimer)
        {
            DemoLog.Info("");
            try
            {
                IsRunning = true;
                PicturePlayer.InitDisplayForNUI(DemoWindowManager.GetInstance().GetWindowHandle());
                PicturePlayer?.CreateHandleFromUrl(imagePath);
                PicturePlayer.AddEventCallback(UnipictureEventType.UNI_PICTURE_DECODESTREAM_MODE, EventCallback);
                PicturePlayer.AddEventCallback(UnipictureEventType.UNI_PICTURE_DECODESTREAM_END_MODE, EventCallback);
                PicturePlayer.AddEventCallback(UnipictureEventType.UNI_PICTURE_ERROS, EventCallback);
                PicturePlayer.SetGeometrySize((UnipictureGeometryMode)4);
                PicturePlayer?.Parse();
                if (EnableSliderShowTimer)
                {
                    AddTimer(ENDEMO_TIMER_ID.DEMO_TIMER_SLIDER_SHOW);
                }
            }
            catch (Exception ex)
            {
                DemoLog.Info(ex.Message);
                DemoUtil.SetDemoPlayBackStatus(DemoCommon.ENDEMO_PLAYBACK_STATUS.DEMO_PLAYBACK_ERROR);
                // Setup failures skip to the next content. This differs from failures reported by
                // events, which exit the player.
                DemoEventManager.SendEvent(DEMO_EVENT_ID.DEMO_EVENT_PLAY_NEXT_CONTENT, null);
            }
        }
        /// <summary>
        /// Called by Unipicture for each registered event type; the event result picks between
        /// continuing the pipeline and ending playback.
        /// </summary>
        public void UniEventHandler(IntPtr pictureHandle, UnipictureEventType eventType, UnipictureEventResult eventResult)
        {

            DemoLog.Info("Event: " + eventType.ToString() + "  Result:" + eventResult.ToString());

            switch (eventType)
            {
                case UnipictureEventType.UNI_PICTURE_DECODESTREAM_MODE:
                    if (UnipictureEventResult.UNIPICTURE_RESULT_SUCCESS == eventResult)
                    {
                        DemoLog.Info("Start Decode");
                        PicturePlayer.SetDisplayValue(0);
                        PicturePlayer.Decode();
                        PicturePlayer.SetDisplayValue(1);
                    }
                    else
                    {
                        DemoUtil.SetDemoPlayBackStatus(DemoCommon.ENDEMO_PLAYBACK_STATUS.DEMO_PLAYBACK_ERROR);
                        DemoEventManager.SendEvent(DEMO_EVENT_ID.DEMO_EVENT_EXIT_DEMO_PLAYER, null);
                    }
                    break;
                case UnipictureEventType.UNI_PICTURE_DECODESTREAM_END_MODE:
                    // Renders only on the render-ready result; any other end-of-decode result ends
                    // the player.
                    if (UnipictureEventResult.UIIPICIURE_RESULT_DEC_RENDER_READY == eventResult)
                    {
                        RenderPicture();
                        DemoUtil.SetDemoPlayBackStatus(DemoCommon.ENDEMO_PLAYBACK_STATUS.DEMO_PLAYBACK_PLAYING);
                    }
                    else
                    {
                        DemoUtil.SetDemoPlayBackStatus(DemoCommon.ENDEMO_PLAYBACK_STATUS.DEMO_PLAYBACK_ERROR);
                        DemoEventManager.SendEvent(DEMO_EVENT_ID.DEMO_EVENT_EXIT_DEMO_PLAYER, null);

                    }
                    break;

                case UnipictureEventType.UNI_PICTURE_ERROS:
                    // Only a file-not-found error stops playback; other error results are just
                    // logged.
                    if (UnipictureEventResult.UNIPICTURE_RESULT_FILE_NOT_FOUND == eventResult)
                    {
                        DemoUtil.SetDemoPlayBackStatus(DemoCommon.ENDEMO_PLAYBACK_STATUS.DEMO_PLAYBACK_ERROR);
                        DemoEventManager.SendEvent(DEMO_EVENT_ID.DEMO_EVENT_EXIT_DEMO_PLAYER, null);
                    }
                    break;
                case UnipictureEventType.UNI_PICTURE_NONE:
                default:
                    DemoLog.Info("Receive Event Uncared");
                    break;
            }

        }

        /// <summary>
        /// Only the slideshow timer is ever added here, so TimerID is not checked before sending
        /// next-content.
        /// </summary>
        protected override bool OnDemoTimer(object source, EventArgs e, ENDEMO_TIMER_ID TimerID)
        {
            DemoLog.Info("Play Next Photo");
            DemoEventManager.SendEvent(DEMO_EVENT_ID.DEMO_EVENT_PLAY_NEXT_CONTENT, null);

            return false;
        }

        public void Stop()
        {
            DemoLog.Info("");
            // Does nothing if there is no player or PlayPhoto has not run since the last Stop, so
            // repeated calls are harmless.
            if ((null != PicturePlayer) && (true == IsRunning))
            {
                IsRunning = false;
                // The timer is removed first so a stopped photo cannot still send a next-content
                // event.
                DeleteTimer(ENDEMO_TIMER_ID.DEMO_TIMER_SLIDER_SHOW);
                PicturePlayer.AddEventCallback(UnipictureEventType.UNI_PICTURE_DECODESTREAM_MODE, null);
                PicturePlayer.AddEventCallback(UnipictureEventType.UNI_PICTURE_DECODESTREAM_END_MODE, null);
                PicturePlayer.AddEventCallback(UnipictureEventType.UNI_PICTURE_ERROS, null);
                PicturePlayer.DestroyDisplay();
                PicturePlayer.DestroyPicturHandle();
            }
        }

        public void Destroy()
        {
            DemoLog.Info("");
            if (PicturePlayer != null)
            {
                // Stop runs before Dispose so handles are released while the player still exists.
                Stop();
                PicturePlayer.Dispose();
                PicturePlayer = null;
            }
        }

        private void RenderPicture()
        {
            // Portrait maps to 270, inverse landscape to 180, inverse portrait to 90, and
            // landscape or any other value to 0 degrees.
            int iRotateDegree = 0;
            switch (DemoWindowManager.GetInstance().GetWindowOrientation())
            {
                case DemoCommon.ENDEMO_WINDOW_ORIENTATION.DEMO_WINDOW_PORTRAIT:
                    iRotateDegree = 270;
                    break;
                case DemoCommon.ENDEMO_WINDOW_ORIENTATION.DEMO_WINDOW_LANDSCAPE_INVERSE:
                    iRotateDegree = 180;
                    break;
                case DemoCommon.ENDEMO_WINDOW_ORIENTATION.DEMO_WINDOW_PORTRAIT_INVERSE:
                    iRotateDegree = 90;
                    break;
                case DemoCommon.ENDEMO_WINDOW_ORIENTATION.DEMO_WINDOW_LANDSCAPE:
                default:
                    iRotateDegree = 0;
                    break;
            }
            // Mixer rendering is enabled only around this Render call. Rotation is applied after
            // rendering.
            PicturePlayer.SetMixerRender(true);
            PicturePlayer.Render();
            PicturePlayer.SetMixerRender(false);
            PicturePlayer.Rotate(iRotateDegree);
        }
    }
}
