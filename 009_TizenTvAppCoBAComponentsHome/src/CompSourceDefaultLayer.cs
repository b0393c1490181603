/*
 * Defines the default layer, the last child of the sources component. It holds one element, which
 * gives the preview layer UI JSON without a title, and a control over CompSourceDefaultLayerList,
 * which picks its children from capability checks. Alloc creates an instance for a given parent
 * and instance ID.
 */
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    /// <summary>
    /// CompSourceDefaultLayer
    /// </summary>
    public class CompSourceDefaultLayer : Component
    {
        public static readonly string CLASS_ID = "s/source.defaultlayer";
        private CompSourceDefaultLayerList layerList = null;

        /// <summary>
        /// CompSourceDefaultLayer
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="instanceId"></param>
        public CompSourceDefaultLayer(Component parent, string instanceId)
            : base(parent, CompSourceDefaultLayer.CLASS_ID, instanceId)
        {
            // One element, made current at once so the layer has UI JSON to show.
            Elements = new Element[] { new CompSourceDefaultLayerElement(this) };
            CurrentElement = Elements[0];
            m_control = new ComponentControl(this, layerList = new CompSourceDefaultLayerList());
        }

        /// <summary>
        /// Alloc
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="instanceId"></param>
        /// <returns></returns>
        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompSourceDefaultLayer(parent, instanceId);
        }
    }
}
