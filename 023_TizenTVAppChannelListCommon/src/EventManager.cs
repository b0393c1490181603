using System.Collections.Generic;
using Tizen.TV.FLUX;

namespace Tizen.TV.App.ChannelList.Common
{
    /// <summary>
    /// Delivers the app's events (Event) to the handlers registered for them
    /// </summary>
    public class EventManager
    {
        public delegate void EventCallback(object eventData, object userData);

        private static readonly EventManager instance = new EventManager();
        private readonly Dictionary<Event, List<(EventCallback callback, object userData)>> handlers
            = new Dictionary<Event, List<(EventCallback, object)>>();

        public static EventManager Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// The application whose UI thread the apps post their work to
        /// </summary>
        public FluxApplication App { get; set; }

        public void RegisterEvent(Event ev, EventCallback callback, object userData = null)
        {
            lock (handlers)
            {
                if (!handlers.TryGetValue(ev, out var list))
                {
                    list = new List<(EventCallback, object)>();
                    handlers[ev] = list;
                }
                list.Add((callback, userData));
            }
        }

        public void UnregisterEvent(Event ev, EventCallback callback, object userData = null)
        {
            lock (handlers)
            {
                if (handlers.TryGetValue(ev, out var list))
                {
                    list.RemoveAll(h => h.callback == callback);
                }
            }
        }

        public void SendEvent(Event ev, object eventData = null)
        {
            Logger.Debug($"event={ev}");
            List<(EventCallback callback, object userData)> list;
            lock (handlers)
            {
                if (!handlers.TryGetValue(ev, out var registered))
                {
                    return;
                }
                list = new List<(EventCallback, object)>(registered);
            }
            foreach (var h in list)
            {
                h.callback(eventData, h.userData);
            }
        }

        /// <summary>
        /// A button's key handler: sends the event (with the button as data) when the OK key (Return) is released
        /// on it; true when it was sent, so the key is consumed
        /// </summary>
        public bool SendEventOnButtonClicked(object sender, Tizen.NUI.BaseComponents.View.KeyEventArgs e, Event ev)
        {
            if (e?.Key != null && e.Key.State == Tizen.NUI.Key.StateType.Up && e.Key.KeyPressedName == "Return")
            {
                SendEvent(ev, sender);
                return true;
            }
            return false;
        }
    }
}
