/*
 * Defines a component whose single element is also its current element and whose child ids come
 * from CompPartialUILauncherCache. Show and prepare only log before handing off to the base. On
 * selection it asks the service manager to run "set_bg_image" with an empty ImagePath.
 */
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using System.Collections.Generic;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public class CompPartialUILauncher : Component
    {
        public static readonly string CLASS_ID = "d/partialuilauncher";

        public CompPartialUILauncher(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            m_control = new ComponentControl(this, new CompPartialUILauncherCache());
            Elements = new Element[] { new CompPartialUILauncherElement(this) };
            CurrentElement = Elements[0];
            ForceFullLoad = true;
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompPartialUILauncher(parent, instanceId);
        }

        public override void OnShow()
        {
            FSLogger.Debug("");
            
            base.OnShow();
        }

        public override void OnPrepare()
        {
            FSLogger.Debug("");

            base.OnPrepare();
        }

        public override void OnSelected(Element element)
        {
            base.OnSelected(element);

            FSLogger.Debug(ID + " Selected");

            // The ImagePath key is sent with an empty value rather than left out of the argument
            // map.
            Dictionary<string, string> argument = new Dictionary<string, string>() { { "ImagePath", "" } };
            Singleton<ServiceManager>.GetInstance().InvokeService("set_bg_image", argument);
        }
    }
}
