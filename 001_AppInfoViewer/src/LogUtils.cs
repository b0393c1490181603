/*
 * Exports package-manager diagnostics to USB storage. It finds the first mass-storage device,
 * creates a folder named with a timestamp, copies the app-installer log files into it, and writes
 * a package list. The msg out parameter is set on every path: a "not connected" message, the saved
 * folder path, or the text of any exception, which is caught and logged rather than thrown.
 */
using System;
using System.IO;
using Tizen;
using Tizen.Applications;
using Tizen.TV.System.Manager;

namespace AppInfoViewer
{
    public static class LogUtils
    {
        public static void SavePackageManagerLogs(out string msg)
        {
            try
            {
                string usb = GetUsbPath();
                if (String.IsNullOrEmpty(usb))
                {
                    msg = "USB is not connected";
                    Log.Error(ComDef.LOGTAG, msg);
                    return;
                }

                // The USB folder must exist before the log copies and package-list.log are written
                // into it.
                Directory.CreateDirectory(usb);

                Log.Info(ComDef.LOGTAG, "created: " + usb);

                CopyInstallerLogFile(usb);

                string log = "";
                foreach (Package package in PackageManager.GetPackages())
                {
                    // One line per installed package: "id | type | root path | version". The
                    // string is built in memory and written once.
                    log += package.Id + " | " + package.PackageType.ToString() + " | " + package.RootPath + " | " + package.Version + Environment.NewLine;
                }
                File.WriteAllText(usb + "/package-list.log", log);

                Log.Info(ComDef.LOGTAG, "created: package-list.log");

                msg = "Saved: " + usb;
            }
            catch (Exception e)
            {
                msg = e.ToString();
                Log.Error(ComDef.LOGTAG, msg);
            }
        }

        private static string GetUsbPath()
        {
            string usbDir = "";

            // Only the first mass-storage device is used; the loop breaks after it. With no
            // device, or a null list, the empty string tells the caller that no USB is connected.
            var usbDeviceList = UsbDevice.GetDeviceList(UsbClassE.UsbClassMstorage);

            if (usbDeviceList == null)
            {
                Log.Info(ComDef.LOGTAG, "null == usbDeviceList");
                return usbDir;
            }

            foreach (var usbDevice in usbDeviceList)
            {
                Log.Info(ComDef.LOGTAG, usbDevice.GetDeviceName());
                Log.Info(ComDef.LOGTAG, usbDevice.GetMountPath());
                Log.Info(ComDef.LOGTAG, DateTime.Now.ToString("yyMMddHHmmss"));

                // For example, mount path "/media/usb" gives "/media/usb/app-installers-" followed
                // by yyMMddHHmmss, so each export goes to a new folder.
                usbDir = usbDevice.GetMountPath() + "/app-installers-" + DateTime.Now.ToString("yyMMddHHmmss");

                Log.Info(ComDef.LOGTAG, usbDir);
                break;
            }

            return usbDir;
        }

        private static void CopyInstallerLogFile(string dest)
        {
            string src = "/var/log/appfw/app-installers/";
            if (!Directory.Exists(src))
            {
                Log.Info(ComDef.LOGTAG, src + " does not exist");
                return;
            }

            // Directory.GetFiles lists only the top level of the installer log directory, so
            // subfolders are not copied.
            var fileEntries = Directory.GetFiles(src);
            if (fileEntries == null)
            {
                Log.Info(ComDef.LOGTAG, "fileEntries is null");
                return;
            }

            foreach (string fileName in fileEntries)
            {
                CopyFile(fileName, dest + "/" + Path.GetFileName(fileName));
            }
        }

        private static void CopyFile(string src, string dest)
        {
            // The whole file is read as text and written out again, replacing any file of the same
            // name at the destination.
            string data = File.ReadAllText(src);

            File.WriteAllText(dest, data);

            Log.Info(ComDef.LOGTAG, "copied: " + src + " to " + dest);
        }
    }
}
