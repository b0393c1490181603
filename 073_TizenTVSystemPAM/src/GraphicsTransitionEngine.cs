using System;
using System.Threading;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.System.PAM
{
    /// <summary>
    /// Graphics Transition Engine
    /// </summary>
    /// <example>
    /// <code>
    /// <para>// Create</para>
    /// windowController = new WindowController();
    /// <para>// Prepare</para>
    /// windowController.Prepare(window);
    /// <para>// Create view from window</para>
    /// var view = window.GetDefaultLayer();
    /// <para>// Create Graphics Transition Engine</para>
    /// var transion = new GraphicsTransitionEngine();
    /// <para>// Set WindowController to control window stage</para>
    /// transion.SetWindowController(windowController);
    /// <para>// Set View to draw transition</para>
    /// transion.SetView(view);
    /// <para>// Play transition for 1 second (1000 milliseconds)</para>
    /// transion.FadeIn(1000);
    /// </code>
    /// </example>
    internal class GraphicsTransitionEngine : TransitionEngine
    {
        /// <summary>
        /// View to draw transition with imageView
        /// </summary>
        private View view;
        /// <summary>
        /// ImageView to play transition
        /// </summary>
        private ImageView imageView;
        /// <summary>
        /// Animation to use transition (NUI)
        /// </summary>
        private Animation fadeAni;
        /// <summary>
        /// WindowController to control window stage with screen
        /// </summary>
        private WindowController winController;
        /// <summary>
        /// Current Window stage
        /// </summary>
        private Window window;
        /// <summary>
        /// Window Presented event callback
        /// </summary>
        private Window.FrameCallbackType presentedCb;
        /// <summary>
        /// SynchronizationContext for GUIEvent
        /// </summary>
        private SynchronizationContext guiCtx;
        /// <summary>
        /// image url for transition
        /// </summary>
        private string url;
        /// <summary>
        /// flag to stop transition
        /// </summary>
        private bool needStop;
        /// <summary>
        /// last window orientation
        /// </summary>
        private Window.WindowOrientation lastOrientation;

        /// <summary>
        /// FadeIn done event
        /// </summary>
        public event EventHandler FadeInFinished;
        /// <summary>
        /// FadeOut done event
        /// </summary>
        public event EventHandler FadeOutFinished;

        /// <summary>
        /// constructor of GraphicsTransitionEngine
        /// </summary>
        public GraphicsTransitionEngine()
        {
            // The context is captured here, so the engine has to be constructed on the GUI thread.
            // FadeIn and FadeOut compare against it to decide whether to run the animation
            // directly or post it here.
            guiCtx = SynchronizationContext.Current;
            fadeAni = new Animation();
            fadeAni.Finished += FadeFinished;
            needStop = false;
            // Stored once, so every frame-presented registration passes the same delegate instance
            // and this field keeps it reachable.
            presentedCb = PresentedCallback;
        }

        /// <summary>
        /// callback when animation finished
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">EventArgs</param>
        private void FadeFinished(object sender, EventArgs e)
        {
            // The end opacity tells a finished fade-in from a finished fade-out. An animation that
            // ends on its target reads exactly 1.0 or 0.0, so exact float comparison is used.
            Define.FrameId aId;
            float aOpacity = imageView.Opacity;
            Log.Info(Define.LogTag, "opacity = " + aOpacity.ToString());
            if (aOpacity == 1.0f)
            {
                aId = Define.FrameId.ShowFinished;
            }
            else if (aOpacity == 0.0f)
            {
                aId = Define.FrameId.HideFinished;
            }
            else
            {
                // An opacity in between counts as a completed show and is snapped to fully opaque
                // below.
                Log.Error(Define.LogTag, "Animation is not completed!");
                aId = Define.FrameId.ShowFinished;
                aOpacity = 1.0f;
            }
            // The finished events are raised only once the frame with the final opacity is on
            // screen, not when the animation ends. The frame id carries which event to raise.
            window.AddFramePresentedCallback(presentedCb, (int)aId);
            imageView.Opacity = aOpacity;
        }

        /// <summary>
        /// callback when window presented to screen
        /// </summary>
        /// <param name="id">id for each status (ui thread)</param>
        private void PresentedCallback(int id)
        {
            Log.Info(Define.LogTag, "PresentedCallback id: " + ((Define.FrameId)id).ToString());
            if (winController == null)
            {
                Log.Error(Define.LogTag, "winController is null");
            }
            if (id == (int)Define.FrameId.ShowFinished)
            {
                FadeInFinished?.Invoke(this, new EventArgs());
            }
            else if (id == (int)Define.FrameId.HideFinished)
            {
                // The window state saved in FadeOut is restored before listeners hear of the
                // fade-out.
                winController?.RecoverState();
                FadeOutFinished?.Invoke(this, new EventArgs());
            }
        }

        /// <summary>
        /// core function to use fade animation
        /// </summary>
        /// <param name="durationMillisec">transition running time</param>
        /// <param name="destOpacity">destination opacity value</param>
        private void FadeAnimation(int durationMillisec, float destOpacity)
        {
            Log.Info(Define.LogTag, "fade to " + destOpacity.ToString() + " start!");
            // A stop request cancels only fade-outs. The state saved by FadeOut is restored here,
            // because no animation will run to restore it later.
            if (needStop && destOpacity == 0)
            {
                Log.Info(Define.LogTag, "need to stop!");
                needStop = false;
                winController?.RecoverState();
            }
            else
            {
                // Keeps the picture above anything else added to the view since SetView.
                imageView?.RaiseToTop();
                // Clear drops the previous AnimateTo target and Stop halts a running fade, so only
                // one opacity target is ever animated.
                fadeAni?.Clear();
                fadeAni?.Stop();
                fadeAni?.AnimateTo(imageView, "Opacity", destOpacity);
                // Duration is in milliseconds; FadeIn(1000) fades over one second.
                if (fadeAni != null) fadeAni.Duration = durationMillisec;
                fadeAni?.Play();
            }
        }

        /// <summary>
        /// start fade in transition
        /// </summary>
        /// <param name="durationMillisec">transition running time</param>
        public void FadeIn(int durationMillisec)
        {
            Log.Info(Define.LogTag, "fade-in start " + durationMillisec.ToString());
            // The state is saved before showing so PresentedCallback can restore it after the next
            // fade-out. SetWindowController must have been called first.
            winController.SaveState();
            winController.Show();
            if (guiCtx != SynchronizationContext.Current)
            {
                Log.Info(Define.LogTag, "current thread is not guiCtx");
                // Posted, so FadeIn returns before the animation starts.
                DoGUIAction(() => FadeAnimation(durationMillisec, 1.0f));
            }
            else
            {
                FadeAnimation(durationMillisec, 1.0f);
            }
        }

        /// <summary>
        /// start fade out transition
        /// </summary>
        /// <param name="durationMillisec">transition running time</param>
        public void FadeOut(int durationMillisec)
        {
            Log.Info(Define.LogTag, "sleep here");
            // The flag is reset before the wait, so only a SetStopFlag(true) during these 500 ms
            // cancels the fade-out. In that case no state is saved and nothing needs recovering.
            // The caller's thread is blocked for the whole wait.
            needStop = false;
            Thread.Sleep(500);
            if (needStop == true)
            {
                Log.Info(Define.LogTag, "need to stop!");
                needStop = false;
            }
            else
            {
                Log.Info(Define.LogTag, "fade-out start " + durationMillisec.ToString());
                winController?.SaveState();
                winController?.Show();
                if (guiCtx != SynchronizationContext.Current)
                {
                    Log.Info(Define.LogTag, "current thread is not guictx");
                    DoGUIAction(() => FadeAnimation(durationMillisec, 0.0f));
                }
                else
                {
                    FadeAnimation(durationMillisec, 0.0f);
                }
            }
        }

        /// <summary>
        /// callback when window resized
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">Window.ResizedEventArgs</param>
        private void WindowResized(object sender, Window.ResizedEventArgs e)
        {
            Window.WindowOrientation aNewOrientation = Window.Instance.GetCurrentOrientation();
            Log.Error(Define.LogTag, "last orientation : " + lastOrientation + ", current orientation : " + aNewOrientation);
            // Rotates only by the change since the last resize, about the Z axis. With orientation
            // values of 90 and 180 the view turns by 90 degrees.
            Degree aDegree = new Degree((int)aNewOrientation - (int)lastOrientation);
            Log.Error(Define.LogTag, "degree : " + aDegree.Value);
            view.RotateBy(aDegree, new Vector3(0, 0, 1));
            lastOrientation = aNewOrientation;
        }

        /// <summary>
        /// set image url to draw
        /// </summary>
        /// <param name="url">absolute path of image</param>
        public void SetImage(string url)
        {
            // Reassigning an unchanged URL would reload the image. SetView must run before this.
            if (url != imageView.ResourceUrl)
            {
                imageView.ResourceUrl = url;
            }
        }

        /// <summary>
        /// set window controller
        /// </summary>
        /// <param name="windowController">window controller for transition</param>
        public void SetWindowController(WindowController windowController)
        {
            winController = windowController;
            // SetView subscribes to this window, so SetWindowController must come first.
            window = windowController.GetWindow();
        }

        /// <summary>
        /// set view (usually default layer)
        /// </summary>
        /// <param name="view">view to draw transition</param>
        public void SetView(View view)
        {
            this.view = view;

            // The picture is sized to the view at this moment and starts transparent, so nothing
            // shows until a fade or Show.
            imageView = new ImageView()
            {
                Position = new Position(0, 0, 0),
                Size2D = view.Size2D,
                ParentOrigin = ParentOrigin.Center,
                PositionUsesPivotPoint = true,
                PivotPoint = PivotPoint.Center,
                ResourceUrl = "nothing",
                Opacity = 0f
            };
            view.Add(imageView);
            imageView.RaiseToTop();
            window.Resized += WindowResized;
            // The first resize rotates relative to this assumed starting orientation.
            lastOrientation = Window.WindowOrientation.Landscape;
        }

        /// <summary>
        /// show transition (immediately)
        /// </summary>
        public void Show()
        {
            Log.Info(Define.LogTag, "show transitionEngine");
            // Stops any fade so it cannot later overwrite the opacity set below. This method
            // itself raises no finished event.
            fadeAni.Clear();
            fadeAni.Stop();
            winController.Show();
            imageView.Opacity = 1.0f;
        }

        /// <summary>
        /// hide transition (immediately)
        /// </summary>
        public void Hide()
        {
            Log.Info(Define.LogTag, "hide transitionEngine");
            fadeAni.Clear();
            fadeAni.Stop();
            // The picture is made transparent before the window is hidden.
            imageView.Opacity = 0f;
            winController.Hide();
        }

        /// <summary>
        /// destroy transition
        /// </summary>
        public void Destroy()
        {
            Log.Info(Define.LogTag, "destroy transitionEngine");
            if (imageView != null)
            {
                imageView.Dispose();
                imageView = null;
            }
            if (fadeAni != null)
            {
                // Unsubscribed before disposal so no Finished callback reaches a released image
                // view.
                fadeAni.Finished -= FadeFinished;
                fadeAni.Dispose();
                fadeAni = null;
            }
            window.Resized -= WindowResized;
            // A FadeOut still in its wait will see this and do nothing.
            needStop = true;
            winController = null;
        }

        /// <summary>
        /// move action to gui thread
        /// </summary>
        /// <param name="act">do action for transition</param>
        private void DoGUIAction(Action act)
        {
            // Post is asynchronous: the action runs later on the GUI thread, in posting order.
            guiCtx.Post((obj) => act.Invoke(), null);
        }

        /// <summary>
        /// set flag for stop transition
        /// </summary>
        /// <param name="value">stop flag</param>
        public void SetStopFlag(bool value)
        {
            // Only fade-outs honour this flag: FadeOut checks it after its wait, and FadeAnimation
            // checks it for a target opacity of 0.
            needStop = value;
        }
    }
}
