/*
 * Finds installed apps whose metadata marks them as widgets, loads each widget assembly from its
 * package and calls its Load methods. The constructor starts a thread that scans installed apps
 * and, separately, registers install and update progress handlers, so widgets installed later are
 * loaded too. Both paths end in LoadWidget, which records each loaded package ID so the install
 * handler does not load it twice.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using Tizen.Applications;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core
{
    public class WidgetLoader : Singleton<WidgetLoader>
    {
        private static readonly string FS_WIDGET_METADATA_KEY = "http://developer.quavilor.com/tizen/metadata/support-fs-widget";
        private static readonly string FS_WIDGET_NAME_METADATA_KEY = "http://developer.quavilor.com/tizen/metadata/support-fs-widget-name";
        private List<object> listObj = new List<object>();
        private EventHandler<PackageManagerEventArgs> packageEventHandler = null;
        private List<string> loadedId = new List<string>();

        private WidgetLoader()
        {
            using (new CheckTime("WidgetLoader Start"))
            {
                Thread thread = new Thread((unused) => LoadWidgets());
                thread.Start();

                FSLogger.DebugC("");
                FSParallelThread.Task(o =>
                {
                    packageEventHandler = new EventHandler<PackageManagerEventArgs>(OnPackageProgressChanged);
                    PackageManager.InstallProgressChanged += packageEventHandler;
                    PackageManager.UpdateProgressChanged += packageEventHandler;
                    return null;
                }, null, false, 5000);
            }
        }

        private void LoadWidgets()
        {
            FSThread.SetName("FSWgtLoad");
            using (new CheckTime("Loading Widgets"))
            {
                try
                {
                    ApplicationInfoMetadataFilter filter = new ApplicationInfoMetadataFilter();
                    ((ApplicationInfoFilter)filter).Filter.Add(FS_WIDGET_METADATA_KEY, "true");
                    // The query returns only apps whose widget-support metadata equals "true". The
                    // call blocks this thread until the task finishes, and a failed query ends the
                    // scan in the catch block.
                    IEnumerable<ApplicationInfo> task = global::System.Threading.Tasks.Task.Run(() => ApplicationManager.GetInstalledApplicationsAsync(filter)).Result;

                    if (task != null)
                    {
                        foreach (var item in task)
                        {
                            // Apps without a widget name are logged and skipped. The name picks
                            // both the DLL file and the name passed to AssemblyLoader.
                            if (item.Metadata.TryGetValue(FS_WIDGET_NAME_METADATA_KEY, out string widgetName))
                            {
                                LoadWidget(item.PackageId, widgetName);
                            }
                            else
                            {
                                FSLogger.ErrorC("[%s1] No METADATA KEY: %s2", item.PackageId, FS_WIDGET_NAME_METADATA_KEY);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    FSLogger.Error(e);
                }
            }
        }

        private void OnPackageProgressChanged(object sender, PackageManagerEventArgs e)
        {
            try
            {
                // Only TPK packages that reach the Completed state are handled, so progress
                // updates and other package types return at once.
                if (e.PackageType != PackageType.Tpk)
                {
                    return;
                }
                if (e.State == PackageEventState.Completed)
                {
                    FSLogger.DebugC("%s1 installed", e.PackageId);
                    // The package ID is used as the application ID here. Apps that are not found,
                    // lack the support flag "true" or lack a widget name are logged and skipped.
                    using (ApplicationInfo appInfo = ApplicationManager.GetInstalledApplication(e.PackageId))
                    {
                        if (appInfo == null)
                        {
                            FSLogger.ErrorC("appInfo is null pkgID: [%s1]", e.PackageId);
                            return;
                        }

                        if (!appInfo.Metadata.TryGetValue(FS_WIDGET_METADATA_KEY, out string value) || (value != "true"))
                        {
                            FSLogger.DebugC("[%s1] No METADATA KEY: %s2", appInfo.PackageId, FS_WIDGET_METADATA_KEY);
                            return;
                        }

                        if (appInfo.Metadata.TryGetValue(FS_WIDGET_NAME_METADATA_KEY, out string widgetName))
                        {
                            // The loadedId check stops a widget that the startup scan or an
                            // earlier event already loaded from loading again.
                            if (!loadedId.Contains(appInfo.PackageId))
                            {
                                LoadWidget(appInfo.PackageId, widgetName);
                            }
                        }
                        else
                        {
                            FSLogger.ErrorC("[%s1] No METADATA KEY: %s2", appInfo.PackageId, FS_WIDGET_NAME_METADATA_KEY);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                FSLogger.Error(exc);
            }
        }

        private void LoadWidget(string packageID, string widgetName)
        {
            try
            {
                // A null list from GetBlackList counts as not listed; listed packages are skipped.
                if (Singleton<ComponentManager>.GetInstance().GetBlackList()?.Contains(packageID) ?? false)
                {
                    FSLogger.ErrorC("[%s1] is in denylist", packageID);
                    return;
                }

                bool checkPrivilege = false;
                string widgetPkgPath = PackageManagerAgent.GetInstance().Path(packageID, out checkPrivilege);
                // Throwing here sends control to the catch block, so the package is not added to
                // loadedId and a later install event can try again.
                if (string.IsNullOrEmpty(widgetPkgPath) || (checkPrivilege == false))
                {
                    throw new Exception("[" + packageID + "] package is null or package.Privileges is null!!!");
                }

                // For a package path P and widget name "Clock", the assembly path is
                // P/shared/res/Clock.dll.
                string widgetLoadPath = widgetPkgPath + "/shared/res/" + widgetName + ".dll";
                object obj = AssemblyLoader.CreateByName(widgetLoadPath, widgetName);
                // Every public method named Load is invoked with no arguments, and the object is
                // added to listObj once per such method. A type without Load is created but never
                // kept in listObj.
                foreach (MethodInfo info in obj.GetType().GetMethods())
                {
                    if (info.Name == "Load")
                    {
                        info.Invoke(obj, null);
                        listObj.Add(obj);
                    }
                }
                // The package is marked as loaded even when no Load method was found.
                loadedId.Add(packageID);
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
            }
        }
    }
}
