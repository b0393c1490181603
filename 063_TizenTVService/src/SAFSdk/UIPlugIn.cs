/*
 * Declares the abstract contract a UI plugin implements: setup with a parent view, a caller ID and
 * an optional event handler; lifecycle and focus calls that each take an optional view-info
 * object; and data exchange through SetData and GetData. It supplies no implementation of its own.
 */
using Tizen.TV.FLUX;

namespace Tizen.TV.Service.SAFSdk
{
    public abstract class UIPlugIn : IUIPlugInBase
    {
        public abstract void Init(FluxView parentView, string callerID, UIPlugInEventHandler templateCB = null);
        public abstract void Render(object viewinfo = null);
        public abstract void Show(object viewinfo = null);
        public abstract void Hide(object viewinfo = null);
        public abstract void Destroy(object viewinfo = null);
        public abstract void Resume(object viewinfo = null);
        public abstract void Pause(object viewinfo = null);
        public abstract void Active(object viewinfo = null);
        public abstract void Deactive(object viewinfo = null);
        public abstract void SetFocus(object viewinfo = null);
        public abstract void SetData(object templateData);
        public abstract object GetData();
    }
}
