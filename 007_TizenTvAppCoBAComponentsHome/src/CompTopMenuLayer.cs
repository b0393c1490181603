/*
 * Defines the layer component under the top menu. It has one element, which is also current, takes
 * its child ids from CompTopMenuLayerCache, and is built through Alloc. The empty finalizer adds
 * no cleanup.
 */
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public class CompTopMenuLayer : Component
    {
        public static readonly string CLASS_ID = "d/topmenu.layer";

        public CompTopMenuLayer(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            m_control = new ComponentControl(this, new CompTopMenuLayerCache());
            Elements = new Element[] { new CompTopMenuLayerElement(this) };
            CurrentElement = Elements[0];
        }
        ~CompTopMenuLayer()
        {
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompTopMenuLayer(parent, instanceId);
        }
    }
}
