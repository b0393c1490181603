/*
 * Receives named IPC calls from clients and routes them. RegisterFunction, run from the
 * constructor, maps each function name to a private handler. Most handlers pass the sender id, the
 * name and the bundle unchanged to the IPC_Stub singleton, which hands them to its registered
 * listeners. IsServiceReady and InvokeService go to the ServiceManager singleton instead: the
 * first replies with a bundle holding "1" or "0", and the second starts a service command that can
 * send its result back to the calling stub through IPCManager. Every handler catches and logs its
 * own exceptions, so a failing handler yields a null reply instead of throwing.
 */
using System;
using System.Collections.Generic;
using Tizen.Applications;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Common.CustomIPC;
using Tizen.TV.Service.CoBA.Common.CustomIPC.Stub;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.TV.Service.ViewPlugin.Common
{
    /// <summary>
    /// IPC_Stub passes this type to Stub.Listen, so the stub's listener serves incoming calls
    /// through the name table built below.
    /// </summary>
    public class IPC_Service : ServiceBase
    {
        /// <summary>
        /// The function table is filled here, so it is complete as soon as the object exists.
        /// </summary>
        public IPC_Service()
        {
            FSLogger.DebugC();
            RegisterFunction();
        }

        ~IPC_Service()
        {
        }

        /// <summary>
        /// Called when the client is first connected.
        /// </summary>
        public override void OnConnected()
        {
            FSLogger.DebugC("DGP IPC_Service OnConnected");
        }

        /// <summary>
        /// Called when the client is terminate
        /// </summary>
        public override void OnTerminate()
        {
            FSLogger.DebugC("DGP IPC_Service OnTerminate");
            // The instance disposes itself once its client terminates, while OnConnected only
            // logs.
            Dispose();
        }

        /// <summary>
        /// Called when the client want to listen to the Service.
        /// </summary>
        public override void RegisterListener(IPCListener listener)
        {
        }

        /// <summary>
        /// Called when the client is finish listening to the Service.
        /// </summary>
        public override void UnregisterListener(IPCListener listener)
        {
        }

        /// <summary>
        /// Called when the IPC_Service initialized, implements the method-invoked function.
        /// </summary>
        protected override void RegisterFunction()
        {
            FSLogger.DebugC("DGP IPC_Service RegisterFunction");
            // Keys are the function names clients send. Each handler takes the request bundle and
            // returns the reply bundle, which is null from every handler except IsServiceReady.
            functionList.Add("DBChanged", new FunctionDelegate(DelegateDBChanged));
            functionList.Add("RequestMove", new FunctionDelegate(DelegateRequestMove));
            functionList.Add("RequestMenu", new FunctionDelegate(DelegateRequestMenu));
            functionList.Add("RequestLoadPage", new FunctionDelegate(DelegateRequestLoadPage));
            functionList.Add("IsServiceReady", new FunctionDelegate(DelegateIsServiceReady));
            functionList.Add("InvokeService", new FunctionDelegate(DelegateInvokeService));
            functionList.Add("UpdateAll", new FunctionDelegate(DelegateUpdateAll));
            functionList.Add("ShowMessageBox", new FunctionDelegate(DelegateShowMessageBox));
            functionList.Add("ShowToastPopup", new FunctionDelegate(DelegateShowToastPopup));
            functionList.Add("Pause", new FunctionDelegate(DelegatePause));
            functionList.Add("SetFocus", new FunctionDelegate(DelegateSetFocus));
            functionList.Add("OnSelectedDone", new FunctionDelegate(DelegateOnSelectedDone));
        }

        private Bundle DelegateDBChanged(Bundle bundle)
        {
            try
            {
                // Sender identifies the calling client and travels with the notice to every
                // listener.
                Singleton<IPC_Stub>.GetInstance().Received(Sender, "DBChanged", bundle);
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
            // A null reply is returned whether forwarding succeeded or threw.
            return null;
        }

        private Bundle DelegateRequestMove(Bundle bundle)
        {
            try
            {
                Singleton<IPC_Stub>.GetInstance().Received(Sender, "RequestMove", bundle);
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
            return null;
        }

        private Bundle DelegateRequestMenu(Bundle bundle)
        {
            try
            {
                Singleton<IPC_Stub>.GetInstance().Received(Sender, "RequestMenu", bundle);
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
            return null;
        }

        private Bundle DelegateRequestLoadPage(Bundle bundle)
        {
            try
            {
                Singleton<IPC_Stub>.GetInstance().Received(Sender, "RequestLoadPage", bundle);
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
            return null;
        }

        /// <summary>
        /// A missing or empty SERVICE_COMMAND counts as not ready, so the reply holds "0" without
        /// asking ServiceManager. A command naming a ready service yields "1". A null request
        /// bundle throws at TryGetItem, the exception is logged, and the reply is null.
        /// </summary>
        private Bundle DelegateIsServiceReady(Bundle bundle)
        {
            try
            {
                Bundle data = new Bundle();
                bool isReady = false;
                bundle.TryGetItem("SERVICE_COMMAND", out string command);
                FSLogger.DebugC("DelegateIsServiceReady, command:%s1", command);
                if (!string.IsNullOrEmpty(command))
                {
                    isReady = Singleton<ServiceManager>.GetInstance().IsServiceReady(command);
                }
                // The flag is stored under KEY_RETURN_VALUE as the string "1" or "0", not as a
                // bool.
                string strValue = (isReady) ? "1" : "0";
                FSLogger.DebugC("DelegateIsServiceReady, strValue:%s1", strValue);
                data.AddItem(CommonKey.KEY_RETURN_VALUE, strValue);
                return data;
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
            return null;
        }

        /// <summary>
        /// The result must be a Dictionary&lt;string, string&gt; with a "callbackId" entry. Any
        /// other type throws InvalidCastException and a missing key throws KeyNotFoundException.
        /// Both are logged, and then no reply is sent.
        /// </summary>
        private void ServiceCallback(object result, string stubId)
        {
            FSLogger.DebugC();
            try
            {
                Dictionary<string, string> dic = (Dictionary<string, string>)result;
                FSLogger.ErrorC("callbackId : %s1", dic["callbackId"]);
                // The reply goes to the stub id passed in, which is the sender captured when the
                // call was made.
                Singleton<IPCManager>.GetInstance().InvokeReplyCB(dic, stubId);
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }

        /// <summary>
        /// SERVICE_COMMAND is read and removed first so it is not passed on, and every remaining
        /// item, callbackId included, is copied into the arguments. For example, {SERVICE_COMMAND:
        /// X, callbackId: 7, a: b} calls InvokeService("X", {callbackId: 7, a: b}, callback). The
        /// reply is always null, so any result arrives only through the callback.
        /// </summary>
        private Bundle DelegateInvokeService(Bundle bundle)
        {
            try
            {
                bundle.TryGetItem("SERVICE_COMMAND", out string command);
                FSLogger.DebugC("command:%s1", command);
                bundle.RemoveItem("SERVICE_COMMAND");
                Dictionary<string, string> values = new Dictionary<string, string>();
                if (bundle.Keys != null)
                {
                    foreach (string key in bundle.Keys)
                    {
                        bundle.TryGetItem(key, out string data);
                        FSLogger.DebugC("%s1, %s2", key, data);
                        values.Add(key, data);
                    }
                }
                // With no command, the items have still been copied and logged, but nothing is
                // invoked.
                if (!string.IsNullOrEmpty(command))
                {
                    bundle.TryGetItem("callbackId", out string bstubCallBack);
                    // Without a callbackId, the command runs with a null callback, so no reply is
                    // routed back.
                    if (string.IsNullOrEmpty(bstubCallBack))
                    {
                        Singleton<ServiceManager>.GetInstance().InvokeService(command, values, null);
                    }
                    else
                    {
                        // Copying Sender into a local fixes the value the lambda captures now,
                        // instead of reading the property when the callback runs.
                        string replyStubId = Sender;
                        Singleton<ServiceManager>.GetInstance().InvokeService(command, values, result => ServiceCallback(result, replyStubId));
                    }
                }
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
            return null;
        }

        private Bundle DelegateUpdateAll(Bundle bundle)
        {
            try
            {
                FSLogger.ErrorC("");
                Singleton<IPC_Stub>.GetInstance().Received(Sender, "UpdateAll", bundle);
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
            return null;
        }

        private Bundle DelegateShowMessageBox(Bundle bundle)
        {
            try
            {
                Singleton<IPC_Stub>.GetInstance().Received(Sender, "ShowMessageBox", bundle);
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
            return null;
        }

        private Bundle DelegateShowToastPopup(Bundle bundle)
        {
            try
            {
                Singleton<IPC_Stub>.GetInstance().Received(Sender, "ShowToastPopup", bundle);
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
            return null;
        }

        private Bundle DelegatePause(Bundle bundle)
        {
            FSLogger.DebugC();
            try
            {
                Singleton<IPC_Stub>.GetInstance().Received(Sender, "Pause", bundle);
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
            return null;
        }

        /// <summary>
        /// Pause, SetFocus and OnSelectedDone also log on entry, but otherwise forward just like
        /// the other handlers.
        /// </summary>
        private Bundle DelegateSetFocus(Bundle bundle)
        {
            FSLogger.DebugC();
            try
            {
                Singleton<IPC_Stub>.GetInstance().Received(Sender, "SetFocus", bundle);
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
            return null;
        }

        private Bundle DelegateOnSelectedDone(Bundle bundle)
        {
            FSLogger.DebugC();
            try
            {
                Singleton<IPC_Stub>.GetInstance().Received(Sender, "OnSelectedDone", bundle);
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
            return null;
        }
    }
}
