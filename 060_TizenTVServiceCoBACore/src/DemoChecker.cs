/*
 * Watches USB mount and unmount events in order to install or uninstall a demo component package.
 * Each such event starts a worker thread that looks for the demo .tpk file at the device's mount
 * path. The worker posts the mount path, the found flag and the package name back through
 * FSEventManager to CbCheckDemo, which installs the package when the file is present and
 * uninstalls it when the file is absent. When an install completes, PackageInstallEvent uninstalls
 * the package again if it is not privileged; otherwise it may insert the demo component into the
 * launcher list.
 */
using System;

using System.Threading;
using System.IO;

using Tizen.Applications;

using Tizen.TV.System.Manager;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI;

namespace Tizen.TV.Service.CoBA.Core

{
    public class DemoChecker : Singleton<DemoChecker>
    {
        /// <summary>
        /// When true, a completed and privileged install also adds the "d/demo" component to the
        /// app list, unless that component is already there.
        /// </summary>
        public bool AddDirect { get; set; } = false;

        /// <summary>
        /// The install-progress handler. It is kept so that PackageManager gets only one
        /// subscription, and that subscription captures the package name of the first install.
        /// </summary>
        private EventHandler<PackageManagerEventArgs> eventHandler = null;

        private DemoChecker()
        {
            //USB Event
            UsbDevice.UsbConnected += CheckDemoFromUSB;
        }

        private void CheckDemoFromUSB(Object sender, UsbDeviceActionEventArgs arg)
        {
            // Only mount and unmount actions trigger a check; any other action is ignored.
            if (string.Equals(arg.Action, "mounted") || string.Equals(arg.Action, "unmounted"))
            {
                FSLogger.DebugC(arg.Action);

                String path = "";
                // If the mount path lookup fails, path stays empty. The worker then treats the
                // file as absent, so an installed demo package gets uninstalled.
                try
                {
                    path = arg.UsbDevice.GetMountPath();
                }
                catch (Exception ex)
                {
                    FSLogger.ErrorC(ex.Message);
                    path = "";
                }
               
                // The file check runs on its own thread rather than on the event thread, and the
                // result comes back through FSEventManager.
                Thread t = new Thread(() => m_CheckUSBForDemo(path));
                t.Start();
            }
        }

        private void m_CheckUSBForDemo(String mountPath)
        {
            FSThread.SetName("CheckUSB4Demo");

            FSLogger.DebugC("->%s1", "com.quavilor.tv.coba.demo.tpk");
            
            bool exist = false;
            FSLogger.DebugC("USB MountPath : %s1", mountPath);
            // An empty or whitespace path skips the file check, so exist stays false.
            if (!string.IsNullOrWhiteSpace(mountPath))
            {
                try
                {
                    FileInfo fi = new FileInfo(mountPath + "/" + "com.quavilor.tv.coba.demo.tpk");
                    exist = fi.Exists;
                }
                catch (Exception ex)
                {
                    FSLogger.DebugC(ex.Message);
                    // On a file error nothing is sent, so this event leads to no install or
                    // uninstall.
                    return;
                }
            }

            // CbCheckDemo reads these values by array position: index 0 is the mount path, 1 is
            // the found flag and 2 is the package name.
            FSEventManager.Send(CbCheckDemo, new FSEventManager.Object(null, mountPath, exist, "com.quavilor.tv.coba.demo"));
            FSLogger.DebugC("DemoThread Terminated");
        }

        private void CbCheckDemo(FSEventManager.Object o)
        {
            // Unpacks the values in the same order that Send built them; if that order changed,
            // the bool cast would fail.
            String MountPath = ((object[])o.param)[0] as String;
            String packageName = ((object[])o.param)[2].ToString();
            bool exist = (bool)((object[])o.param)[1];

            AppListManager cm = new AppListManager(null);
            FSLogger.DebugC("FileCheck:%s1", exist ? "T" : "F");
            if (exist)
            {
                bool existComp = ComponentInstaller.ExistComponentByPackageId(packageName);
                FSLogger.DebugC("packageName:%s1 : %s2", packageName, existComp ? "T" : "F");
                // The package is already installed, so there is nothing to do.
                if (existComp == true)
                {
                    return;
                }

                // Rebuilds the file path from the package name plus ".tpk", which gives the same
                // file name that the worker checked.
                String packagePath = MountPath + "/" + packageName + ".tpk";
                bool success = ComponentInstaller.InstallTpkComponent(packageName, packagePath);
                if (success)
                {
                    ToastPopup newToast = new ToastPopup("Start installing demo package");
                    newToast.Show();
                }

                // Subscribes after the install call whether or not that call succeeded, but only
                // once per DemoChecker instance.
                if (eventHandler == null)
                {
                    eventHandler = (sender, e) => PackageInstallEvent(sender, e, packageName);
                    PackageManager.InstallProgressChanged += eventHandler;
                }
            }
            else
            {
                //RemovePackage
                bool existComp = ComponentInstaller.ExistComponentByPackageId(packageName);
                if (existComp == true)
                {
                    ComponentInstaller.UninstallTpkComponent(packageName);
                }
            }
        }

        private void PackageInstallEvent(Object sender, PackageManagerEventArgs e, String packageName)
        {
            String demoComponentID = "d/demo";
            try
            {
                FSLogger.DebugC("e.PackageId:%s1, e.State:%s2, e.Progress:%d1", e.PackageId, FSLogger.GetEnumName(e.State), e.Progress);
                // Progress events for other packages, or for states other than Completed, are only
                // logged.
                if (e.PackageId == packageName && e.State == PackageEventState.Completed)
                {
                    bool priveleged = false;
                    String path = PackageManagerAgent.GetInstance().Path(e.PackageId, out priveleged) + "/shared/res/";
                    ToastPopup newToast = null;


                    FSLogger.DebugC("privilege : %s1", priveleged ? "T" : "F");
                    
                    // A package that is not privileged is uninstalled again, shown in a toast and
                    // never added to the list.
                    if (!priveleged)
                    {
                        // remove pacakge
                        ComponentInstaller.UninstallTpkComponent(packageName);

                        newToast = new ToastPopup("[" + e.PackageId + "] is not signed as Platform Level!!!");
                        newToast.Show();
                        return;
                    }

                    newToast = new ToastPopup("Demo package is installed");
                    newToast.Show();

                    // The insertion is posted through FSEventManager, just as the USB result is,
                    // and it is skipped when "d/demo" already exists.
                    if (this.AddDirect)
                    {
                        //Add Component
                        FSEventManager.Send((FSEventManager.Object o) =>
                        {
                            AppListManager cm = new AppListManager(null);

                            if (!cm.CheckComponent(demoComponentID))
                            {
                                cm.InsertComponent(null, demoComponentID);
                            }
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                FSLogger.Error(ex);
            }
        }
    }
}
