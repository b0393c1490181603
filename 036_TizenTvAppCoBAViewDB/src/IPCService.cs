/*
 * Receives named IPC messages for the view and hands their bundle contents to the entity cache,
 * BPI state manager, callback manager and component event handler. The constructor fills
 * functionList with one delegate per message name, so the names are mapped as soon as the service
 * object exists. Each handler reads string items from the incoming bundle, parses any numbers it
 * needs with the invariant culture, and forwards them. It then catches and logs any exception and
 * returns null. Only the selection handler sends a message back, through IPCProxy, and only when
 * the cache does not take the selection.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Common.CustomIPC.Stub;
using static Tizen.TV.Service.CoBA.Common.CustomIPC.CommonKey;

namespace Tizen.Tv.App.CoBA.ViewDB
{
    public class IPCService : ServiceBase
    {
        public IPCService()
        {
            FSLogger.DebugC("%s1", "");
            // Registration runs in the constructor so every message name has its handler before
            // the service can be called.
            RegisterFunction();
        }

        ~IPCService() 
        {
        }

        public override void OnConnected()
        {
            FSLogger.DebugC("%s1", "DGB IPCService OnConnected");
        }

        public override void OnTerminate()
        {
            FSLogger.ErrorC("%s1", "DGB IPCService OnTerminate");
            // Releases the base service resources when the connection ends; no other cleanup is
            // done here.
            base.Dispose();
        }

        public override void RegisterListener(IPCListener listener)
        {
        }

        public override void UnregisterListener(IPCListener listener)
        {
        }

        /// <summary>
        /// Each key is the message name a caller sends; the value is the handler run with that
        /// message's bundle.
        /// </summary>
        protected override void RegisterFunction()
        {
            FSLogger.DebugC("%s1", "DGB IPCService RegisterFunction");
            functionList.Add("OnSelected", DelegateOnSelected);
            functionList.Add("OnMenuSelected", DelegateOnMenuSelected);
            functionList.Add("OnMove", DelegateOnMove);
            functionList.Add("OnBPIEvent", DelegateBPIEvent);
            functionList.Add("InvokeReplyCB", DelegateInvokeReplyCB);
            functionList.Add("InvokeMsgBoxButtonCB", DelegateInvokeMsgBoxButtonCB);
            functionList.Add("OnCompEvents", DelegateOnCompEvents);
            functionList.Add("CommonEvent", DelegateCommonEvent);
        }

        /// <summary>
        /// Handles a selection of the UID in the first parameter. When the entity cache does not
        /// take it and a component ID is given in the second parameter, the not-found handler gets
        /// that component ID and an OnSelectedDone message carrying the UID is sent back.
        /// </summary>
        private Applications.Bundle DelegateOnSelected(Applications.Bundle bundle)
        {
            try
            {
                bundle.TryGetItem(KEY_FIRST_PARAM, out string param1);
                FSLogger.DebugC("Receive Selected param1: %s1", param1);

                bundle.TryGetItem("RemoteType", out string remoteType);
                FSLogger.DebugC("RemoteType: %s1", remoteType);
                // RemoteType is stored before the cache is called, so selection logic sees the
                // current remote kind. A missing or non-numeric value makes int.Parse throw, and
                // the selection is then skipped and only logged. NumberStyles.Any accepts padded
                // input, so " 2 " parses as 2.
                RemoteUtil.remoteType = (RemoteType)int.Parse(remoteType,
                    NumberStyles.Any, CultureInfo.InvariantCulture);

                if (Singleton<EntityCache>.GetInstance().OnSelected(param1) == false)
                {
                    bundle.TryGetItem(KEY_SECOND_PARAM, out string param2);

                    if (!String.IsNullOrEmpty(param2))
                    {
                        FSLogger.InfoC("UID (%s1) / Component ID (%s2)", param1, param2);
                        Singleton<EntityCache>.GetInstance().NotFoundEntityHandler?.Invoke(param2);

                        // The reply bundle is disposed by the using block right after it is sent.
                        using (Applications.Bundle msg = new Applications.Bundle())
                        {
                            msg.AddItem("UID", param1.ToString());
                            Singleton<IPCProxy>.GetInstance().Send("OnSelectedDone", msg);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
            }
            return null;
        }

        /// <summary>
        /// Follows the selection pattern with an added menu index, but sends no reply; the fallback
        /// is MenuSelectedHandler with the component ID and the index.
        /// </summary>
        private Applications.Bundle DelegateOnMenuSelected(Applications.Bundle bundle)
        {
            try
            {
                bundle.TryGetItem(KEY_FIRST_PARAM, out string param1);
                bundle.TryGetItem("menuIndex", out string strMenuIndex);
                // Parsed before the cache call, so a missing or non-numeric menuIndex throws and
                // nothing is forwarded.
                int menuIndex = int.Parse(strMenuIndex,
                    NumberStyles.Any, CultureInfo.InvariantCulture);
                FSLogger.DebugC("Receive MenuSelected param1: %s1, param2: %s2, %d1", menuIndex, param1, strMenuIndex);

                if (Singleton<EntityCache>.GetInstance().OnMenuSelected(param1, menuIndex) == false)
                {
                    bundle.TryGetItem(KEY_SECOND_PARAM, out string param2);

                    if (!String.IsNullOrEmpty(param2))
                    {
                        FSLogger.InfoC("UID (%s1) / Component ID (%s2) / index (%d1)", menuIndex, param1, param2);
                        Singleton<EntityCache>.GetInstance().MenuSelectedHandler?.Invoke(param2, menuIndex);
                    }
                }
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
            }
            return null;
        }

        /// <summary>
        /// Handles a move of the entity named by the UID item, from the position in the first
        /// parameter to the one in the second, so "0" and "3" give from 0 and to 3. Unlike the
        /// selection handlers, the fallback component ID comes from a cache lookup by UID rather
        /// than from the bundle.
        /// </summary>
        private Applications.Bundle DelegateOnMove(Applications.Bundle bundle)
        {
            try
            {
                bundle.TryGetItem(KEY_FIRST_PARAM, out string param1);
                bundle.TryGetItem(KEY_SECOND_PARAM, out string param2);
                bundle.TryGetItem("UID", out string UID);

                int from = int.Parse(param1, NumberStyles.Any, CultureInfo.InvariantCulture);
                int to = int.Parse(param2, NumberStyles.Any, CultureInfo.InvariantCulture);
                FSLogger.DebugC("Receive OnMove UID: %s1, from: %d1, to: %d2", from, to, UID);

                if (Singleton<EntityCache>.GetInstance().OnMove(UID, from, to) == false)
                {
                    string id = Singleton<EntityCache>.GetInstance().GetEntityComponentID(UID);

                    if (!String.IsNullOrEmpty(id))
                    {
                        FSLogger.InfoC("UID (%s1) / Component ID (%s2)", UID, id);
                        Singleton<EntityCache>.GetInstance().NotFoundEntityHandler?.Invoke(id);
                    }
                }
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
            return null;
        }

        private Applications.Bundle DelegateBPIEvent(Applications.Bundle bundle)
        {
            try
            {
                bundle.TryGetItem(KEY_FIRST_PARAM, out string param1);
                FSLogger.DebugC("Receive BPIEvent param: %s1", param1);

                // Matching ignores case and also accepts a numeric string. An unknown name is
                // replaced by BPI_EVENT_NONE, and that value is still sent to the state manager.
                if (!Enum.TryParse(param1, true, out BPIEvent bPIEvent))
                {
                    FSLogger.ErrorC("Failed to TryParse BPIEvent %s1", param1);
                    bPIEvent = BPIEvent.BPI_EVENT_NONE;
                }
                Singleton<BPIStateManager>.GetInstance().SendBpiEvent(bPIEvent);
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
            return null;
        }

        private Applications.Bundle DelegateInvokeReplyCB(Applications.Bundle bundle)
        {
            try
            {
                bundle.TryGetItem("callbackId", out string data);
                FSLogger.DebugC("Receive InvokeReplyCB callbackId: %s1", data);
                // callbackId is removed from the incoming bundle before copying, so the dictionary
                // passed on holds only the reply's payload items under their original names.
                bundle.RemoveItem("callbackId");

                Dictionary<String, String> dic = new Dictionary<string, string>();
                foreach (String key in bundle.Keys)
                {
                    bundle.TryGetItem(key, out string value);
                    dic.Add(key, value);
                }

                // If no reply callback is set, the null-conditional call does nothing.
                Singleton<CallbackManager>.GetInstance().InvokeReplyCallback?.Invoke(data, dic);
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
            return null;
        }

        private Applications.Bundle DelegateInvokeMsgBoxButtonCB(Applications.Bundle bundle)
        {
            try
            {
                bundle.TryGetItem(KEY_FIRST_PARAM, out string idText);
                // Both the message box id and the button index must parse as integers; if either
                // is missing or non-numeric, the button handler is not called.
                int id = int.Parse(idText,
                    NumberStyles.Any, CultureInfo.InvariantCulture);

                bundle.TryGetItem(KEY_SECOND_PARAM, out string buttonIndexText);
                int buttonIndex = int.Parse(buttonIndexText,
                    NumberStyles.Any, CultureInfo.InvariantCulture);

                FSLogger.DebugC("Receive DelegateInvokeMsgBoxButtonCB id: %d1, buttonIndex: %d2", id, buttonIndex);
                Singleton<CallbackManager>.GetInstance().InvokeButtonHandler(id, buttonIndex);
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
            return null;
        }

        private Applications.Bundle DelegateOnCompEvents(Applications.Bundle bundle)
        {
            try
            {
                bundle.TryGetItem(KEY_FIRST_PARAM, out string param);

                // The first parameter is passed as a raw string; any parsing is left to
                // CompEventHandler.
                Singleton<CompEventHandler>.GetInstance().SetCompEvent(param);
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
            return null;
        }

        private Applications.Bundle DelegateCommonEvent(Applications.Bundle bundle)
        {
            try
            {
                // Every bundle item is copied and logged with no key removed, unlike the reply
                // handler, which drops callbackId.
                Dictionary<String, String> dic = new Dictionary<string, string>();
                foreach (String key in bundle.Keys)
                {
                    bundle.TryGetItem(key, out string value);
                    FSLogger.DebugC("%s1, %s2", key, value);
                    dic.Add(key, value);
                }
                Singleton<CallbackManager>.GetInstance().InvokeCommonEventCallBack(dic);
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
            return null;
        }
    }
}
