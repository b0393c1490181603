using System;
using System.Collections.Generic;
using System.Linq;
using Com.Quavilor.TV.NotificationApp.Models;
using Com.Quavilor.TV.NotificationApp.Views;
using Tizen.NUI;

namespace Com.Quavilor.TV.NotificationApp
{
    /// <summary>
    /// Keeps the app's views in the order they were shown (the last is the current one), hands them the
    /// notification events, runs the current view's hide timer and passes the exit keys to it.
    /// </summary>
    public class ViewManager
    {
        private static ViewManager instance;

        public static ViewManager Instance => instance ??= new ViewManager();

        private readonly List<NotificationView> views = new List<NotificationView>();
        private bool keysRegistered = false;

        public event Action<NotificationInfo> NotificationAdded;
        public event Action<NotificationInfo> NotificationUpdated;
        public event Action<int> NotificationDeleted;

        public ViewHideTimer HideTimer { get; }

        private ViewManager()
        {
            HideTimer = new ViewHideTimer(OnHideTimeOut);
        }

        public NotificationView Current => views.Count == 0 ? null : views[views.Count - 1];

        public int ViewCount => views.Count;

        internal NotificationCenter NotiCenter => views.OfType<NotificationCenter>().FirstOrDefault();

        internal NotificationBanner Banner => views.OfType<NotificationBanner>().FirstOrDefault();

        internal NotificationSettingPopup SettingPopup => views.OfType<NotificationSettingPopup>().FirstOrDefault();

        internal InfomationPopup DialogPopup => views.OfType<InfomationPopup>().FirstOrDefault();

        public IEnumerable<NotificationView> GetViews() => views;

        public NotificationView GetView(string name) => views.FirstOrDefault(v => v.Name == name);

        /// <summary>
        /// Shows a view over the others: the one below is dimmed (its focused view kept as its LastFocused, focused
        /// again when it is current again), the new one is created and focused. One screen
        /// (banner or center) shows at a time: a new one takes the place of the one shown; popups go over it.
        /// </summary>
        public void Add(NotificationView view)
        {
            if (view == null || views.Contains(view))
            {
                return;
            }
            if (!view.isPopup)
            {
                foreach (var screen in views.Where(v => !v.isPopup).ToList())
                {
                    Remove(screen);
                }
            }
            var below = Current;
            if (below != null)
            {
                below.LastFocused = FocusManager.Instance.GetCurrentFocusView();
            }
            views.Add(view);
            below?.ApplyDim();
            view.Create();
            view.SetFocus();
            ChangeHideTime(view.HideTime);
        }

        /// <summary>Takes a view away (destroying it); the one below becomes current again.</summary>
        public void Remove(NotificationView view)
        {
            if (view == null || !views.Remove(view))
            {
                return;
            }
            view.Destroy();
            var current = Current;
            if (current == null)
            {
                HideTimer.Stop();
                return;
            }
            current.RemoveDim();
            current.SetFocus();
            ChangeHideTime(current.HideTime);
        }

        public void RemoveAll()
        {
            foreach (var view in views.ToList())
            {
                views.Remove(view);
                view.Destroy();
            }
            HideTimer.Stop();
        }

        /// <summary>Closes the popups (the views that take no notification events).</summary>
        public void CloseAllPopup()
        {
            foreach (var view in views.Where(v => v.isPopup).ToList())
            {
                Remove(view);
            }
        }

        /// <summary>The current view's hide time changed (milliseconds; 0 or less: it stays).</summary>
        public void ChangeHideTime(int ms)
        {
            HideTimer.Interval = ms;
            HideTimer.Reset();
        }

        public void ResetHideTimer()
        {
            HideTimer.Reset();
        }

        /// <summary>Starts the current view's hide timer again if it is stopped (after a resume).</summary>
        public void CheckViewToStartTimer()
        {
            if (Current != null && HideTimer.State == ViewHideTimer.TimerState.Stop)
            {
                HideTimer.Interval = Current.HideTime;
                HideTimer.Reset();
            }
        }

        /// <summary>The exit keys (Back, Exit) go to the current view from now on.</summary>
        public void RegisterUsedKeys()
        {
            if (keysRegistered)
            {
                return;
            }
            keysRegistered = true;
            Window.Instance.KeyEvent += OnWindowKeyEvent;
        }

        public void UnregisterUsedKeys()
        {
            if (!keysRegistered)
            {
                return;
            }
            keysRegistered = false;
            Window.Instance.KeyEvent -= OnWindowKeyEvent;
        }

        /// <summary>
        /// A new notification: the views that take notification events get it; with none of them shown a banner
        /// shows it.
        /// </summary>
        public void OnNotificationAdded(NotificationInfo info)
        {
            if (NotificationAdded == null)
            {
                Add(new NotificationBanner(info));
                return;
            }
            NotificationAdded.Invoke(info);
        }

        public void OnNotificationUpdate(NotificationInfo info)
        {
            NotificationUpdated?.Invoke(info);
        }

        public void OnNotificationDeleted(int uniqueId)
        {
            NotificationDeleted?.Invoke(uniqueId);
        }

        private void OnHideTimeOut()
        {
            Current?.OnTimeOut();
        }

        private void OnWindowKeyEvent(object sender, Window.KeyEventArgs e)
        {
            if (e.Key.State != Key.StateType.Down)
            {
                return;
            }
            switch (e.Key.KeyPressedName)
            {
                case "XF86Back":
                case "XF86Exit":
                    Current?.OnExitKeyReceived(e.Key.KeyPressedName);
                    break;
            }
        }

        /// <summary>The current view's hide timer: one tick after its interval (milliseconds) hides the view.</summary>
        public class ViewHideTimer
        {
            public enum TimerState
            {
                Stop,
                Running,
            }

            private readonly Action onTimeOut;
            private Timer timer;

            public ViewHideTimer(Action onTimeOut)
            {
                this.onTimeOut = onTimeOut;
            }

            public int Interval { get; set; }

            public TimerState State { get; private set; } = TimerState.Stop;

            /// <summary>Starts the countdown again from the full interval.</summary>
            public void Reset()
            {
                Stop();
                if (Interval <= 0)
                {
                    return;
                }
                timer = new Timer((uint)Interval);
                timer.Tick += OnTick;
                timer.Start();
                State = TimerState.Running;
            }

            public void Stop()
            {
                if (timer != null)
                {
                    timer.Stop();
                    timer.Tick -= OnTick;
                    timer.Dispose();
                    timer = null;
                }
                State = TimerState.Stop;
            }

            private bool OnTick(object source, Timer.TickEventArgs e)
            {
                Stop();
                onTimeOut?.Invoke();
                return false;
            }
        }
    }
}
