/*
 * Base for channel-manager popups that ties two button events to handlers: the constructor stores
 * both events and registers HandleOnButton0 and HandleOnButton1 with the shared EventManager, and
 * Dispose unregisters them. Unless overridden, each handler hides the current popup. Subclasses
 * supply CreatePopup and DisposePopup.
 */
using System;

using Tizen.NUI;

using Tizen.TV.FLUX.Component;
using Tizen.TV.App.ChannelList.Common;

using Tizen.TV.Application.Utility;

namespace Tizen.TV.App.ChannelList.ChannelManager
{
    public abstract class CustomPopupViewModel : ICustomPopupCreator, IDisposable
    {
        protected Event button0Event;
        protected Event button1Event;

        public abstract (Layout, PopupBase) CreatePopup(Layer popupLayer,
            object additionalInformation);
        public abstract void DisposePopup();
        public virtual Event Button0Event
        {
            get
            {
                return button0Event;
            }
        }

        public virtual Event Button1Event
        {
            get
            {
                return button1Event;
            }
        }

        protected CustomPopupViewModel(Event button0Event = Event.NotDefined,
            Event button1Event = Event.NotDefined)
        {
            Logger.Debug("");
            this.button0Event = button0Event;
            this.button1Event = button1Event;

            // Handlers are registered even for Event.NotDefined. A subclass that overrides a
            // ButtonNEvent getter does not change what was registered here.
            EventManager.Instance.RegisterEvent(button0Event, HandleOnButton0);
            EventManager.Instance.RegisterEvent(button1Event, HandleOnButton1);
        }

        /// <summary>
        /// Both default handlers only hide the current popup through the PopupManager.
        /// </summary>
        protected virtual void HandleOnButton0(object eventData,
            object userData)
        {
            Logger.Debug("");
            ChannelManagerApp.PopupManager.Hide();
        }

        protected virtual void HandleOnButton1(object eventData,
            object userData)
        {
            Logger.Debug("");
            ChannelManagerApp.PopupManager.Hide();
        }

        /// <summary>
        /// Unregisters the stored event fields rather than the values of overridden ButtonNEvent
        /// getters, matching exactly what the constructor registered.
        /// </summary>
        public virtual void Dispose()
        {
            Logger.Debug("");
            EventManager.Instance.UnregisterEvent(button1Event, HandleOnButton1);
            EventManager.Instance.UnregisterEvent(button0Event, HandleOnButton0);
            Logger.Debug("");
        }
    }
}
