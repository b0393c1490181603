/*
 * Tracks where the demo content lives: either a fixed folder under the platform data directory, or
 * a demo folder on the first mounted USB device that has one. The path is exposed through one
 * static instance. SetDemoContentFolder must run before GetDemoContentPath returns anything but
 * null. In USB mode it also listens for USB events and sends the exit-demo-player event when the
 * device holding the content is unmounted, blocked or removed. Destroy drops that listener.
 */
using System;
using System.Collections.Generic;
using Tizen.Applications;
using Tizen.TV.System.Manager;

namespace Tizen.TV.App.DemoPlayer
{
    class DemoDeviceManager
    {
        private const UsbClassE AllUsbClasses = (UsbClassE)(-1);

        /// <summary>
        /// Bare mount path of the USB device whose demo folder was chosen, without the folder name,
        /// so it can be matched against the mount path in USB events. Stays null until a USB demo
        /// folder is found.
        /// </summary>
        private string UsbRootPath = null;
        /// <summary>
        /// Null until SetDemoContentFolder runs. In USB mode it stays null if no device has the
        /// demo folder.
        /// </summary>
        private string DemoContentDirectory = null;
        private DemoCommon.ENDEMO_FOLDER_TYPE DemoContentFolder = DemoCommon.ENDEMO_FOLDER_TYPE.DEMO_CONTENTS_IN_INTERNAL;

        private DemoDeviceManager()
        {

        }

        public void Destroy()
        {
            // Only USB mode subscribed in SetDemoContentFolder, so only that mode unsubscribes
            // here.
            if (DemoContentFolder == DemoCommon.ENDEMO_FOLDER_TYPE.DEMO_CONTENTS_IN_USB)
            {
                UsbDevice.UsbConnected -= OnDeviceConnectCB;
            }
        }

        public static DemoDeviceManager GetInstance()
        {
            return SingletonInstance;
        }

        public void SetDemoContentFolder(DemoCommon.ENDEMO_FOLDER_TYPE DemoContentFolderType)
        {
            DemoContentFolder = DemoContentFolderType;
            if (DemoCommon.ENDEMO_FOLDER_TYPE.DEMO_CONTENTS_IN_INTERNAL == DemoContentFolder)
            {
                // Joins the TZ_SYS_DATA value and the internal folder name with a slash. No check
                // is made that the folder exists.
                DemoContentDirectory = Tizen.System.PlatformConfig.GetEnv("TZ_SYS_DATA") + "/" + DemoCommon.DEMO_FOLDER_INTERNAL;
            }
            else
            {
                // The subscription lasts until Destroy, so removal of the content device is
                // noticed for the whole run.
                UsbDevice.UsbConnected += OnDeviceConnectCB;
                GetUSBDemoContentPath();
            }
            DemoLog.Info(DemoContentFolder + ",DemoContentFolder = " + DemoContentDirectory);
        }

        public string GetDemoContentPath()
        {
            return DemoContentDirectory;
        }

        public bool InternalDemoContent()
        {
            return (DemoCommon.ENDEMO_FOLDER_TYPE.DEMO_CONTENTS_IN_INTERNAL == DemoContentFolder);
        }

        /// <summary>
        /// Takes devices in list order. The first one with a non-blank mount path and an existing
        /// USB demo folder sets both path fields and returns true. Otherwise both fields keep their
        /// old values and the method returns false.
        /// </summary>
        private bool GetUSBDemoContentPath()
        {
            List<UsbDeviceData> UsbDeviceList = UsbDevice.GetDeviceList(AllUsbClasses);
            if (null != UsbDeviceList)
            {
                DemoLog.Info("USB devices Count = " + UsbDeviceList.Count);
                foreach (UsbDeviceData data in UsbDeviceList)
                {
                    string MountPath = data.GetMountPath();
                    if (!String.IsNullOrWhiteSpace(MountPath))
                    {
                        MountPath = MountPath + "/" + DemoCommon.DEMO_FOLDER_USB;
                        if (global::System.IO.Directory.Exists(MountPath))
                        {
                            UsbRootPath = data.GetMountPath();
                            DemoContentDirectory = MountPath;
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        void OnDeviceConnectCB(object sender, UsbDeviceActionEventArgs arg)
        {
            if (null == arg || (null == arg.UsbDevice))
            {
                DemoLog.Error("arg is null");
                return;
            }
            else
            {
                DemoLog.Info("USB Device : " + arg.Action + ",Mount Path : " + arg.UsbDevice.GetMountPath());
                // Actions are matched as exact, case-sensitive strings. Any other action, such as
                // a new mount, is only logged.
                if (String.Equals(arg.Action, "unmounted") || String.Equals(arg.Action, "blocked") || (String.Equals(arg.Action, "removed")))
                {
                    // Only the device the content came from ends the player; other USB devices are
                    // ignored.
                    if (String.Equals(arg.UsbDevice.GetMountPath(), UsbRootPath))
                    {
                        DemoLog.Error("the usb device is unmounted ,terminate demo player");
                        DemoEventManager.SendEvent(DEMO_EVENT_ID.DEMO_EVENT_EXIT_DEMO_PLAYER, null);
                    }
                }
            }
        }

        /// <summary>
        /// Created eagerly when the type initialises. The constructor is private, so this is the
        /// only instance.
        /// </summary>
        private static DemoDeviceManager SingletonInstance = new DemoDeviceManager();

    }
}
