/*
 * Tests the wizard's rules against the real ServiceManager, vconf and message ports. The exit test
 * registers a counting terminate_wizard command and sends to the wizard's port, first retrying
 * until the port exists. It then sends exitApp from a port opened while the process briefly poses
 * as the native wizard's app, and restores Application.Current and TV_APP_ID afterwards. The other
 * tests feed commands and phone events straight into the version, command and mobile managers and
 * compare recorded calls.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using Tizen.Applications;
using Tizen.Applications.Messages;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.Wizard;
using Tizen.TV.Service.Wizard.Core;
using Tizen.TV.System;
using Xunit;

namespace FrontEnd.Tests.Wizard
{
    /// <summary>The rules the wizard's jobs rest on: which activity registration wins, how a page's command is read, when
    /// a phone's messages reach the pages, the native wizard's exit over the wizard's port. They use process-wide parts
    /// (service commands, vconf, the loop's timers) that the main-loop tests use too, so they run in that collection.</summary>
    [Collection("MainLoop")]
    public class WizardRuleTests
    {
        /// <summary>
        /// Records each page-control call as a short string, so that the command manager's dispatch
        /// can be compared in order.
        /// </summary>
        class Listener : IWizardPageControlListener
        {
            public readonly List<string> Calls = new List<string>();

            public void GotoSpecificPageWithSkip(string prevPageName, string targetPageName, PageMovingDirections direction) => Calls.Add("skip " + targetPageName);
            public void GotoNextPage() => Calls.Add("next");
            public void GotoPrevPage() => Calls.Add("prev");
            public void GotoSpecificPage(string targetPageName) => Calls.Add("page " + targetPageName);
            public void GotoStartPage() => Calls.Add("start");
            public void ExitApp() => Calls.Add("exit");
            public void RestructOrderedPage() => Calls.Add("restruct");
            public void ControlObject(Components obj, ComponentControls control, string custom = "") => Calls.Add($"object {obj} {control} {custom}");
            public void ControlBGM(BGMControls control) => Calls.Add("bgm " + control);
            public void SendKPILog(string message) => Calls.Add("kpi " + message);
            public void SendPageMessage(string from, string dest, string message, ServiceManager.ReplyCallback callback = null) => Calls.Add("message " + message);
            public void SendMessageToMobile(string message) => Calls.Add("mobile " + message);
            public void SetPauseExitStatus(PauseTerminationTypes status) => Calls.Add("pause " + status);
            public void ReloadActivity(string pacakgeid = "") => Calls.Add("reload " + pacakgeid);
        }

        /// <summary>
        /// Registered under page-b; it records each phone event it receives and always takes part
        /// in phone steps.
        /// </summary>
        class MobilePage : IWizardMobilePage
        {
            public readonly List<string> Events = new List<string>();

            public string PageName => "page-b";
            public void OnStepChangedForMobile(string curStep, string preStep, PageMovingDirections direction) => Events.Add($"step {curStep} {preStep} {direction}");
            public void OnMobileConnected(MobileConnectionStatuses status) => Events.Add("connected " + status);
            public void OnMobileUnConnected(string mobileName, MobileUnConntionReasons reason = MobileUnConntionReasons.None) => Events.Add($"unconnected {mobileName} {reason}");
            public void OnMobileDelaying(string mobileName) => Events.Add("delaying " + mobileName);
            public bool WhetherActivityForMobile() => true;
            public bool WhetherSkipForMobile(PageMovingDirections direction) => false;
            public void OnMessageFromMobile(string message) => Events.Add("message " + message);
        }

        /// <summary>
        /// Counts each terminate_wizard command it receives, whatever its values.
        /// </summary>
        class Terminator : IHandleService
        {
            public int Count;

            public void OnCommand(string command, Dictionary<string, string> values, ServiceManager.ReplyCallback callback) => Count++;
        }

        [Fact]
        public void NativeWizardsExitOverItsPortAsksToEndTheWizard()
        {
            var terminator = new Terminator();
            // Registered under the owner "test" and unregistered in the finally block, so later
            // tests do not see it.
            object registration = ServiceManager.GetInstance().RegisterCommand("terminate_wizard", "test", terminator);
            // This process's app, whose port the wizard opens (once the bus is ready, on a worker thread).
            string appId = Application.Current?.ApplicationInfo.ApplicationId ?? global::System.Reflection.Assembly.GetEntryAssembly()?.GetName().Name;
            var stub = new WizardMessageConnectionStub();
            using (var native = new MessagePort("NativeWizard", false))
            {
                Bundle Message(string cmd)
                {
                    var bundle = new Bundle();
                    if (cmd != null)
                    {
                        bundle.AddItem("cmd", cmd);
                    }
                    return bundle;
                }

                try
                {
                    // Send throws InvalidOperationException until the wizard's port is open; it
                    // retries every 50 ms, and once 10 seconds have passed the filter lets the
                    // exception escape and fail the test.
                    DateTime until = DateTime.Now.AddSeconds(10);
                    while (true)
                    {
                        try
                        {
                            // A message without its command is dropped.
                            native.Send(Message(null), appId, "WizardPort");
                            break;
                        }
                        catch (InvalidOperationException) when (DateTime.Now < until)
                        {
                            Thread.Sleep(50);
                        }
                    }
                    // The exit comes from the native wizard's own app: a port made while it is the app of this process.
                    PropertyInfo current = typeof(Application).GetProperty(nameof(Application.Current));
                    object self = current.GetValue(null);
                    string selfId = Environment.GetEnvironmentVariable("TV_APP_ID");
                    Environment.SetEnvironmentVariable("TV_APP_ID", "org.tizen.wizard");
                    try
                    {
                        new CoreApplication();
                        using (var wizard = new MessagePort("NativeWizard", false))
                        {
                            wizard.Send(Message("exitApp"), appId, "WizardPort");
                        }
                    }
                    finally
                    {
                        Environment.SetEnvironmentVariable("TV_APP_ID", selfId);
                        current.SetValue(null, self);
                    }
                    // Delivered at once, or on a main loop that runs meanwhile.
                    SpinWait.SpinUntil(() => terminator.Count > 0, 5000);
                    // SpinUntil does not assert by itself; the extra wait lets a second delivery
                    // arrive, so the check is for exactly one terminate command.
                    Thread.Sleep(100);
                    Assert.Equal(1, terminator.Count);
                }
                finally
                {
                    stub.Unregister();
                    ServiceManager.GetInstance().UnregisterCommand(registration);
                }
            }
        }

        [Fact]
        public void ActivityRegistrationIsReplacedOnlyByAHigherVersion()
        {
            // Add returns true only when it stores: the equal version 2 is refused and the first
            // delegate kept, version 3 replaces it, and Data returns null for an id never added.
            var wvm = new WizardActivityVersionManager();
            Tizen.TV.Service.Wizard.DelegateFork first = () => null, same = () => null, higher = () => null;

            Assert.True(wvm.Add("setup", new WizardActivityAgent(first, 2)));
            Assert.False(wvm.Add("setup", new WizardActivityAgent(same, 2)));
            Assert.Same(first, wvm.Data("setup"));
            Assert.True(wvm.Add("setup", new WizardActivityAgent(higher, 3)));
            Assert.Same(higher, wvm.Data("setup"));
            Assert.Null(wvm.Data("other"));
        }

        [Fact]
        public void PageCommandsAreReadFromTheirJsonParamAndDroppedWithoutIt()
        {
            var listener = new Listener();
            var commands = new WizardCommandManager();
            commands.Initialize(listener);

            // control_object reads obj, control and custom from the param JSON, and the empty
            // custom leaves a trailing space in the record.
            commands.OnCommand("control_object", new Dictionary<string, string> { { "param", "{\"obj\":\"NextButton\",\"control\":\"Hide\",\"custom\":\"\"}" } }, null);
            // A status of 1 is read as NotTerminated.
            commands.OnCommand("set_pause_exit_status", new Dictionary<string, string> { { "param", "{\"status\":1}" } }, null);
            // go_to_specific_page is dropped both with its page under a "page" key and with param
            // given as a JSON array, while go_to_prev_page needs no values and passes even with
            // null.
            commands.OnCommand("go_to_specific_page", new Dictionary<string, string> { { "page", "page-c" } }, null);
            commands.OnCommand("go_to_specific_page", new Dictionary<string, string> { { "param", "[\"page-c\"]" } }, null);
            commands.OnCommand("go_to_prev_page", null, null);

            Assert.Equal(new[] { "object NextButton Hide ", "pause NotTerminated", "prev" }, listener.Calls);
        }

        [Fact]
        public void PhoneMessagesReachThePagesOnlyOnceThePhoneIsConnected()
        {
            // The phone's step notice: page-b is now shown, coming from page-c, and the direction
            // "prev" arrives at the page as Previous.
            const string step = "{\"version\":1.0,\"featureVersion\":\"2\",\"step\":\"notifyPageChanged\",\"seqNum\":4,"
                + "\"request\":{\"action\":\"notifyPageChanged\",\"data\":{\"currentPage\":\"page-b\",\"previousPage\":\"page-c\",\"direction\":\"prev\"}}}";
            var page = new MobilePage();
            var mobile = new WizardMobileConnectManager();
            mobile.RegisterPageForMobile(new Dictionary<string, IWizardMobilePage> { { "page-b", page } });
            mobile.Initialize();
            try
            {
                // No phone yet: the message is dropped.
                mobile.OnMobileConnectionEvent(MobileConnectionType.OCF, "oobe", step);
                Assert.Empty(page.Events);

                // The easy setup pairs a phone: the pages hear it, then the phone's page change.
                Vconf.SetString("db/easysetup/mobile_oobe", "{\"page\":\"setting\",\"mobilename\":\"Phone\"}");
                mobile.OnMobileConnectionEvent(MobileConnectionType.OCF, "oobe", step);
                Assert.True(mobile.IsMobileConnected());

                // The phone leaves: the pages hear it, and its next message is dropped again.
                Vconf.SetString("db/easysetup/mobile_oobe", "{\"page\":\"disconnect\",\"mobilename\":\"Phone\"}");
                // "disconnect" tells page-b the phone has gone, with reason EasySetupPINFailed,
                // and this step is no longer forwarded.
                mobile.OnMobileConnectionEvent(MobileConnectionType.OCF, "oobe", step);
            }
            finally
            {
                // Destroy runs even when a step throws, so no manager outlives the test.
                mobile.Destroy();
            }

            Assert.Equal(new[] { "connected EasySetup", "step page-b page-c Previous", "unconnected Phone EasySetupPINFailed" }, page.Events);
        }
    }
}
