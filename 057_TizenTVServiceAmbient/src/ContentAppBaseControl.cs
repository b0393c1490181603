/*
 * Coordinates an ambient TV content app with a companion browser app. It parses launch arguments
 * into font, launch-style and music settings, and sends music, launch and configuration events to
 * the browser app over a message port named "AmbientMessage". It also turns display-rotation
 * callbacks into orientation events and forced-rendering requests. The constructor picks the
 * browser app ID from the platform version. InitBackgroundMusic must run before
 * HandleAppControlReceivedEventArgs, MusicFeasibility or any music call, because they all use
 * musicUtil.
 */
using System;

using Tizen.Applications;
using Tizen.Applications.Messages;
using Tizen.TV.Application.Window;

using System.Collections.Generic;
using System.Threading;
using System.Timers;

using Definitions = Tizen.TV.Service.Ambient.Util.Definitions;
using BGMusicUtil = Tizen.TV.Service.Ambient.Util.BGMusicUtil;
using StandardLog = Tizen.TV.Service.Ambient.Util.StandardLog;
using SerialLog = Tizen.TV.Service.Ambient.Util.SerialLog;
using HWLog = Tizen.TV.Service.Ambient.Util.HWLog;
using CheckFontStyleUtil = Tizen.TV.Service.Ambient.Util.CheckFontStyleUtil;

namespace Tizen.TV.Service.Ambient
{
    internal class ContentAppBaseControl
    {
        /// <summary>
        /// Called through UIContext only when CheckAmbientAppRunning finds that the browser app is
        /// not running.
        /// </summary>
        public delegate void CheckAmbientAppRunningHandler();

        /// <summary>
        /// CheckAmbientAppRunning posts to this context, but nothing here assigns it, so the owner
        /// must set it before that check can find the browser app absent.
        /// </summary>
        internal SynchronizationContext UIContext;
        internal AppControlReceivedEventArgs CachedAppControlReceivedEventArgs = null;

        /// <summary>
        /// Delegate type for forced-rendering.
        /// <para>The ambient application can notify its status to idle by calling EnterIdleState method.</para>
        /// <para>EnterIdleState method requests forced rendering when it is destroyed or resumed.</para>
        /// <para>ForcedRenderingHandler is a function for forced-rendering.</para>
        /// <para>For example, the function calls nuiApplication:Render() to delay the destruction or resume of ambient application.</para>
        /// </summary>
        /// <param name="rendering">
        /// True to keep rendering.
        /// </param>
        public delegate void ForcedRenderingHandler(bool rendering);

        /// <summary>
        /// Receives one of "Landscape", "Portrait", "LandscapeInverse" or "PortraitInverse".
        /// </summary>
        public delegate void OrientationChangedHandler(string orientation);

        /// <summary>
        /// Delegate invoked when forced rendering is requested or released while the display rotates.
        /// </summary>
        internal event ForcedRenderingHandler ForcedRendering;

        /// <summary>
        /// Delegate invoked when orientation of the device is changed.
        /// </summary>
        internal event OrientationChangedHandler OrientationChanged;

        /// <summary>
        /// Filled through RegisterAppEventHandler and raised through InvokeAppEventHandler, for
        /// example after UpdateFontColor.
        /// </summary>
        private event EventHandler<ContentAppEventArgs> AppEventHandler;

        /// <summary>
        /// Remembers the receive callback so SendMessageToAmbientApp can rebuild a port that
        /// stopped listening; FinishMessageHandling clears it so a deliberate shutdown is not
        /// undone.
        /// </summary>
        private event EventHandler<MessageReceivedEventArgs> OnMessageHandler;

        /// <summary>
        /// Null until InitMessageHandling succeeds and again after FinishMessageHandling.
        /// </summary>
        private Tizen.Applications.Messages.MessagePort msgPort;

        /// <summary>
        /// Set true by the "FirstRenderPause" launch style; OnDisplayRotated manages forced
        /// rendering only while this is true.
        /// </summary>
        internal bool IsPaused { get; set; } = false;

        /// <summary>
        /// True between a ForcedRendering(true) call and its matching ForcedRendering(false), so
        /// each request is released once.
        /// </summary>
        internal bool IsForcedRendering { get; set; } = false;

        /// <summary>
        /// Stays invalid until the first app control is parsed, which resets it to black.
        /// </summary>
        internal EFontStyle FontColor = EFontStyle.E_INVALID_FONT;
        internal ELaunchStyle FirstRender = ELaunchStyle.E_LAUNCH_NORMAL;

        internal bool IsColdboot = false;
        internal string AmbientVersion = null;
        internal string UserData = null;

        /// <summary>
        /// Forwards to musicUtil, so it throws if InitBackgroundMusic has not run yet.
        /// </summary>
        internal bool MusicFeasibility
        {
            get { return musicUtil.MusicFeasibility; }
            set { musicUtil.MusicFeasibility = value; }
        }

        /// <summary>
        /// Target app for every message and running check; the constructor switches it on platform
        /// 6.5 or later.
        /// </summary>
        internal string BrowserAppID = "org.tizen.ambientapp";
        internal bool IsSupportLifeStyleBrowser = false;

        private BGMusicUtil musicUtil;

        /// <summary>
        /// Guards creation and disposal of launchTimer, because Elapsed runs on a thread-pool
        /// thread while StartLaunchTimer and StopLaunchTimer may run on another.
        /// </summary>
        private readonly object launchTimerLockObj = new object();
        private global::System.Timers.Timer launchTimer;
        /// <summary>
        /// Exists only while the launch polling loop runs; CancelToken cancels it.
        /// </summary>
        private CancellationTokenSource cts;

        private DisplayRotateManager rotateManager;
        /// <summary>
        /// Latch that allows one orientation check per rotation; it is reset only when a callback
        /// reports a direction that is neither clockwise nor counterclockwise.
        /// </summary>
        private bool hasCheckedOver45DegreesRotation = false;

        /// <summary>
        /// App whose foreground state the launch timer polls.
        /// </summary>
        private string currentAppId;

        //
        // Constructor
        //
        /// <summary>
        /// Creates and initializes ContentAppBaseControl Class.
        /// </summary>
        public ContentAppBaseControl()
        {
            string tizenVersion = Tizen.TV.System.Config.system_info.GetString(Tizen.TV.System.Config.SystemInfoKeye.TizenVersion);
            double tizenDoubleVersion;
            // The invariant culture parses "6.5" the same way under any locale; if parsing fails,
            // the value is 0 and the defaults stay.
            if (double.TryParse(tizenVersion, global::System.Globalization.NumberStyles.Any, global::System.Globalization.CultureInfo.InvariantCulture, out tizenDoubleVersion))
            {
                // Example: "7.0" parses to 7.0, which is at least 6.5, so the art app ID is used;
                // "6.0" keeps the default ID.
                if (tizenDoubleVersion >= 6.5)
                {
                    BrowserAppID = "org.tizen.art-app";
                    IsSupportLifeStyleBrowser = true;
                }
            }
            SerialLog.E($"Tizen Version string: {tizenVersion} , double : {tizenDoubleVersion} , BrowserAppID : {BrowserAppID}");
        }

        //
        // Public Method
        //

        internal void HandleAppControlReceivedEventArgs(AppControlReceivedEventArgs e)
        {
            CachedAppControlReceivedEventArgs = e;

            // Only FontColor, FirstRender and music feasibility are reset per launch; IsPaused,
            // IsColdboot, AmbientVersion and UserData keep earlier values when their keys are
            // absent.
            FontColor = EFontStyle.E_BLACK_FONT;
            FirstRender = ELaunchStyle.E_LAUNCH_NORMAL;


            musicUtil.MusicFeasibility = false;

            foreach (string key in e.ReceivedAppControl.ExtraData.GetKeys())
            {

                // Extra-data entries that are not strings fail TryGet and are skipped.
                if (!e.ReceivedAppControl.ExtraData.TryGet(key, out string value))
                {
                    continue;
                }

                SerialLog.E(key + " : " + value);

                switch (key)
                {
                    // Both "FontColor" and "BackgroundImage" write FontColor, so whichever key is
                    // enumerated later wins.
                    case "FontColor":
                        FontColor = CheckFontStyleUtil.ConverFontStyle(value);
                        break;
                    case "BackgroundImage":
                        FontColor = CheckFontStyleUtil.GetFontStyle(value);
                        break;
                    case "MusicFeasibility":
                        // Only the exact lowercase "true" enables music; "True" yields false.
                        musicUtil.MusicFeasibility = (value == "true") ? true : false;
                        break;
                    case "LaunchStyle":
                        // Any other LaunchStyle value leaves FirstRender normal and IsPaused
                        // unchanged.
                        if (value == "FirstRenderPause")
                        {
                            FirstRender = ELaunchStyle.E_LAUNCH_FIRST_RENDER_PAUSE;
                            IsPaused = true;
                        }
                        break;
                    case "isColdboot":
                        IsColdboot = (value == "true") ? true : false;
                        break;
                    case "AmbientVersion":
                        AmbientVersion = value;
                        break;
                    case "userData":
                        UserData = value;
                        break;
                    default:
                        break;
                }
            }
        }

        internal void InitBackgroundMusic(BGMusicUtil.MusicPlaybackCompleteHandler musicPlaybackCompleted)
        {
            // The class BGMusicUtil includes RequestAudioPlay/Stop method and MusicPlaybackCompleted event.
            musicUtil = new BGMusicUtil();
            // Music start and end events from the utility become play and stop status messages to
            // the browser app.
            musicUtil.UtilEventHandler += OnUtilEvent;
            musicUtil.MusicPlaybackCompleted += musicPlaybackCompleted;
        }

        internal void PlayMusic(string path, bool isLooping)
        {
            musicUtil.RequestAudioPlay(path, isLooping);
        }

        internal void PlayMusicWithVolumeIncrease()
        {
            musicUtil.PlayWithVolumeIncrease();
        }

        internal void StopMusic()
        {
            musicUtil.RequestAudioStop();
        }

        internal void StopMusicWithVolumeDecrease()
        {
            musicUtil.StopWithVolumeDecrease();
        }

        /// <summary>
        /// Tears down any existing port first, so a repeated call leaves only one listening port;
        /// errors are logged, and a later send retries while OnMessageHandler is set.
        /// </summary>
        internal void InitMessageHandling(EventHandler<MessageReceivedEventArgs> onMessageReceived)
        {
            try
            {
                // Unsubscribes with the incoming handler; the old port is disposed either way.
                FinishMessageHandling(onMessageReceived);

                SerialLog.E("Message PortName : AmbientMessage");
                msgPort = new Tizen.Applications.Messages.MessagePort("AmbientMessage", false);
                msgPort.MessageReceived += onMessageReceived;
                OnMessageHandler = onMessageReceived;
                msgPort.Listen();
            }
            catch (Exception e)
            {
                SerialLog.E("error : " + e.ToString());
            }
        }

        /// <summary>
        /// The finally block disposes and nulls the port even when unsubscribing or StopListening
        /// throws.
        /// </summary>
        internal void FinishMessageHandling(EventHandler<MessageReceivedEventArgs> onMessageReceived)
        {
            if (msgPort == null)
            {
                StandardLog.I("msgPort is already null");
                return;
            }

            StandardLog.I("FinishMessageHandling");

            try
            {
                // Cleared first so SendMessageToAmbientApp does not recreate the port after this
                // intentional shutdown.
                OnMessageHandler = null;
                msgPort.MessageReceived -= onMessageReceived;
                msgPort.StopListening();
            }
            catch (Exception e)
            {
                SerialLog.E("error : " + e.ToString());
            }
            finally
            {
                msgPort.Dispose();
                msgPort = null;
            }
        }

        internal void SendMessageToAmbientApp(EMessageToAmbientApp messageType, Dictionary<string, string> additionalItem = null)
        {
            // Rebuilds only when the port is missing or not listening and a handler is still
            // remembered.
            if (msgPort?.Listening != true && OnMessageHandler != null)
            {
                SerialLog.E("msgPort is null or isn't listening. Re-Initialize message handling !!!");
                InitMessageHandling(OnMessageHandler);
            }

            using (Bundle b = new Bundle())
            {
                // A message type missing from MessageMap sends a bundle that holds only the
                // additional items.
                if (Definitions.MessageMap.TryGetValue(messageType, out KeyValuePair<string, string> msg))
                {
                    b.AddItem(msg.Key, msg.Value);
                }

                if (additionalItem != null)
                {
                    // If an AddItem call throws partway, the items already added stay and the
                    // bundle is still sent.
                    try
                    {
                        foreach (KeyValuePair<string, string> item in additionalItem)
                        {
                            b.AddItem(item.Key, item.Value);
                        }
                    }
                    catch (Exception e)
                    {
                        SerialLog.E(e.Message);
                    }
                }

                SerialLog.E($"################## portName : [AmbientMessage] BrowserAppID : [{BrowserAppID}] Message Type : {messageType}");
                // Send failures, including the case where no port exists, are logged and dropped
                // without retry.
                try
                {
                    // Targets the browser app's port of the same name.
                    msgPort.Send(b, BrowserAppID, "AmbientMessage");
                }
                catch (Exception e)
                {
                    SerialLog.E(e.ToString());
                }
            }
        }

        internal void UpdateFontColor(string fontColor)
        {
            FontColor = CheckFontStyleUtil.ConverFontStyle(fontColor);

            // Subscribers are notified after FontColor is updated, so they read the new style.
            ContentAppEventArgs args = new ContentAppEventArgs();
            args.eventType = EContentAppEvent.E_EVENT_FONT_COLOR_CHANGED;
            InvokeAppEventHandler(this, args);
            SerialLog.E($"Font color. string : [{fontColor}], EFontStyle : [{FontColor}]");
        }

        internal void RegisterAppEventHandler(EventHandler<ContentAppEventArgs> handler)
        {
            AppEventHandler += handler;
        }

        internal void InvokeAppEventHandler(object sender, ContentAppEventArgs args)
        {
            AppEventHandler?.Invoke(sender, args);
        }

        internal void ExceptionHandler(object sender, UnhandledExceptionEventArgs args)
        {
            // Only logs the exception.
            Exception e = (Exception)args.ExceptionObject;
            SerialLog.E("Exception Handler caught : " + e.ToString());

        }

        internal void StartLaunchTimer(string appId)
        {
            // Restarting discards any pending timer, so only the latest appId is polled.
            StopLaunchTimer();

            currentAppId = appId;
            SerialLog.E("Start launch timer. App ID : " + currentAppId);

            lock (launchTimerLockObj)
            {
                // One-shot timer: AutoReset is false, so it fires once after 100 ms.
                launchTimer = new global::System.Timers.Timer(100);
                launchTimer.AutoReset = false;
                launchTimer.Elapsed += OnLaunchTimerElapsed;
                launchTimer.Start();
            }
        }

        /// <summary>
        /// Polls up to 15 times, 100 ms apart, for currentAppId to reach the foreground, then sends
        /// the prepared-launch message whether or not it was found. Example: found on the third
        /// check gives a message about 300 ms after start (100 ms timer plus two delays).
        /// Cancellation throws out of the loop into the catch, so no message is sent then.
        /// </summary>
        private async void OnLaunchTimerElapsed(object sender, ElapsedEventArgs e)
        {
            SerialLog.E("Launch Timer Elapsed");

            // Disposes the one-shot timer so it does not linger.
            StopLaunchTimer();

            if (string.IsNullOrEmpty(currentAppId))
            {
                SerialLog.E("Current app ID is null or empty.");
                return;
            }

            try
            {
                // A fresh source each run; CancelToken cancels whichever run is active.
                cts = new CancellationTokenSource();
                int cnt = 0;
                while (cnt < 15)
                {
                    cts.Token.ThrowIfCancellationRequested();
                    try
                    {
                        // A failed context lookup counts as a miss, and polling continues.
                        using (ApplicationRunningContext appContext = new ApplicationRunningContext(currentAppId))
                        {
                            if (appContext.State.Equals(ApplicationRunningContext.AppState.Foreground))
                            {
                                SerialLog.E(" app window show state ");
                                break;
                            }
                        }
                    }
                    catch (Exception err)
                    {
                        SerialLog.E(err.ToString());
                    }
                    cnt++;
                    await global::System.Threading.Tasks.Task.Delay(100, cts.Token).ConfigureAwait(false);
                }

                SendMessageToAmbientApp(EMessageToAmbientApp.E_MESSAGE_PREPARED_LAUNCH);
            }
            catch (Exception err)
            {
                SerialLog.E(err.ToString());
            }
            finally
            {
                // Nulled so a CancelToken call after the loop ends does nothing.
                cts?.Dispose();
                cts = null;
                SerialLog.E("-");
            }
        }

        internal void StopLaunchTimer()
        {
            SerialLog.E("+++ StopLaunchTimer");
            lock (launchTimerLockObj)
            {
                if (launchTimer == null)
                {
                    SerialLog.E("launchTimer is already null.");
                    return;
                }

                launchTimer.Stop();
                launchTimer.Elapsed -= OnLaunchTimerElapsed;
                launchTimer.Dispose();
                launchTimer = null;

                SerialLog.E("--- StopLaunchTimer");
            }
        }

        /// <summary>
        /// Cancels a running launch poll during its delay or at the next loop check, which skips
        /// the prepared-launch message.
        /// </summary>
        internal void CancelToken()
        {
            SerialLog.E("Cancel cts");
            try
            {
                cts?.Cancel();
            }
            catch (Exception e)
            {
                SerialLog.E(e.Message);
            }
        }

        internal void OnUtilEvent(object sender, ContentAppEventArgs e)
        {
            SerialLog.E(" Event Type : " + e.eventType.ToString());
            HWLog.H.Invoke("[HW][TOMATO][ContentAppBase] OnEvent ");

            // Other event types are only logged.
            if (e.eventType == EContentAppEvent.E_EVENT_BG_MUSIC_START)
            {
                SendMessageToAmbientApp(EMessageToAmbientApp.E_MESSAGE_MUSIC_STATUS_PLAY);
            }
            else if (e.eventType == EContentAppEvent.E_EVENT_BG_MUSIC_END)
            {
                SendMessageToAmbientApp(EMessageToAmbientApp.E_MESSAGE_MUSIC_STATUS_STOP);
            }
        }

        /// <summary>
        /// Runs the running-apps query on a pool thread and posts the handler to UIContext only
        /// when the browser app is absent.
        /// </summary>
        internal void CheckAmbientAppRunning(CheckAmbientAppRunningHandler handler)
        {
            SerialLog.E("CheckAmbientAppRunning");
            _ = global::System.Threading.Tasks.Task.Run(async () =>
            {
                bool ret = await IsAmbientAppRunningAsync();

                if (ret == false)
                {
                    UIContext.Post(_ =>
                    {
                        handler();
                    }, null);
                }

            });
        }

        internal bool NotiConfigChanged(string json)
        {
            SerialLog.E("JSON : " + json);

            // Null or empty JSON returns false without sending; otherwise the JSON is sent under
            // the "Value" key.
            if (string.IsNullOrEmpty(json))
            {
                return false;
            }

            SendMessageToAmbientApp(EMessageToAmbientApp.E_MESSAGE_CONFIG_CHANGED, new Dictionary<string, string> { {"Value", json} });

            return true;
        }

        internal void CreateDisplayRotateManager()
        {
            // Idempotent: a second call keeps the existing manager and its single subscription.
            if (rotateManager != null)
            {
                return;
            }

            StandardLog.I("Create DisplayRotateManager");
            rotateManager = new DisplayRotateManager();
            rotateManager.DisplayRotated += OnDisplayRotated;
        }

        internal void DestroyDisplayRotateManager()
        {
            if (rotateManager == null)
            {
                return;
            }

            StandardLog.I("Destroy DisplayRotateManager");

            rotateManager.DisplayRotated -= OnDisplayRotated;
            rotateManager.Dispose();
            rotateManager = null;
        }

        internal string GetCurrentOrientationByAngle()
        {
            string orientation = "Landscape";
            using (ScreenController screenController = ScreenController.Instance())
            {
                int curAngle = screenController.GetCurrentAngle();
                // Angles other than 0, 90, 180 and 270 fall back to "Landscape".
                switch (curAngle)
                {
                    case 0:
                        orientation = "Landscape";
                        break;
                    case 90:
                        orientation = "Portrait";
                        break;
                    case 180:
                        orientation = "LandscapeInverse";
                        break;
                    case 270:
                        orientation = "PortraitInverse";
                        break;
                    default:
                        break;
                }
                SerialLog.E($"Current angle : {curAngle} ---> {orientation}");
            }
            return orientation;
        }

        //
        // Private method
        //

        private void OnDisplayRotated(bool isRotating, RotationDirectionTypes rotationDirection, float angle)
        {
            // Position inside the current 90-degree quarter; adding 90 keeps the result
            // non-negative for angles down to -90. Examples: 135 gives 45, 100 gives 10, -30 gives
            // 60.
            float relativeAngle = (angle + 90f) % 90;
            StandardLog.I($"Screen angle : {angle} , Relative angle : {relativeAngle} , Rotation direction : {rotationDirection}");

            bool needsOrientationCheck = false;

            if (rotationDirection == RotationDirectionTypes.Clockwise)
            {
                // Clockwise triggers at relative 45 or less and counterclockwise at 45 or more;
                // the latch limits each rotation to one check.
                if (!hasCheckedOver45DegreesRotation && relativeAngle <= 45)
                {
                    needsOrientationCheck = true;
                    hasCheckedOver45DegreesRotation = true;
                }
            }
            else if (rotationDirection == RotationDirectionTypes.Counterclockwise)
            {
                if (!hasCheckedOver45DegreesRotation && relativeAngle >= 45)
                {
                    needsOrientationCheck = true;
                    hasCheckedOver45DegreesRotation = true;
                }
            }
            else
            {
                hasCheckedOver45DegreesRotation = false;
            }

            if (needsOrientationCheck)
            {
                // Orientation events are raised whether or not the app is paused.
                CheckOrientationChange(rotationDirection, angle);
            }

            if (IsPaused == false)
            {
                return;
            }

            // Forced rendering starts only on the callback that triggered the orientation check,
            // during the rotation.
            if (isRotating && IsForcedRendering == false)
            {
                if (needsOrientationCheck)
                {
                    ForcedRendering?.Invoke(true);
                    IsForcedRendering = true;
                }
            }

            // Released once the rotation stops, pairing with the request above.
            if (isRotating == false && IsForcedRendering == true)
            {
                ForcedRendering?.Invoke(false);
                IsForcedRendering = false;
            }
        }

        private async global::System.Threading.Tasks.Task<bool> IsAmbientAppRunningAsync()
        {
            global::System.Threading.Tasks.Task<IEnumerable<ApplicationRunningContext>> runningApps = ApplicationManager.GetRunningApplicationsAsync();
            var list = await runningApps;

            bool ret = false;
            // Linear scan that stops at the first running app whose ID equals BrowserAppID.
            foreach (var appContext in list)
            {
                if (appContext.ApplicationId.Equals(BrowserAppID))
                {
                    SerialLog.E("BrowserApp(" + appContext.ApplicationId + ") is running");
                    ret = true;
                    break;
                }
            }
            SerialLog.E($"Is [{BrowserAppID}] running ? {ret}");

            return ret;
        }

        /// <summary>
        /// Maps the truncated quarter of the angle to an orientation; the counterclockwise table is
        /// shifted one quarter from the clockwise one. Example: 95 gives quotient 1, which is
        /// "Portrait" clockwise and "LandscapeInverse" counterclockwise. A quotient outside 0 to 3,
        /// for example from 360 or -90, raises no event.
        /// </summary>
        private void CheckOrientationChange(RotationDirectionTypes rotationDirection, float angle)
        {
            if (rotationDirection == RotationDirectionTypes.Invalid)
            {
                return;
            }

            // Raised unchanged for any direction other than Invalid, Clockwise or
            // Counterclockwise.
            string orientation = "PortraitInverse";

            if (rotationDirection == RotationDirectionTypes.Clockwise)
            {
                // The cast truncates toward zero, so -30 gives quotient 0.
                int quotient = ((int)angle / 90);

                switch (quotient)
                {
                    case 0:
                        orientation = "Landscape";
                        break;
                    case 1:
                        orientation = "Portrait";
                        break;
                    case 2:
                        orientation = "LandscapeInverse";
                        break;
                    case 3:
                        orientation = "PortraitInverse";
                        break;
                    default:
                        return;
                }

                SerialLog.E($"[Clockwise] angle [{angle}] quotient [{quotient}] ---> orientation [{orientation}]");
            }
            else if (rotationDirection == RotationDirectionTypes.Counterclockwise)
            {
                int quotient = ((int)angle / 90);

                switch (quotient)
                {
                    case 0:
                        orientation = "Portrait";
                        break;
                    case 1:
                        orientation = "LandscapeInverse";
                        break;
                    case 2:
                        orientation = "PortraitInverse";
                        break;
                    case 3:
                        orientation = "Landscape";
                        break;
                    default:
                        return;
                }

                SerialLog.E($"[Counterclockwise] angle [{angle}] quotient [{quotient}] ---> orientation [{orientation}]");
            }

            OrientationChanged?.Invoke(orientation);
        }
    }
}
