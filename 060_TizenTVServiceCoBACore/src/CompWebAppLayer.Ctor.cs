using Tizen.TV.Service.CoBA.BPI;

namespace Tizen.TV.Service.CoBA.Core
{
    internal partial class CompWebAppLayer
    {
        /// <summary>
        /// The layer of a web app row: its tiles are the preview children of the instance id that are inside their
        /// display window.
        /// </summary>
        public CompWebAppLayer(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            pm = new PreviewManager();
            layerList = new ComponentCacheWebAppLayer(this) { InstanceID = instanceId };
            m_control = new ComponentControl(this, layerList);
            Elements = new Element[]
            {
                new WebAppLayerElement(this)
            };
            CurrentElement = Elements[0];
        }
    }
}
