/*
 * Runs a Tizen TV FLUX application and ties the app lifecycle to a service manager, a system info
 * manager, an app-control parser and a content page manager. OnCreate builds them in order and
 * marks the launch state ready. Each received app control is parsed into a command for the page
 * manager. Resume and pause show or hide the window, update exit and first-launch status and set
 * the USB switch. Terminate destroys the pages and then the services.
 */
using System;
using Tizen.Applications;
using Tizen.TV.System.UsbSwitch;
using Tizen.TV.Logger;
using VirtualRemoteControl.Core.Infrastructures;
using VirtualRemoteControl.TizenTV.Infrastructures;
using VirtualRemoteControl.TizenTV.Utils;
using System.IO;
using System.Text.Json;

namespace VirtualRemoteControl.TizenTV
{
    internal class Program : Tizen.TV.FLUX.FluxApplication
    {
        static private TizenTVLogger _logger = new TizenTVLogger("VIRTUALREMOTE");

        /// <summary>
        /// These stay null until OnCreate runs; the other lifecycle handlers dereference them with
        /// ! and so depend on OnCreate having completed first.
        /// </summary>
        private TizenTVServiceManager? _svcMgr;
        private ISystemInfoManager? _sysMgr;
        private ContentPages.ContentPageManager? _pageMgr;
        private ReceivedAppControlParser? _parser;

        public Program() : base(Tizen.NUI.NUIApplication.WindowMode.Opaque)
        {
        }

        protected override void OnCreate()
        {
            _logger.TraceBegin();

            // Subscribed before anything else is built, so an exception that escapes at any later
            // point is logged and the app is ended through Exit.
            AppDomain.CurrentDomain.UnhandledException += CurrentDomainUnhandledException;

            base.OnCreate();

            _svcMgr = new TizenTVServiceManager(_logger);
            _svcMgr.Create();
            // The system info manager is read from the service manager only after Create, and the
            // parser works against that same service manager.
            _sysMgr = _svcMgr.SystemInfoManager;
            _parser = new ReceivedAppControlParser(_svcMgr);

            // Create UI
            _pageMgr = new ContentPages.ContentPageManager(_svcMgr);
            _pageMgr.Create();

            // Update launch state to READY.
            _sysMgr.SetLaunchStateReady();

            _logger.TraceEnd();
        }

        protected override void OnTerminate()
        {
            _logger.TraceBegin();

            // Teardown runs in reverse of creation: UI pages first, then the services they were
            // built on.
            _pageMgr!.Destroy();

            _svcMgr!.Destroy();

            base.OnTerminate();

            _logger.Info("SetUsbSwitch(1)");
            UsbSwitchAPI.SetUsbSwitch(1);

            _logger.TraceEnd();

            // Unsubscribed last, so failures anywhere in the teardown above are still logged.
            AppDomain.CurrentDomain.UnhandledException -= CurrentDomainUnhandledException;
        }

        protected override void OnAppControlReceived(AppControlReceivedEventArgs e)
        {
            _logger.TraceBegin();

            base.OnAppControlReceived(e);

            // Each app control becomes exactly one command, which goes straight to the page
            // manager.
            var command = _parser!.Parse(e.ReceivedAppControl);
            _pageMgr!.ProcessCommand(command);

            _logger.TraceEnd();
        }

        protected override void OnResume()
        {
            _logger.TraceBegin();

            base.OnResume();

            // Resume sets the exit status to false; OnPause sets it back to true.
            _sysMgr!.InitializeExitStatus(false);
            _pageMgr!.OnWindowShow();
            _sysMgr!.RegisterPowerEventHandler();

            _logger.Info("SetUsbSwitch(0)");
            UsbSwitchAPI.SetUsbSwitch(0);

            _logger.TraceEnd();
        }

        protected override void OnPause()
        {
            _logger.TraceBegin();

            // Mirrors OnResume in reverse: the window is hidden and the status flags are updated
            // before the base pause runs.
            _pageMgr!.OnWindowHide();
            _sysMgr!.InitializeFirstLaunchStatus(false);
            _sysMgr!.InitializeExitStatus(true);

            base.OnPause();

            _logger.Info("SetUsbSwitch(1)");
            UsbSwitchAPI.SetUsbSwitch(1);

            _logger.TraceEnd();
        }

        static void Main(string[] args)
        {
            _logger.TraceBegin();

            var app = new Program();
            // Run drives the application main loop and returns only when the app exits, so
            // TraceEnd logs after shutdown.
            app.Run(args);

            _logger.TraceEnd();
        }

        private void CurrentDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            _logger.Error(e.ExceptionObject.ToString());

            Exit();
        }
    }
}
