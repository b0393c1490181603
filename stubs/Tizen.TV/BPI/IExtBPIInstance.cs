// Stand-in for the TV platform's BPI contract (Tizen.TV.Service.CoBA.BPI): a presentation's further calls (BPIFactory.GetExtInstance).
using System.Collections.Generic;

namespace Tizen.TV.Service.CoBA.BPI
{
    public interface IExtBPIInstance
    {
        bool RequestMenu(object obj);

        void RequestLoadPage(object obj);

        bool IsServiceReady(string command);

        bool InvokeService(string command, Dictionary<string, string> values);

        void SetReplyCallback(BPIBaseExtension.InvokeReplyCallback handler);

        void UpdateAll();

        void OnSelectedDone(object obj);

        void SetCommonEventCallback(BPIBaseExtension.CommonEventCallback handler);

        void SetNotFoundEntityHandler(BPIBaseExtension.NotFoundEntityHandler handler);

        void SetMenuSelectedHandler(BPIBaseExtension.MenuSelectedHandler handler);

        void ClearChild(object curr);

        void SyncChildList(object curr);

        void TransactionBegin();

        void TransactionEnd();

        void GetPosition(object curr, out int layerIndex, out int itemIndex);

        void GetFocusInfo(object curr, out int layerIndex, out int itemIndex);
    }
}
