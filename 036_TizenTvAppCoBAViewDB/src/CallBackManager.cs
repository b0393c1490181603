using Tizen.TV.Service.CoBA.BPI;
using Tizen.Tv.App.CoBA.ViewDB;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.ViewDB
{
    /// <summary>
    /// Manage two type of callback.
    ///
    /// 1. msgbox callback
    /// It is used for only creation code from UI Module(C#)
    /// when invoke function from native code
    ///
    /// 2. common callback
    /// It is used for registering the value from common event
    /// </summary>
    internal class CallbackManager : Singleton<CallbackManager>
    {
        /// <summary>
        /// Starts at -1 so the first registered message box gets ID 0; IDs are never reused.
        /// </summary>
        private int msgBoxID = -1;
        internal BPIBaseExtension.InvokeReplyCallback? InvokeReplyCallback = null;

        internal List<BPIBaseExtension.CommonEventCallback> commonEventCBList = new();
        internal Dictionary<int, MessageBox> msgBoxList = new Dictionary<int, MessageBox>();

        internal int RegisterMsgBox(MessageBox msgBox)
        {
            msgBoxID++;
            // Not locked, so registration and invocation are expected on the same thread.
            msgBoxList.Add(msgBoxID, msgBox);
            return msgBoxID;
        }

        internal void InvokeButtonHandler(int id, int index)
        {
            if (id < 0 || !msgBoxList.ContainsKey(id))
            {
                FSLogger.ErrorC("No registered Msg Box");
                return;
            }

            // The message box is removed after any button runs, so each ID answers only one press;
            // an out-of-range index throws before removal and leaves the entry in place.
            msgBoxList[id].ListButtons()?[index]?.Handler()?.Invoke();
            msgBoxList.Remove(id);
        }

        internal void SetCommonEventCallBack(BPIBaseExtension.CommonEventCallback cb)
        {
            // Duplicates are not filtered; a callback added twice runs twice per event.
            commonEventCBList.Add(cb);
        }

        internal void InvokeCommonEventCallBack(Dictionary<string, string> dic)
        {
            foreach (var cb in commonEventCBList)
            {
                cb(dic);
            }
        }
    }
}
