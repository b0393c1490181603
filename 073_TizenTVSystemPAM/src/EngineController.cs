using System;
using System.Collections.Generic;
using Tizen.NUI;

namespace Tizen.TV.System.PAM
{
    /// <summary>
    /// owns the engines of the planes the attribute allows and picks the one to show a picture on
    /// </summary>
    internal class EngineController : IDisposable
    {
        private readonly List<PAMResource> allowed;
        private readonly WindowController windowController;
        private GraphicsTransitionEngine transitionEngine;
        private ImageEngine currentImageEngine;
        private bool muted;

        /// <summary>
        /// raised when the engine to use may have changed
        /// </summary>
        public event EventHandler OnStateChanged;

        public EngineController(PAMAttribute attribute)
        {
            allowed = attribute.resources ?? ResourceChecker.GetResourceList();
            windowController = new WindowController();
            windowController.Prepare(attribute.window);
            MainScaler = new ImageEngine(PAMResource.MainScaler);
            SubScaler = new ImageEngine(PAMResource.SubScaler);
            Graphics = new ImageEngine(PAMResource.Graphics);
        }

        public ImageEngine MainScaler { get; }
        public ImageEngine SubScaler { get; }
        public ImageEngine Graphics { get; }

        /// <summary>
        /// while muted the video scalers are not used for pictures
        /// </summary>
        public bool Muted
        {
            get => muted;
            set
            {
                if (muted != value)
                {
                    muted = value;
                    OnStateChanged?.Invoke(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// the transition layer on the window, made on first use
        /// </summary>
        public TransitionEngine GetTransitionEngine()
        {
            if (transitionEngine == null)
            {
                var window = windowController.GetWindow();
                var view = new Tizen.NUI.BaseComponents.View() { Size2D = window.Size };
                window.Add(view);
                transitionEngine = new GraphicsTransitionEngine();
                transitionEngine.SetWindowController(windowController);
                transitionEngine.SetView(view);
            }
            return transitionEngine;
        }

        /// <summary>
        /// the first allowed plane in priority order; the scalers only while not muted
        /// </summary>
        public ImageEngine GetProperImageEngine()
        {
            foreach (var resource in ResourceChecker.GetResourceList())
            {
                if (!allowed.Contains(resource))
                {
                    continue;
                }
                if (resource == PAMResource.Graphics)
                {
                    return Graphics;
                }
                if (!muted)
                {
                    return resource == PAMResource.MainScaler ? MainScaler : SubScaler;
                }
            }
            return null;
        }

        public ImageEngine GetCurrentImageEngine()
        {
            return currentImageEngine;
        }

        public void SetCurrentImageEngine(ImageEngine engine)
        {
            currentImageEngine = engine;
        }

        /// <summary>
        /// a clip engine on the first allowed scaler, null when none may be used
        /// </summary>
        public VideoClipEngine GetProperClipEngine()
        {
            if (muted)
            {
                return null;
            }
            foreach (var resource in ResourceChecker.GetResourceList())
            {
                if (resource != PAMResource.Graphics && allowed.Contains(resource))
                {
                    return new VideoClipEngine(resource);
                }
            }
            return null;
        }

        public DisplayState GetCurrentState()
        {
            return currentImageEngine == null ? DisplayState.HideState : DisplayState.ShowState;
        }

        public void Dispose()
        {
            transitionEngine?.Destroy();
            transitionEngine = null;
            currentImageEngine = null;
            MainScaler.Dispose();
            SubScaler.Dispose();
            Graphics.Dispose();
        }
    }
}
