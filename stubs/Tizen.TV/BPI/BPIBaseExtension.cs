// Stand-in for the TV platform's BPI contract (Tizen.TV.Service.CoBA.BPI): the base of a presentation's extension (a type with a static Alloc beside its BPIBase).
using System.Collections.Generic;

namespace Tizen.TV.Service.CoBA.BPI
{
    /// <summary>
    /// A presentation overrides what it does; what it leaves does nothing here: a handler set
    /// goes nowhere, a request nothing serves is not taken (false), a position nothing knows is -1.
    /// </summary>
    public abstract class BPIBaseExtension : IExtBPIInstance
    {
        public delegate void InvokeReplyCallback(string callbackId, Dictionary<string, string> reply);

        public delegate void CommonEventCallback(Dictionary<string, string> values);

        public delegate void NotFoundEntityHandler(string compID);

        public delegate void MenuSelectedHandler(string compID, int index);

        public virtual bool RequestMenu(object obj)
        {
            return false;
        }

        public virtual void RequestLoadPage(object obj)
        {
        }

        public virtual bool IsServiceReady(string command)
        {
            return false;
        }

        public virtual bool InvokeService(string command, Dictionary<string, string> values)
        {
            return false;
        }

        public virtual void SetReplyCallback(InvokeReplyCallback handler)
        {
        }

        public virtual void UpdateAll()
        {
        }

        public virtual void OnSelectedDone(object obj)
        {
        }

        public virtual void SetCommonEventCallback(CommonEventCallback handler)
        {
        }

        public virtual void SetNotFoundEntityHandler(NotFoundEntityHandler handler)
        {
        }

        public virtual void SetMenuSelectedHandler(MenuSelectedHandler handler)
        {
        }

        public virtual void ClearChild(object curr)
        {
        }

        public virtual void SyncChildList(object curr)
        {
        }

        public virtual void TransactionBegin()
        {
        }

        public virtual void TransactionEnd()
        {
        }

        public virtual void GetPosition(object curr, out int layerIndex, out int itemIndex)
        {
            layerIndex = -1;
            itemIndex = -1;
        }

        public virtual void GetFocusInfo(object curr, out int layerIndex, out int itemIndex)
        {
            layerIndex = -1;
            itemIndex = -1;
        }
    }
}
