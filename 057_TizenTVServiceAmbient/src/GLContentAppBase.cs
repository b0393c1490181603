using System;
using Tizen.Applications;
using Tizen.Applications.Messages;
using Tizen.TV.NUI;
using Tizen.TV.Service.Ambient.Util;
using System.Collections.Generic; 
using System.Linq;
using static Tizen.TV.NUI.TVGLWindow;
using System.Threading;

namespace Tizen.TV.Service.Ambient
{
    /// <summary>
    /// Provides necessary methods, properties, and events for enabling a TVGL content app.
    /// </summary>
    public abstract class GLContentAppBase : TVGLApplication
    {
        private ContentAppBaseControl baseControl;

        /// <summary>
        /// Gets or sets the type of appearance effect, which is applied when the screen is first rendered during the ambient boot.
        /// Ambient contents can get this from the extra data of the appcontrol.
        /// Set this property in your OnCreate method.
        /// </summary>
        public ELaunchStyle FirstRender
        {
            get { return baseControl.FirstRender; }
            set { baseControl.FirstRender = value; }
        }

        /// <summary>
        /// True if the app is running by coldboot, false if the app is runing by not coldboot.
        /// </summary>
        public bool IsColdboot
        {
            get { return baseControl.IsColdboot; }
            private set { baseControl.IsColdboot = value; }
        }

        /// <summary>
        /// Version string for ambient framework.
        /// </summary>
        public string AmbientVersion
        {
            get { return baseControl.AmbientVersion; }
            private set { baseControl.AmbientVersion = value; }
        }

        /// <summary>
        /// User metadata of content description file.<br />
        /// This propperty is saved as a string value contained in JSON format.
        /// </summary>
        public string UserData
        {
            get { return baseControl.UserData; }
            private set { baseControl.UserData = value; }
        }

        /// <summary>
        /// Whether to possibility to play music or not.
        /// Content Launcher send this value to each content app.
        /// It's could be changed when system setting UI for ambient mode is enable or disable.
        /// This property is available after Tizen 5.0 M3.
        /// </summary>
        /// <since_tizen> 5.0 </since_tizen>
        public bool MusicFeasibility
        {
            get
            {
                return baseControl.MusicFeasibility;
            }
        }

        private bool isFirstResume = true;
        private bool isNeedToCreateDisplayRotateManager = false;

        /// <summary>
        /// Constructor
        /// </summary>
        public GLContentAppBase(int width = 1920, int height = 1080, bool isTransparent = true, string windowTitle = "GLContentApp", string windowClassName = "GLContentAppClass", int nSample = 1) : base(width, height, isTransparent, windowTitle, windowClassName, nSample)
        {
            baseControl = new ContentAppBaseControl();
            // The context captured here is the one current while the constructor runs, which is
            // assumed to be the UI thread's.
            baseControl.UIContext = SynchronizationContext.Current;
        }

        /// <summary>
        /// Play audio file with path at speaker.
        /// Only files in the ambient folder of the content app can be played.
        /// This function is deprecated, should use PlayAudioFromTheme() instead for memory optimization.
        /// Calling this function might cause your content to be killed in the low mem env.
        /// </summary>
        /// <param name="path">[In] Path of file to play.</param>
        /// <param name="isLooping">[In] If the value is true, the audio file is played repeatedly.</param>
        /// <seealso cref="PlayAudio"/>
        public void PlayAudio(string path, bool isLooping)
        {
            HWLog.H("[HW][TOMATO][ContentAppBase] PlayAudio ");

            // Playback is handed straight to baseControl, and no path check is made here.
            baseControl.PlayMusic(path, isLooping);

            return;
        }

        /// <summary>
        /// Stop playing audio.
        /// </summary>
        /// <seealso cref="StopAudio"/>
        public void StopAudio()
        {
            HWLog.H("[HW][TOMATO][ContentAppBase] StopAudio ");

            baseControl.StopMusic();

            return;
        }

        /// <summary>
        /// Get the color of dim.
        /// This dim color is determined by Content Launcher, so content app can display bitmap accordingly.
        /// </summary>
        public EFontStyle GetFontColor()
        {
            HWLog.H("[HW][TOMATO][ContentAppBase] GetFontColor ");
            return baseControl.FontColor;
        }

        /// <summary>
        /// Send to the service content app that first rendering finished.
        /// </summary>
        public void NotiFirstRenderFinished()
        {
            SerialLog.E("NotiFirstRenderFinished");
            baseControl.SendMessageToAmbientApp(EMessageToAmbientApp.E_MESSAGE_FIRST_RENDERING_FINISH);
        }

        /// <summary>
        /// Finish the service content app setting mode and notify the result.
        /// </summary>
        /// <param name="isCompleted">[In] Dependency result.</param>
        public void NotiSettingModeFinished(bool isCompleted)
        {
            SerialLog.E("NotiSettingModeFinished : " + isCompleted);
            // A true result sends SETTING_MODE_FINISH and a false result sends
            // SETTING_MODE_CANCEL.
            var msgBody = isCompleted ? EMessageToAmbientApp.E_MESSAGE_SETTING_MODE_FINISH : EMessageToAmbientApp.E_MESSAGE_SETTING_MODE_CANCEL;
            baseControl.SendMessageToAmbientApp(msgBody);
        }

        /// <summary>
        /// Notify message to the service content app about the download state.
        /// </summary>
        /// <param name="downloadType">[In] Download result message type.</param>
        public void NotiDownloadState(EDownloadType downloadType)
        {
            SerialLog.E("NotiDownloadState : " + downloadType);
            // Download types other than the three listed send nothing.
            switch (downloadType)
            {
                case EDownloadType.E_MESSAGE_NEED_DOWNLOAD:
                    baseControl.SendMessageToAmbientApp(EMessageToAmbientApp.E_MESSAGE_NEED_DOWNLOAD);
                    break;
                case EDownloadType.E_MESSAGE_DOWNLOAD_SUCCESS:
                    baseControl.SendMessageToAmbientApp(EMessageToAmbientApp.E_MESSAGE_DOWNLOAD_SUCCESS);
                    break;
                case EDownloadType.E_MESSAGE_DOWNLOAD_FAIL:
                    baseControl.SendMessageToAmbientApp(EMessageToAmbientApp.E_MESSAGE_DOWNLOAD_FAIL);
                    break;
            }
        }

        /// <summary>
        /// Notify message to the content app about configuration change.
        /// Configuration is represented in the JSON format.
        /// </summary>
        /// <param name="json">[In] Configuration strings in JSON format.</param>
        public bool NotiConfigChanged(string json)
        {
            return baseControl.NotiConfigChanged(json);
        }

        /// <summary>
        /// This method is the main entry point of the application.
        /// Please proceed initial operation and create the resource, especially that needs the Context.
        ///
        /// NOTICE : Do not change the behavior of base function.
        /// </summary>
        protected override void OnCreate()
        {
            base.OnCreate();

            SerialLog.E("[TOMATO] OnCreate ");
            HWLog.H("[HW][TOMATO][ContentAppBase] OnCreate ");
            // ContentAppExitHandler is passed so the control can close this app. The same handler
            // runs when the tracked browser app terminates.
            baseControl.CheckAmbientAppRunning(ContentAppExitHandler);

            GetTVGLWindow().AddAuxiliaryHint("wm.hwc.window", "2");
            GetTVGLWindow().AddAuxiliaryHint("wm.comp.win.effect.enable", "1");
            GetTVGLWindow().AddAuxiliaryHint("wm.comp.win.effect.style", "fade_slow");

            // The window is lowered before it is shown, so it appears beneath whatever is already
            // on screen.
            GetTVGLWindow().Lower();
            GetTVGLWindow().Show();

            SerialLog.E(" Create API");

            baseControl.InitBackgroundMusic(OnMusicPlaybackCompleted);

            baseControl.RegisterAppEventHandler(OnEvent);

            AppDomain currentDomain = AppDomain.CurrentDomain;
            // The unhandled-exception handler is added to the current domain and is never removed
            // in this class.
            currentDomain.UnhandledException += new UnhandledExceptionEventHandler(baseControl.ExceptionHandler);

            // TryGetValue overwrites this value, so the empty start only matters when the metadata
            // dictionary is null.
            string value = string.Empty;
            // The metadata value decides the rotation mode. "true" or "rotation_all" lets the
            // window take all four orientations and re-launch on resize. "rotation_only_fx"
            // disables the window transform and reports orientation through OnConfigUpdated. Any
            // other value, or no entry, leaves rotation off.
            if (Tizen.Applications.Application.Current.ApplicationInfo.Metadata?.TryGetValue("http://developer.quavilor.com/tizen/metadata/support-ambient-screen-rotation", out value) == true)
            {
                if (value == "true" || value == "rotation_all")
                {
                    SerialLog.E("AddAvailableOrientation");
                    GetTVGLWindow().AddAvailableOrientation(TVGLWindow.WindowOrientation.Landscape);
                    GetTVGLWindow().AddAvailableOrientation(TVGLWindow.WindowOrientation.Portrait);
                    GetTVGLWindow().AddAvailableOrientation(TVGLWindow.WindowOrientation.LandscapeInverse);
                    GetTVGLWindow().AddAvailableOrientation(TVGLWindow.WindowOrientation.PortraitInverse);

                    GetTVGLWindow().Resized += WindowResized;

                    isNeedToCreateDisplayRotateManager = true;
                    // Forced rendering is wired only in the full-rotation mode, so
                    // OrientationChangedHandler and ForcedRenderingHandler are never both
                    // subscribed by this method.
                    baseControl.ForcedRendering += ForcedRenderingHandler;
                }
                else if (value == "rotation_only_fx")
                {
                    GetTVGLWindow().AddAuxiliaryHint("wm.policy.win.screencontrol.transform", "disable");
                    isNeedToCreateDisplayRotateManager = true;
                    baseControl.OrientationChanged += OrientationChangedHandler;
                }
            }

            if (Tizen.Applications.Application.Current.ApplicationInfo.Metadata?.TryGetValue("http://developer.quavilor.com/tizen/metadata/need-ambient-rotation-effect", out value) == true &&
                value == "true")
            {
                SerialLog.E("Add window hint : wm.screencontroller.rotation.effect , dim");
                GetTVGLWindow().AddAuxiliaryHint("wm.screencontroller.rotation.effect", "dim");
            }
        }

        /// <summary>
        /// This method is invoked before going back button or home key is pressed.
        /// So please proceed the last operation with resource release.
        ///
        /// NOTICe : Do not change the behavior of base function.
        /// </summary>
        protected override void OnTerminate()
        {
            SerialLog.E("OnTerminate");
            HWLog.H("[HW][TOMATO][ContentAppBase] OnTerminate ");

            // All three handlers are removed whichever mode subscribed them. Removing a handler
            // that was never added is a no-op for C# events.
            GetTVGLWindow().Resized -= WindowResized;
            baseControl.ForcedRendering -= ForcedRenderingHandler;
            baseControl.OrientationChanged -= OrientationChangedHandler;
            baseControl.DestroyDisplayRotateManager();

            // The launch timer and the token are stopped before the music and message handling are
            // torn down. OnIconified does the same first two steps.
            baseControl.StopLaunchTimer();
            baseControl.CancelToken();

            baseControl.StopMusic();

            baseControl.FinishMessageHandling(OnMessage);

            UnRegisterUnusedDefaultKey();

            // This balances the subscription made on the first OnResume. If the app never resumed,
            // the removal simply has no effect.
            ApplicationManager.ApplicationTerminated -= TerminateOtherAppHandler;

            // The base terminate runs last, after every resource held through baseControl has been
            // released.
            base.OnTerminate();
        }

        /// <summary>
        /// This is run immediately when a bundle is delivered to this app.
        /// Should use base.OnAppControlReceived(e) before proceeding some operation.
        /// </summary>
        /// <param name="e">[IN] Event handler instance.</param>
        protected override void OnAppControlReceived(AppControlReceivedEventArgs e)
        {
            // A resize re-enters this method with the cached launch arguments, and WindowResized
            // stamps them with LaunchReason "WindowResized". Returning here keeps that re-entry
            // from running the base handler, message handling, key setup and the launch timer a
            // second time.
            if (e.ReceivedAppControl.ExtraData.TryGet("LaunchReason", out string launchReason) && launchReason == "WindowResized")
            {
                SerialLog.E("Window Resized, not Normal Launch");
                return;
            }

            base.OnAppControlReceived(e);

            SerialLog.E("[TOMATO] OnAppControlReceived ");
            HWLog.H("[HW][TOMATO][ContentAppBase] OnAppControlReceived ");

            // A RESET command returns after the base handler but before the orientation is added
            // or the control handles the launch data.
            if (e.ReceivedAppControl.ExtraData.TryGet("command", out string commandData))
            {
                if (commandData == "RESET")
                {
                    SerialLog.E(" Reset Case, not Normal Launch");
                    return;
                }
            }

            // The orientation is added before HandleAppControlReceivedEventArgs so the control
            // sees it together with the rest of the launch data.
            e.ReceivedAppControl.ExtraData.Add("WindowOrientation", baseControl.GetCurrentOrientationByAngle());
            baseControl.HandleAppControlReceivedEventArgs(e);

            // A stand-alone launch stops here, so it gets no template hint, no host message
            // handling, no focus change and no launch timer.
            if (e.ReceivedAppControl.ExtraData.TryGet("StandAlone", out string standAlone))
            {
                if (standAlone == "true")
                    return;
            }

            if (!baseControl.IsSupportLifeStyleBrowser)
            {
                GetTVGLWindow().AddAuxiliaryHint("wm.ambient.app.type", "template");
            }
            baseControl.InitMessageHandling(OnMessage);

            InitKeyHandling();

            // A failure to read the application id or start the launch timer is only logged, so
            // the launch that has already been set up above still stands.
            try
            {
                string appId = Tizen.Applications.Application.Current.ApplicationInfo.ApplicationId;
                baseControl.StartLaunchTimer(appId);
            }
            catch (Exception ex)
            {
                SerialLog.E(ex.ToString());
            }
        }

        /// <summary>
        /// This method is called when this app running State change to Resume State.
        /// Main Application view holds input focus. So please proceed behavior for starting animation or sound and so on.
        /// Please proceed general operations that are performed when the application is in the foreground.
        /// For example, you may work on opening the exclusive-use sensor device or on starting the animation playing.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            SerialLog.E("OnResume");

            // The key grab, the termination subscription and the rotate manager are set up only on
            // the first resume. Later resumes, including ones from host OnResume messages and
            // forced rendering, skip them.
            if(isFirstResume == true)
            {
                RegisterUnusedDefaultKey();
                ApplicationManager.ApplicationTerminated += TerminateOtherAppHandler;

                // The flag is set in OnCreate only for rotation-enabled metadata. It is cleared
                // after use so the manager is created once.
                if (isNeedToCreateDisplayRotateManager == true)
                {
                    // The manager is created on the first resume rather than in OnCreate.
                    // OnTerminate destroys it without checking whether it was ever created.
                    baseControl.CreateDisplayRotateManager();
                    isNeedToCreateDisplayRotateManager = false;
                }

                isFirstResume = false;
            }
        }

        /// <summary>
        /// This method is called when this app running State change to Pause State.
        /// This app still alive, but lose keyboard input focus.
        /// If non-template contents are running, onpause function will not be called.
        /// Please proceed pause operation. (for example , strop or suspend animation)
        /// </summary>
        protected override void OnPause()
        {
            base.OnPause();
            SerialLog.E("OnPause");
        }

        protected virtual void OnHighContrastChanged(bool isHighContrast)
        {
            SerialLog.E(" High contrast changed : " + isHighContrast);
        }

        protected virtual void OnConfigUpdated()
        {
            SerialLog.E(" OnConfigUpdated");
        }

        /// <summary>
        /// This function is called when platform required to config update to this content.
        /// Configuration is represented in the JSON format.
        /// </summary>
        /// <param name="json">[In] Configuration strings in JSON format.</param>
        protected virtual void OnConfigUpdated(string json)
        {
            SerialLog.E("OnConfigUpdated : " + json);
        }

        protected virtual void OnIconified()
        {
            SerialLog.E(" OnIconified");

            // Iconifying stops the launch timer and the token and lowers the window, but it leaves
            // the music and message handling running.
            baseControl.StopLaunchTimer();
            baseControl.CancelToken();
            GetTVGLWindow().Lower();
        }

        /// <summary>
        /// Signal the generated event related to the change of the content of any state.
        /// </summary>
        /// <param name="sender">This is the same object as that which called the delegate.</param>
        /// <param name="e">[In] In this argument, call the invoked content state.</param>
        protected virtual void OnEvent(object sender, ContentAppEventArgs e)
        {
            SerialLog.E(string.Format("Event Type : {0}, value : {1}", e.eventType, e.value));
            HWLog.H("[HW][TOMATO][ContentAppBase] OnEvent ");
        }

        protected virtual void OnWindowTransitionEnd()
        {
            SerialLog.E(" On Window Transiton End");
        }

        /// <summary>
        /// This function should proceed TTS related operations.
        /// Method is called by following conditions.
        /// 1) When the service app enters the TTS mode
        /// 2) When to return from the other launch mode. (for example, from the Group launch)
        /// </summary>
        protected virtual void OnTTS(ETTSType type)
        {
            SerialLog.E(" TTS TYPE : " + type);
        }

        /// <summary>
        /// This function is called when service app enters the content setting mode.
        /// isOn value will be true when entering the setting mode, and false when quitting.
        /// </summary>
        protected virtual void OnContentSettingMode(bool isOn)
        {
            SerialLog.E(" Content Setting Mode isOn : " + isOn);
        }

        /// <summary>
        /// This function is called when each setting option is changed while service app displaying setting UI.
        /// Platform app decide ambient content setting options.
        /// It is consist of type and value.
        /// So user can display group of screen saver or do some other work.
        /// </summary>
        /// <param name="type">Changed setting option type.</param>
        /// <param name="value">Changed setting value.</param>
        protected virtual void OnSettingChanged(string type, string value)
        {
            SerialLog.E(" Setting changed type : " + type + " value : " + value);
        }
        /// <summary>
        /// This function is called when content app receive pre-terminate event.
        ///
        /// 1) When the user pressed Back key
        /// 2) when the user pressed Home key
        /// 3) When content dependancy is changed.
        /// 4) When the content app does not meet resource requirement.
        /// </summary>
        protected virtual void OnPreTerminate()
        {
            SerialLog.E(" OnPreTerminate ");
        }

        /// <summary>
        /// Send to the service content app the result of changing intenstiy.
        /// </summary>
        protected void NotiChangingIntensityResult(IntensityResultTypes resultType)
        {
            SerialLog.E("NotiChangingIntensityResult : " + resultType);
            switch (resultType)
            {
                case IntensityResultTypes.Success:
                    baseControl.SendMessageToAmbientApp(EMessageToAmbientApp.E_MESSAGE_SUCCEED_CHANGING_INTENSITY);
                    break;
                case IntensityResultTypes.FailMax:
                    baseControl.SendMessageToAmbientApp(EMessageToAmbientApp.E_MESSAGE_INTENSITY_MAX);
                    break;
                case IntensityResultTypes.FailMin:
                    baseControl.SendMessageToAmbientApp(EMessageToAmbientApp.E_MESSAGE_INTENSITY_MIN);
                    break;
                // Any value outside the three handled results throws instead of sending a message.
                default:
                    throw new Exception("Invalid intensity result type.");
            }
        }

        /// <summary>
        /// Notifies that the status of background music has changed.
        /// </summary>
        protected void NotiMusicStatusChanged(bool isPlayed)
        {
            EContentAppEvent eventType = isPlayed ? EContentAppEvent.E_EVENT_REQUEST_MUSIC_PLAY : EContentAppEvent.E_EVENT_REQUEST_MUSIC_STOP;
            SerialLog.E($"Music status : {isPlayed} , event : {eventType}");
            ContentAppEventArgs arg = new ContentAppEventArgs();
            arg.eventType = eventType;
            // This raises the app event through the control's utility path. It does not start or
            // stop playback itself.
            baseControl.OnUtilEvent(this, arg);
        }

        /// <summary>
        /// Send to the service content app that content has occurred an error.
        /// </summary>
        protected void NotiContentPlayError(EContentPlayErrorType type = EContentPlayErrorType.E_UNKNOWN)
        {
            SerialLog.E("NotiDownloadState : " + type);
            // Every error type is reported as the same UNKNOWN message. The type is only logged.
            baseControl.SendMessageToAmbientApp(EMessageToAmbientApp.E_MESSAGE_UNKNOWN);
        }

        /// <summary>
        /// Get ambient root path for content
        /// </summary>
        [Obsolete("This method is obsolete. Please do NOT use it.")]
        protected string GetAppConfigPath()
        {
            string path = "/home/owner/share/AmbientConfigs/" + Tizen.Applications.Application.Current.ApplicationInfo.ApplicationId + "/Configfile.json";
            Console.WriteLine(" Config Path : " + path);

            HWLog.H("[HW][TOMATO][TemplateAppBase] GetAppConfigPath ");
            return path;
        }

        private void OnMessage(object sender, MessageReceivedEventArgs e)
        {
            SerialLog.E(" Message Get");
            HWLog.H("[HW][TOMATO][ContentAppBase] OnMessage ");

            // A message that is null, has a null payload or has null keys is logged and dropped.
            if (e == null || e.Message == null || e.Message.Keys == null)
            {
                SerialLog.E("wrong parameter.");
                return;
            }

            foreach (string key in e.Message.Keys)
            {
                SerialLog.E(key + " : " + global::System.Convert.ToString(e.Message.GetItem(key)));
            }
            
            // An "Event" key takes priority. A "Status" key is read only when no event is present,
            // and only "Exit" acts on it.
            if (e.Message.TryGetItem("Event", out string evt))
            {
                ReceivedEventMessage(evt, e);
            }
            else if (e.Message.TryGetItem("Status", out string status))
            {
                SerialLog.E("Event : " + status);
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
            switch (evt)
            {
                case "ConfigUpdate":
                    {
                        if (e.Message.TryGetItem("Value", out string cnfString))
                        {
                            OnConfigUpdated(cnfString);
                        }
                        else
                        {
                            OnConfigUpdated();
                        }
                        break;
                    }
                case "BgImageUpdate":
                    {
                        // A missing fontValue still goes to UpdateFontColor. The out variable is
                        // then null.
                        e.Message.TryGetItem("fontValue", out string font);
                        SerialLog.E("Font color : " + font);
                        baseControl.UpdateFontColor(font);
                        break;
                    }
                case "HighContrast":
                    {
                        if (e.Message.TryGetItem("Value", out string value))
                        {
                            SerialLog.E("Value : " + value);
                            // Only the exact strings "On" and "Off" call the hook. Any other value
                            // is logged and ignored.
                            if (value == "On")
                            {
                                OnHighContrastChanged(true);
                            }
                            else if (value == "Off")
                            {
                                OnHighContrastChanged(false);
                            }
                        }
                        break;
                    }
                case "MusicStatus":
                    {
                        if (e.Message.TryGetItem("Value", out string value))
                        {
                            // Host music requests play or stop the music with a volume ramp before
                            // the app event is raised, so handlers see the new playback state.
                            if (value == "RequestPlay")
                            {
                                baseControl.PlayMusicWithVolumeIncrease();
                                ContentAppEventArgs args = new ContentAppEventArgs();
                                args.eventType = EContentAppEvent.E_EVENT_REQUEST_MUSIC_PLAY;
                                baseControl.InvokeAppEventHandler(this, args);
                            }
                            else if (value == "RequestStop")
                            {
                                baseControl.StopMusicWithVolumeDecrease();
                                ContentAppEventArgs args = new ContentAppEventArgs();
                                args.eventType = EContentAppEvent.E_EVENT_REQUEST_MUSIC_STOP;
                                baseControl.InvokeAppEventHandler(this, args);
                            }
                        }
                        break;
                    }
                case "TemplateAppKey":
                    {
                        if (e.Message.TryGetItem("Value", out string key))
                        {
                            SerialLog.E("Value : " + key);
                            ContentAppEventArgs args = new ContentAppEventArgs();
                            args.eventType = EContentAppEvent.E_EVENT_KEY_RECEIVED;
                            args.value = key;
                            baseControl.InvokeAppEventHandler(this, args);
                        }
                        break;
                    }
                case "MusicFeasibility":
                    {
                        if (e.Message.TryGetItem("Value", out string value))
                        {
                            SerialLog.E("Value : " + value);
                            // The property keeps its previous value unless the host sends exactly
                            // "true" or "false".
                            if (value == "true")
                            {
                                baseControl.MusicFeasibility = true;
                            }
                            else if (value == "false")
                            {
                                baseControl.MusicFeasibility = false;
                            }
                        }
                        break;
                    }
                case "finishtransition":
                    {
                        OnWindowTransitionEnd();
                        break;
                    }
                // Host pause and resume messages call the base lifecycle methods directly. The
                // overrides in this class do not run, so the first-resume setup is not repeated.
                case "OnPause":
                    {
                        SerialLog.E("Message : OnPause");
                        base.OnPause();
                        baseControl.IsPaused = true;
                        break;
                    }
                case "OnResume":
                    {
                        SerialLog.E("Message : OnResume");
                        base.OnResume();
                        baseControl.IsPaused = false;
                        // A host resume clears forced rendering, so later rendering follows the
                        // host state again.
                        baseControl.IsForcedRendering = false;
                        break;
                    }
                case "OnIconified":
                    {
                        SerialLog.E("Message : OnIconified");
                        OnIconified();
                        break;
                    }
                case "OnEnteredTTS":
                    {
                        SerialLog.E("Message : OnEnteredTTS");
                        OnTTS(ETTSType.E_EVENT_ENTERED_TTS);
                        break;
                    }
                case "OnResumeTTS":
                    {
                        SerialLog.E("Message : OnResumeTTS");
                        OnTTS(ETTSType.E_EVENT_RESUME_TTS);
                        break;
                    }
                case "OnContentSetting":
                    {
                        SerialLog.E("Message : OnContentSetting");
                        if (e.Message.TryGetItem("Value", out string value))
                        {
                            SerialLog.E("Value : " + value);
                            if (value == "On")
                            {
                                OnContentSettingMode(true);
                            }
                            else if (value == "Off")
                            {
                                OnContentSettingMode(false);
                            }
                        }
                        break;
                    }
                case "OnSettingChanged":
                    {
                        if (e.Message.TryGetItem("Value", out string value))
                        {
                            SerialLog.E(" value param : " + value);
                            // The value is expected as "type?value". Anything that splits into
                            // zero, one, or more than two parts is dropped silently, including
                            // values that contain a second '?'.
                            var pairString = value.Split('?');
                            if (pairString.Length == 2)
                            {
                                OnSettingChanged(pairString[0], pairString[1]);
                            }
                        }
                        break;
                    }
                case "OnIntensityChanged":
                    {
                        if (e.Message.TryGetItem("Value", out string value))
                        {
                            ContentAppEventArgs args = new ContentAppEventArgs();
                            args.eventType = EContentAppEvent.E_EVENT_INTENSITY_CHANGED;
                            args.value = value;
                            baseControl.InvokeAppEventHandler(this, args);
                        }
                        break;
                    }
                default:
                    break;
            }
        }

        private void InitKeyHandling()
        {
            // The window refuses focus. Keys reach the app through host "TemplateAppKey" messages
            // instead.
            GetTVGLWindow().SetAcceptFocus(false);
        }

        private void RegisterUnusedDefaultKey()
        {
            try
            {
                SerialLog.E(" Register unused Key 3xSpeed");
                // The key is grabbed in shared managed and exclusive modes, likely so this window
                // consumes it. Grab failures are logged and do not stop the resume.
                GetTVGLWindow().GrabKey("XF863XSpeed", TVKeyGrabModes.ManagedModeShared | TVKeyGrabModes.ExclusiveModeShared);
            }
            catch (Exception e)
            {
                SerialLog.E(e.ToString());
            }
        }

        private void UnRegisterUnusedDefaultKey()
        {
            try
            {
                // Ungrab failures are logged so termination keeps going. This runs even when the
                // first resume, and therefore the grab, never happened.
                GetTVGLWindow().UnGrabKey("XF863XSpeed", TVKeyGrabModes.ManagedModeShared | TVKeyGrabModes.ExclusiveModeShared);
            }
            catch (Exception e)
            {
                SerialLog.E(e.ToString());
            }
        }

        private void TerminateOtherAppHandler(object sender, ApplicationTerminatedEventArgs e)
        {
            // A termination with no readable application id is ignored. Only the browser app
            // recorded by baseControl makes this app exit.
            string appId = e?.ApplicationRunningContext?.ApplicationId;
            if(string.IsNullOrEmpty(appId))
            {
                SerialLog.E("wrong parameter.");
                return;
            }

            SerialLog.E("Terminated app : " + appId + " , BrowserAppID : " + baseControl.BrowserAppID);
            if (appId.Equals(baseControl.BrowserAppID))
            {
                ContentAppExitHandler();
            }
        }

        private void ContentAppExitHandler()
        {
            SerialLog.E("EXIT content app");
            Exit();
        }

        private void WindowResized(object sender, ResizedEventArgs e)
        {
            SerialLog.E(string.Format("Window resized. Width : {0} , Height  : {1}", e.WindowSize.Width, e.WindowSize.Height));

            // Without a cached launch there is nothing to replay, so a resize that arrives before
            // the first app control is ignored.
            if (baseControl.CachedAppControlReceivedEventArgs == null)
                return;

            try
            {
                // The keys are copied to a list before the loop because removing entries while
                // enumerating the live key collection would change it mid-iteration.
                List<string> keyList = baseControl.CachedAppControlReceivedEventArgs.ReceivedAppControl.ExtraData.GetKeys().ToList();

                // Every key is cleared, so the re-entered OnAppControlReceived sees only
                // LaunchReason and WindowOrientation and none of the original launch data.
                foreach (string key in keyList)
                {
                    baseControl.CachedAppControlReceivedEventArgs.ReceivedAppControl.ExtraData.Remove(key);
                }

                baseControl.CachedAppControlReceivedEventArgs.ReceivedAppControl.ExtraData.Add("LaunchReason", "WindowResized");

                string curOrientation = baseControl.GetCurrentOrientationByAngle();
                baseControl.CachedAppControlReceivedEventArgs.ReceivedAppControl.ExtraData.Add("WindowOrientation", curOrientation);

                SerialLog.E("Call OnAppControlReceived!!! launch value : " + curOrientation);
                // This call returns at the LaunchReason check, so only the orientation added above
                // reaches the cached arguments.
                OnAppControlReceived(baseControl.CachedAppControlReceivedEventArgs);
            }
            catch (Exception err)
            {
                SerialLog.E(err.Message);
            }
        }

        private void OnMusicPlaybackCompleted()
        {
            SerialLog.E("Music playback completed");
            // Playback completion is reported as a config update with config_id
            // "music_playback_completed" and null datas, so apps handle it in
            // OnConfigUpdated(string).
            OnConfigUpdated("{\"config_id\":\"music_playback_completed\",\"datas\":null}");
        }

        private void ForcedRenderingHandler(bool rendering)
        {
            SerialLog.E($"Rendering ? {rendering}");
            if (rendering)
            {
                // Forced rendering toggles the base pause and resume, bypassing this class's
                // OnResume and OnPause logic.
                base.OnResume();
            }
            else
            {
                base.OnPause();
            }
        }

        private void OrientationChangedHandler(string orientation)
        {
            SerialLog.E("Orientation changed to [" + orientation + "]");
            // The orientation is inserted without escaping. For example, "portrait" produces
            // {"config_id":"orientation_changed","datas":{"orientation":"portrait"}}.
            string JSON = "{\"config_id\":\"orientation_changed\",\"datas\":{\"orientation\":\"" + orientation + "\"}}";
            OnConfigUpdated(JSON);
        }
    }
}
