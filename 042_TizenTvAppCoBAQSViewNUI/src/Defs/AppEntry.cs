using System;

namespace Tizen.Tv.App.CoBA.QSView.NUI
{
    /// <summary>
    /// The quick settings' entry: the app's window is set up once (<see cref="OnInit"/>); each launch shows the pad of
    /// its view, the settings list (<see cref="OnStart"/>), which <see cref="OnDestory"/> takes down again; a leave
    /// (EventMgr's exit events) hides the app.
    /// </summary>
    internal class AppEntry
    {
        public static AppEntry Instance { get; set; } = new AppEntry();

        /// <summary>The app whose window the quick settings show on.</summary>
        public NUIApp App { get; private set; }

        private KeyPadBase pad;

        private AppEntry()
        {
            EventMgr.Instance.PlayExitEvent += OnPlayExit;
            EventMgr.Instance.ExitEvent += OnExit;
        }

        public void OnInit(ref NUIApp app)
        {
            App = app;
            KeyPadBase.OnInit();
        }

        /// <summary>A launch starts on the settings view, its exit timer not yet come, with none of the previous
        /// launch's entry parameters.</summary>
        public void InitPara()
        {
            EntryParameters.cmd = EntryParameters.tts = EntryParameters.force_exit = EntryParameters.launch_mode = null;
            ViewTypes.viewType = ViewTypes.ViewType.E_VIEW_SETTING;
            ExitTimer.Instance.IsExitTimerCome = false;
        }

        /// <summary>Shows the pad of the current view and the app, unless the launch says force_exit, which leaves (hides
        /// the app).</summary>
        public void OnStart()
        {
            CommLogger.Error($"[PERFORMANCE_TEST] AppEntry.OnStart {ViewTypes.viewType}");
            if (!KeyPadCheck.CheckForceExit(EntryParameters.force_exit))
            {
                EventMgr.Instance.OnExitEvent(true, false);
                return;
            }
            pad = new KeyPadSetting();
            pad.OnStart();
            AppStates.OnAppShow();
            EventMgr.Instance.OnUIShowEvent();
        }

        public void OnDestory()
        {
            pad?.OnDestory();
            pad = null;
        }

        public void OnEnd()
        {
            pad?.OnEnd();
            pad = null;
        }

        /// <summary>Leaves for a reason: hides the app; the exit timer is the caller's (its own tick ends it).</summary>
        private void OnPlayExit(string reason)
        {
            CommLogger.Error($"Exit quick settings: {reason}");
            AppStates.OnAppHide(App);
        }

        private void OnExit(bool hide, bool hideSelf)
        {
            ExitTimer.Instance.OnEndTimer();
            if (hide && !hideSelf)
            {
                AppStates.OnAppHide(App);
            }
        }
    }
}
