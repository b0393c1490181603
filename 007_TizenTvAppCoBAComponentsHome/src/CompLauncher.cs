/*
 * Builds the top-level home launcher. Its cache lists the app list layer, the edit layer (skipped
 * on Android TV) and the login layer, and its element supplies the layer style JSON. Run starts
 * the base component with a fixed sync count, then subscribes one callback to two vconf keys about
 * enforced sign-in; OnExit removes both subscriptions before base teardown. A change to either key
 * reloads the children, and each selected child is reported to KPI on a background task.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.System;
using System.Threading.Tasks;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public class CompLauncherCache : ComponentCache
    {
        public override bool GetItems(out string[] items)
        {
            // On Android TV this yields two ids, launcher layer then login layer; elsewhere three,
            // with the edit layer between them.
            var tmp = new List<string>();
            tmp.Add("d/launcher.layer");
            if (!FSSystemProperty.IsAndroidTV)
            {
                tmp.Add(CompEditLayer.CLASS_ID);
            }
            tmp.Add("d/launcher.login.layer");
            items = tmp.ToArray();

            return true;
        }        
    }
    public class CompLauncher : Component
    {
        public static readonly string CLASS_ID = "d/launcher";
        static string COLD_START_DONE_FILE = "/tmp/home.media.done";
        string enforceSSOVconf = "db/comss/enforcelogin";
        string disableEnforceSSOVconf = "db/sso/disable_enforcelogin";

        public CompLauncher(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            FSLogger.DebugC("Home Launcher");
            m_control = new ComponentControl(this, new CompLauncherCache());
            this.Elements = new Element[] { new CompLauncherElement(this) };
            this.CurrentElement = this.Elements[0];
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompLauncher(parent, instanceId);
        }

        public override void Run(int syncCount = 0)
        {
            // The syncCount argument is ignored; 2 is always passed to the base.
            base.Run(2);
            // Both keys share one callback, and OnExit must unregister that same method for each
            // key.
            Vconf.NotifyKeyChanged(enforceSSOVconf, EnforceSSOCB, IntPtr.Zero);
            Vconf.NotifyKeyChanged(disableEnforceSSOVconf, EnforceSSOCB, IntPtr.Zero);
        }

        public override void OnExit()
        {
            Vconf.IgnoreKeyChanged(enforceSSOVconf, EnforceSSOCB);
            Vconf.IgnoreKeyChanged(disableEnforceSSOVconf, EnforceSSOCB);
            base.OnExit();
        }

        private void EnforceSSOCB(IntPtr node, IntPtr userData)
        {
            // node points to a native vconf key node; its name and integer value are read only for
            // the log line, and the reload happens whatever the key or value.
            var vNode = Marshal.PtrToStructure<VconfKeyNode>(node);
            string key = Marshal.PtrToStringAnsi(vNode.keyname);
            int val = vNode.intValue;
            FSLogger.InfoC($"EnforceSSOCB Changed :: Key: {key}, Value: {val}");
            ReloadChild();
        }

        public override void OnChildEvent(ChildEvent type, Component comp)
        {
            base.OnChildEvent(type, comp);

            FSLogger.DebugC($"{type}, {comp.ID}");
            switch (type)
            {
                case Component.ChildEvent.Selected:
                    OnChildSelected(comp);
                    break;
            }
        }
        void OnChildSelected(Component comp)
        {
            // Sending runs on the thread pool so the child event path does not wait for it;
            // exceptions inside the task are not observed here.
            global::System.Threading.Tasks.Task.Run(() =>
            {
                KPIManager.SendSelectLauncher(comp);
            });
        }
    }
}
