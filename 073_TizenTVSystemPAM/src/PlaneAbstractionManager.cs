using System;
using System.Collections.Generic;
using System.IO;
using Tizen.NUI;
using Tizen.TV.Security.Privilege; // need to identify privilege for this module

namespace Tizen.TV.System.PAM
{
    /// <summary>
    /// Plane Abstraction Manager to support Picture on Picture (PoP)
    /// </summary>
    public class PlaneAbstractionManager : IDisposable
    {
        /// <summary>
        /// privilege with Cynara
        /// </summary>
        private readonly bool cynaraInitialized;
        private readonly string clientSession = "";
        private readonly string smackLabel;
        private readonly string uid;

        /// <summary>
        /// user friendly engine controller
        /// </summary>
        private EngineController engineController;

        /// <summary>
        /// callback to receive hide finished after called Hide()
        /// </summary>
        public EventHandler HideFinished;
        /// <summary>
        /// flag whether an image needs to be displayed
        /// </summary>
        private bool needDisplay;

        /// <summary>
        /// callback to receive show finished after called Show()
        /// </summary>
        public EventHandler ShowFinished;

        /// <summary>
        /// transition engine for pop
        /// </summary>
        private readonly TransitionEngine transitionEngine;
        /// <summary>
        /// centeralized image url
        /// </summary>
        private string url;
        /// <summary>
        /// Flag for transition engine setting
        /// </summary>
        private readonly bool useTransition;
        /// <summary>
        /// video clip engine
        /// </summary>
        private VideoClipEngine videoClipEngine;

        private bool disposedValue;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="window">NUI Window instance. popup can be drawn on the window.</param>
        public PlaneAbstractionManager(Window window)
        {
            Log.Info(Define.LogTag, "start");
            if (window == null)
            {
                throw new ArgumentNullException(nameof(window));
            }

            // privilege check - start
            const string priv = "http://tizen.org/privilege/internal/default/platform";
            // The privilege is checked before any engine is created, so a rejected caller never
            // gets a display plane.
            if (Cynara.CynaraInitialize(false) != (int)CynaraResult.CYNARA_API_SUCCESS)
            {
                throw new Exception("Cynara Initialization Fail");
            }

            cynaraInitialized = true;
            // The process's own SMACK label identifies the client to Cynara.
            smackLabel = File.ReadAllText("/proc/self/attr/current");
            uid = Cynara.GetUid();

            if (Cynara.CynaraCheck(smackLabel, clientSession, uid, priv) != (int)CynaraResult.CYNARA_API_ACCESS_ALLOWED)
            {
                // Cynara is finished here because the constructor throws before any engine is set
                // up.
                Cynara.CynaraFinish();
                throw new MethodAccessException(priv);
            }

            Log.Info(Define.LogTag, "priv check done");

            // privilege check - end

            engineController = new EngineController(new PAMAttribute(null, true, window));
            engineController.OnStateChanged += OnStateChanged;
            transitionEngine = engineController.GetTransitionEngine();
            // Until a Show, OnStateChanged ignores engine changes.
            needDisplay = false;
            url = null;

            Log.Info(Define.LogTag, "Create PAManager");
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="attribute">PAMAttribute to set up PAM</param>
        public PlaneAbstractionManager(PAMAttribute attribute)
        {
            if (attribute.window == null)
            {
                throw new ArgumentNullException(nameof(attribute.window));
            }

            // privilege check - start
            const string priv = "http://tizen.org/privilege/internal/default/platform";
            if (Cynara.CynaraInitialize(false) != (int)CynaraResult.CYNARA_API_SUCCESS)
            {
                throw new Exception("Cynara Initialization Fail");
            }

            cynaraInitialized = true;
            smackLabel = File.ReadAllText("/proc/self/attr/current");
            uid = Cynara.GetUid();

            if (Cynara.CynaraCheck(smackLabel, clientSession, uid, priv) != (int)CynaraResult.CYNARA_API_ACCESS_ALLOWED)
            {
                Cynara.CynaraFinish();
                throw new MethodAccessException(priv);
            }

            Log.Info(Define.LogTag, "priv check done");
            // privilege check - end

            useTransition = attribute.UseTransition;
            // The attribute decides which engines the controller may choose.
            engineController = new EngineController(attribute);
            engineController.OnStateChanged += OnStateChanged;
            transitionEngine = engineController.GetTransitionEngine();
            needDisplay = false;

            Log.Info(Define.LogTag, "Create PAManager");
        }

        /// <summary>
        /// Muted
        /// </summary>
        public bool Muted
        {
            get => engineController.Muted;
            set => engineController.Muted = value;
        }

        /// <summary>
        /// Get resource list that is arranged with priority
        /// </summary>
        /// <returns>PAMResource list</returns>
        public static List<PAMResource> GetPriorityList()
        {
            return ResourceChecker.GetResourceList();
        }

        /// <summary>
        /// show image with.
        /// if url is already activated, skip this function. And return ShowFinished event.
        /// </summary>
        /// <param name="url">absolute path of internal storage</param>
        public void Show(string url)
        {
            Log.Info(Define.LogTag, "[start]");
            // File.Exists returns false for null, so a null url also ends here.
            if (!File.Exists(url))
            {
                throw new FileNotFoundException("File does not exist", url);
            }

            // The same URL is not shown again, but ShowFinished is still raised, synchronously.
            // Hide clears the URL, so showing it again after Hide redisplays it.
            if (url == this.url)
            {
                Log.Error(Define.LogTag, "skip same url : " + url);
                ShowFinished?.Invoke(this, new EventArgs());
                return;
            }

            // The new picture is set on the transition layer first, so whatever covers the plane
            // during a switch is the new image.
            transitionEngine.SetImage(url);
            // When an engine already shows something, the new picture fades in over it for one
            // second. FadeInFinished then moves it to the proper engine.
            if (useTransition && engineController.GetCurrentImageEngine() != null)
            {
                transitionEngine.FadeInFinished += FadeInFinished;
                transitionEngine.FadeIn(1000);
            }
            else
            {
                var engine = engineController.GetProperImageEngine();
                if (engine == null)
                {
                    Log.Error(Define.LogTag, "fail to find proper engine! force use grpahics engine");
                    // With no suitable engine, the graphics engine is used.
                    engine = engineController.Graphics;
                }
                try
                {
                    if (engine != null)
                    {
                        engine.Prepare(url);
                        // Subscribed before Show so a completion raised inside Show is not missed.
                        engine.OnShowFinished += OnShowFinished;
                        engine.Show();
                    }
                }
                catch (InvalidOperationException ex)
                {
                    Log.Error(Define.LogTag, ex.Message);
                    // If the engine refuses, the picture is shown on the transition layer at once.
                    // FadeInFinished then tries the engine choice again.
                    transitionEngine.FadeInFinished += FadeInFinished;
                    transitionEngine.FadeIn(0);
                }
            }

            // Recorded after the engine calls. FadeInFinished reads this and skips showing when it
            // is null.
            this.url = url;
            needDisplay = true;
            Log.Info(Define.LogTag, "[finish]");
        }

        /// <summary>
        /// show clip. animation video will be played.
        /// </summary>
        /// <param name="imageUrl">absolute path of image file in internal storage</param>
        /// <param name="clipUrl">absolute path of video in internal storage</param>
        public void Show(string imageUrl, string clipUrl)
        {
            if (!File.Exists(imageUrl))
            {
                throw new FileNotFoundException("File does not exist", imageUrl);
            }
            // A null imageUrl is already rejected by File.Exists above.
            if (clipUrl == null)
            {
                throw new ArgumentNullException("url is null, [clip]" + clipUrl);
            }

            // Any running clip is stopped, and a clip still waiting for its cover dropped, before a
            // new clip engine is chosen.
            transitionEngine.FadeInFinished -= ClipPlay;
            videoClipEngine?.Stop();
            videoClipEngine = engineController.GetProperClipEngine();
            if (videoClipEngine == null)
            {
                Show(imageUrl);
            }
            else
            {
                // The still image covers the plane immediately. The clip starts in ClipPlay once
                // that cover is complete.
                videoClipEngine.Prepare(clipUrl);
                transitionEngine.SetImage(imageUrl);
                transitionEngine.FadeIn(0);
                transitionEngine.FadeInFinished += ClipPlay;
            }
        }

        /// <summary>
        /// callback for starting clip after transition completed
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">EventArgs</param>
        private void ClipPlay(object sender, EventArgs e)
        {
            Log.Info(Define.LogTag, "clip play start");
            // One-shot: later fade-ins, such as the one after the clip ends, must not restart the
            // clip.
            transitionEngine.FadeInFinished -= ClipPlay;

            // The image engine is hidden and cleared so the clip owns the plane. Hiding the cover
            // picture after Play reveals the clip.
            var currentEngine = engineController.GetCurrentImageEngine();
            if (currentEngine != null)
            {
                currentEngine.Hide();
            }
            engineController.SetCurrentImageEngine(null);

            videoClipEngine.Play();
            transitionEngine.Hide();
            videoClipEngine.PlayFinished += ClipPlayFinished;
        }

        /// <summary>
        /// callback for transition after clip completed
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">EventArgs</param>
        private void ClipPlayFinished(object sender, EventArgs e)
        {
            // After the clip, the still image fades back in over one second and stays on the
            // transition layer.
            videoClipEngine.PlayFinished -= ClipPlayFinished;
            transitionEngine.FadeIn(1000);
            Log.Info(Define.LogTag, "fadein start!");
        }

        /// <summary>
        /// OnShowFinished
        /// </summary>
        /// <param name="sender">DisplayEngine (e.g. SapEngine, MMPlayerEngine, GraphicsEngine)</param>
        /// <param name="e">EventArgs. e will be ShowEventArgs if DisplayEngine is a GraphicsEngine.</param>
        private void OnShowFinished(object sender, EventArgs e)
        {
            if (sender is ImageEngine engine)
            {
                // Only a ShowEventArgs with skipped false counts as shown. The engine becomes
                // current and the cover picture fades out over 500 ms to reveal its output.
                if (e is ShowEventArgs args)
                {
                    Log.Info(Define.LogTag, engine + " skipped : " + args.skipped);
                    if (args.skipped == false)
                    {
                        ShowFinished?.Invoke(this, e);
                        engineController?.SetCurrentImageEngine(engine);

                        transitionEngine.FadeOut(500);
                    }
                }
                // Unsubscribed for every ImageEngine callback, so each Prepare and Show pair
                // yields at most one handling.
                engine.OnShowFinished -= OnShowFinished;
            }
        }

        /// <summary>
        /// hide image
        /// </summary>
        public void Hide()
        {
            var currentEngine = engineController.GetCurrentImageEngine();
            // Logs the engine's type name without the namespace prefix.
            Log.Info(Define.LogTag, "Hide : " + currentEngine?.ToString()?.Substring("Tizen.TV.System.PAM.".Length));

            // immediately set flag as not display (for OnStateChanged)
            needDisplay = false;
            if (currentEngine != null)
            {
                // Subscribed before Hide to catch a synchronous completion. HideFinished is raised
                // only when an engine was current.
                currentEngine.OnHideFinished += OnHideFinished;
                currentEngine.Hide();
            }
            transitionEngine?.Hide();

            engineController.SetCurrentImageEngine(null);

            // A clip still waiting for its cover is dropped with its engine.
            transitionEngine.FadeInFinished -= ClipPlay;
            videoClipEngine?.Stop();
            videoClipEngine = null;

            // Cleared so a later Show of the same URL is not skipped.
            url = null;
        }

        /// <summary>
        /// OnHideFinished callback
        /// </summary>
        /// <param name="sender">DisplayEngine (e.g. SapEngine, MMPlayerEngine, GraphicsEngine)</param>
        /// <param name="e">EventArgs</param>
        private void OnHideFinished(object sender, EventArgs e)
        {
            if (sender is ImageEngine engine)
            {
                Log.Info(Define.LogTag, engine + " hide finished");
                engine.OnHideFinished -= OnHideFinished;
            }
            // Raised even when the sender is not an ImageEngine.
            HideFinished?.Invoke(this, e);
        }

        /// <summary>
        /// Get current status
        /// </summary>
        /// <returns>ShowState or HideState</returns>
        public DisplayState GetCurrentState()
        {
            return engineController.GetCurrentState();
        }

        /// <summary>
        /// callback for showing image after transition completed
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">EventArgs</param>
        private void FadeInFinished(object sender, EventArgs e)
        {
            // One-shot: each subscription serves exactly one fade-in completion.
            transitionEngine.FadeInFinished -= FadeInFinished;

            // A Hide during the fade cleared the URL, so nothing is shown.
            if (url == null)
            {
                Log.Error(Define.LogTag, "HideState!(url is null)");
                return;
            }

            var engine = engineController.GetProperImageEngine();
            var current = engineController.GetCurrentImageEngine();

            if (engine == null)
            {
                Log.Error(Define.LogTag, "fail to find proper engine, force use graphics engine");
                engine = engineController.Graphics;
            }
            Log.Info(Define.LogTag, "proper=" + engine?.ToString()?.Substring("Tizen.TV.System.PAM.".Length) + " current=" + current?.ToString()?.Substring("Tizen.TV.System.PAM.".Length));
            if (current != null)
            {
                Log.Info(Define.LogTag, "wait end!");
                // Wakes anything waiting on the current scaler's handle. Set on a closed handle
                // would throw ObjectDisposedException, so closed handles are skipped.
                if (current.Equals(engineController.MainScaler))
                {
                    if (engineController.MainScaler.waitHandle?.SafeWaitHandle.IsClosed == false)
                    {
                        engineController.MainScaler.waitHandle?.Set();
                    }
                }
                if (current.Equals(engineController.SubScaler))
                {
                    if (engineController.SubScaler.waitHandle?.SafeWaitHandle.IsClosed == false)
                    {
                        engineController.SubScaler.waitHandle?.Set();
                    }
                }

                // if engine is changed
                if (current.Equals(engine) == false)
                {
                    current.Hide();
                }
            }
            try
            {
                if (engine != null)
                {
                    engine.Prepare(url);
                    engine.OnShowFinished += OnShowFinished;
                    engine.Show();
                    // Marked current right after Show; OnShowFinished sets it again once the show
                    // completes.
                    engineController.SetCurrentImageEngine(engine);
                }
            }
            catch (InvalidOperationException ex)
            {
                Log.Error(Define.LogTag, ex.Message);
            }
        }

        /// <summary>
        /// OnStateChanged event
        /// </summary>
        /// <param name="sender">EngineController</param>
        /// <param name="e">EventArgs</param>
        private void OnStateChanged(object sender, EventArgs e)
        {
            var preEngine = engineController.GetProperImageEngine();
            var curEngine = engineController.GetCurrentImageEngine();
            // Nothing is shown or wanted, so an engine change needs no action.
            if (curEngine == null && needDisplay == false)
            {
                Log.Info(Define.LogTag, "state changed but do not need to display!");
                return;
            }
            // The proper engine is already in use.
            if (preEngine == curEngine)
            {
                Log.Error(Define.LogTag, "do not need to change engine : " + curEngine?.ToString()?.Substring("Tizen.TV.System.PAM.".Length));
                return;
            }

            // The stop flag cancels a pending fade-out. The picture then covers the plane during
            // the swap: at once over the graphics engine, over 500 ms otherwise. FadeInFinished
            // then shows it on the new engine.
            if (curEngine != null && curEngine.Equals(engineController.Graphics))
            {
                Log.Info(Define.LogTag, "set stop flag");
                transitionEngine.SetStopFlag(true);
                Log.Info(Define.LogTag, "fadein first, and change engine");
                transitionEngine.FadeIn(0);
                transitionEngine.FadeInFinished += FadeInFinished;
            }
            else
            {
                Log.Info(Define.LogTag, "set stop flag");
                transitionEngine.SetStopFlag(true);
                Log.Info(Define.LogTag, "fadein first, and change engine");
                transitionEngine.FadeIn(500);
                transitionEngine.FadeInFinished += FadeInFinished;
            }
        }

        /// <summary>
        /// Dispose
        /// </summary>
        /// <param name="disposing">disposed or not</param>
        private protected virtual void Dispose(bool disposing)
        {
            Log.Info(Define.LogTag, "dispose :" + disposing);
            if (!disposedValue)
            {
                // Pairs with the successful CynaraInitialize in the constructor.
                if (cynaraInitialized)
                    _ = Cynara.CynaraFinish();
                if (engineController != null)
                {
                    // Unsubscribed before disposal so no state change reaches this object during
                    // teardown.
                    engineController.OnStateChanged -= OnStateChanged;
                    engineController?.Dispose();
                    engineController = null;
                }
                url = null;

                // Later calls, from Dispose or the finalizer, do nothing.
                disposedValue = true;
            }
        }

        /// <summary>
        /// destructor
        /// </summary>
        ~PlaneAbstractionManager()
        {
            Dispose(false);
        }

        /// <summary>
        /// dispose function called by user
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // After an explicit Dispose, the finalizer is not needed.
            GC.SuppressFinalize(this);
        }
    }
}
