/*
 * Defines the connect layer, a child of the sources component. It holds one element, which
 * supplies the preview layer UI JSON with the title cleared, and a control over
 * CompSourceConnectLayerList, which supplies its single fixed child. Alloc creates an instance for
 * a given parent and instance ID.
 */
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    /// <summary>
    /// CompSourceConnectLayer
    /// </summary>
    public class CompSourceConnectLayer : Component
    {
        public static readonly string CLASS_ID = "s/source.connectlayer";
        private CompSourceConnectLayerList layerList = null;

        /// <summary>
        /// CompSourceConnectLayer
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="instanceId"></param>
        public CompSourceConnectLayer(Component parent, string instanceId)
            : base(parent, CompSourceConnectLayer.CLASS_ID, instanceId)
        {
            // One element, made current at once so the layer has UI JSON to show.
            Elements = new Element[] { new CompSourceConnectLayerElement(this) };
            CurrentElement = Elements[0];
            m_control = new ComponentControl(this, layerList = new CompSourceConnectLayerList());
        }

        /// <summary>
        /// Alloc
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="instanceId"></param>
        /// <returns></returns>
        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompSourceConnectLayer(parent, instanceId);
        }
    }
}
