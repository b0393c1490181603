/*
 * Base class for ambient content apps built on the FLUX/NUI application model. It owns one
 * ContentAppBaseControl, which holds the shared launch state (cold boot flag, version, user data,
 * font color, music and pause flags) and does the messaging, music, timer and rotation work; the
 * public properties and Noti* methods forward to it. OnCreate sets up the window, music callback,
 * event handler and rotation mode from app metadata. OnAppControlReceived hands launch data to the
 * control and, outside standalone mode, starts message handling, key handling and the launch
 * timer. The first OnResume does one-time registrations, messages from the ambient app reach the
 * protected virtual hooks through OnMessage, and OnTerminate removes the registrations again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Tizen.NUI;
using Tizen.Applications;
using System.Runtime.CompilerServices;
using Tizen.Applications.Messages;
using Tizen.System;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using global::System.IO;
using Tizen.TV.Service.Ambient.Util;
using System.Runtime.Serialization.Json;


namespace Tizen.TV.Service.Ambient
{
    /// <summary>
    /// Subclasses override the protected virtual hooks to react to ambient messages and call the
    /// Noti* methods to report progress back; the base implementations of most hooks only log.
    /// </summary>
    public abstract class FLUXContentAppBase : FluxApplication
    {
        /// <summary>
        /// Created in the constructor and never replaced, so every property accessor and method
        /// below dereferences it without a null check.
        /// </summary>
        private ContentAppBaseControl baseControl = null;

        /// <summary>
        /// Guards the one-time work in OnResume, which runs again for each "OnResume" message and
        /// each forced-rendering resume, not only for platform resumes.
        /// </summary>
        private bool isFirstResume = true;
        /// <summary>
        /// Set by OnCreate only when the rotation metadata selects a rotation mode; the first
        /// OnResume creates the rotate manager and clears it, so the manager is created at most
        /// once per run.
        /// </summary>
        private bool isNeedToCreateDisplayRotateManager = false;

        /// <summary>
        /// The current FLUXContentAppBase
        /// </summary>
        public static FLUXContentAppBase CurrentInfo { get; private set; }

        /// <summary>
        /// Represents whether Ambient content app is launching by Cold Boot or not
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
        /// Represents Ambient contents version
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
        /// Ambient content user data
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
        /// First Rendering type 'E_CONFIG_RELOAD','E_FRESH_START' or 'E_RESUME'
        /// </summary>
        public ELaunchStyle FirstRender
        {
            get
            {
                return baseControl.FirstRender;
            }
            // Unlike the other forwarding properties, this setter is public, so code outside the
            // class can overwrite the launch style stored in the control.
            set
            {
                baseControl.FirstRender = value;
            }
        }

        /// <summary>
        /// Indicates whether use music in setting or not
        /// </summary>
        public bool MusicFeasibility
        {
            get
            {
                // The stored value changes when a "MusicFeasibility" message arrives with "true"
                // or "false"; any other value leaves it as it was.
                return baseControl.MusicFeasibility;
            }
        }


        /// <summary>
        /// Constructor that specifies window mode
        /// </summary>
        /// <param name="windowMode">Tizen.NUI.NUIApplication.WindowMode (Opaque, Transparent, or Translucent)</param>
        /// <param name="isPlayMusic">Is play music</param>
        public FLUXContentAppBase(NUIApplication.WindowMode windowMode = NUIApplication.WindowMode.Transparent, bool isPlayMusic = false)
            : base(windowMode)
        {
            // Created before any lifecycle callback, because OnCreate and later callbacks use it
            // immediately.
            baseControl = new ContentAppBaseControl();
            // Captures the synchronization context of the thread that constructs the app; on a
            // thread without one installed, null is stored.
            baseControl.UIContext = SynchronizationContext.Current;
        }

        /// <summary>
        /// The entry point of the Tizen application.
        /// </summary>
        /// <param name="args">The argument list for the application.</param>
        public override void Run(string[] args)
        {
            HWLog.H("[HW][TOMATO][ContentAppBase] Run Template App ");

            SerialLog.E(" run run run ");

            // Set before base.Run because Run enters the application loop and the lifecycle
            // callbacks, which may read CurrentInfo, are raised from inside it.
            CurrentInfo = this;

            base.Run(args);
        }

        /// <summary>
        /// Play music
        /// </summary>
        /// <param name="path">music file path</param>
        /// <param name="isLooping">is looping</param>
        public void PlayAudio(string path, bool isLooping)
        {
            HWLog.H("[HW][TOMATO][ContentAppBase] PlayAudio ");

            // Playback itself, including looping, is handled by the control; this class keeps no
            // music state of its own.
            baseControl.PlayMusic(path, isLooping);
        }

        /// <summary>
        /// Stop music
        /// </summary>
        public void StopAudio()
        {
            HWLog.H("[HW][TOMATO][ContentAppBase] StopAudio ");

            baseControl.StopMusic();
        }


        /// <summary>
        /// UX requirement
        /// </summary>
        /// <returns></returns>
        public EFontStyle GetFontColor()
        {
            HWLog.H("[HW][TOMATO][ContentAppBase] GetFontColor ");

            // Returns the value held in the control, which "BgImageUpdate" messages update through
            // UpdateFontColor.
            return baseControl.FontColor;
        }


        /// <summary>
        /// Notification sent when the first rendering is complete.
        /// </summary>
        /// <remarks>
        /// This method is used for Ambient optimization and needs to be called as soon as the first frame is drawn.
        /// </remarks>
        public void NotiFirstRenderFinished()
        {
            SerialLog.E("NotiFirstRenderFinished");

            // The notification carries no payload; the message type alone tells the ambient app
            // that the first frame is on screen.
            baseControl.SendMessageToAmbientApp(EMessageToAmbientApp.E_MESSAGE_FIRST_RENDERING_FINISH, null);
        }

        /// <summary>
        /// Notification sent when the setting mode is finished
        /// </summary>
        /// <remarks>
        /// This method is used for Ambient optimization and needs to be called as soon as the setting menu is finished
        /// </remarks>
        /// <param name="isCompleted">Sets whether the setting mode is complete or not</param>
        public void NotiSettingModeFinished(bool isCompleted)
        {
            SerialLog.E("NotiFirstRenderFinished : " + isCompleted);

            // Maps the flag to one of two message types, so the ambient app only learns success or
            // failure, not a reason.
            EMessageToAmbientApp msgType = isCompleted ? EMessageToAmbientApp.E_MESSAGE_SUCCEED_SETTING : EMessageToAmbientApp.E_MESSAGE_FAIL_SETTING;

            baseControl.SendMessageToAmbientApp(msgType, null);
        }


        /// <summary>
        /// Notify content-app requests 'E_MESSAGE_WANT_TO_SHOW_CONTENT' message to ambient-app
        /// </summary>
        public void NotiContentsPrepare()
        {
            SerialLog.E("NotiContentsPrepare");

            // Notice Message. Send empty bundle.
            baseControl.SendMessageToAmbientApp(EMessageToAmbientApp.E_MESSAGE_WANT_TO_SHOW_CONTENT, null);
        }

        public void NotiDownloadState(EDownloadType downloadType)
        {
            SerialLog.E("NotiDownloadState : " + downloadType);

            // Each download state maps to the message type of the same name; a value outside the
            // three listed cases sends nothing.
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
            // The result comes straight from the control; no hook in this class is called on this
            // path.
            return baseControl.NotiConfigChanged(json);
        }

        protected override void OnCreate()
        {
            // Component setup runs before base.OnCreate and is paired with ComponentEntry.CleanUp
            // in OnTerminate.
            ComponentEntry.Initialize();

            base.OnCreate();

            SerialLog.E("[TOMATO] OnCreate ");

            HWLog.H("[HW][TOMATO][ContentAppBase] OnCreate ");

            // ContentAppExitHandler, which calls Exit, is handed to the control as the callback
            // for the ambient-app check.
            baseControl.CheckAmbientAppRunning(ContentAppExitHandler);

            // The window is made transparent and given compositor hints for a slow fade effect
            // before it is first shown.
            Window.Instance.BackgroundColor = Color.Transparent;
            Window.Instance.AddAuxiliaryHint("wm.comp.win.effect.enable", "1");
            Window.Instance.AddAuxiliaryHint("wm.comp.win.effect.style", "fade_slow");
            Window.Instance.AddAuxiliaryHint("wm.hwc.window", "2");
            // PresentedCallback runs when the frame tagged with id 1 is presented and only logs a
            // performance marker.
            Window.Instance.AddFramePresentedCallback(PresentedCallback, 1);
            // Lowering before Show puts the window at the bottom of the stack, so it is shown
            // without covering other windows.
            Window.Instance.Lower();
            Window.Instance.Show();

            // When background music finishes, OnMusicPlaybackCompleted turns that into an
            // OnConfigUpdated call with a fixed JSON string.
            baseControl.InitBackgroundMusic(OnMusicPlaybackCompleted);
            // The virtual OnEvent is passed, so a subclass override is what the control calls with
            // app events.
            baseControl.RegisterAppEventHandler(OnEvent);

            AppDomain currentDomain = AppDomain.CurrentDomain;
            // Exceptions that reach the top of any thread in this app domain go to the control's
            // handler.
            currentDomain.UnhandledException += new UnhandledExceptionEventHandler(baseControl.ExceptionHandler);

            SerialLog.E("Get Metadata(http://developer.quavilor.com/tizen/metadata/support-ambient-screen-rotation) +++");
            // Shared out variable for both metadata lookups; the second lookup below overwrites
            // it.
            string supportRotation = string.Empty;
            // Metadata may be null; the null-conditional call combined with "?? false" treats
            // missing metadata the same as a missing key, and then no rotation setup happens.
            if ( Tizen.Applications.Application.Current.ApplicationInfo.Metadata?.TryGetValue(
            "http://developer.quavilor.com/tizen/metadata/support-ambient-screen-rotation",
            out supportRotation) ?? false)
            {
                SerialLog.E("http://developer.quavilor.com/tizen/metadata/support-ambient-screen-rotation : " + supportRotation);

                // Full rotation: the window accepts all four orientations, each resize re-delivers
                // the cached launch data through WindowResized, and forced-rendering changes drive
                // OnResume and OnPause.
                if (supportRotation == "true" || supportRotation == "rotation_all")
                {
                    SerialLog.E("AddAvailableOrientation");
                    Window.Instance.AddAvailableOrientation(Window.WindowOrientation.Portrait);
                    Window.Instance.AddAvailableOrientation(Window.WindowOrientation.Landscape);
                    Window.Instance.AddAvailableOrientation(Window.WindowOrientation.PortraitInverse);
                    Window.Instance.AddAvailableOrientation(Window.WindowOrientation.LandscapeInverse);
                    Window.Instance.Resized += WindowResized;
                    isNeedToCreateDisplayRotateManager = true;
                    baseControl.ForcedRendering += ForcedRenderingHandler;
                }
                else if(supportRotation == "rotation_only_fx")
                {
                    SerialLog.E("AddAuxiliaryHint (wm.policy.win.screencontrol.transform, disable)");
                    Window.Instance.AddAuxiliaryHint("wm.policy.win.screencontrol.transform", "disable");
                    isNeedToCreateDisplayRotateManager = true;
                    baseControl.OrientationChanged += OrientationChangedHandler;
                }
            }
            SerialLog.E("Get Metadata(http://developer.quavilor.com/tizen/metadata/support-ambient-screen-rotation) ---");

            // When user support ambient rotation, window hint "wm.screencontroller.rotation.effect" must be added with "dim" value.
            if ((Tizen.Applications.Application.Current.ApplicationInfo.Metadata?.TryGetValue("http://developer.quavilor.com/tizen/metadata/need-ambient-rotation-effect", out supportRotation) ?? false) && supportRotation == "true")
            {
                SerialLog.E("Add window hint : wm.screencontroller.rotation.effect , dim");
                Window.Instance.AddAuxiliaryHint("wm.screencontroller.rotation.effect", "dim");
            }

            HWLog.H("[HW]End OnCreate");
        }

        protected override void OnTerminate()
        {
            SerialLog.E("OnTerminate");

            HWLog.H("[HW][TOMATO][ContentAppBase] OnTerminate ");

            // Undoes ComponentEntry.Initialize from OnCreate.
            ComponentEntry.CleanUp();

            // All three handlers are removed whichever rotation mode OnCreate picked, so this
            // teardown does not depend on the metadata value.
            Window.Instance.Resized -= WindowResized;
            baseControl.ForcedRendering -= ForcedRenderingHandler;
            baseControl.OrientationChanged -= OrientationChangedHandler;
            // Rotation, timer, pending work and music are stopped before message handling ends and
            // the window is lowered.
            baseControl.DestroyDisplayRotateManager();
            baseControl.StopLaunchTimer();
            baseControl.CancelToken();
            baseControl.StopMusic();

            baseControl.FinishMessageHandling(OnMessage);
            Window.Instance.Lower();

            // Reverses the key grab and the termination subscription that the first OnResume made.
            UnRegisterUnusedDefaultKey();
            ApplicationManager.ApplicationTerminated -= TerminateOtherAppHandler;

            base.OnTerminate();
        }

        protected override void OnAppControlReceived(AppControlReceivedEventArgs e)
        {
            // An app control whose LaunchReason is "WindowResized" skips all handling here, base
            // processing included.
            if (e.ReceivedAppControl.ExtraData.TryGet("LaunchReason", out string launchReason)
              && launchReason == "WindowResized")
            {
                SerialLog.E("Window Resized, not Normal Launch");
                return;
            }

            base.OnAppControlReceived(e);

            SerialLog.E("[TOMATO] OnAppControlReceived ");

            HWLog.H("[HW][TOMATO][ContentAppBase] OnAppControlReceived ");

            // For a RESET command the base class has already processed the app control, but none
            // of the launch setup below runs.
            if (e.ReceivedAppControl.ExtraData.TryGet("command", out string completionReason)
                && completionReason == "RESET")
            {
                SerialLog.E(" Reset Case, not Normal Launch");
                return;
            }


            // Adds window orientation to extra data
            e.ReceivedAppControl.ExtraData.Add("WindowOrientation", baseControl.GetCurrentOrientationByAngle());

            baseControl.HandleAppControlReceivedEventArgs(e);

            HWLog.H("[HW][TOMATO][ContentAppBase] Check StandAlone");

            // Standalone launches stop here, so they get no message handling, no key handling and
            // no launch timer.
            if (e.ReceivedAppControl.ExtraData.TryGet("StandAlone", out string standAlone)
                && standAlone == "true")
            {
                // This is a standalone mode
                // Don't need message handling. So end this method here
                HWLog.H("[HW][TOMATO][ContentAppBase] End OnAppControlReceived ");
                return;
            }

            SerialLog.E(" normal mode ");

            // This is a normal(not standalone) mode
            if (!baseControl.IsSupportLifeStyleBrowser)
            {
                Window.Instance.AddAuxiliaryHint("wm.ambient.app.type", "template");
            }

            HWLog.H("[HW][TOMATO][ContentAppBase] Init Message ");
            // OnMessage is the handler that OnTerminate later passes to FinishMessageHandling, so
            // both calls must use the same method.
            baseControl.InitMessageHandling(OnMessage);

            HWLog.H("[HW][TOMATO][ContentAppBase] Init Key Handling");
            InitKeyHandling();

            // The launch timer is keyed by this app's own id; any exception is logged and the
            // launch carries on.
            try
            {
                HWLog.H("[HW][TOMATO][ContentAppBase] Start Launch Timer");
                string contentId = Tizen.Applications.Application.Current.ApplicationInfo.ApplicationId;
                baseControl.StartLaunchTimer(contentId);
            }
            catch (Exception ex)
            {
                SerialLog.E(ex.ToString());
            }

            HWLog.H("[HW][TOMATO][ContentAppBase] End OnAppControlReceived ");
        }


        protected override void OnResume()
        {
            // The base resume runs first, and later calls repeat only that and the log; the block
            // below runs once.
            base.OnResume();

            SerialLog.E("OnResume");

            if (isFirstResume)
            {
                // The key grab and the subscription to other apps' termination happen here rather
                // than in OnCreate and are undone in OnTerminate.
                RegisterUnusedDefaultKey();
                ApplicationManager.ApplicationTerminated += TerminateOtherAppHandler;
                if (isNeedToCreateDisplayRotateManager)
                {
                    baseControl.CreateDisplayRotateManager();
                    isNeedToCreateDisplayRotateManager = false;
                }

                isFirstResume = false;
            }
        }

        /// <summary>
        /// Also called directly for "OnPause" messages and when forced rendering stops, not only by
        /// the platform.
        /// </summary>
        protected override void OnPause()
        {
            base.OnPause();
            SerialLog.E("OnPause");
        }

        /// <summary>
        /// The default behavior of this method is nothing. Virtual method.
        /// </summary>
        /// <param name="isHighContrast">Whether the high contrast or not.</param>
        protected virtual void OnHighContrastChanged(bool isHighContrast)
        {
            // Called from the "HighContrast" message only when its value is exactly "On" or "Off".
            SerialLog.E(" High contrast changed : " + isHighContrast);
        }

        /// <summary>
        /// The default behavior of this method is nothing. Virtual method.
        /// </summary>
        /// <param name="isUseWallMotionSensor">Whether the WMS function is on or not.</param>
        protected virtual void OnWallMotionSensorChanged(bool isUseWallMotionSensor)
        {
            SerialLog.E(" Wall Motion Sensor changed : " + isUseWallMotionSensor);
        }

        /// <summary>
        /// The default behavior of this method is nothing. Virtual method.
        /// </summary>
        protected virtual void OnConfigUpdated()
        {
            // Called for a "ConfigUpdate" message that has no "Value" item.
            SerialLog.E(" OnConfigUpdated");
        }

        /// <summary>
        /// The default behavior of this method is nothing. Virtual method.
        /// </summary>
        /// <param name="json">JSON path</param>
        protected virtual void OnConfigUpdated(string json)
        {
            // Receives a "ConfigUpdate" message's Value, and also the fixed JSON strings built for
            // music completion and orientation changes, which carry a config_id field that tells
            // them apart.
            SerialLog.E("OnConfigUpdated : " + json);
        }

        /// <summary>
        /// Stops the launch timer, cancels pending work and lowers the window. Virtual method.
        /// </summary>
        protected virtual void OnIconified()
        {
            // An override that does not call this base keeps the launch timer running and leaves
            // the window where it is.
            SerialLog.E(" OnIconified");
            baseControl.StopLaunchTimer();
            baseControl.CancelToken();
            Window.Instance.Lower();
        }

        /// <summary>
        /// The default behavior of this method is nothing. Virtual method.
        /// </summary>
        protected virtual void OnWindowTransitionEnd()
        {
            // Called when a "finishtransition" event message arrives.
            SerialLog.E(" On Window Transiton End");
        }

        /// <summary>
        /// The default behavior of this method is nothing. Virtual method.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">EventArgs</param>
        protected virtual void OnEvent(object sender, ContentAppEventArgs e)
        {
            // Registered with the control in OnCreate; the event args built in this class set
            // eventType and, for key and intensity events, a string value.
            SerialLog.E(string.Format(" Event Type : {0} , value : {1}", e.eventType, e.value));
            HWLog.H("[HW][TOMATO][ContentAppBase] OnEvent ");
        }

        /// <summary>
        /// The default behavior of this method is nothing. Virtual method.
        /// </summary>
        /// <param name="type">TTS type <see cref="ETTSType"/></param>
        protected virtual void OnTTS(ETTSType type)
        {
            // Called with E_EVENT_ENTERED_TTS or E_EVENT_RESUME_TTS for the "OnEnteredTTS" and
            // "OnResumeTTS" messages.
            SerialLog.E(" TTS TYPE : " + type);
        }

        /// <summary>
        /// The default behavior of this method is nothing. Virtual method.
        /// </summary>
        /// <param name="isOn">true / false - Setting mode on(true) or off(false)</param>
        [Obsolete("This method is supported on '19 JalvidexApp Only. Please do NOT use this method on other content apps.")]
        protected virtual void OnSettingMode(bool isOn)
        {
            SerialLog.E(" Setting Mode isOn : " + isOn);
        }

        /// <summary>
        /// The default behavior of this method is nothing. Virtual method.
        /// </summary>
        /// <param name="isOn">Setting mode on(true) or off(false)</param>
        protected virtual void OnContentSettingMode(bool isOn)
        {
            // Called from an "OnContentSetting" message only when its value is exactly "On" or
            // "Off".
            SerialLog.E(" Content Setting Mode isOn : " + isOn);
        }

        /// <summary>
        /// The default behavior of this method is nothing. Virtual method.
        /// </summary>
        /// <param name="type">Setting changed type</param>
        /// <param name="value">The value of type</param>
        protected virtual void OnSettingChanged(string type, string value)
        {
            // Gets the two halves of an "OnSettingChanged" value split at '?'; for example
            // "volume?10" arrives as type "volume" and value "10".
            SerialLog.E(" Setting changed type : " + type + " value : " + value);
        }

        /// <summary>
        /// The default behavior of this method is nothing. Virtual method.
        /// </summary>
        protected virtual void OnShow()
        {
            // Called when an "OnShow" event message arrives.
            SerialLog.E("OnShow");
        }

        /// <summary>
        /// The default behavior of this method is nothing. Virtual method.
        /// </summary>
        protected virtual void OnPreTerminate()
        {
            // Called when the ambient app sends the status "Exit", before termination, and not
            // from OnTerminate.
            SerialLog.E(" On Pre Terminate ");
        }


        /// <summary>
        /// Notification to indicate that the result of changing the intensity
        /// </summary>
        /// <param name="resultType">Result of <see cref="IntensityResultTypes"/></param>
        protected void NotiChangingIntensityResult(IntensityResultTypes resultType)
        {
            SerialLog.E("NotiChangingIntensityResult : " + resultType);

            // Each listed result maps to its own message type with no payload.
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
                    // Any other value, such as an integer cast to the enum type, throws instead of
                    // sending a message.
                    throw new Exception("Invalid intensity result type.");
            }
        }

        /// <summary>
        /// Notice music play status changed.
        /// </summary>
        /// <param name="isPlayed">true / false - Played or Stopped</param>
        protected void NotiMusicStatusChanged(bool isPlayed)
        {
            // The status goes through the control's OnUtilEvent as an app event, not as a message
            // to the ambient app.
            EContentAppEvent eventType = isPlayed ? EContentAppEvent.E_EVENT_MUSIC_PLAYED : EContentAppEvent.E_EVENT_MUSIC_STOPPED;
            SerialLog.E($"Music status : {isPlayed} , event : {eventType}");


            ContentAppEventArgs e = new ContentAppEventArgs();
            e.eventType = eventType;

            baseControl.OnUtilEvent(this, e);
        }

        /// <summary>
        /// Notification to Ambient that the content play was not completed.
        /// </summary>
        /// <param name="type">
        /// <br>E_UNKNOWN : Not specifying any specific reason.</br>
        /// <br>E_UNSUPPORTED_RESOLUTION : The content is unsupported media resolution.</br>
        /// <br>E_UNSUPPORTED_FORMAT : The content is unsupported media format.</br>
        /// </param>
        protected void NotiContentPlayError(EContentPlayErrorType type = EContentPlayErrorType.E_UNKNOWN)
        {
            // The type is only logged; every type sends E_MESSAGE_UNKNOWN with no payload.
            SerialLog.E("NotiDownloadState : " + type);

            baseControl.SendMessageToAmbientApp(EMessageToAmbientApp.E_MESSAGE_UNKNOWN, null);
        }


        /// <summary>
        /// Returns the absolute path to the settings file.
        /// </summary>
        /// <returns>The absolute path</returns>
        /// 
        [Obsolete("This method is obsolete. Please do NOT use it.")]
        protected string GetAppConfigPath()
        {
            // The path is built from the app id, for example an id of "myapp" gives
            // /home/owner/share/AmbientConfigs/myapp/Configfile.json; the file is not checked for
            // existence.
            var configPath = "/home/owner/share/AmbientConfigs/" + Tizen.Applications.Application.Current.ApplicationInfo.ApplicationId + "/Configfile.json";
            Console.WriteLine(" Config Path : " + configPath);

            HWLog.H("[HW][TOMATO][ContentAppBase] GetAppConfigPath ");

            return configPath;
        }


        /// <summary>
        /// Handles the message event.
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">sender data</param>
        private void OnMessage(object sender, MessageReceivedEventArgs e)
        {
            SerialLog.E("Message Get");

            HWLog.H("[HW][TOMATO][ContentAppBase] OnMessage ");

            // A missing event, message or key collection is logged and ignored.
            if (e == null
                || e.Message == null
                || e.Message.Keys == null)
            {
                SerialLog.E("wrong parameter.");
                return;
            }

            // Every key and value is logged before dispatch.
            foreach (var item in e.Message.Keys)
            {
                SerialLog.E(item + " : " + e.Message.GetItem(item));
            }

            // "Event" takes precedence, so a message that has both "Event" and "Status" is handled
            // only as an event.
            if (e.Message.TryGetItem("Event", out string eventItem))
            {
                ReceivedEventMessage(eventItem, e);
            }
            else if (e.Message.TryGetItem("Status", out string statusItem))
            {
                SerialLog.E("Event : " + statusItem);
                // "Exit" is the only status acted on; any other status is just logged.
                switch (statusItem)
                {
                    case "Exit":
                        OnPreTerminate();
                        break;
                }
            }
        }

        /// <summary>
        /// Handles the received event message.
        /// </summary>
        /// <param name="evt">event param</param>
        /// <param name="e">sender data</param>
        private void ReceivedEventMessage(string evt, MessageReceivedEventArgs e)
        {
            // Event names are matched exactly and case-sensitively; unknown events are ignored
            // without a log entry.
            switch (evt)
            {
                case "ConfigUpdate":
                    if (e.Message.TryGetItem("Value", out string jsonPath))
                    {
                        OnConfigUpdated(jsonPath);
                    }
                    else
                    {
                        OnConfigUpdated();
                    }
                    break;

                case "BgImageUpdate":
                    // The result of the lookup is not checked, so when "fontValue" is missing the
                    // default string value, null, goes to UpdateFontColor.
                    e.Message.TryGetItem("fontValue", out string value);
                    SerialLog.E("Font color : " + value);
                    baseControl.UpdateFontColor(value);
                    break;

                case "HighContrast":

                    if (e.Message.TryGetItem("Value", out string highContrastValue))
                    {
                        SerialLog.E("Value : " + highContrastValue);

                        switch (highContrastValue)
                        {
                            case "On":
                                OnHighContrastChanged(true);
                                break;

                            case "Off":
                                OnHighContrastChanged(false);
                                break;
                        }
                    }
                    break;

                case "MusicStatus":

                    if (e.Message.TryGetItem("Value", out string bgMusicValue))
                    {
                        SerialLog.E("Value : " + bgMusicValue);

                        switch (bgMusicValue)
                        {
                            case "RequestPlay":
                                // The control changes playback first, then the request is raised
                                // as an app event so the subclass also sees it.
                                baseControl.PlayMusicWithVolumeIncrease();
                                ContentAppEventArgs playArgs = new ContentAppEventArgs();
                                playArgs.eventType = EContentAppEvent.E_EVENT_REQUEST_MUSIC_PLAY;
                                baseControl.InvokeAppEventHandler(this, playArgs);
                                break;
                            case "RequestStop":
                                baseControl.StopMusicWithVolumeDecrease();
                                ContentAppEventArgs stopArgs = new ContentAppEventArgs();
                                stopArgs.eventType = EContentAppEvent.E_EVENT_REQUEST_MUSIC_STOP;
                                baseControl.InvokeAppEventHandler(this, stopArgs);
                                break;
                        }
                    }
                    break;

                case "TemplateAppKey":

                    // Wheel keys sent by message are raised with the same event type as keys from
                    // the window in OnKeyEventReceived, so handlers can't tell the two sources
                    // apart.
                    if (e.Message.TryGetItem("Value", out string wheelKeyValue))
                    {
                        SerialLog.E("Value : " + wheelKeyValue);

                        ContentAppEventArgs keyArgs = new ContentAppEventArgs();
                        keyArgs.eventType = EContentAppEvent.E_EVENT_KEY_RECEIVED;
                        keyArgs.value = wheelKeyValue;
                        baseControl.InvokeAppEventHandler(this, keyArgs);
                    }
                    break;

                case "MusicFeasibility":

                    if (e.Message.TryGetItem("Value", out string feasibility))
                    {
                        SerialLog.E("Value : " + feasibility);

                        // Only the exact strings "true" and "false" change the flag.
                        switch(feasibility)
                        {
                            case "true":
                                baseControl.MusicFeasibility = true;
                                break;
                            case "false":
                                baseControl.MusicFeasibility = false;
                                break;
                        }
                    }
                    break;

                case "finishtransition":
                    OnWindowTransitionEnd();
                    break;

                case "OnPause":
                    SerialLog.E("Message : OnPause");
                    // The overridden OnPause, and so any subclass override, runs before the
                    // control's paused flag is set.
                    OnPause();
                    baseControl.IsPaused = true;
                    break;

                case "OnResume":
                    SerialLog.E("Message : OnResume");
                    // Resuming clears both the paused and the forced-rendering flags after
                    // OnResume, including any subclass override, has run.
                    OnResume();
                    baseControl.IsPaused = false;
                    baseControl.IsForcedRendering = false;
                    break;

                case "OnIconified":
                    SerialLog.E("Message : OnIconified");
                    OnIconified();
                    break;

                case "OnEnteredTTS":
                    SerialLog.E("Message : OnEnteredTTS");
                    OnTTS(ETTSType.E_EVENT_ENTERED_TTS);
                    break;

                case "OnResumeTTS":
                    SerialLog.E("Message : OnResumeTTS");
                    OnTTS(ETTSType.E_EVENT_RESUME_TTS);
                    break;

                case "OnContentSetting":
                    SerialLog.E("Message : OnContentSetting");

                    if (e.Message.TryGetItem("Value", out string isModeOn))
                    {
                        SerialLog.E("Value : " + isModeOn);

                        switch (isModeOn)
                        {
                            case "On":
                                OnContentSettingMode(true);
                                break;
                            case "Off":
                                OnContentSettingMode(false);
                                break;
                        }
                    }
                    break;

                case "OnSettingChanged":

                    if (e.Message.TryGetItem("Value", out string valueParam))
                    {
                        SerialLog.E(" value param : " + valueParam);

                        // Only a value with exactly one '?' is passed on; "a?b?c" splits into
                        // three parts and no '?' gives one part, and both are ignored.
                        string[] splitStr = valueParam.Split('?');

                        if (splitStr.Length == 2)
                        {
                            OnSettingChanged(splitStr[0], splitStr[1]);
                        }
                    }
                    break;

                case "OnShow":
                    SerialLog.E("Message : " + evt);
                    OnShow();
                    break;

                case "OnIntensityChanged":
                    // The intensity is passed on as the raw string, without parsing or range
                    // check.
                    if (e.Message.TryGetItem("Value", out string intensityValue))
                    {
                        ContentAppEventArgs args = new ContentAppEventArgs();
                        args.eventType = EContentAppEvent.E_EVENT_INTENSITY_CHANGED;
                        args.value = intensityValue;
                        baseControl.InvokeAppEventHandler(this, args);
                    }
                    break;
            }
        }

        /// <summary>
        /// Handles the key event.
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">The event data</param>
        private void OnKeyEventReceived(object sender, Window.KeyEventArgs e)
        {
            SerialLog.E("");

            // Only key-down events are raised, so each press produces one event and releases are
            // ignored.
            if (e.Key.State == Key.StateType.Down)
            {
                SerialLog.E("e.Key.KeyPressedName : " + e.Key.KeyPressedName);
                ContentAppEventArgs args = new ContentAppEventArgs();
                args.eventType = EContentAppEvent.E_EVENT_KEY_RECEIVED;
                args.value = e.Key.KeyPressedName;
                baseControl.InvokeAppEventHandler(this, args);
            }
        }

        /// <summary>
        /// Sets key grab policy.
        /// </summary>
        private void InitKeyHandling()
        {
            try
            {
                // The window refuses focus and ignores key events; a failure is logged and key
                // handling setup simply stops there.
                Window.Instance.SetAcceptFocus(false);
                TVWindow.IgnoreKeyEvent(Window.Instance);
            }
            catch (Exception ex)
            {
                SerialLog.E(ex.ToString());
            }
        }

        /// <summary>
        /// Register keys that are not setting up as default.
        /// </summary>
        private void RegisterUnusedDefaultKey()
        {
            SerialLog.E("+++ RegisterUnusedDefaultKey +++");

            try
            {
                // The key is grabbed in topmost-position mode and shared, so other windows can
                // still grab it; a failure is only logged.
                TVWindow.GrabKey(Window.Instance, "XF863XSpeed", TVKeyGrabModes.TopmostPositionGrab | TVKeyGrabModes.Shared);
            }
            catch (Exception ex)
            {
                SerialLog.E(ex.ToString());
            }

            SerialLog.E("--- RegisterUnusedDefaultKey ---");
        }

        /// <summary>
        /// Revert keys policy to default.
        /// </summary>
        private void UnRegisterUnusedDefaultKey()
        {
            try
            {
                // The ungrab uses the same key name and modes as RegisterUnusedDefaultKey.
                TVWindow.UnGrabKey(Window.Instance, "XF863XSpeed", TVKeyGrabModes.TopmostPositionGrab | TVKeyGrabModes.Shared);
            }
            catch (Exception ex)
            {
                SerialLog.E(ex.ToString());
            }
        }


        private void TerminateOtherAppHandler(object sender, ApplicationTerminatedEventArgs e)
        {
            // A null event, running context or id all give null here and are rejected with a log
            // entry.
            var appId = e?.ApplicationRunningContext?.ApplicationId;
            if(string.IsNullOrEmpty(appId))
            {
                SerialLog.E("wrong parameter.");
                return;
            }

            SerialLog.E("Terminated app : " + appId + " , BrowserAppID : " + baseControl.BrowserAppID);

            // When the terminated app is the browser app the control tracks, this content app
            // exits too; the comparison is ordinal and case-sensitive.
            if (appId.Equals(baseControl.BrowserAppID))
            {
                ContentAppExitHandler();
            }
        }

        private void ContentAppExitHandler()
        {
            SerialLog.E("EXIT content app");
            // Also used as the callback passed to CheckAmbientAppRunning in OnCreate.
            Exit();
        }

        private void WindowResized(object sender, Window.ResizedEventArgs e)
        {
            SerialLog.E($"Window resized. Width : {e.WindowSize.Width} , Height  : {e.WindowSize.Height}");

            // Resizes before any launch data has been cached do nothing.
            if (baseControl.CachedAppControlReceivedEventArgs == null)
                return;

            try
            {
                // Remove all reserved key
                var keyList = baseControl.CachedAppControlReceivedEventArgs.ReceivedAppControl.ExtraData.GetKeys().ToList();
                foreach (var key in keyList)
                {
                    baseControl.CachedAppControlReceivedEventArgs.ReceivedAppControl.ExtraData.Remove(key);
                }

                // Add "WindowResized" reason
                baseControl.CachedAppControlReceivedEventArgs.ReceivedAppControl.ExtraData.Add("LaunchReason", "WindowResized");

                // Add changed window launch status
                string launchStatus = baseControl.GetCurrentOrientationByAngle();
                baseControl.CachedAppControlReceivedEventArgs.ReceivedAppControl.ExtraData.Add("WindowOrientation", launchStatus);

                SerialLog.E("Call OnAppControlReceived!!! launch value : " + launchStatus);

                // Call OnAppControlReceived method directly
                base.OnAppControlReceived(baseControl.CachedAppControlReceivedEventArgs);
            }
            catch (Exception ex)
            {
                // Only the exception message is logged; a failed resize leaves the cached data
                // partly rewritten.
                SerialLog.E(ex.Message);
            }
        }

        private void OnMusicPlaybackCompleted()
        {
            SerialLog.E("Music playback completed");

            // The datas field is null, so overrides can only tell this call apart by its
            // config_id.
            OnConfigUpdated("{\"config_id\":\"music_playback_completed\",\"datas\":null}");
        }

        private void ForcedRenderingHandler(bool rendering)
        {
            SerialLog.E($"Rendering ? {rendering}");

            // true resumes and false pauses; after the first resume, OnResume only reruns the base
            // resume and any override.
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
            SerialLog.E("Orientation changed to [" + orientation + "]");
            // For an orientation of "landscape" this builds
            // {"config_id":"orientation_changed","datas":{"orientation":"landscape"}}; the value
            // is inserted without escaping.
            string datas = $"{{\"config_id\":\"orientation_changed\",\"datas\":{{\"orientation\":\"{orientation}\"}}}}";

            OnConfigUpdated(datas);
        }

        private void PresentedCallback(int frameId)
        {
            // The frame id is the one given to AddFramePresentedCallback in OnCreate.
            SerialLog.E(string.Format("[PERF] ######## {0}", frameId));
        }
    }
}
