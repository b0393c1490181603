/*
 * Builds a fixed set of ten button handlers, each given this controller, and passes activation,
 * deactivation and disposal on to them. Handlers can reach the current view models through the two
 * read-only properties and report back through SendHandlerEvent, which raises OnHandlerActionEvent
 * to its subscribers. ResetController swaps the view models while keeping the same handler
 * instances.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.App.ChannelList.Common;
namespace Tizen.TV.App.ChannelList.ChannelManager
{
    delegate void HandlerDelegate(AbstractHandler handler);
    internal class ButtonHandlers : IButtonHandlerController, IDisposable
    {
        /// <summary>
        /// Raised only from SendHandlerEvent, with the action and its optional payload.
        /// </summary>
        public event Action<HandlerAction, object> OnHandlerActionEvent;
        List<AbstractHandler> handlers = new List<AbstractHandler>();
        private CategoryViewModel categoryViewModel = null;
        private ChannelListViewModel channelListViewModel = null;
        public ButtonHandlers(ChannelListViewModel channelListViewModel, CategoryViewModel categoryViewModel)
        {
            Logger.Info();
            this.channelListViewModel = channelListViewModel;
            this.categoryViewModel = categoryViewModel;

            // The order of adding here is the order in which Activate, Deactivate and Dispose
            // visit the handlers.
            handlers.Add(new AddChannelsHandler(this));
            handlers.Add(new CopyHandler(this));
            handlers.Add(new LockUnlockHandler(this));
            handlers.Add(new RemoveFavoriteHandler(this));
            handlers.Add(new RenameChannelHandler(this));
            handlers.Add(new RestoreDeleteHandler(this));
            handlers.Add(new SearchHandler(this));
            handlers.Add(new TVPlusRestoreHandler(this));
            handlers.Add(new RenameFavoritesHandler(this));
            handlers.Add(new ChangeNumberAndOrderHandler(this));
        }

        public ChannelListViewModel ChannelListViewModel
        {
            get => channelListViewModel;
        }

        public CategoryViewModel CategoryViewModel
        {
            get => categoryViewModel;
        }

        public void SendHandlerEvent(HandlerAction action, object data = null)
        {
            // With no subscribers the event is null and nothing happens.
            OnHandlerActionEvent?.Invoke(action, data);
        }

        public void Dispose()
        {
            Logger.Info();
            foreach (var handler in handlers)
            {
                handler.Dispose();
            }
            // Until ResetController supplies new models, both properties return null.
            channelListViewModel = null;
            categoryViewModel = null;
        }

        public void ResetController(ChannelListViewModel channelListViewModel, CategoryViewModel categoryViewModel)
        {
            Logger.Info();
            // Only the model references change here; the handler list built in the constructor
            // stays as it is.
            this.channelListViewModel = channelListViewModel;
            this.categoryViewModel = categoryViewModel;
        }

        public void Activate()
        {
            Logger.Info("BEG");
            // Each handler is called in turn on the calling thread, so an exception from one
            // handler stops the rest from being called.
            foreach (var handler in handlers)
            {
                handler.OnControllerActivated();
            }
            Logger.Info("END");
        }

        public void Deactivate()
        {
            Logger.Info("BEG");
            foreach (var handler in handlers)
            {
                handler.OnControllerDeactivated();
            }
            Logger.Info("END");
        }
    }
}
