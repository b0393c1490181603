using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Collections.Generic;
using Tizen.TV.Security.Privilege;
using System.IO;

namespace Tizen.TV.System.Manager
{
    /// <summary>
    /// The static constructor checks the privilege, so without it the first use of this type fails
    /// with TypeInitializationException and every later use fails too.
    /// </summary>
    public class UsbDevice
    {
        private static string PlatformPrivilege = "http://tizen.org/privilege/internal/default/platform";
        static UsbDevice()
        {
            ThrowIfPrivilegeMissing();
        }

        internal static void ThrowIfPrivilegeMissing()
        {
            if (!CheckPrivilege(PlatformPrivilege))
                throw new global::System.MethodAccessException(PlatformPrivilege);
        }
        /// <summary>
        /// A new Cynara session is opened and closed on each call, so every getter and action on a
        /// device pays for a full check.
        /// </summary>
        private static bool CheckPrivilege(string privilegeName)
        {
            // First we have to initialize Cynara
            bool retVal = false;

            if (Cynara.CynaraInitialize(false) != (int)CynaraResult.CYNARA_API_SUCCESS)
            {
                return retVal;
            }

            // Each request first has to check provided privilege. To do that it
            // needs to know application SMACK label, process ID (or session ID)
            // and privilege of application user.
            string smackLabel = global::System.IO.File.ReadAllText("/proc/self/attr/current");
            string userId = Cynara.GetUid();

            string clientSession = "";

            try
            {
                if (Cynara.CynaraCheck(smackLabel, clientSession, userId, privilegeName) == (int)CynaraResult.CYNARA_API_ACCESS_ALLOWED)
                {
                    retVal = true;
                }
                else
                {
                    retVal = false;
                }

                // After successfull (or not) check, Cynara client can be turned off
                Cynara.CynaraFinish();
            }
            catch (ObjectDisposedException)
            {
                retVal = false;
            }

            return retVal;
        }


        /// <summary>
        /// Reads bytes up to the first zero and decodes them as UTF-8; a null pointer or an empty
        /// string both give "". For example, bytes 41 42 00 give a length of 2 and the string "AB".
        /// </summary>
        internal static string PtrToStringUtf8(IntPtr ptr)
        {
            if (ptr == IntPtr.Zero)
                return "";

            int len = 0;
            while (Marshal.ReadByte(ptr, len) != 0)
                len++;

            if (len == 0)
            {
                return "";
            }

            byte[] buffer = new byte[len];
            Marshal.Copy(ptr, buffer, 0, len);
            return Encoding.UTF8.GetString(buffer);
        }

        /// <summary>
        /// A null delegate maps to a null function pointer; the delegate itself must stay
        /// referenced elsewhere or the native side calls into freed code.
        /// </summary>
        internal static IntPtr DelegateToPtr(Delegate callback)
        {
            if (callback == null)
                return IntPtr.Zero;
            return Marshal.GetFunctionPointerForDelegate(callback);
        }

        internal static int Init()
        {
            return Interop.UsbDevice.usb_device_init_0();
        }
        internal static void Finish()
        {
            Interop.UsbDevice.usb_device_fini_0();
        }

        public static unsafe List<UsbDeviceData> GetDeviceList(UsbClassE type)
        {
            int ret = Init();
            // A result of -13 is accepted the same as success; any other error returns null
            // instead of an empty list.
            if (ret != (int)UsbDeviceErrorE.USB_DEVICE_ERROR_NONE && ret != -13)
            {
                return null;
            }
            List<UsbDeviceData> arr = new List<UsbDeviceData>();

            int numOfDevices = Interop.UsbDevice.usb_get_connected_device_number_0(type);

            if (numOfDevices > 0)
            {
                IntPtr listPtr = IntPtr.Zero;
                // Receives the list handle that the native call writes out.
                IntPtr listindexpt = Marshal.AllocHGlobal(sizeof(IntPtr));

                Interop.UsbDevice.usb_device_get_device_list_0(type, listindexpt);
                listPtr = (IntPtr)Marshal.PtrToStructure(listindexpt, typeof(IntPtr));
                Marshal.FreeHGlobal(listindexpt);

                // The loop uses the count of the returned list, not numOfDevices, because the two
                // may differ.
                int numOflist = Interop.UsbDevice.usb_device_list_get_count_0(listPtr);

                for (int i = 0; i < numOflist; i++)
                {
                    IntPtr devicelistptr = Marshal.AllocHGlobal(sizeof(IntPtr));

                    // The first item must come from get_first; every later item advances the
                    // native iterator with get_next, so this order cannot change.
                    if (i == 0)
                    {
                        Interop.UsbDevice.usb_device_list_get_first_0(listPtr, devicelistptr);
                    }
                    else
                    {
                        Interop.UsbDevice.usb_device_list_get_next_0(listPtr, devicelistptr);
                    }

                    // Each item keeps its raw native handle; UsbDeviceData frees that handle on
                    // Dispose, separately from freeing the list.
                    UsbDeviceData usbDevicedata = new UsbDeviceData((IntPtr)Marshal.PtrToStructure(devicelistptr, typeof(IntPtr)));
                    Marshal.FreeHGlobal(devicelistptr);
                    arr.Add(usbDevicedata);
                }
                Interop.UsbDevice.usb_device_free_device_list_0(listPtr);
            }

            return arr;
        }


        // USB connected handler
        public static event EventHandler<UsbDeviceActionEventArgs> UsbConnected
        {
            add
            {
                // The native callback is registered only when the first handler is added, and
                // unset when the last is removed.
                if (usbConnectedHandlers == null)
                    StartUsbConnectedEventListener();
                usbConnectedHandlers += value;
            }
            remove
            {
                usbConnectedHandlers -= value;
                if (usbConnectedHandlers == null)
                    StopUsbConnectedEventListener();

            }
        }

        private static void StartUsbConnectedEventListener()
        {

            // Kept in a static field so the delegate is not garbage collected while native code
            // holds a pointer to it.
            usbConnectedEventListener = (usbDevice, action, userData) =>
            {
                var args = new UsbDeviceActionEventArgs
                {
                    UsbDevice = new UsbDeviceData(usbDevice),
                    Action = PtrToStringUtf8(action)
                };
                usbConnectedHandlers?.Invoke(null, args);
            };

            try
            {
                Interop.UsbDevice.usb_set_connected_cb_0(DelegateToPtr(usbConnectedEventListener), IntPtr.Zero);
            }
            catch (Exception e)
            {
                // Rethrowing keeps only the message and drops the original exception type and
                // stack.
                throw new Exception(e.Message);
            }


        }

        static event EventHandler<UsbDeviceActionEventArgs> usbConnectedHandlers;
        static UsbDeviceActionCb usbConnectedEventListener;

        private static void StopUsbConnectedEventListener()
        {
            Interop.UsbDevice.usb_unset_connected_cb_0();
        }

        // USB register handler
        public static event EventHandler<UsbDeviceActionEventArgs> UsbRegisterCb
        {
            add
            {
                if (usbRegisterHandlers == null)
                    StartUsbRegister();
                usbRegisterHandlers += value;
            }
            remove
            {
                usbRegisterHandlers -= value;
                if (usbRegisterHandlers == null)
                    StopUsbRegister();

            }
        }

        private static void StartUsbRegister()
        {
            usbRegisterEventListener = (usbDevice, action, userData) =>
            {
                var args = new UsbDeviceActionEventArgs
                {
                    UsbDevice = new UsbDeviceData(usbDevice),
                    Action = PtrToStringUtf8(action)
                };
                usbRegisterHandlers?.Invoke(null, args);
            };

            try
            {
                Interop.UsbDevice.usb_register_connected_cb_0(DelegateToPtr(usbRegisterEventListener), IntPtr.Zero);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }

        }
        private static void StopUsbRegister()
        {
            try
            {
                // Unregistering passes the same delegate pointer that was registered, which is why
                // the listener is kept in a field.
                Interop.UsbDevice.usb_unregister_connected_cb_0(DelegateToPtr(usbRegisterEventListener));
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }

        }
        static event EventHandler<UsbDeviceActionEventArgs> usbRegisterHandlers;
        static UsbDeviceActionCb usbRegisterEventListener;

        // storage fstype changed cb
        public static event EventHandler<UsbDeviceFsTypeEventArgs> StorageFsTypeChanged
        {
            add
            {
                if (storageFsTypeChangedSubscribeHelper == null)
                    StartStorageFsTypeChangedEventListener();
                storageFsTypeChangedHandlers += value;
            }
            // Removing the last handler leaves the native subscription active, and a later add
            // reuses it.
            remove
            {
                storageFsTypeChangedHandlers -= value;
            }
        }

        private static void StartStorageFsTypeChangedEventListener()
        {
            storageFsTypeChangedEventListener = (devPath, fsType, userData) =>
            {
                var args = new UsbDeviceFsTypeEventArgs
                {
                    DevicePath = PtrToStringUtf8(devPath),
                    FsType = (FsTypeE)fsType,
                    UserData = userData
                };

                storageFsTypeChangedHandlers?.Invoke(null, args);
            };

            try
            {
                // Each start creates a new helper, replacing the previous one and its recorded
                // signal id.
                storageFsTypeChangedSubscribeHelper = new SubscribeHelper();
                storageFsTypeChangedSubscribeHelper.Subscribe(Interop.UsbDevice.storage_subscribe_fstype_changed_0, storageFsTypeChangedEventListener, IntPtr.Zero);
            }
            catch (Exception e)
            {
                storageFsTypeChangedSubscribeHelper = null;
                throw new Exception(e.Message);
            }
        }

        static event EventHandler<UsbDeviceFsTypeEventArgs> storageFsTypeChangedHandlers;
        static StorageFstypeChangedCb storageFsTypeChangedEventListener;
        static SubscribeHelper storageFsTypeChangedSubscribeHelper;

        // usb ports status change handler
        public static event EventHandler<UsbPortsActionEventArgs> UsbPortsCb
        {
            add
            {
                if (usbPortsHandlers == null)
                    StartUsbPortsRegister();
                usbPortsHandlers += value;
            }
            remove
            {
                usbPortsHandlers -= value;
                if (usbPortsHandlers == null)
                    StopUsbPortsRegister();

            }
        }

        private static void StartUsbPortsRegister()
        {
            // Held in a static field so the native code keeps a live callback for as long as it is
            // registered.
            usbPortsRegisterEventListener = (action, userData) =>
            {
                var args = new UsbPortsActionEventArgs
                {
                    Action = PtrToStringUtf8(action),
                    UserData = userData
                };
                usbPortsHandlers?.Invoke(null, args);
            };

            try
            {
                Interop.UsbDevice.usb_ports_status_register_connected_cb_0(DelegateToPtr(usbPortsRegisterEventListener), IntPtr.Zero);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }

        }
        private static void StopUsbPortsRegister()
        {
            try
            {
                Interop.UsbDevice.usb_ports_status_unregister_connected_cb_0(DelegateToPtr(usbPortsRegisterEventListener));
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }

        }
        static event EventHandler<UsbPortsActionEventArgs> usbPortsHandlers;
        static UsbPortsActionCb usbPortsRegisterEventListener;

        ///<summary>
        /// Disable Usb Ports in settings
        ///</summary>
        ///
        ///<returns>
        ///Return 0 on success, otherwise error value.
        ///</returns>
        ///
        ///<exception cref="MethodAccessException">Thrown when failed to access due to privilege problem.</exception>
        ///
        ///<since_tizen> 6 </since_tizen>
        ///<privilege>http://tizen.org/privilege/internal/default/platform</privilege>
        public static int GetUsbPortsDisable()
        {
            ThrowIfPrivilegeMissing();
            return Interop.UsbDevice.usb_disable_0();
        }

        ///<summary>
        /// Enable Usb Ports in settings
        ///</summary>
        ///
        ///<returns>
        ///Return 0 on success, otherwise error value.
        ///</returns>
        ///
        ///<exception cref="MethodAccessException">Thrown when failed to access due to privilege problem.</exception>
        ///
        ///<since_tizen> 6 </since_tizen>
        ///<privilege>http://tizen.org/privilege/internal/default/platform</privilege>
        public static int GetUsbPortsEnable()
        {
            ThrowIfPrivilegeMissing();
            return Interop.UsbDevice.usb_enable_0();
        }

        ///<summary>
        /// Get current status of the Usb Ports
        ///</summary>
        ///
        ///<returns>
        /// The current status of the Usb Ports.
        ///</returns>
        ///     
        ///<exception cref="MethodAccessException">Thrown when failed to access due to privilege problem.</exception>
        ///
        ///<since_tizen> 6 </since_tizen>
        ///<privilege>http://tizen.org/privilege/internal/default/platform</privilege>
        public static int GetUsbPortsStatus()
        {
            ThrowIfPrivilegeMissing();
            return Interop.UsbDevice.usb_ports_get_status_0();
        }

        ///<summary>
        /// Set USB ports data stream
        ///</summary>
        ///
        ///<param name="value"> argument UpstreamE value </param>
        ///
        ///<returns>
        /// Return 0 on success, otherwise error value.
        ///</returns>
        ///
        ///<exception cref="MethodAccessException">Thrown when failed to access due to privilege problem.</exception>
        ///
        ///<since_tizen> 6 </since_tizen>
        ///<privilege>http://tizen.org/privilege/internal/default/platform</privilege>
        public static int SetUsbSource(UsbPortUpstream value)
        {
            ThrowIfPrivilegeMissing();
            return Interop.UsbDevice.usb_device_set_usb_source_0(value);
        }


    }
    ///<summary>
    /// Represents general event args for all the USB device event handlers which carries the EventArgs for USB device.
    ///</summary>
    ///
    ///<since_tizen> 6 </since_tizen>
    ///

    public class UsbDeviceEventArgs : EventArgs
    {
        ///<summary>
        /// Represents USB device data for the USB event.
        ///</summary>
        ///
        ///<since_tizen> 6 </since_tizen>
        public UsbDeviceData UsbDevice { get; internal set; }

        ///<summary>
        /// Represents user data for the event.
        ///</summary>
        ///
        ///<since_tizen> 6 </since_tizen>
        public IntPtr UserData { get; internal set; }

        ///<summary>
        /// Returns the string representation of the USB device event args.
        ///</summary>
        ///
        ///<returns>
        /// Returns the string with USB device information.
        /// </returns>
        ///
        ///<since_tizen> 6 </since_tizen>
        public override string ToString()
        {
            // Throws NullReferenceException when UsbDevice has not been set.
            return "UsbDeviceEventArgs:\n" + this.UsbDevice.ToString();
        }
    }

    ///<summary>
    /// Represents the event args for USB device's connected and register handler which carries the Action of the operation.
    ///</summary>
    ///
    ///<since_tizen> 6 </since_tizen>
    ///
    public class UsbDeviceActionEventArgs : UsbDeviceEventArgs
    {
        ///<summary>
        /// Represents the action ("USB device attached", "USB device removed") for the event.
        ///</summary>
        ///
        ///<since_tizen> 6 </since_tizen>
        public string Action { get; internal set; }

        ///<summary>
        /// Returns the string representation of the USB device event args.
        ///</summary>
        ///
        ///<returns>
        /// Returns the string with USB device information.
        /// </returns>
        ///
        ///<since_tizen> 6 </since_tizen>
        public override string ToString()
        {
            return base.ToString() + "\nAction: " + Action;
        }
    }

    ///<summary>
	/// Represents general event args for all the device file system change event handlers which carries the path of the device.
	///</summary>
	///
	///<since_tizen> 6 </since_tizen>
	///	
    public class UsbDeviceChangeEventArgs : EventArgs
    {
        ///<summary>
        /// Represents device path which is subscribed in file system change.
        ///</summary>
        ///
        ///<since_tizen> 6 </since_tizen>
        public string DevicePath { get; internal set; }

        ///<summary>
        /// Represents user data for the event.
        ///</summary>
        ///
        ///<since_tizen> 6 </since_tizen>
        public IntPtr UserData { get; internal set; }
    }
    ///<summary>
	///Represents the event args for USB device's file system change which carries the file system type of the USB device.
	///</summary>
	///
	///<since_tizen> 6 </since_tizen>
	///	
    public class UsbDeviceFsTypeEventArgs : UsbDeviceChangeEventArgs
    {
        ///<summary>
        /// Represents the file system type for the event.
        ///</summary>
        ///
        ///<since_tizen> 6 </since_tizen>
        public FsTypeE FsType { get; internal set; }

        ///<summary>
        /// Returns the string representation of the USB device event args.
        ///</summary>
        ///
        ///<returns>
        /// Returns the string with USB device information.
        /// </returns>
        ///
        ///<since_tizen> 6 </since_tizen>
        public override string ToString()
        {
            return base.ToString() + "\nFile system type: " + FsType.ToString();
        }
    }

    ///<summary>
    /// Represents event args for USB ports status change event handler which carries the Action of the operation.
    ///</summary>
    ///
    ///<since_tizen> 6 </since_tizen>
    ///
    public class UsbPortsActionEventArgs : EventArgs
    {
        ///<summary>
        /// Represents the action ("enable", "disable", "gadget", "otg") for the event.
        ///</summary>
        ///
        ///<since_tizen> 6 </since_tizen>
        public string Action { get; internal set; }

        ///<summary>
        /// Represents user data for the event.
        ///</summary>
        ///
        ///<since_tizen> 6 </since_tizen>
        public IntPtr UserData { get; internal set; }
    }

    ///<summary>
    /// Represents the information about USB device data.
    ///</summary>
    ///
    ///<since_tizen> 6 </since_tizen>
    ///
    public class UsbDeviceData : IDisposable
    {
        /// <summary>
        /// Native device handle owned by this object; it becomes zero once the handle has been
        /// freed.
        /// </summary>
        private IntPtr DevicePtr;

        /// <summary>
        /// Every getter here rechecks the privilege through a fresh Cynara session before the
        /// native call.
        /// </summary>
        private UsbClassE UsbClass
        {
            get
            {
                UsbDevice.ThrowIfPrivilegeMissing();
                return Interop.UsbDevice.usb_device_get_class_0(DevicePtr);
            }
            // The empty setter makes any assignment do nothing.
            set { }
        }

        private FsTypeE FsType
        {
            get
            {
                UsbDevice.ThrowIfPrivilegeMissing();
                return Interop.UsbDevice.usb_mass_storage_get_filesystem_type_0(DevicePtr);
            }
            set { }
        }

        private DiskTypeE DiskType
        {
            get
            {
                UsbDevice.ThrowIfPrivilegeMissing();
                return Interop.UsbDevice.usb_mass_storage_get_disk_type_0(DevicePtr);
            }
            set { }
        }

        private int SubClass
        {
            get
            {
                UsbDevice.ThrowIfPrivilegeMissing();
                return Interop.UsbDevice.usb_device_get_sub_class_0(DevicePtr);
            }
            set { }
        }

        private int Protocol
        {
            get
            {
                UsbDevice.ThrowIfPrivilegeMissing();
                return Interop.UsbDevice.usb_device_get_protocol_0(DevicePtr);
            }
            set { }
        }

        private int VendorId
        {
            get
            {
                UsbDevice.ThrowIfPrivilegeMissing();
                return Interop.UsbDevice.usb_device_get_vendor_id_0(DevicePtr);
            }
            set { }
        }

        private int ProductId
        {
            get
            {
                UsbDevice.ThrowIfPrivilegeMissing();
                return Interop.UsbDevice.usb_device_get_product_id_0(DevicePtr);
            }
            set { }
        }

        private int Bus
        {
            get
            {
                UsbDevice.ThrowIfPrivilegeMissing();
                return Interop.UsbDevice.usb_device_get_bus_0(DevicePtr);
            }
            set { }
        }

        private int Address
        {
            get
            {
                UsbDevice.ThrowIfPrivilegeMissing();
                return Interop.UsbDevice.usb_device_get_address_0(DevicePtr);
            }
            set { }
        }

        private int Number
        {
            get
            {
                UsbDevice.ThrowIfPrivilegeMissing();
                return Interop.UsbDevice.usb_device_get_number_0(DevicePtr);
            }
            set { }
        }

        private int Port
        {
            get
            {
                UsbDevice.ThrowIfPrivilegeMissing();
                return Interop.UsbDevice.usb_device_get_port_0(DevicePtr);
            }
            set { }
        }

        private UsbMassStorageStateE State
        {
            get
            {
                UsbDevice.ThrowIfPrivilegeMissing();
                return Interop.UsbDevice.usb_mass_storage_state_0(DevicePtr);
            }
            set { }
        }

        /// <summary>
        /// Native string getters return pointers that the public methods decode; this class never
        /// frees those strings.
        /// </summary>
        private IntPtr Ports
        {
            get
            {
                UsbDevice.ThrowIfPrivilegeMissing();
                return Interop.UsbDevice.usb_device_get_ports_all_0(DevicePtr);
            }
            set { }
        }

        private IntPtr Manufacturer
        {
            get
            {
                UsbDevice.ThrowIfPrivilegeMissing();
                return Interop.UsbDevice.usb_device_get_manufacturer_0(DevicePtr);
            }
            set { }
        }

        private IntPtr Product
        {
            get
            {
                UsbDevice.ThrowIfPrivilegeMissing();
                return Interop.UsbDevice.usb_device_get_product_0(DevicePtr);
            }
            set { }
        }

        private IntPtr DevName
        {
            get
            {
                UsbDevice.ThrowIfPrivilegeMissing();
                return Interop.UsbDevice.usb_device_get_devname_0(DevicePtr);
            }
            set { }
        }

        private IntPtr DevPath
        {
            get
            {
                UsbDevice.ThrowIfPrivilegeMissing();
                return Interop.UsbDevice.usb_device_get_devpath_0(DevicePtr);
            }
            set { }
        }

        private IntPtr MountPath
        {
            get
            {
                UsbDevice.ThrowIfPrivilegeMissing();
                return Interop.UsbDevice.usb_device_get_mountpath_0(DevicePtr);
            }
            set { }
        }

        private IntPtr Serial
        {
            get
            {
                UsbDevice.ThrowIfPrivilegeMissing();
                return Interop.UsbDevice.usb_device_get_serial_0(DevicePtr);
            }
            set { }
        }

        private IntPtr PartLabel
        {
            get
            {
                UsbDevice.ThrowIfPrivilegeMissing();
                return Interop.UsbDevice.usb_device_get_partlabel_0(DevicePtr);
            }
            set { }
        }

        private IntPtr Model
        {
            get
            {
                UsbDevice.ThrowIfPrivilegeMissing();
                return Interop.UsbDevice.usb_device_get_model_0(DevicePtr);
            }
            set { }
        }

        private IntPtr DeviceId
        {
            get
            {
                UsbDevice.ThrowIfPrivilegeMissing();
                return Interop.UsbDevice.usb_device_get_device_id_0(DevicePtr);
            }
            set { }
        }

        internal UsbDeviceData(IntPtr devPtr)
        {
            DevicePtr = devPtr;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Dispose can run more than once because the handle is zeroed after the first free,
            // and a zero handle returns early.
            if (DevicePtr == IntPtr.Zero)
                return;
            Interop.UsbDevice.free_usb_device_h_0(DevicePtr);
            DevicePtr = IntPtr.Zero;
        }

        /// <summary>
        /// The finalizer frees the handle if Dispose was never called, so an instance must not
        /// outlive the device list or callback it came from if the native side frees the handle
        /// first.
        /// </summary>
        ~UsbDeviceData()
        {
            Dispose(false);
        }

        /// <summary>
        /// Get the device class of a the usb device
        /// </summary>
        ///
        /// <returns>
        /// The device class.
        /// </returns>
        ///
        /// <exception cref="MethodAccessException">Thrown when failed to access due to privilege problem.</exception>
		///	
        ///  <since_tizen> 6 </since_tizen>
        public UsbClassE GetUsbClass()
        {
            return UsbClass;
        }

        /// <summary>
        /// Returns the file system type of USB device
        /// </summary>
        ///
        /// <returns>
        /// The file system type.
        /// </returns>
        ///
        /// <exception cref="MethodAccessException">Thrown when failed to access due to privilege problem.</exception>
		///	
        ///  <since_tizen> 6 </since_tizen>
        public FsTypeE GetFsType()
        {
            return FsType;
        }

        /// <summary>
        /// Returns whether the mass storage block device is removable disk or not.
        /// </summary>
        ///
        /// <returns>
        /// The disk type.
        /// </returns>
        ///
        /// <exception cref="MethodAccessException">Thrown when failed to access due to privilege problem.</exception>
		///	
        ///  <since_tizen> 6 </since_tizen>
        public DiskTypeE GetDiskType()
        {
            return DiskType;
        }

        /// <summary>
        /// Returns the subclass of a the usb device
        /// </summary>
        ///
        /// <returns>
        /// The subclass.
        /// </returns>
        ///
        /// <exception cref="MethodAccessException">Thrown when failed to access due to privilege problem.</exception>
		///	
        ///  <since_tizen> 6 </since_tizen>
        public int GetSubClass()
        {
            return SubClass;
        }

        /// <summary>
        /// Returns the protocol of a the usb device
        /// </summary>
        ///
        /// <returns>
        /// The protocol.
        /// </returns>
        ///
        /// <exception cref="MethodAccessException">Thrown when failed to access due to privilege problem.</exception>
		///	
        ///  <since_tizen> 6 </since_tizen>
        public int GetProtocol()
        {
            return Protocol;
        }

        /// <summary>
        /// Returns the vendor id of a the usb device
        /// </summary>
        ///
        /// <returns>
        /// The vendor id.
        /// </returns>
        ///
        /// <exception cref="MethodAccessException">Thrown when failed to access due to privilege problem.</exception>
		///	
        ///  <since_tizen> 6 </since_tizen>
        public int GetVendorId()
        {
            return VendorId;
        }

        /// <summary>
        /// Returns the product id of a the usb device
        /// </summary>
        ///
        /// <returns>
        /// The product id.
        /// </returns>
        ///
        /// <exception cref="MethodAccessException">Thrown when failed to access due to privilege problem.</exception>
		///	
        ///  <since_tizen> 6 </since_tizen>
        public int GetProductId()
        {
            return ProductId;
        }

        /// <summary>
        /// Returns the bus number of a the usb device
        /// </summary>
        ///
        /// <returns>
        /// The bus number.
        /// </returns>
        ///
        /// <exception cref="MethodAccessException">Thrown when failed to access due to privilege problem.</exception>
		///	
        ///  <since_tizen> 6 </since_tizen>
        public int GetBus()
        {
            return Bus;
        }

        /// <summary>
        /// Returns the address of a the usb device
        /// </summary>
        ///
        /// <returns>
        /// The address.
        /// </returns>
        ///
        /// <exception cref="MethodAccessException">Thrown when failed to access due to privilege problem.</exception>
		///	
        ///  <since_tizen> 6 </since_tizen>
        public int GetAddress()
        {
            return Address;
        }

        /// <summary>
        /// Returns the number of a the usb device
        /// </summary>
        ///
        /// <returns>
        /// The number.
        /// </returns>
        ///
        /// <exception cref="MethodAccessException">Thrown when failed to access due to privilege problem.</exception>
		///	
        ///  <since_tizen> 6 </since_tizen>
        public int GetNumber()
        {
            return Number;
        }

        /// <summary>
        /// Returns the port of a the usb device
        /// </summary>
        ///
        /// <returns>
        /// The port.
        /// </returns>
        ///
        /// <exception cref="MethodAccessException">Thrown when failed to access due to privilege problem.</exception>
		///	
        ///  <since_tizen> 6 </since_tizen>
        public int GetPort()
        {
            return Port;
        }

        /// <summary>
        /// Returns the state of a the mass storage device
        /// </summary>
        ///
        /// <returns>
        /// The mass storage state.
        /// </returns>
        ///
        /// <exception cref="MethodAccessException">Thrown when failed to access due to privilege problem.</exception>
		///	
        ///  <since_tizen> 6 </since_tizen>
        public UsbMassStorageStateE GetState()
        {
            return State;
        }

        /// <summary>
        /// Returns the port numbers of a the usb device
        /// </summary>
        ///
        /// <returns>
        /// The port numbers.
        /// </returns>
        ///
        /// <exception cref="MethodAccessException">Thrown when failed to access due to privilege problem.</exception>
		///	
        ///  <since_tizen> 6 </since_tizen>
        public string GetPorts()
        {
            return UsbDevice.PtrToStringUtf8(Ports);
        }

        /// <summary>
        /// Returns the manufacturer string of a the usb device
        /// </summary>
        ///
        /// <returns>
        /// The manufacturer string.
        /// </returns>
        ///
        /// <exception cref="MethodAccessException">Thrown when failed to access due to privilege problem.</exception>
		///	
        ///  <since_tizen> 6 </since_tizen>
        public string GetManufacturer()
        {
            return UsbDevice.PtrToStringUtf8(Manufacturer);
        }

        /// <summary>
        /// Returns the product string of a the usb device
        /// </summary>
        ///
        /// <returns>
        /// The product string.
        /// </returns>
        ///
        /// <exception cref="MethodAccessException">Thrown when failed to access due to privilege problem.</exception>
		///	
        ///  <since_tizen> 6 </since_tizen>
        public string GetProduct()
        {
            return UsbDevice.PtrToStringUtf8(Product);
        }

        /// <summary>
        /// Returns the device node name of a the usb device
        /// </summary>
        ///
        /// <returns>
        /// The device node name.
        /// </returns>
        ///
        /// <exception cref="MethodAccessException">Thrown when failed to access due to privilege problem.</exception>
		///	
        ///  <since_tizen> 6 </since_tizen>
        public string GetDeviceName()
        {
            return UsbDevice.PtrToStringUtf8(DevName);
        }

        /// <summary>
        /// Returns the device path of a the usb device
        /// </summary>
        ///
        /// <returns>
        /// The device path.
        /// </returns>
        ///
        /// <exception cref="MethodAccessException">Thrown when failed to access due to privilege problem.</exception>
		///	
        ///  <since_tizen> 6 </since_tizen>
        public string GetDevicePath()
        {
            return UsbDevice.PtrToStringUtf8(DevPath);
        }

        /// <summary>
        /// Returns the mount path of a the usb device
        /// </summary>
        ///
        /// <returns>
        /// The mount path.
        /// </returns>
        ///
        /// <exception cref="MethodAccessException">Thrown when failed to access due to privilege problem.</exception>
		///	
        ///  <since_tizen> 6 </since_tizen>
        public string GetMountPath()
        {
            return UsbDevice.PtrToStringUtf8(MountPath);
        }

        /// <summary>
        /// Returns the serial id of a the usb device
        /// </summary>
        ///
        /// <returns>
        /// The serial id.
        /// </returns>
        ///
        /// <exception cref="MethodAccessException">Thrown when failed to access due to privilege problem.</exception>
		///	
        ///  <since_tizen> 6 </since_tizen>
        public string GetSerial()
        {
            return UsbDevice.PtrToStringUtf8(Serial);
        }

        /// <summary>
        /// Returns the partition label of a the usb device
        /// </summary>
        ///
        /// <returns>
        /// The partition label.
        /// </returns>
        ///
        /// <exception cref="MethodAccessException">Thrown when failed to access due to privilege problem.</exception>
		///	
        ///  <since_tizen> 6 </since_tizen>
        public string GetPartLabel()
        {
            return UsbDevice.PtrToStringUtf8(PartLabel);
        }

        /// <summary>
        /// Returns the model of a the usb device
        /// </summary>
        ///
        /// <returns>
        /// The model.
        /// </returns>
        ///
        /// <exception cref="MethodAccessException">Thrown when failed to access due to privilege problem.</exception>
		///	
        ///  <since_tizen> 6 </since_tizen>
        public string GetModel()
        {
            return UsbDevice.PtrToStringUtf8(Model);
        }

        /// <summary>
        /// Returns the device id of a the usb device
        /// </summary>
        ///
        /// <returns>
        /// The device id.
        /// </returns>
        ///
        /// <exception cref="MethodAccessException">Thrown when failed to access due to privilege problem.</exception>
		///	
        ///  <since_tizen> 6 </since_tizen>
        public string GetDeviceId()
        {
            return UsbDevice.PtrToStringUtf8(DeviceId);
        }

        /// <summary>
        /// Checks the file system of a the mass storage device
        /// </summary>
        ///
        /// <returns>
        /// 0 on success, otherwise error value.
        /// </returns>
        ///
        /// <exception cref="MethodAccessException">Thrown when failed to access due to privilege problem.</exception>
		///	
        ///  <since_tizen> 6 </since_tizen>
        public int UsbMassStorageCheckFilesystem()
        {
            UsbDevice.ThrowIfPrivilegeMissing();
            // Uses DevicePtr as it stands; after Dispose it is zero and is passed to native code
            // unchanged.
            return Interop.UsbDevice.usb_mass_storage_check_filesystem_0(DevicePtr);
        }

        /// <summary>
        /// Mounts the usb device
        /// </summary>
        ///
        /// <returns>
        /// 0 on success, otherwise error value.
        /// </returns>
        ///
        /// <exception cref="MethodAccessException">Thrown when failed to access due to privilege problem.</exception>
		///	
        ///  <since_tizen> 6 </since_tizen>
        public int UsbMassStorageMount()
        {
            UsbDevice.ThrowIfPrivilegeMissing();
            return Interop.UsbDevice.usb_mass_storage_mount_0(DevicePtr);
        }

        /// <summary>
        /// Unmounts the usb device
        /// </summary>
        ///
        /// <returns>
        /// 0 on success, otherwise error value.
        /// </returns>
        ///
        /// <exception cref="MethodAccessException">Thrown when failed to access due to privilege problem.</exception>
		///	
        ///  <since_tizen> 6 </since_tizen>
        public int UsbMassStorageUnmount()
        {
            UsbDevice.ThrowIfPrivilegeMissing();
            return Interop.UsbDevice.usb_mass_storage_unmount_0(DevicePtr);
        }

        /// <summary>
        /// Returns the string representation of the USB UsbDeviceData.
        /// </summary>
        ///
        /// <returns>
        /// Returns the string with USB device information.
        /// </returns>
        ///
        ///  <since_tizen> 6 </since_tizen>
        public override string ToString()
        {
            // Makes about twenty getter calls, and each one runs its own privilege check.
            return "Address: " + GetAddress().ToString() + "\nBus: " + GetBus().ToString() + "\nDevice Id: " + GetDeviceId() + "\nDevice name: "
             + GetDeviceName() + "\nDevice path: " + GetDevicePath() + "\nDisk type: " + GetDiskType().ToString() + "\nFile system type: "
              + GetFsType().ToString() + "\nManufacturer: " + GetManufacturer() + "\nModel: " + GetModel() + "\nMount path: " + GetMountPath()
               + "\nNumber: " + GetNumber().ToString() + "\nPartition label: " + GetPartLabel() + "\nPort: " + GetPort().ToString() + "\nPorts: " + GetPorts()
                + "\nProduct: " + GetProduct() + "\nProduct Id: " + GetProductId().ToString() + "\nProtocol: " + GetProtocol().ToString() + "\nSerial: " + GetSerial()
                 + "\nState: " + GetState().ToString() + "\nSub class: " + GetSubClass().ToString() + "\nUSB class: " + GetUsbClass().ToString()
                  + "\nVendor Id: " + GetVendorId().ToString();
        }
    }


}
