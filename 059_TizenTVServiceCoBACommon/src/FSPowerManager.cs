/*
 * Keeps one power state and one listener list for the whole process in static fields, so every
 * instance reads and changes the same values; construction only checks the platform privilege.
 * SetPowerState records a change and then calls each listener with the new and the previous state.
 */
using System.Collections.Generic;

namespace Tizen.TV.Service.CoBA.Common
{
    /// <summary>
    /// The TV's power state as the runtime sees it, shared by every instance in the process: a set tells each
    /// listener (in the order they were set) the new and the previous state.
    /// </summary>
    public sealed class FSPowerManager
    {
        public interface IListener
        {
            void OnPowerChange(FSPowerManager.State current, FSPowerManager.State previous);
        }

        public enum State
        {
            On,
            Standby,
            Off,
        }

        private static readonly object autolock = new object();
        private static readonly List<IListener> listeners = new List<IListener>();
        /// <summary>
        /// The state is On until the first SetPowerState that changes it.
        /// </summary>
        private static State state = State.On;

        public FSPowerManager()
        {
            FSPrivilegeUtil.PrivilegeChecker();
        }

        public void SetListener(IListener listener)
        {
            lock (autolock)
            {
                // Null and already listed listeners are ignored, so each listener is called once
                // per change.
                if (listener != null && !listeners.Contains(listener))
                {
                    listeners.Add(listener);
                }
            }
        }

        public void RemoveListener(IListener listener)
        {
            lock (autolock)
            {
                listeners.Remove(listener);
            }
        }

        public void SetPowerState(State newState)
        {
            State previous;
            List<IListener> targets;
            lock (autolock)
            {
                previous = state;
                // Setting the current state again notifies no one.
                if (previous == newState)
                {
                    return;
                }
                state = newState;
                // The list is copied under the lock and the listeners are called after it is
                // released, so a listener may add or remove listeners while being notified; such a
                // change takes effect from the next state change. Example: going from On to
                // Standby calls OnPowerChange(Standby, On).
                targets = new List<IListener>(listeners);
            }
            foreach (IListener listener in targets)
            {
                listener.OnPowerChange(newState, previous);
            }
        }

        public State PowerState()
        {
            lock (autolock)
            {
                return state;
            }
        }
    }
}
