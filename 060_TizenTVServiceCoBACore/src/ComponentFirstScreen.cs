/*
 * Defines the first-screen component, with class id s/firstscreen. Its control is backed by a
 * cache listing the system layer, app layer and s/service class ids, and it holds a single
 * element. Show and prepare only log and defer to the base Component.
 */
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core
{
    class CompFirstScreenCache : ComponentCache
    {
        public override bool GetItems(out string[] items)
        {
            // The same three ids are returned on every call, in this order, and the method never
            // reports failure.
            items = new string[] {
				ComponentSystemLayerBase.CLASS_ID,
                ComponentAppLayerBase.CLASS_ID,
				"s/service",
            };

            return true;
        }
    }

    /** ComponentFirstScreen class */
    internal class ComponentFirstScreen : Component
    {
        /** CLASS_ID */
        public static readonly string CLASS_ID = "s/firstscreen";

        /** ComponentFirstScreen constructor */
        public ComponentFirstScreen(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            FSLogger.Debug("Create ComponentFirstScreen");
            m_control = new ComponentControl(this, new CompFirstScreenCache());
            // Exactly one element is created, so CurrentElement can be set to it right away.
            Elements = new Element[] { new CompFirstScreenElement(this, null) };
            CurrentElement = Elements[0];
        }

        /** Alloc function */
        public static Component Alloc(Component parent, string instanceId)
        {
            return new ComponentFirstScreen(parent, instanceId);
        }

        public override void OnShow()
        {
            FSLogger.Debug("FirstScreen OnShow");

            base.OnShow();
        }

        public override void OnPrepare()
        {
            FSLogger.Debug("FirstScreen OnPrepare");

            base.OnPrepare();
        }
    }
}
