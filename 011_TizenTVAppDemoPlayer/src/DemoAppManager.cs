/*
 * Coordinates the demo player by owning the content list, the video and photo players and the view
 * manager, and by routing events between them. Initialize registers handlers with DemoEventManager
 * and the power-state event, then creates both players and the views. PrepareDemoContent loads the
 * chosen folder and builds the playlist, and PlayDemoContent plays whichever item the content list
 * currently points at. Event and key handlers move that position and call PlayDemoContent again,
 * or send the exit event. StopPlayback destroys and nulls both players, and after that
 * PlayDemoContent returns without playing anything.
 */
using static Tizen.TV.App.DemoPlayer.DemoCommon;
using System;
using System.Collections.Generic;

namespace Tizen.TV.App.DemoPlayer
{
    class DemoAppManager
    {
        /// <summary>
        /// All four parts are created with the manager; VideoControl and PhotoControl are set to
        /// null by StopPlayback and are never recreated in this class.
        /// </summary>
        DemoContentList ContentList = new DemoContentList();
        DemoVideoControl VideoControl = new DemoVideoControl();
        DemoPhotoControl PhotoControl = new DemoPhotoControl();
        DemoViewManager ViewManager = new DemoViewManager();

        public DemoAppManager()
        {
        }
        /// <summary>
        /// Always returns true. Handlers are registered first, then the video and photo players are
        /// created, then the views.
        /// </summary>
        public bool Initialize()
        {
            DemoAutoRotation.GetInstance().Initialize();
            DemoWindowManager.GetInstance().Initialize();
            // Power-off, suspend and screensaver states turn into the exit event in
            // OnPowerStateChanged.
            Tizen.TV.System.Manager.Deviced.StateChanged += OnPowerStateChanged;
            // Four event IDs share OnDemoEventHandle, which switches on the ID. Key-down goes to
            // its own handler, which reads eventData as a key type.
            DemoEventManager.AddEvent(DEMO_EVENT_ID.DEMO_EVENT_CONTENT_CHANGED, OnDemoEventHandle);
            DemoEventManager.AddEvent(DEMO_EVENT_ID.DEMO_EVENT_PLAY_NEXT_CONTENT, OnDemoEventHandle);
            DemoEventManager.AddEvent(DEMO_EVENT_ID.DEMO_EVENT_ROTATE_PANEL, OnDemoEventHandle);
            DemoEventManager.AddEvent(DEMO_EVENT_ID.DEMO_EVENT_WINDOW_ROTATION_CHANGED, OnDemoEventHandle);
            DemoEventManager.AddEvent(DEMO_EVENT_ID.DEMO_EVENT_WINDOW_KEYDOWN, OnMainWindowKeyDownEvent);

            VideoControl.CreatePlayer();
            PhotoControl.CreatePlayer();
            ViewManager.Create();
            return true;
        }

        /// <summary>
        /// Stops and releases the players, records the stopped status, then tears down the views
        /// and the singleton managers. An exception is logged and swallowed, so any step after the
        /// one that threw does not run.
        /// </summary>
        public void Destroy()
        {
            DemoLog.Info();
            try
            {
                StopPlayback();
                DemoUtil.SetDemoPlayBackStatus(DemoCommon.ENDEMO_PLAYBACK_STATUS.DEMO_PLAYBACK_STOP);

                ViewManager.Destroy();
                DemoAutoRotation.GetInstance().Destroy();
                DemoWindowManager.GetInstance().Destroy();
                DemoDeviceManager.GetInstance().Destroy();
            }
            catch (Exception e)
            {
                DemoLog.Error(e.Message);
            }
            
        }

        /// <summary>
        /// The null checks make a second call do nothing, because each player is nulled right after
        /// it is destroyed.
        /// </summary>
        public void StopPlayback()
        {
            DemoLog.Info();
            if (VideoControl != null)
            {
                VideoControl.Destroy();
                VideoControl = null;
            }
            if (PhotoControl != null)
            {
                PhotoControl.Destroy();
                PhotoControl = null;
            }
        }

        /// <summary>
        /// Points the device manager at the folder before loading the list, so the list is read
        /// from that folder.
        /// </summary>
        public void PrepareDemoContent(DemoCommon.ENDEMO_FOLDER_TYPE demoFolder)
        {
            DemoLog.Info();
            DemoDeviceManager.GetInstance().SetDemoContentFolder(demoFolder);
            // An empty or failed load sets the no-files status and asks the app to exit, and no
            // window is shown.
            if (ContentList.GetContentList())
            {
                DemoWindowManager.GetInstance().ShowWindow();
                // The playlist is built only when the stored menu index passes CheckMenuIndex.
                if (ContentList.CheckMenuIndex())
                {
                    DemoConfig.SetConfigInt(DemoCommon.DEMO_RELAUNCH_TIMER, 3);
                    ContentList.InitPlayList();
                    // The panel auto-rotation timer runs only for internal demo content.
                    if (DemoDeviceManager.GetInstance().InternalDemoContent())
                    {
                        ViewManager.AddPanelAutoRotationTimer();
                    }
                }
            }
            else
            {
                DemoUtil.SetDemoPlayBackStatus(DemoCommon.ENDEMO_PLAYBACK_STATUS.DEMO_PLAYBACK_NO_FILES);
                DemoEventManager.SendEvent(DEMO_EVENT_ID.DEMO_EVENT_EXIT_DEMO_PLAYER, null);
            }
        }
        /// <summary>
        /// Plays the current list item. It does nothing when either player has been released or the
        /// list is empty.
        /// </summary>
        public void PlayDemoContent()
        {
            if ((VideoControl != null) && (PhotoControl != null))
            {
                int ContentCount = ContentList.GetCurrentContentCount();
                if (ContentCount > 0)
                {
                    DemoContentInfo ContentInfo = ContentList.GetCurContentInfo();
                    DemoLog.Info("Content Path: " + ContentInfo.ContentPath);

                    // Both players are stopped before the next item starts, so switching between a
                    // video and a photo leaves nothing from the previous item running.
                    VideoControl.ControlPlayBack(DemoCommon.ENDEMO_PLAYER_STATE.DEMO_PLAYER_STOP);
                    PhotoControl.Stop();

                    if (ContentList.IsVideoContent())
                    {
                        // The single-item flag is opposite for the two players: with a count of 1,
                        // the video call gets true and the photo call gets false. With a count of
                        // 3, video gets false and photo gets true.
                        if (VideoControl.PlayVideoContent(ContentInfo.ContentPath, ContentInfo.SubtitlePath, (ContentCount == 1)))
                        {
                            // The disclaimer overlay appears only after a video starts
                            // successfully. A failed start sends the exit event instead.
                            ViewManager.ShowDisclaimerView();
                        }
                        else
                        {
                            DemoEventManager.SendEvent(DEMO_EVENT_ID.DEMO_EVENT_EXIT_DEMO_PLAYER, null);
                        }
                    }
                    else
                    {
                        PhotoControl.PlayPhoto(ContentInfo.ContentPath, (ContentCount != 1));
                    }
                }
            }
        }

        private void OnPowerStateChanged(object sender, Tizen.TV.System.Manager.PowerStateChangedEventArgs e)
        {
            DemoLog.Info("PowerStateChanged : " + e.CurState.ToString());
            // Any other power state is only logged.
            if ((e.CurState == Tizen.TV.System.Manager.PowerState.PowerOff) || (e.CurState == Tizen.TV.System.Manager.PowerState.Suspend) ||
                (e.CurState == Tizen.TV.System.Manager.PowerState.Screensaver))
            {
                DemoEventManager.SendEvent(DEMO_EVENT_ID.DEMO_EVENT_EXIT_DEMO_PLAYER, null);
            }
        }

        private void OnDemoEventHandle(DEMO_EVENT_ID eventID, object eventData)
        {
            DemoLog.Info(eventID.ToString());
            switch (eventID)
            {
                case DEMO_EVENT_ID.DEMO_EVENT_PLAY_NEXT_CONTENT:
                    {
                        ContentList.MoveToNextContent();
                        PlayDemoContent();
                        break;
                    }
                case DEMO_EVENT_ID.DEMO_EVENT_CONTENT_CHANGED:
                    {
                        // eventData must be a boxed int; a null or other type makes this cast
                        // throw.
                        int MenuIndex = (int)eventData;
                        ViewManager.HidePlayListView();
                        // With internal demo content the received index is shifted down by one.
                        // For example, 3 becomes 2, so it is stored, advanced and played. 1
                        // becomes 0 and 0 becomes -1, and both of those are stored without
                        // playing.
                        if (DemoDeviceManager.GetInstance().InternalDemoContent())
                        {
                            MenuIndex--;
                        }
                        ContentList.SetMenuIndex(MenuIndex);
                        if ((MenuIndex != 0) && (MenuIndex != -1))
                        {
                            ContentList.MoveToNextContent();
                            PlayDemoContent();
                        }
                        break;
                    }
                case DEMO_EVENT_ID.DEMO_EVENT_ROTATE_PANEL:
                    {
                        bool bPortraitMode = DemoWindowManager.GetInstance().IsPortraitMode();
                        // A rotation key is sent only if content exists for the other orientation:
                        // in portrait there must be landscape items, in landscape there must be
                        // portrait items.
                        if ((bPortraitMode && (ContentList.GetLandscapeContentCount() > 0)) ||
                            (!bPortraitMode && (ContentList.GetPortraitContentCount() > 0)))
                        {
                            DemoAutoRotation.GetInstance().SendRotationVirtualKey();
                        }
                        break;
                    }
                case DEMO_EVENT_ID.DEMO_EVENT_WINDOW_ROTATION_CHANGED:
                    {
                        // The && short-circuits, so InitPlayList runs only when the menu index
                        // checks out. The views are then rebuilt and playback restarts for the new
                        // orientation.
                        if ((ContentList.CheckMenuIndex()) && (ContentList.InitPlayList()))
                        {
                            ViewManager.Destroy();
                            PlayDemoContent();
                            if (DemoDeviceManager.GetInstance().InternalDemoContent())
                            {
                                ViewManager.AddPanelAutoRotationTimer();
                            }
                        }
                        break;
                    }
                // No action; key-down is registered to OnMainWindowKeyDownEvent instead.
                case DEMO_EVENT_ID.DEMO_EVENT_WINDOW_KEYDOWN:
                    break;
            }
        }

        private void OnMainWindowKeyDownEvent(DEMO_EVENT_ID eventID, object eventData)
        {
            // eventData is unboxed as ENDEMO_KEY_TYPE; a null or incompatible value throws here.
            DemoCommon.ENDEMO_KEY_TYPE nKeyType = (ENDEMO_KEY_TYPE)eventData;
            DemoLog.Info(nKeyType.ToString());
            switch(nKeyType)
            {
                case ENDEMO_KEY_TYPE.DEMO_KEY_OK:
                    {
                        List<string> FileList;
                        ContentList.GetCurFileList(out FileList);
                        // Opens the playlist view with the current file names and menu index.
                        ViewManager.ShowPlayListView(FileList, ContentList.GetMenuIndex());
                        break;
                    }
                case ENDEMO_KEY_TYPE.DEMO_KEY_BACK:
                    {
                        DemoEventManager.SendEvent(DEMO_EVENT_ID.DEMO_EVENT_EXIT_DEMO_PLAYER, null);
                        break;
                    }
                case ENDEMO_KEY_TYPE.DEMO_KEY_PREVIOUS:
                    {
                        // Previous and next act only when the list holds more than one item, so a
                        // single item is never restarted.
                        if (ContentList.GetCurrentContentCount() > 1)
                        {
                            ContentList.MoveToPreviousContent();
                            PlayDemoContent();
                        }
                        break;
                    }
                case ENDEMO_KEY_TYPE.DEMO_KEY_NEXT:
                    {
                        if (ContentList.GetCurrentContentCount() > 1)
                        {
                            ContentList.MoveToNextContent();
                            PlayDemoContent();
                        }
                        break;
                    }
                case ENDEMO_KEY_TYPE.DEMO_KEY_PLAY:
                    {
                        // Transport keys act only on video content and are ignored while a photo
                        // is showing.
                        if (ContentList.IsVideoContent())
                        {
                            VideoControl.ControlPlayBack(DemoCommon.ENDEMO_PLAYER_STATE.DEMO_PLAYER_PLAY);
                        }
                        break;
                    }
                case ENDEMO_KEY_TYPE.DEMO_KEY_PAUSE:
                    {
                        if (ContentList.IsVideoContent())
                        {
                            VideoControl.ControlPlayBack(DemoCommon.ENDEMO_PLAYER_STATE.DEMO_PLAYER_PAUSE);
                        }
                        break;
                    }
                case ENDEMO_KEY_TYPE.DEMO_KEY_STOP:
                    {
                        if (ContentList.IsVideoContent())
                        {
                            VideoControl.ControlPlayBack(DemoCommon.ENDEMO_PLAYER_STATE.DEMO_PLAYER_STOP);
                            // Stop also leaves the demo player.
                            DemoEventManager.SendEvent(DEMO_EVENT_ID.DEMO_EVENT_EXIT_DEMO_PLAYER, null);
                        }
                        break;
                    }
                case ENDEMO_KEY_TYPE.DEMO_KEY_PLAYBACK:
                    {
                        if (ContentList.IsVideoContent())
                        {
                            VideoControl.ControlPlayBack(DemoCommon.ENDEMO_PLAYER_STATE.DEMO_PLAYER_PLAY_PAUSE);
                        }
                        break;
                    }
                case ENDEMO_KEY_TYPE.DEMO_KEY_REWIND:
                    {
                        if (ContentList.IsVideoContent())
                        {
                            // Playback is forced into the play state before the rate is set: -2.0f
                            // here, and 2.0f for forward.
                            VideoControl.ControlPlayBack(DemoCommon.ENDEMO_PLAYER_STATE.DEMO_PLAYER_PLAY);
                            VideoControl.SetPlaybackRate(-2.0f);
                        }
                        break;
                    }
                case ENDEMO_KEY_TYPE.DEMO_KEY_FORWARD:
                    {
                        if (ContentList.IsVideoContent())
                        {
                            VideoControl.ControlPlayBack(DemoCommon.ENDEMO_PLAYER_STATE.DEMO_PLAYER_PLAY);
                            VideoControl.SetPlaybackRate(2.0f);
                        }
                        break;
                    }
                case ENDEMO_KEY_TYPE.DEMO_KEY_COLOR:
                    {
                        // The colour and channel keys open the auto-rotation toast only for
                        // internal content, each with a different notification type.
                        if (DemoDeviceManager.GetInstance().InternalDemoContent())
                        {
                            ViewManager.ShowAutoRotationView(DemoCommon.ENDEMO_NOTIFICATION_TYPE.DEMO_NOTIFICATION_ON_OFF);
                        }
                        break;
                    }
                case ENDEMO_KEY_TYPE.DEMO_KEY_CHANNEL_UP:
                    {
                        if (DemoDeviceManager.GetInstance().InternalDemoContent())
                        {
                            ViewManager.ShowAutoRotationView(DemoCommon.ENDEMO_NOTIFICATION_TYPE.DEMO_NOTIFICATION_PORTRAIT);
                        }
                        break;
                    }
                case ENDEMO_KEY_TYPE.DEMO_KEY_CHANNEL_DOWN:
                    {
                        if (DemoDeviceManager.GetInstance().InternalDemoContent())
                        {
                            ViewManager.ShowAutoRotationView(DemoCommon.ENDEMO_NOTIFICATION_TYPE.DEMO_NOTIFICATION_LANDSCAPE);
                        }
                        break;
                    }
                case ENDEMO_KEY_TYPE.DEMO_KEY_CHANNEL_GUIDE:
                    {
                        if (DemoDeviceManager.GetInstance().InternalDemoContent())
                        {
                            ViewManager.ShowAutoRotationView(DemoCommon.ENDEMO_NOTIFICATION_TYPE.DEMO_NOTIFICATION_RESET);
                        }
                        break;
                    }
                case ENDEMO_KEY_TYPE.DEMO_KEY_PLAYBACK_GAME:
                    // Runs regardless of the current content type.
                    DemoUtil.SelectSoundSpeaker();
                    break;
                default:
                    break;
            }
        }
    }
}
