/*
 * Hosts the wizard as an NUI app, passing each lifecycle callback on to one WizardManager and
 * receiving commands that ServiceManager routes to this object through OnCommand.
 */
using System;
using System.Collections.Generic;
using Tizen.Applications;
using Tizen.NUI;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.Wizard;

namespace Com.Quavilor.TV.Wizard.Sample
{
    /// <summary>The wizard's app: the manager is made on create and hears the app's events; the wizard's request to end
    /// ("terminate_wizard") is written to standard output.</summary>
    public class WizardSampleApp : NUIApplication, IHandleService
    {
        /// <summary>
        /// This is set only in OnCreate, and every later lifecycle override calls it without a null
        /// check.
        /// </summary>
        private WizardManager manager;

        public static void Main(string[] args)
        {
            new WizardSampleApp().Run(args);
        }

        protected override void OnCreate()
        {
            base.OnCreate();
            // OnCommand never touches manager, so registering before the manager is made leaves no
            // path that reads a null field.
            ServiceManager.GetInstance().RegisterCommand("terminate_wizard", "the wizard asks to end", this);
            manager = new WizardManager("com.quavilor.tv.wizard");
            manager.OnCreate();
        }

        protected override void OnAppControlReceived(AppControlReceivedEventArgs e)
        {
            base.OnAppControlReceived(e);
            manager.OnAppControlReceived(e);
        }

        /// <summary>
        /// Pause and terminate reach the manager before the base class, while create and resume run
        /// the base first, so the manager's work sits inside the base's.
        /// </summary>
        protected override void OnPause()
        {
            manager.OnPause();
            base.OnPause();
        }

        protected override void OnResume()
        {
            base.OnResume();
            manager.OnResume();
        }

        protected override void OnTerminate()
        {
            manager.OnTerminate();
            base.OnTerminate();
        }

        /// <summary>
        /// Only the command name is printed; values are not read and nothing is sent back through
        /// callback.
        /// </summary>
        public void OnCommand(string command, Dictionary<string, string> values, ServiceManager.ReplyCallback callback)
        {
            Console.WriteLine(command);
        }
    }
}
