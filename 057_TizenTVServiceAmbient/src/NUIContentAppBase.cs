/*
 * A reusable base for TV ambient content apps on NUI: the subclass supplies content, and this
 * class runs the shared lifecycle through a private ContentAppBaseControl that does the music,
 * messaging, launch-timer and display-rotation work. OnCreate prepares the window, music,
 * app-event handler and rotation options. OnAppControlReceived passes launch data on and, in
 * normal mode, starts message handling, key handling and the launch timer. The first OnResume
 * finishes one-time setup. Messages from the ambient app arrive in OnMessage, are sent to virtual
 * hooks for subclasses to override, and the Noti methods send results back; OnTerminate undoes the
 * setup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Tizen.Applications.Messages;
using Tizen.NUI;
using Tizen.TV.NUI;
using Tizen.TV.FLUX;
using Tizen.TV.Service.Ambient.Util;
using Tizen.TV.System;
using static Tizen.TV.Service.Ambient.Util.BGMusicUtil;
using Tizen.Applications;

namespace Tizen.TV.Service.Ambient
{
#pragma warning disable CS1591
    /// <summary>
    /// Abstract TV application that subclasses extend; the virtual On... methods below only log by
    /// default and are the points where a subclass reacts to ambient-app events.
    /// </summary>
    public abstract class NUIContentAppBase : TVUIApplication
    {
        /// <summary>
        /// Holds the state behind most public properties here and does the actual work for every
        /// Noti, music and message call; created in the constructor and never replaced.
        /// </summary>
        private ContentAppBaseControl baseControl;

        /// <summary>
        /// The control is created before any lifecycle callback runs, so every override can use it.
        /// </summary>
        public NUIContentAppBase(WindowMode windowMode = WindowMode.Transparent, bool isPlayMusic = false): base(windowMode)
        {
            baseControl = new ContentAppBaseControl();
            // Captures the synchronization context of the constructing thread for the control;
            // constructing the app on a thread without one passes null.
            baseControl.UIContext = global::System.Threading.SynchronizationContext.Current;
        }

        /// <summary>
        /// Set in Run before the main loop starts, so it is null until Run is called and then
        /// refers to the running app.
        /// </summary>
        public static NUIContentAppBase CurrentInfo { get; private set; }

        /// <summary>
        /// Passes straight through to the control; this class stores no copy of its own.
        /// </summary>
        public ELaunchStyle FirstRender
        {
            get
            {
                return baseControl.FirstRender;
            }
            set
            {
                baseControl.FirstRender = value;
            }
        }

        /// <summary>
        /// Read-only from outside; the value lives in the control.
        /// </summary>
        public bool IsColdboot
        {
            get
            {
                return baseControl.IsColdboot;
            }
            private set
            {
                baseControl.IsColdboot = value;
            }

        }

        /// <summary>
        /// Passes through to the control's stored value.
        /// </summary>
        public string AmbientVersion
        {
            get
            {
                return baseControl.AmbientVersion;
            }
            private set
            {
                baseControl.AmbientVersion = value;
            }
        }

        /// <summary>
        /// Passes through to the control's stored value.
        /// </summary>
        public string UserData
        {
            get
            {
                return baseControl.UserData;
            }
            private set
            {
                baseControl.UserData = value;
            }
        }

        /// <summary>
        /// Reflects the last "MusicFeasibility" message that carried "true" or "false", as stored
        /// in the control by ReceivedEventMessage.
        /// </summary>
        public bool MusicFeasibility
        {
            get
            {
                return baseControl.MusicFeasibility;
            }
        }

        /// <summary>
        /// Guards the one-time work in OnResume, which can be entered from the platform, the
        /// "OnResume" message and forced rendering alike.
        /// </summary>
        private bool isFirstResume = true;
        /// <summary>
        /// Set by OnCreate when rotation metadata asks for it and cleared once the rotate manager
        /// is created on the first resume, so the manager is created at most once.
        /// </summary>
        private bool isNeedToCreateDisplayRotateManager = false;

        public override void Run(string[] args)
        {
            HWLog.H.Invoke("[HW][TOMATO][ContentAppBase] Run Template App ");
            SerialLog.E.Invoke(" run run run ");
            // Assigned before base.Run so that CurrentInfo is already valid inside OnCreate and
            // every later callback.
            CurrentInfo = this;

            base.Run(args);
        }

        public void PlayAudio(string path, bool isLooping)
        {
            HWLog.H.Invoke("[HW][TOMATO][ContentAppBase] PlayAudio ");
            // The control plays the file at path and loops it when isLooping is true.
            baseControl.PlayMusic(path, isLooping);
        }

        public void StopAudio()
        {
            HWLog.H.Invoke("[HW][TOMATO][ContentAppBase] StopAudio ");
            baseControl.StopMusic();
        }

        public EFontStyle GetFontColor()
        {
            HWLog.H.Invoke("[HW][TOMATO][ContentAppBase] GetFontColor ");
            // Returns the colour last stored by the control; the "BgImageUpdate" message updates
            // it.
            return baseControl.FontColor;
        }
        #region NotiMethods
        public void NotiFirstRenderFinished()
        {
            SerialLog.E.Invoke("NotiFirstRenderFinished");
            // Each Noti method sends one message type to the ambient app with no extra data.
            baseControl.SendMessageToAmbientApp(EMessageToAmbientApp.E_MESSAGE_FIRST_RENDERING_FINISH, null);
        }

        public void NotiSettingModeFinished(bool isCompleted)
        {
            SerialLog.E.Invoke("NotiFirstRenderFinished : " + isCompleted);
            // true reports the setting as completed, false as cancelled.
            EMessageToAmbientApp parameter = isCompleted ? EMessageToAmbientApp.E_MESSAGE_SETTING_COMPLETED : EMessageToAmbientApp.E_MESSAGE_SETTING_CANCELLED;
            baseControl.SendMessageToAmbientApp(parameter, null);
        }

        public void NotiContentsPrepare()
        {
            SerialLog.E.Invoke("NotiContentsPrepare");
            baseControl.SendMessageToAmbientApp(EMessageToAmbientApp.E_MESSAGE_WANT_TO_SHOW_CONTENT, null);
        }

        public void NotiDownloadState(EDownloadType downloadType)
        {
            SerialLog.E.Invoke("NotiDownloadState : " + downloadType);
            // Only the three listed download states are forwarded; any other value sends nothing.
            switch (downloadType)
            {
                case EDownloadType.E_MESSAGE_NEED_DOWNLOAD:
                    baseControl.SendMessageToAmbientApp(EMessageToAmbientApp.E_MESSAGE_NEED_DOWNLOAD, null);
                    break;
                case EDownloadType.E_MESSAGE_DOWNLOAD_SUCCESS:
                    baseControl.SendMessageToAmbientApp(EMessageToAmbientApp.E_MESSAGE_DOWNLOAD_SUCCESS, null);
                    break;
                case EDownloadType.E_MESSAGE_DOWNLOAD_FAIL:
                    baseControl.SendMessageToAmbientApp(EMessageToAmbientApp.E_MESSAGE_DOWNLOAD_FAIL, null);
                    break;

            }
        }

        public bool NotiConfigChanged(string json)
        {
            // Forwards the JSON to the control and returns its result unchanged.
            return baseControl.NotiConfigChanged(json);
        }

        public void NotiContentPlayError(EContentPlayErrorType type = EContentPlayErrorType.E_UNKNOWN)
        {
            SerialLog.E.Invoke("NotiDownloadState : " + type);

            // The default E_UNKNOWN, and any other value not listed, is reported as an invalid
            // parameter rather than as a play failure.
            switch (type)
            {
                case EContentPlayErrorType.E_UNIPICTURE_PLAY_FAIL:
                    baseControl.SendMessageToAmbientApp(EMessageToAmbientApp.E_MESSAGE_UNIPICTURE_PLAY_FAIL, null);
                    break;

                case EContentPlayErrorType.E_ARTCRYPTO_FAIL:
                    baseControl.SendMessageToAmbientApp(EMessageToAmbientApp.E_MESSAGE_ARTCRYPTO_FAIL, null);
                    break;

                case EContentPlayErrorType.E_PRISM_PLAY_FAIL:
                    baseControl.SendMessageToAmbientApp(EMessageToAmbientApp.E_MESSAGE_PRISM_PLAY_FAIL, null);
                    break;

                default:
                    baseControl.SendMessageToAmbientApp(EMessageToAmbientApp.E_MESSAGE_INVALID_PARAMETER, null);
                    break;
            }
        }
        #endregion

        #region OverridableMethod
        protected override void OnCreate()
        {
            // The base application is created first so that Window.Instance is ready for the
            // window setup below.
            base.OnCreate();
            SerialLog.E.Invoke("[TOMATO] OnCreate ");
            HWLog.H.Invoke("[HW][TOMATO][ContentAppBase] OnCreate ");

            // Hands the exit handler to the control, which can call it to end this app through
            // Exit.
            baseControl.CheckAmbientAppRunning(ContentAppExitHandler);

            // A transparent background lets whatever lies below show through the areas this app
            // does not draw.
            Window.Instance.BackgroundColor = Color.Transparent;
            Window.Instance.AddAuxiliaryHint("wm.comp.win.effect.enable", "1");
            Window.Instance.AddAuxiliaryHint("wm.comp.win.effect.style", "fade_slow");
            Window.Instance.AddAuxiliaryHint("wm.hwc.window", "2");

            // PresentedCallback is registered with frame id 1 and only logs the id it receives.
            Window.Instance.AddFramePresentedCallback(PresentedCallback, 1);

            // The window is lowered before it is shown so it appears below other windows instead
            // of on top.
            Window.Instance.Lower();
            Window.Instance.Show();

            // Music playback completion is routed to OnMusicPlaybackCompleted, which turns it into
            // a config update.
            baseControl.InitBackgroundMusic(OnMusicPlaybackCompleted);
            // Registers OnEvent as the handler for the app events the control raises, so an
            // override of OnEvent receives them.
            baseControl.RegisterAppEventHandler(OnEvent);

            AppDomain CurrentDomain = AppDomain.CurrentDomain;
            // Unhandled exceptions anywhere in the app domain go to the control's handler.
            CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(baseControl.ExceptionHandler);

            //Metadata 추가 
            SerialLog.E.Invoke("Get Metadata(http://developer.quavilor.com/tizen/metadata/support-ambient-screen-rotation) +++");
            // Reused for both metadata lookups below; it holds whatever the last successful lookup
            // returned.
            string rotationVal = string.Empty;
            // When the app has no metadata, the null-conditional makes the test false and no
            // rotation support is set up.
            if (Tizen.Applications.Application.Current.ApplicationInfo.Metadata?.TryGetValue("http://developer.quavilor.com/tizen/metadata/support-ambient-screen-rotation", out rotationVal) ?? false)
            {
                SerialLog.E.Invoke("http://developer.quavilor.com/tizen/metadata/support-ambient-screen-rotation : " + rotationVal);
                // "true" or "rotation_all" allows all four orientations, reacts to window resizes
                // and pauses or resumes through forced rendering; "rotation_only_fx" keeps the
                // window fixed and reports orientation only as a config update; any other value
                // adds no rotation support.
                if (rotationVal== "true" || rotationVal == "rotation_all")
                {
                    SerialLog.E.Invoke("AddAvailableOrientation");
                    Window.Instance.AddAvailableOrientation(Window.WindowOrientation.Portrait);
                    Window.Instance.AddAvailableOrientation(Window.WindowOrientation.Landscape);
                    Window.Instance.AddAvailableOrientation(Window.WindowOrientation.PortraitInverse);
                    Window.Instance.AddAvailableOrientation(Window.WindowOrientation.LandscapeInverse);
                    // WindowResized replays the cached launch data with the new orientation.
                    Window.Instance.Resized += WindowResized;

                    // The rotate manager is not created here but on the first resume.
                    isNeedToCreateDisplayRotateManager = true;

                    baseControl.ForcedRendering += ForcedRenderingHandler;
                }
                else if(rotationVal == "rotation_only_fx")
                {
                    SerialLog.E.Invoke("AddAuxiliaryHint (wm.policy.win.screencontrol.transform, disable)");
                    // Disables the window manager's transform for this window, so rotation reaches
                    // the app only as OrientationChanged notifications.
                    Window.Instance.AddAuxiliaryHint("wm.policy.win.screencontrol.transform", "disable");

                    isNeedToCreateDisplayRotateManager = true;

                    baseControl.OrientationChanged += OrientationChangedHandler;
                }
            }
            SerialLog.E.Invoke("Get Metadata(http://developer.quavilor.com/tizen/metadata/support-ambient-screen-rotation) ---");

            //Add Metadata for notice dim effect of Screen-Rotation
            if (Tizen.Applications.Application.Current.ApplicationInfo.Metadata?.TryGetValue("http://developer.quavilor.com/tizen/metadata/need-ambient-rotation-effect", out rotationVal) ?? false)
            {
                // Only the exact value "true" turns on the dim effect during screen rotation.
                if(rotationVal == "true")
                {
                    SerialLog.E.Invoke("Add window hint : wm.screencontroller.rotation.effect , dim");
                    Window.Instance.AddAuxiliaryHint("wm.screencontroller.rotation.effect", "dim");
                }
            }
            HWLog.H.Invoke("[HW]End OnCreate");
        }

        protected override void OnTerminate()
        {
            SerialLog.E.Invoke("OnTerminate");
            HWLog.H.Invoke("[HW][TOMATO][ContentAppBase] OnTerminate ");
            // Removing handlers that were never added has no effect in C#, so these lines hold
            // whatever rotation mode OnCreate chose.
            Window.Instance.Resized -= WindowResized;
            baseControl.ForcedRendering -= ForcedRenderingHandler;
            baseControl.OrientationChanged -= OrientationChangedHandler;

            // Tears down in roughly the reverse order of setup: rotation, launch timer, pending
            // token, music, then message handling.
            baseControl.DestroyDisplayRotateManager();

            baseControl.StopLaunchTimer();

            baseControl.CancelToken();

            baseControl.StopMusic();

            baseControl.FinishMessageHandling(OnMessage);

            Window.Instance.Lower();

            // Releases the key grabbed on the first resume.
            UnRegisterUnusedDefaultKey();

            ApplicationManager.ApplicationTerminated -= TerminateOtherAppHandler;
            base.OnTerminate();
        }

        protected override void OnAppControlReceived(AppControlReceivedEventArgs e)
        {
            // Window Resized
            string extraResult;
            // App controls tagged with LaunchReason "WindowResized" are dropped before the base
            // handler runs; WindowResized passes its own replay to the base implementation
            // directly and so is not blocked here.
            if (e.ReceivedAppControl.ExtraData.TryGet("LaunchReason", out extraResult) && extraResult.Equals("WindowResized"))
            {
                SerialLog.E.Invoke("Window Resized, not Normal Launch");
                return;
            }

            // The base handler runs for every app control except the window-resize case above.
            base.OnAppControlReceived(e);
            SerialLog.E.Invoke("[TOMATO] OnAppControlReceived ");
            HWLog.H.Invoke("[HW][TOMATO][ContentAppBase] OnAppControlReceived ");

            // Reset
            string resetResult;
            // A RESET command reaches the base handler but skips all launch setup below.
            if (e.ReceivedAppControl.ExtraData.TryGet("command", out resetResult) && resetResult.Equals("RESET"))
            {
                SerialLog.E.Invoke(" Reset Case, not Normal Launch");
                return;
            }

            // For orientation
            e.ReceivedAppControl.ExtraData.Add("WindowOrientation", baseControl.GetCurrentOrientationByAngle());

            // The orientation was added just before this, so the control receives it with the rest
            // of the launch data.
            baseControl.HandleAppControlReceivedEventArgs(e);

            HWLog.H.Invoke("[HW][TOMATO][ContentAppBase] Check StandAlone");
            string standAloneResult;
            // A standalone launch stops here, with no message handling, key handling or launch
            // timer.
            if (e.ReceivedAppControl.ExtraData.TryGet("StandAlone", out standAloneResult) && standAloneResult == "true")
            {
                HWLog.H.Invoke("[HW][TOMATO][ContentAppBase] End OnAppControlReceived ");
                return;
            }

            SerialLog.E.Invoke(" normal mode ");

            // The template window hint is set only when the control reports no lifestyle browser
            // support.
            if (!baseControl.IsSupportLifeStyleBrowser)
            {
                Window.Instance.AddAuxiliaryHint("wm.ambient.app.type", "template");
            }

            HWLog.H.Invoke("[HW][TOMATO][ContentAppBase] Init Message ");
            // From here on, messages from the ambient app reach OnMessage.
            baseControl.InitMessageHandling(OnMessage);

            HWLog.H.Invoke("[HW][TOMATO][ContentAppBase] Init Key Handling");
            InitKeyHandling();

            // A failure to start the launch timer is logged and does not stop the launch.
            try
            {
                HWLog.H.Invoke("[HW][TOMATO][ContentAppBase] Start Launch Timer");
                string ACI = Tizen.Applications.Application.Current.ApplicationInfo.ApplicationId;
                baseControl.StartLaunchTimer(ACI);
            }
            catch (Exception e1)
            {
                SerialLog.E.Invoke(e1.ToString());
            }
            HWLog.H.Invoke("[HW][TOMATO][ContentAppBase] End OnAppControlReceived ");
        }

        protected override void OnResume()
        {
            base.OnResume();
            SerialLog.E.Invoke("OnResume");

            // The key grab, the app-termination watch and the rotate manager are set up only on
            // the first resume, whatever triggered it.
            if (isFirstResume)
            {
                RegisterUnusedDefaultKey();
                ApplicationManager.ApplicationTerminated += TerminateOtherAppHandler;
                if (isNeedToCreateDisplayRotateManager) { 
                    baseControl.CreateDisplayRotateManager(); 
                    isNeedToCreateDisplayRotateManager = false;
                }
                isFirstResume = false;
            }
        }

        protected override void OnPause()
        {
            base.OnPause();
            SerialLog.E.Invoke("OnPause");
        }

        /// <summary>
        /// Called from the "HighContrast" message with true for "On" and false for "Off".
        /// </summary>
        protected virtual void OnHighContrastChanged(bool isHighContrast)
        {
            SerialLog.E.Invoke(" High contrast changed : " + isHighContrast);

        }

        /// <summary>
        /// Default only logs; no shown code in this class calls it.
        /// </summary>
        protected virtual void OnWallMotionSensorChanged(bool isUseWallMotionSensor)
        {
            SerialLog.E.Invoke(" Wall Motion Sensor changed : " + isUseWallMotionSensor);
        }

        /// <summary>
        /// Called for a "ConfigUpdate" message that carries no "Value" item.
        /// </summary>
        protected virtual void OnConfigUpdated()
        {
            SerialLog.E.Invoke(" OnConfigUpdated");
        }

        /// <summary>
        /// Receives the "Value" of a "ConfigUpdate" message, and also the JSON built in this class
        /// for music completion and orientation changes.
        /// </summary>
        protected virtual void OnConfigUpdated(string json)
        {
            SerialLog.E.Invoke("OnConfigUpdated : " + json);
        }

        /// <summary>
        /// Stops the launch timer, cancels the control's pending token and lowers the window; an
        /// override must call base to keep that behaviour.
        /// </summary>
        protected virtual void OnIconified()
        {
            SerialLog.E.Invoke(" OnIconified");
            baseControl.StopLaunchTimer();

            baseControl.CancelToken();

            Window.Instance.Lower();
        }

        /// <summary>
        /// Called for the "finishtransition" message.
        /// </summary>
        protected virtual void OnWindowTransitionEnd()
        {
            SerialLog.E.Invoke(" On Window Transiton End");
        }

        /// <summary>
        /// Receives the events raised by the control, such as key, music-request and intensity
        /// events; the default only logs them.
        /// </summary>
        protected virtual void OnEvent(object sender, ContentAppEventArgs e)
        {
            SerialLog.E.Invoke(string.Format(" Event Type : {0} , value : {1}", e.eventType, e.value));
            HWLog.H.Invoke("[HW][TOMATO][ContentAppBase] OnEvent ");
        }

        /// <summary>
        /// Called with ENTERED_TTS for "OnEnteredTTS" and RESUME_TTS for "OnResumeTTS".
        /// </summary>
        protected virtual void OnTTS(ETTSType type)
        {
            SerialLog.E.Invoke(" TTS TYPE : " + type);
        }

        [Obsolete("This method is supported on '19 StudioFrameApp Only. Please do NOT use this method on other content apps.")]
        protected virtual void OnSettingMode(bool isOn)
        {
            SerialLog.E.Invoke(" Setting Mode isOn : " + isOn);
        }

        /// <summary>
        /// Called for "OnContentSetting" with true for "On" and false for "Off"; other values call
        /// nothing.
        /// </summary>
        protected virtual void OnContentSettingMode(bool isOn)
        {
            SerialLog.E.Invoke(" Content Setting Mode isOn : " + isOn);
        }

        /// <summary>
        /// Receives the two halves of an "OnSettingChanged" value split at '?'.
        /// </summary>
        protected virtual void OnSettingChanged(string type, string value)
        {
            SerialLog.E.Invoke(" Setting changed type : " + type + " value : " + value);
        }

        /// <summary>
        /// Called for the "OnShow" message.
        /// </summary>
        protected virtual void OnShow()
        {
            SerialLog.E.Invoke("OnShow");

        }

        /// <summary>
        /// Provides indicator of intensity changing result.
        /// In some cases, the intensity in an app is used by characteristics. (e.g. color temperature...)
        /// The ambient app can provide feedback whether the intensity of this application has been modified, 
        /// that supports normally or the intensity reached the max or the min.
        /// Note : If your app doesn't use intensity, your app doesn't need to call this method.
        /// </summary>
        /// <param name="resultType">Changing result type</param>
        /// <exception cref="Exception">Param is invalid</exception>
        protected void NotiChangingIntensityResult(IntensityResultTypes resultType)
        {
            SerialLog.E.Invoke("NotiChangingIntensityResult : " + resultType);
            switch (resultType)
            {
                case IntensityResultTypes.Success:
                    baseControl.SendMessageToAmbientApp(EMessageToAmbientApp.E_MESSAGE_SUCCEED_CHANGING_INTENSITY, null);
                    break;

                case IntensityResultTypes.FailMax:
                    baseControl.SendMessageToAmbientApp(EMessageToAmbientApp.E_MESSAGE_INTENSITY_MAX, null);
                    break;

                case IntensityResultTypes.FailMin:
                    baseControl.SendMessageToAmbientApp(EMessageToAmbientApp.E_MESSAGE_INTENSITY_MIN, null);
                    break;

                default:
                    throw new Exception("Invalid intensity result type.");
            }
        }

        /// <summary>
        /// Use this method to show indicator about music status(play or stop) in the screen.
        /// </summary>
        /// <param name="isPlayed">play = true, stop = false</param>
        protected void NotiMusicStatusChanged(bool isPlayed)
        {
            // Unlike the Noti methods above, this sends no message to the ambient app; it raises a
            // local app event through the control.
            EContentAppEvent eveType = isPlayed ? EContentAppEvent.E_EVENT_MUSIC_PLAYED : EContentAppEvent.E_EVENT_MUSIC_STOPPED;
            SerialLog.E.Invoke(string.Format("Music status : {0} , event : {1}", isPlayed, eveType));
            ContentAppEventArgs param = new ContentAppEventArgs();
            param.eventType = eveType;
            baseControl.OnUtilEvent(this, param);
        }

        [Obsolete("This method is obsolete. Please do NOT use it.")]
        protected string GetAppConfigPath()
        {
            // Builds a per-app path from the application id.
            string path = "/home/owner/share/AmbientConfigs/" + Tizen.Applications.Application.Current.ApplicationInfo.ApplicationId + "/Configfile.json";
            Console.WriteLine(" Config Path : " + path);
            HWLog.H.Invoke("[HW][TOMATO][ContentAppBase] GetAppConfigPath ");
            return path;
        }

        /// <summary>
        /// Called when a message carries Status "Exit"; the default only logs and does not end the
        /// app.
        /// </summary>
        protected virtual void OnPreTerminate()
        {
            SerialLog.E.Invoke(" On Pre Terminate ");
        }
        #endregion

        #region Message Methods

        private void OnMessage(object sender, MessageReceivedEventArgs e)
        {
            SerialLog.E.Invoke("Message Get");
            HWLog.H.Invoke("[HW][TOMATO][ContentAppBase] OnMessage ");
            // A missing message or key set is logged and ignored.
            if (null == e || null == e.Message || null == e.Message.Keys)
            {
                SerialLog.E.Invoke("wrong parameter.");
                return;
            }

            // Every key and value is logged before the message is handled.
            foreach (string key in e.Message.Keys)
            {
                SerialLog.E.Invoke(key + " : " + e.Message.GetItem(key));
            }

            string evt;
            // An "Event" item wins: when one is present, any "Status" item in the same message is
            // ignored.
            if (e.Message.TryGetItem("Event", out evt))
            {
                ReceivedEventMessage(evt, e);
                return;
            }

            string status;
            if (e.Message.TryGetItem("Status", out status))
            {
                SerialLog.E.Invoke("Event : " + status);
                // Only the "Exit" status is acted on; other status values are logged and dropped.
                switch (status)
                {
                    case "Exit":
                        OnPreTerminate();
                        break;
                }
            }
        }

        private void ReceivedEventMessage(string evt, MessageReceivedEventArgs e)
        {

            // Event names are matched exactly, including case; unknown names are ignored.
            switch (evt)
            {
                case "ConfigUpdate":
                    {
                        string configMessage;
                        // With a "Value" item the JSON overload is called, otherwise the
                        // parameterless one; the return and the break end the same way.
                        if (e.Message.TryGetItem("Value", out configMessage))
                        {
                            OnConfigUpdated(configMessage);
                            return;
                        }
                        OnConfigUpdated();
                    }
                    break;
                case "BgImageUpdate":
                    {
                        string fontColor;
                        // The result of the lookup is ignored, so UpdateFontColor is still called
                        // when "fontValue" is missing.
                        e.Message.TryGetItem("fontValue", out fontColor);
                        SerialLog.E.Invoke("Font color : " + fontColor);
                        baseControl.UpdateFontColor(fontColor);
                    }
                    break;
                case "HighContrast":
                    {
                        string isHighContrastVal;
                        if (e.Message.TryGetItem("Value", out isHighContrastVal))
                        {
                            SerialLog.E.Invoke("Value : " + isHighContrastVal);
                            // Compares against the enum member names, so only the exact strings
                            // "On" and "Off" call the hook.
                            if (isHighContrastVal == HighContrastEvents.On.ToString())
                            {
                                OnHighContrastChanged(true);
                            }
                            else if (isHighContrastVal == HighContrastEvents.Off.ToString())
                            {
                                OnHighContrastChanged(false);
                            }
                        }
                    }
                    break;
                case "MusicStatus":
                    {
                        string isFeasibleToPlayMusicVal;
                        if (e.Message.TryGetItem("Value", out isFeasibleToPlayMusicVal))
                        {
                            SerialLog.E.Invoke("Value : " + (isFeasibleToPlayMusicVal));
                            // A play request starts music with a volume ramp and then raises
                            // E_EVENT_REQUEST_MUSIC_PLAY; a stop request mirrors this; other
                            // values do nothing.
                            if (isFeasibleToPlayMusicVal == MusciSatusEvents.RequestPlay.ToString())
                            {
                                baseControl.PlayMusicWithVolumeIncrease();
                                ContentAppEventArgs args = new ContentAppEventArgs();
                                args.eventType = EContentAppEvent.E_EVENT_REQUEST_MUSIC_PLAY;
                                baseControl.InvokeAppEventHandler(this, args);
                            }
                            else if (isFeasibleToPlayMusicVal == MusciSatusEvents.RequestStop.ToString())
                            {
                                baseControl.StopMusicWithVolumeDecrease();
                                ContentAppEventArgs args = new ContentAppEventArgs();
                                args.eventType = EContentAppEvent.E_EVENT_REQUEST_MUSIC_STOP;
                                baseControl.InvokeAppEventHandler(this, args);
                            }
                        }
                    }
                    break;
                case "TemplateAppKey":
                    {
                        string keyValue;
                        if (e.Message.TryGetItem("Value", out keyValue))
                        {
                            SerialLog.E.Invoke("Value : " + keyValue);
                            ContentAppEventArgs args = new ContentAppEventArgs();
                            args.eventType = EContentAppEvent.E_EVENT_KEY_RECEIVED;
                            args.value = keyValue;
                            // The key name from the message is passed on as the event value, just
                            // as OnKeyEventReceived does for window key events.
                            baseControl.InvokeAppEventHandler(this, args);
                        }
                    }
                    break;
                case "MusicFeasibility":
                    {
                        string isMusicFeasibleVal;
                        if (e.Message.TryGetItem("Value", out isMusicFeasibleVal))
                        {
                            SerialLog.E.Invoke("Value : " + isMusicFeasibleVal);
                            // Only the exact strings "true" and "false" change the flag; any other
                            // value leaves it unchanged.
                            if (isMusicFeasibleVal == "true")
                            {
                                baseControl.MusicFeasibility = true;
                            }
                            else if (isMusicFeasibleVal == "false")
                            {
                                baseControl.MusicFeasibility = false;
                            }
                        }
                    }
                    break;
                case "finishtransition":
                    {
                        OnWindowTransitionEnd();
                    }
                    break;
                case "OnPause":
                    {
                        SerialLog.E.Invoke("Message : OnPause");
                        // The hook runs before IsPaused is set, so during OnPause the control
                        // still reports the earlier state.
                        OnPause();
                        baseControl.IsPaused = true;
                    }
                    break;
                case "OnResume":
                    {
                        SerialLog.E.Invoke("Message : OnResume");
                        // Goes through OnResume, so the first-resume setup also runs when this
                        // message comes before a platform resume; forced rendering is then turned
                        // off.
                        OnResume();
                        baseControl.IsPaused = false;
                        baseControl.IsForcedRendering = false;
                    }
                    break;
                case "OnIconified":
                    {
                        SerialLog.E.Invoke("Message : OnIconified");
                        OnIconified();
                    }
                    break;
                case "OnEnteredTTS":
                    {
                        SerialLog.E.Invoke("Message : OnEnteredTTS");
                        OnTTS(ETTSType.E_EVENT_ENTERED_TTS);
                    }
                    break;
                case "OnResumeTTS":
                    {
                        SerialLog.E.Invoke("Message : OnResumeTTS");
                        OnTTS(ETTSType.E_EVENT_RESUME_TTS);
                    }

                    break;
                case "OnContentSetting":
                    {
                        SerialLog.E.Invoke("Message : OnContentSetting");
                        string settingModeEvent;
                        if (e.Message.TryGetItem("Value", out settingModeEvent))
                        {
                            SerialLog.E.Invoke("Value : " + settingModeEvent);
                            if (settingModeEvent == "On")
                            {
                                OnContentSettingMode(true);
                            }
                            else if (settingModeEvent == "Off")
                            {
                                OnContentSettingMode(false);
                            }
                        }
                    }
                    break;
                case "OnSettingChanged":
                    {
                        string settingStr;
                        if (e.Message.TryGetItem("Value", out settingStr))
                        {
                            SerialLog.E.Invoke(" value param : " + settingStr);
                            // The value must hold exactly one '?': "type?value" becomes ("type",
                            // "value"); text with no '?' or with two of them gives a count other
                            // than 2 and is dropped.
                            string[] results = settingStr.Split(new char[] { '?' });
                            if (2 == results.Length)
                            {
                                OnSettingChanged(results[0], results[1]);
                            }
                        }
                    }
                    break;
                case "OnShow":
                    {
                        SerialLog.E.Invoke("Message : " + evt);
                        OnShow();
                    }
                    break;

                case "OnIntensityChanged":
                    {
                        string value;
                        if (e.Message.TryGetItem("Value", out value))
                        {
                            ContentAppEventArgs param = new ContentAppEventArgs();
                            param.eventType = EContentAppEvent.E_EVENT_INTENSITY_CHANGED;
                            param.value = value;
                            // The intensity value is passed on as raw text; results go back
                            // through NotiChangingIntensityResult.
                            baseControl.InvokeAppEventHandler(this, param);
                        }
                    }
                    break;
            }
        }

#endregion

        #region Key Handling
        private void OnKeyEventReceived(object sender, Window.KeyEventArgs e)
        {
            SerialLog.E.Invoke("");
            // Only key-down events are forwarded; key releases are ignored.
            if (e.Key.State == Key.StateType.Down)
            {
                SerialLog.E.Invoke("e.Key.KeyPressedName : " + e.Key.KeyPressedName);
                ContentAppEventArgs param = new ContentAppEventArgs();
                param.eventType = EContentAppEvent.E_EVENT_KEY_RECEIVED;
                param.value = e.Key.KeyPressedName;
                baseControl.InvokeAppEventHandler(this, param);
            }
        }

        private void InitKeyHandling()
        {
            try
            {
                // The window refuses focus and its key events are ignored; a failure is logged so
                // the launch goes on.
                Window.Instance.SetAcceptFocus(false);
                TVWindow.IgnoreKeyEvent(Window.Instance);
            }
            catch (Exception e)
            {
                SerialLog.E.Invoke(e.ToString());
            }
        }

        private void RegisterUnusedDefaultKey()
        {
            SerialLog.E.Invoke("+++ RegisterUnusedDefaultKey +++");
            try
            {
                // Grabs the named key in topmost position with the override modes on the first
                // resume; a failure is only logged.
                TVWindow.GrabKey(Window.Instance, "XF863XSpeed", TVKeyGrabModes.TopmostPositionGrab | TVKeyGrabModes.OverridePrivate | TVKeyGrabModes.OverrideExclusive);
            }
            catch (Exception e)
            {
                SerialLog.E.Invoke(e.ToString());
            }
            SerialLog.E.Invoke("--- RegisterUnusedDefaultKey ---");
        }

        private void UnRegisterUnusedDefaultKey()
        {
            try
            {
                // Uses the same key and mode flags as the grab, so the release matches it.
                TVWindow.UnGrabKey(Window.Instance, "XF863XSpeed", TVKeyGrabModes.TopmostPositionGrab | TVKeyGrabModes.OverridePrivate | TVKeyGrabModes.OverrideExclusive);
            }
            catch (Exception e)
            {
                SerialLog.E.Invoke(e.ToString());
            }
        }
        #endregion

        private void TerminateOtherAppHandler(object sender, ApplicationTerminatedEventArgs e)
        {
            // Null-conditional access means a missing event or context yields null, which the
            // check below rejects.
            string terminatedApp = e?.ApplicationRunningContext?.ApplicationId;

            if (string.IsNullOrEmpty(terminatedApp))
            {
                SerialLog.E.Invoke("wrong parameter.");
                return;
            }

            SerialLog.E.Invoke("Terminated app : " + terminatedApp + " , BrowserAppID : " + baseControl.BrowserAppID);

            // Only the end of the app whose id matches the control's BrowserAppID makes this app
            // exit.
            if (terminatedApp.Equals(baseControl.BrowserAppID))
            {
                ContentAppExitHandler();
            }
        }

        private void ContentAppExitHandler()
        {
            SerialLog.E.Invoke("EXIT content app");
            // Shared exit path for the browser-termination watch and the control's running-app
            // check.
            Exit();
        }

        private void WindowResized(object sender, Window.ResizedEventArgs e)
        {
            SerialLog.E.Invoke(string.Format("Window resized. Width : {0} , Height  : {1}", e.WindowSize.Width, e.WindowSize.Height));

            // Does nothing until a launch has left cached app-control data in the control.
            if (null == baseControl.CachedAppControlReceivedEventArgs) return;

            try
            {
                // The keys are copied into a list first, so removing entries does not change the
                // set being enumerated.
                List<string> keys = baseControl.CachedAppControlReceivedEventArgs.ReceivedAppControl.ExtraData.GetKeys().ToList();
                foreach(string key in keys)
                {
                    baseControl.CachedAppControlReceivedEventArgs.ReceivedAppControl.ExtraData.Remove(key);
                }

                //Replace LaunchReason value
                baseControl.CachedAppControlReceivedEventArgs.ReceivedAppControl.ExtraData.Add("LaunchReason", "WindowResized");

                //Add launch value
                string launchApp = baseControl.GetCurrentOrientationByAngle();
                baseControl.CachedAppControlReceivedEventArgs.ReceivedAppControl.ExtraData.Add("WindowOrientation", launchApp);

                SerialLog.E.Invoke("Call OnAppControlReceived!!! launch value : " + launchApp);


                // Calls the base handler directly, bypassing this class's override, which would
                // drop a "WindowResized" launch reason.
                base.OnAppControlReceived(baseControl.CachedAppControlReceivedEventArgs);
            }
            catch (Exception exception)
            {
                SerialLog.E.Invoke(exception.Message);
            }
        }

        /// <summary>
        /// Occur when background music playback is completed. (eg. Prism)
        /// </summary>
        private void OnMusicPlaybackCompleted()
        {
            SerialLog.E.Invoke("Music playback completed");
            // Reported as a config update with config_id "music_playback_completed" and null
            // datas, so subclasses handle it in OnConfigUpdated(string).
            OnConfigUpdated("{\"config_id\":\"music_playback_completed\",\"datas\":null}");
        }

        private void ForcedRenderingHandler(bool rendering)
        {
            SerialLog.E.Invoke(string.Format("Rendering ? {0}", rendering));
            // true resumes and false pauses, through the same virtual hooks the platform uses.
            if (rendering)
            {
                OnResume();
            }
            else
            {
                OnPause();
            }
        }

        private void OrientationChangedHandler(string orientation)
        {
            SerialLog.E.Invoke("Orientation changed to ["+orientation+"]");

            // For an orientation X this gives
            // {"config_id":"orientation_changed","datas":{"orientation":"X"}}, passed to the same
            // overload as ambient-app config updates.
            string json = "{\"config_id\":\"orientation_changed\",\"datas\":{\"orientation\":\""+orientation+"\"}}";
            OnConfigUpdated(json);
        }

        private void PresentedCallback(int frameId)
        {
            // Logs the frame id given when the callback was registered in OnCreate.
            SerialLog.E.Invoke(string.Format("[PERF] ######## {0}", frameId));
        }
    }

}
