/*
 * Extends RootLayout so that other code can subscribe to UpdateLayoutEventHandler and be notified
 * each time UpdateLayout runs.
 */
using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.UIFW.UIConfig;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    /// <summary>
    /// FSRootLayout
    /// </summary>
    public class FSRootLayout : RootLayout
    {
        /// <summary>
        /// updateLaout
        /// </summary>
        private EventHandler<EventArgs> updateLaout;

        /// <summary>
        /// FSRootLayout
        /// </summary>
        public FSRootLayout(Layer layer, LayoutTypes type) : base(layer, type)
        {

        }

        /// <summary>
        /// UpdateLayout
        /// </summary>
        public override void UpdateLayout()
        {
            // The base update runs first, so subscribers see the layout after it has been updated.
            base.UpdateLayout();
            var e = new EventArgs();
            // With no subscribers the delegate is null and nothing is raised.
            updateLaout?.Invoke(this, e);
        }

        /// <summary>
        /// UpdateLayoutEventHandler
        /// </summary>
        public event EventHandler<EventArgs> UpdateLayoutEventHandler
        {
            // Subscriptions are stored in the private delegate that UpdateLayout invokes.
            add
            {
                updateLaout += value;
            }
            remove
            {
                updateLaout -= value;
            }
        }
    }
}
