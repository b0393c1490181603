using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Tizen.Applications;
using Tizen.Applications.Messages;
using Tizen.NUI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.System.SysEvent;

namespace Tizen.TV.Service.Wizard.Core
{
    /// <summary>
    /// Handle connection, messaging with native wizard service.
    /// </summary>

    class WizardMessageConnectionStub
    {
        private string cmd;
        private string curPage;
        private string prevPage;
        private MessagePort messagePort;
        private RemotePort _remotePort;
        private string remoteAppId = "org.tizen.wizard";
        private string remotePortName = "WizardPort";
        private bool ready = false;

        private static WizardMessageConnectionStub instance;

        public WizardMessageConnectionStub()
        {
            InitMessagePort();
        }

        public static WizardMessageConnectionStub GetInstance()
        {
            // The lazy creation is not synchronized. Two threads reaching it at once could each
            // construct an instance and open the port twice.
            if (instance == null)
            {
                instance = new WizardMessageConnectionStub();
            }
            return instance;
        }

        /// <summary>
        /// Initialize messageport to state that Dotnet wizard app is ready to receive connection, messages.
        /// </summary>

        private async void InitMessagePort()
        {
            await Task.Run(async () => {
                try
                {
                    FSLogger.Info("WaitDbusReady start");

                    // This blocks the worker thread for up to 20000 ms waiting for the system bus.
                    // Any return value other than 1 leaves the port unopened, and ready stays
                    // false.
                    int ret = SysEvent.WaitDbusReady(SysEvent.BusType.System, 20000);

                    if (ret != 1)
                    {
                        FSLogger.Error("dbus for messagePort is not ready !!!!");

                        ready = false;

                        return;
                    }

                    // The port is registered under the same name used as the remote port name, and
                    // it is not trusted. Messages are received only after Listen, and ready is set
                    // after that.
                    messagePort = new MessagePort("WizardPort", false);

                    if (messagePort == null)
                    {
                        FSLogger.Error("----- messagePort == null, error !!! return !!! ");

                        ready = false;

                        return;
                    }

                    FSLogger.Info("MessageConnection... ");

                    messagePort.MessageReceived += OnMessageReceived;
                    messagePort.Listen();

                    ready = true;

                }
                catch (Exception e)
                {
                    FSLogger.Error("listenMessagePort Exception : " + e.ToString());
                }
            });
        }

        /// <summary>
        /// Receive messages from native wizard service. Action for commands were also implemented.
        /// </summary>
        /// <param name="sender">message port instance which received message.</param>
        /// <param name="e">information of received message.</param>

        private void OnMessageReceived(object sender, MessageReceivedEventArgs e)
        {
            try
            {
                FSLogger.Info("OnMessageReceived");

                if (e.Remote == null || e.Remote.AppId != "org.tizen.wizard")
                {
                    FSLogger.Error("message from unexpected sender is ignored");
                    return;
                }

                Bundle rb = e.Message;

                // cmd, curPage and prevPage are instance fields, and every message overwrites
                // them. If a key is absent, TryGetItem leaves null, and the ToString call below
                // then throws into the catch.
                rb.TryGetItem("cmd", out cmd);
                // Only the native wizard reaches this point, so the reply target stays that app.
                remoteAppId = e.Remote?.AppId;
                remotePortName = e.Remote?.PortName;

                FSLogger.Info("[cmd] " + cmd.ToString());

                switch (cmd.ToString())
                {
                    case "notifyNextPage":
                        FSLogger.Info("Wizard notifyNextPage.");
                        rb.TryGetItem("cur", out curPage);
                        rb.TryGetItem("prev", out prevPage);
                        FSLogger.Info("cur: " + curPage + " prev: " + prevPage);
                        ProcessReceivedNotifyPageMove(curPage, prevPage, PageMovingDirections.Next);
                        break;
                    case "notifyPrevPage":
                        FSLogger.Info("Wizard notifyPrevPage.");
                        rb.TryGetItem("cur", out curPage);
                        rb.TryGetItem("prev", out prevPage);
                        FSLogger.Info("cur: " + curPage + " prev: " + prevPage);
                        ProcessReceivedNotifyPageMove(curPage, prevPage, PageMovingDirections.Previous);
                        break;
                    case "notifyJumpPage":
                        FSLogger.Info("Wizard notifyJumpPage.");
                        rb.TryGetItem("cur", out curPage);
                        rb.TryGetItem("prev", out prevPage);
                        FSLogger.Info("cur: " + curPage + " prev: " + prevPage);
                        ProcessReceivedNotifyPageMove(curPage, prevPage, PageMovingDirections.Jump);
                        break;
                    case "skipNextPage":
                        FSLogger.Info("Wizard skipNextPage.");
                        rb.TryGetItem("cur", out curPage);
                        rb.TryGetItem("prev", out prevPage);
                        FSLogger.Info("cur: " + curPage + " prev: " + prevPage);
                        ProcessReceivedSkipPageMove(curPage, prevPage, PageMovingDirections.Next);
                        break;
                    case "skipPrevPage":
                        FSLogger.Info("Wizard skipPrevPage.");
                        rb.TryGetItem("cur", out curPage);
                        rb.TryGetItem("prev", out prevPage);
                        FSLogger.Info("cur: " + curPage + " prev: " + prevPage);
                        ProcessReceivedSkipPageMove(curPage, prevPage, PageMovingDirections.Previous);
                        break;
                    case "finishLoading":
                        FSLogger.Info("Wizard finishLoading.");

                        Singleton<WizardLoadingManager>.GetInstance().FinishLoading();
                        string finishLoading;
                        rb.TryGetItem("data", out finishLoading);

                        FSLogger.Info("data : " + finishLoading);

                        // Dictionary.Add throws on a duplicate key. A second "finishLoading"
                        // message therefore lands in the catch after FinishLoading has already
                        // run, and ShowWizard is not reached. The same applies to "restructList"
                        // and "finishRestruct" below.
                        Singleton<WizardContext>.GetInstance().MemoryRegistered.Add("finishLoading", finishLoading);
                        
                        Singleton<WizardAppManager>.GetInstance().ShowWizard();
                        break;
                    case "exitApp":
                        FSLogger.Info("Wizard exitApp.");

                        Singleton<ServiceManager>.GetInstance().InvokeService("terminate_wizard", null, null);

                        break;
                    case "requestMobilePageList":

                        string native_pageList;
                        rb.TryGetItem("data", out native_pageList);
                        FSLogger.Info("nativePageList : " + native_pageList);
                        // Parse throws if the data is missing or is not a JSON array. The
                        // exception is caught below, and neither the register nor the send step
                        // runs.
                        JArray convert_page = JArray.Parse(native_pageList);
                        string[] nativePageList = convert_page.ToObject<string[]>();
                        List<string> temp_nativePageList = new List<string>();
                        temp_nativePageList.AddRange(nativePageList);

                        Singleton<WizardMobileConnectManager>.GetInstance().RegisterNativePageList(temp_nativePageList);
                        Singleton<WizardMobileConnectManager>.GetInstance().SendGetPageList(temp_nativePageList);
                        break;
                    case "restructList":
                        FSLogger.Info("Wizard restructList.");

                        string restructList;
                        rb.TryGetItem("data", out restructList);

                        FSLogger.Info("data : " + restructList);

                        // The list is stored in MemoryRegistered before RearrangeListFromNative is
                        // called, presumably so the rearrangement can read it from there.
                        Singleton<WizardContext>.GetInstance().MemoryRegistered.Add("restructList", restructList);
                        Singleton<WizardAppManager>.GetInstance().RearrangeListFromNative();
                        break;
                    case "finishRestruct":
                        FSLogger.Info("Wizard finishRestruct.");

                        string finishRestruct;
                        rb.TryGetItem("data", out finishRestruct);

                        FSLogger.Info("data : " + finishRestruct);

                        Singleton<WizardContext>.GetInstance().MemoryRegistered.Add("finishRestruct", finishRestruct);
                        Singleton<WizardAppManager>.GetInstance().RearrangeFinalList();
                        break;
                }
            }
            catch (Exception ex)
            {
                FSLogger.Error("[Error]" + ex);
            }
        }

        /// <summary>
        /// Unregister message port that was occupied with the dotnet wizard core.
        /// </summary>

        public void Unregister()
        {
            // This assumes the port was created. If initialization failed or has not finished,
            // messagePort is null and this call throws NullReferenceException.
            messagePort.MessageReceived -= OnMessageReceived;
            messagePort.StopListening();

            FSLogger.Info("Unregister...");
        }

        /// <summary>
        /// Send messages to native wizard service.
        /// </summary>
        /// <param name="cmdType">string value to represent command type.</param>
        /// <param name="data">more data(values) you want to send.</param>
        /// <returns>true if sending message to native wizard service is done successfully or not.</returns>

        public bool SendMessage(string cmdType, string data)
        {
            if (!ready)
            {
                FSLogger.Error("message port is not ready");
                return false;
            }

            // Both checks return false without building a Bundle. When native support is off,
            // callers cannot tell that case apart from a send failure.
            if (!Singleton<WizardContext>.GetInstance().NativeSupported)
            {
                FSLogger.Error("no need to send to native");
                return false;
            }

            var rb = new Bundle();

            rb.AddItem("cmd", cmdType);
            rb.AddItem("data", data);

            FSLogger.Info("cmd : " + cmdType + " data : " + data);

            try
            {
                // The port name is reset on every send, because OnMessageReceived overwrites it
                // with the sender's port.
                remotePortName = "WizardPort";

                FSLogger.Info("Send message to " + remoteAppId + ", port:" + remotePortName);
                messagePort.Send(rb, remoteAppId, remotePortName);
                return true;
            }
            catch (Exception ex )
            {
                FSLogger.Error("[Error]" + ex);
            }

            return false;
        }


        /// <summary>
        /// Process actions as skipping page movement.
        /// </summary>
        /// <param name="curPage">name of current page. page processing actions will be applied to this page.</param>
        /// <param name="prevPage">name of previous page. it was used for this case that moving page instance be prepared.</param>
        /// <param name="direction">where to skip. it means one to the right or one to the left from the current page.</param>

        private void ProcessReceivedSkipPageMove(string curPage, string prevPage, PageMovingDirections direction)
        {
            // For skips, the window is activated for the incoming page before the move flags are
            // set and the page is switched. Notified moves do this the other way round.
            CheckActivateWindow(curPage);
            FSLogger.Info("CheckActivateWindow done");

            CheckEnableMoveForDotnetPage(curPage, prevPage);
            FSLogger.Info("CheckEnableMoveForDotnetPage done");

            Singleton<WizardAppManager>.GetInstance().GotoSpecificPageWithSkip(prevPage, curPage, direction);
        }

        /// <summary>
        /// Process actions as navigation is requested from native wizard service.
        /// </summary>
        /// <param name="curPage">name of current page. page processing actions will be applied to this page.</param>
        /// <param name="prevPage">name of previous page. it was used for this case that moving page instance be prepared.</param>
        /// <param name="direction">where to navigate. it means one to the right or one to the left from the current page.</param>

        private void ProcessReceivedNotifyPageMove(string curPage, string prevPage, PageMovingDirections direction)
        {
            FSLogger.Info("ProcessReceivedNotifyPageMove");
            // Context and step info are updated before navigating, so CurrentPageName already
            // holds the reported page when the page controls run.
            NotifiedPageChanged(curPage, prevPage);
            FSLogger.Info("NotifiedPageChanged done");

            CheckEnableMoveForDotnetPage(curPage, prevPage);
            FSLogger.Info("CheckEnableMoveForDotnetPage done");

            if (direction == PageMovingDirections.Next)
            {
                FSLogger.Info("GotoNextPage");
                WizardPageControl.GotoNextPage();
                FSLogger.Info("GotoNextPage done");
            }
            else if (PageMovingDirections.Previous == direction)
            {
                FSLogger.Info("GotoPrevPage");
                WizardPageControl.GotoPrevPage();
                FSLogger.Info("GotoPrevPage done");
            }
            else if (PageMovingDirections.Jump == direction)
            {
                FSLogger.Info("GotoSpecificPage");
                WizardPageControl.GotoSpecificPage(curPage);
                FSLogger.Info("GotoSpecificPage done");
            }

            // The window check uses the context's current page after navigation, not the curPage
            // argument. This is because the Goto calls may leave a different page current.
            CheckActivateWindow(Singleton<WizardContext>.GetInstance().CurrentPageName);
            FSLogger.Info("CheckActivateWindow done");
        }

        /// <summary>
        /// Update the wizard state after the native service reported that the page shown on screen was changed.
        /// </summary>
        /// <param name="curPage">name of current page.</param>
        /// <param name="prevPage">name of previous page.</param>

        private void NotifiedPageChanged(string curPage, string prevPage)
        {
            FSLogger.Info("curPage : " + curPage + " prevPage : " + prevPage);

            // PageChangedAll runs only when the new page is native. Dotnet pages (and unknown
            // names) skip it.
            if (!IsCurDotnetPage(curPage))
            {
                Singleton<WizardPageManager>.GetInstance().PageChangedAll(curPage, prevPage);
            }
            
            Singleton<WizardContext>.GetInstance().CurrentPageName = curPage;
            Singleton<WizardContext>.GetInstance().BeforePageName = prevPage;
            
            Singleton<WizardStepControlManager>.GetInstance().UpdateStepInfo(curPage, prevPage);
        }

        /// <summary>
        /// Check if the page that was picked by its name is handled by the <c>Dotnet</c> wizard or native wizard.
        /// </summary>
        /// <param name="curPage">name of current page.</param>
        /// <returns>boolean value to represent whether the requested page is dotnet or not.</returns>

        private bool IsCurDotnetPage(string curPage)
        {
            FSLogger.Info("curPage : " + curPage);
            bool foundInDotnetPages = false;

            foreach(var page in Singleton<WizardAppManager>.GetInstance().AllPageList)
            {
                // A page name can appear under several entries. One dotnet-style match is enough
                // to return true. A name found only under non-dotnet activities falls through and
                // returns false.
                if (page.Value.page_name == curPage)
                {
                    foundInDotnetPages = true;
                    // The indexer throws KeyNotFoundException if activity_name is missing from
                    // AllActivityStyleList. That exception propagates up to the catch in
                    // OnMessageReceived, and the rest of the command is dropped.
                    if (Singleton<WizardAppManager>.GetInstance().AllActivityStyleList[page.Value.activity_name] == "dotnet")
                    {
                        FSLogger.Info("found dotnet style curPage : " + curPage);
                        return true;
                    } 
                }
            }

            // Default behavior is to check it as dotnet
            if (!foundInDotnetPages)
            {
                FSLogger.Info("not found, default dotnet");
                return true;
            }

            return false;

        }

        /// <summary>
        /// Let dotnet window of Wizard core be activated to show its container page window.
        /// </summary>
        /// <param name="curPage">name of current page.</param>

        private void CheckActivateWindow(string curPage)
        {
            FSLogger.Info("CheckActivateWindow");
            if (IsCurDotnetPage(curPage))
            {
                Window.Instance.Activate();
                FSLogger.Info("Wizard Activate done");
            }
        }

        /// <summary>
        /// Prepare page movement by setting context values which names are {<c>EnableToMove</c> and <c>EnableToMoveForDifferStylePage</c>}
        /// </summary>
        /// <param name="curPage">name of current page.</param>
        /// <param name="prevPage">name of previous page.</param>

        private void CheckEnableMoveForDotnetPage(string curPage, string prevPage)
        {
            FSLogger.Info("CheckEnableMoveForDotnetPage");
            // Because && binds tighter than ||, this reads as "cur is dotnet, or neither page is
            // dotnet". Both flags are only ever set to true here and are never cleared, so a
            // native-to-native move also leaves moving enabled.
            if (IsCurDotnetPage(curPage) || !IsCurDotnetPage(prevPage) && !IsCurDotnetPage(curPage))
            {
                Singleton<WizardContext>.GetInstance().EnableToMove = true;
                Singleton<WizardContext>.GetInstance().EnableToMoveForDifferStylePage = true;
                FSLogger.Info("EnableToMove : cur page is dotnet " +
                    "/ native pages moving cases(dotnet hided)");
            }
        }
    }
}
