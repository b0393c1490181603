/*
 * Serves as the base for the app's screens, which share one ViewManager, and gives each screen a
 * Created/Destroyed lifecycle around abstract hooks. Create records the creation ticks, sets the
 * state and calls OnCreate, then, for views that subscribe, attaches their handlers to the
 * manager's notification added, updated and deleted events. Destroy detaches those handlers, calls
 * OnDestroy and removes the view from the manager. Pause, Update, SetFocus and the dim calls act
 * only while the view is Created. Views that do not subscribe are flagged as popups, and a
 * restartable pair timer gives subclasses a timeout.
 */
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Com.Quavilor.TV.NotificationApp
{
    public abstract class NotificationView
    {
        private readonly bool subscribeNotiEvent;
        /// <summary>
        /// Static and reassigned to ViewManager.Instance by every constructor, so all views share
        /// one manager reference.
        /// </summary>
        private static ViewManager viewMgr;

        private int hideTime = 0;
        protected bool isDimmed = false;
        public long creationTime;
        public View LastFocused;
        /// <summary>
        /// Created on the first StartPairTimer call, then disposed and cleared by StopPairTimer.
        /// </summary>
        private Timer pairTimer = null;

        /// <summary>
        /// Starts as Destroyed, so a new view has no subscriptions and ignores Pause, Update,
        /// SetFocus and dim calls until Create runs.
        /// </summary>
        public InstanceState State { get; private set; } = InstanceState.Destroyed;
        public string Name { get; }
        public int HideTime
        {
            get => hideTime;

            // The new value is always stored. It is also passed to the manager when this created
            // view is the manager's current one. The State check comes first, so the assignment in
            // the constructor never touches viewMgr, which is still unset on the very first
            // construction.
            set
            {
                hideTime = value;
                if (State == InstanceState.Created && viewMgr.Current == this) {
                    viewMgr.ChangeHideTime(value);
                }
            }
        }

        /// <summary>
        /// Set in the constructor as the opposite of subscribeNotiEvent.
        /// </summary>
        internal readonly bool isPopup = false;

        public NotificationView(string name, int hideTime, bool subscribeNotiEvent = true)
        {
            this.Name = name;
            this.HideTime = hideTime;
            this.subscribeNotiEvent = subscribeNotiEvent;
            this.isPopup = !subscribeNotiEvent;
            viewMgr = ViewManager.Instance;
        }

        /// <summary>
        /// Call this method to create the instance.
        /// Instance state will be set to InstanceState.Created.
        /// </summary>
        public void Create()
        {
            // Repeated calls return here, so handlers are never attached twice.
            if (State == InstanceState.Created) return;

            this.creationTime = System.DateTime.Now.Ticks;
            State = InstanceState.Created;
            NotiLogger.Info("Create " + Name);
            // State is already Created when OnCreate runs, so calls it makes to Update, SetFocus
            // or ApplyDim take effect.
            OnCreate();

            if (subscribeNotiEvent)
            {
                viewMgr.NotificationAdded += OnNotificationAdded;
                viewMgr.NotificationUpdated += OnNotificationUpdated;
                viewMgr.NotificationDeleted += OnNotificationDeleted;
            }
        }

        /// <summary>
        /// Call this method to destroy the instance.
        /// Instance state will be set to InstanceState.Destroyed.
        /// </summary>
        public void Destroy(object hint = null)
        {
            if (State == InstanceState.Destroyed) return;

            NotiLogger.Info("Destroy " + Name);

            if (subscribeNotiEvent)
            {
                viewMgr.NotificationAdded -= OnNotificationAdded;
                viewMgr.NotificationUpdated -= OnNotificationUpdated;
                viewMgr.NotificationDeleted -= OnNotificationDeleted;
            }

            State = InstanceState.Destroyed;
            RemoveDim();
            OnDestroy(hint);
            // Removes the view from the manager only if a view with this name is still registered
            // there.
            if (viewMgr.GetView(Name) != null) viewMgr.Remove(this);
        }

        /// <summary>
        /// Call this method to pause the instance.
        /// </summary>
        public void Pause()
        {
            if (State != InstanceState.Created) return;

            OnPause();
        }

        /// <summary>
        /// Call this method to update the instance.
        /// </summary>
        public void Update()
        {
            if (State != InstanceState.Created) return;

            NotiLogger.Info("Update " + Name);

            OnUpdate();
        }

        /// <summary>
        /// Call this method to set focus to the instance.
        /// </summary>
        public void SetFocus()
        {
            if (State != InstanceState.Created) return;

            NotiLogger.Info("SetFocus to " + Name);
            OnFocusGained();

            // Focus returns to the last focused view only if it is still visible and focusable;
            // otherwise focus is left to whatever OnFocusGained did.
            if (LastFocused != null && LastFocused.Visibility && LastFocused.Focusable)
            {
                NotiLogger.Info("Focus to Last Focused object " + LastFocused.Name);
                FocusManager.Instance.SetCurrentFocusView(LastFocused);
            }
        }

        /// <summary>
        /// Call this method to apply dim to the instance.
        /// </summary>
        public void ApplyDim()
        {
            if (State != InstanceState.Created) return;

            // ApplyDim and RemoveDim run their hooks only when isDimmed actually changes, so
            // repeated calls do nothing.
            if (isDimmed) return;

            isDimmed = true;
            OnDimmed();
        }

        /// <summary>
        /// Call this method to remove dim to the instance.
        /// </summary>
        public void RemoveDim()
        {
            if (State != InstanceState.Created) return;

            if (!isDimmed) return;

            isDimmed = false;
            OnDimRemoved();
        }

        /// <summary>
        /// Called when NotificationApp gets an exit key.
        /// </summary>
        /// <param name="key"></param>
        public virtual void OnExitKeyReceived(string key)
        {
        }

        public abstract View GetUIView();
        public abstract void OnNotificationAdded(Models.NotificationInfo info);
        public abstract void OnNotificationUpdated(Models.NotificationInfo info);
        public abstract void OnNotificationDeleted(int uniqueID);
        public abstract void OnTimeOut();

        protected abstract void OnCreate();
        protected abstract void OnDestroy(object hint = null);
        protected abstract void OnUpdate();
        protected abstract void OnFocusGained();

        protected virtual void OnPause()
        {
        }
        protected virtual void OnDimmed()
        {
        }
        protected virtual void OnDimRemoved()
        {
        }
        /// <summary>
        /// Starts a NUI timer of ms milliseconds, or stops the existing one and restarts it with
        /// the new interval. Repeated calls therefore reset the countdown and never add a second
        /// timer.
        /// </summary>
        protected void StartPairTimer(uint ms)
        {
            if(pairTimer == null)
            {
                NotiLogger.Info(string.Format("create pair timer {0}", ms));
                pairTimer = new Timer(ms);
                pairTimer.Tick += OnPairTimeOut;
                pairTimer.Start();
            }
            else
            {
                NotiLogger.Info(string.Format("re-start pair timer {0}", ms));
                pairTimer.Stop();
                pairTimer.Interval = ms;
                pairTimer.Start();
            }
        }
        protected void StopPairTimer()
        {
            NotiLogger.Info("stop pair timer");
            pairTimer?.Stop();
            pairTimer?.Dispose();
            pairTimer = null;
        }
        /// <summary>
        /// The interval is read for the log before StopPairTimer sets pairTimer to null. The timer
        /// is then stopped and disposed, so the default handler makes the timeout fire once.
        /// </summary>
        protected virtual bool OnPairTimeOut(object source, Timer.TickEventArgs e)
        {
            NotiLogger.Info(string.Format("pair timeout {0}ms", pairTimer.Interval));
            StopPairTimer();

            return true;
        }
    }
}
