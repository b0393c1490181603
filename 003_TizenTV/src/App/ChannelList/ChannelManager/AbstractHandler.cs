/*
 * Base for button handlers that hold a replaceable controller and, by default, read the channel
 * and category view models from it. Subclasses supply activation, deactivation and disposal, and
 * may override the view-model properties.
 */
using System;
using Tizen.TV.App.ChannelList.Common;

namespace Tizen.TV.App.ChannelList.ChannelManager
{
    internal abstract class AbstractHandler: IButtonHanler, IDisposable
    {
        IButtonHandlerController controller;

        public abstract void OnControllerDeactivated();
        public abstract void OnControllerActivated();
        public abstract void Dispose();

        public AbstractHandler(IButtonHandlerController controller)
        {
            this.controller = controller;
        }

        /// <summary>
        /// Replacing the controller changes which view models the default properties return from
        /// then on.
        /// </summary>
        public void ResetController(IButtonHandlerController controller)
        {
            Logger.Info("");
            this.controller = controller;
        }

        protected IButtonHandlerController Controller
        {
            get { return controller; }
        }

        public virtual ChannelListViewModel ChannelListViewModel
        {
            get { return controller.ChannelListViewModel; }
        }

        public virtual CategoryViewModel CategoryViewModel
        {
            get { return controller.CategoryViewModel; }
        }
    }
}
