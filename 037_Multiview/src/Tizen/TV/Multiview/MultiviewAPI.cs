using Tizen.TV.Multiview.MultiviewAPIEnum;
using System;
using Tizen.TV.Security.Privilege;
using Log = Tizen.Log;

namespace Tizen.TV.Multiview
{
    /// <summary>
    /// Provides the APIs to control the multiview application.
    /// To use the Multiview API, you should declare the privilege.
    /// <para> Privileges : http://tizen.org/privilege/internal/default/platform </para>
    /// <para></para>
    /// <para>  Set the privilege value to "http://tizen.org/privilege/internal/default/platform" in config.xml </para>
    /// <para>  Add the privilege.internal.default.platform privilege element into the manifest xml </para>
    /// </summary>
    public class MultiviewAPI
    {
        /// <summary>
        /// Delegate for callback function to get layout change status from multiview application.
        /// </summary>
        public delegate void MultiviewLayoutChangedCallback(MultiviewLayoutChangeStatus status, string currentLayoutId, string nextLayoutId);

        /// <summary>
        /// Delegate for callback function to get multiview mode change from multiview application.
        /// </summary>
        public delegate void MultiviewModeChangedCallback(bool isMultiviewOn);

        /// <summary>
        /// Runs once, before the first use of any static member, so the privilege check gates every
        /// call below. An exception thrown here becomes a TypeInitializationException, and every
        /// later use of the type throws again.
        /// </summary>
        static MultiviewAPI()
        {
            // Starting value only: it is overwritten by the process label read below before the
            // check runs.
            string selfLabel = "System";
            // Filled from Cynara.GetUid before the check, so the empty starting value is never
            // passed on.
            string selfUid = "";
            string session = "";
            string privilege = "http://tizen.org/privilege/internal/default/platform";

            // The argument and its meaning belong to the Cynara wrapper. Only a zero return counts
            // as success here.
            if (Cynara.CynaraInitialize(false) != 0)
            {
                // This throw happens before the try block, so CynaraFinish is not called for a
                // failed initialization.
                throw new Exception("Cynara Initialization Fail");
            }

            // Any failure from here on, whether the file read, the UID lookup or a denied check,
            // still reaches CynaraFinish through the finally block.
            try
            {
                // The process's own security label is read from procfs. ReadAllText returns the
                // whole file as it is, with nothing trimmed.
                selfLabel = global::System.IO.File.ReadAllText("/proc/self/attr/current");
                selfUid = Cynara.GetUid();
                // Only a return of 2 lets the caller through; every other return value is treated
                // as denied.
                if (Cynara.CynaraCheck(selfLabel, session, selfUid, privilege) != 2)
                {
                    // The exception message carries only the privilege name, never the label or
                    // the UID.
                    throw new MethodAccessException(privilege);
                }
            }
            finally
            {
                // Releases Cynara on both paths, so the permission check leaves nothing open
                // whether it passes or throws.
                Cynara.CynaraFinish();
            }
        }

        /// <summary>
        /// Destructor of multiview object.
        /// </summary>
        ~MultiviewAPI()
        {
        }

        /// <summary>
        /// Creates a new instance of Multiview.
        /// </summary>
        /// <remarks>
        /// tip : C# uses IntPtr instead of the handle type.
        /// </remarks>
        /// <param name="appId">
        /// Application ID.
        /// </param>
        public static IntPtr Create(string appId)
        {
            // IntPtr.Zero means creation failed. The handle is returned either way, so callers
            // must test it before using it.
            IntPtr handler = Interop.MultiviewAPIs.multiview_api_create(appId);
            if (handler == IntPtr.Zero)
            {
                // No exception is raised on failure; the zero handle is the only failure signal
                // the caller gets.
                Log.Info(MultiviewAPIUtil.LOGTAG, "Create failed : " + handler);
            }
            else
            {
                Log.Info(MultiviewAPIUtil.LOGTAG, "Create succeed : " + handler);
            }
            return handler;
        }

        /// <summary>
        /// Destroys an instance of Multiview.
        /// </summary>
        /// <param name="handle">
        /// IntPtr.
        /// </param>
        public static void Destroy(IntPtr handle)
        {
            // A zero handle, such as one from a failed Create, is logged and ignored, so
            // destroying it is harmless.
            if (handle == IntPtr.Zero)
            {
                Log.Info(MultiviewAPIUtil.LOGTAG, "Destroy (handle is IntPtr.Zero) : " + handle);
                return;
            }
            // After this call the handle must not be passed to any other method here. Destroying
            // the same non-zero handle twice is not guarded against.
            Interop.MultiviewAPIs.multiview_api_destroy(handle);
            Log.Info(MultiviewAPIUtil.LOGTAG, "Destroy succeed : " + handle);
        }

        /// <summary>
        /// Checks whether fullscreen application is supported by multiview.
        /// </summary>
        /// <param name="handle">
        /// IntPtr.
        /// </param>
        /// <param name="fullscreenAppId">
        ///  Fullscreen application ID.
        /// </param>
        /// <param name="isSupportMultiview">
        ///  Whether fullscreen application supports multiview or not.
        /// </param>
        public static int IsFullscreenAppSupportMultiview(IntPtr handle, string fullscreenAppId, out bool isSupportMultiview)
        {
            // The out value is set by native code even on failure, but it has meaning only when
            // the result is RETURN_OK.
            int result = Interop.MultiviewAPIs.multiview_api_is_fullscreen_app_support_multiview(handle, fullscreenAppId, out isSupportMultiview);

            // Every wrapper in this class returns the native code unchanged and never throws on
            // failure; callers must check the returned int.
            if (result != (int)MultiviewAPIEnum.ReturnValue.RETURN_OK)
            {

                Log.Info(MultiviewAPIUtil.LOGTAG, "IsFullscreenAppSupportMultiview failed : " + result);
                return result;
            }

            Log.Info(MultiviewAPIUtil.LOGTAG, "IsFullscreenAppSupportMultiview succeed : " + isSupportMultiview);

            return result;
        }


        /// <summary>
        /// Checks whether the given layout is in layout control mode.
        /// </summary>
        /// <param name="handle">
        /// IntPtr.
        /// </param>
        /// <param name="layoutId">
        ///  layoutId.
        /// </param>
        /// <param name="isLayoutControlMode">
        ///  is layout control mode or not.
        /// </param>
        public static int IsLayoutControlMode(IntPtr handle, string layoutId, out bool isLayoutControlMode)
        {
            int result = Interop.MultiviewAPIs.multiview_api_is_layout_control_mode(handle, layoutId, out isLayoutControlMode);

            if (result != (int)MultiviewAPIEnum.ReturnValue.RETURN_OK)
            {

                Log.Info(MultiviewAPIUtil.LOGTAG, "IsLayoutControlMode failed : " + result);
                return result;
            }

            Log.Info(MultiviewAPIUtil.LOGTAG, "IsLayoutControlMode succeed : " + isLayoutControlMode);

            return result;
        }


        /// <summary>
        /// Checks whether the given layout is the PIP layout.
        /// </summary>
        /// <param name="handle">
        /// IntPtr.
        /// </param>
        /// <param name="layoutId">
        ///  layoutId.
        /// </param>
        /// <param name="isLayoutPIPMode">
        ///  is layout pip mode or not.
        /// </param>
        public static int IsLayoutPIPMode(IntPtr handle, string layoutId, out bool isLayoutPIPMode)
        {
            int result = Interop.MultiviewAPIs.multiview_api_is_layout_pip_mode(handle, layoutId, out isLayoutPIPMode);

            if (result != (int)MultiviewAPIEnum.ReturnValue.RETURN_OK)
            {

                Log.Info(MultiviewAPIUtil.LOGTAG, "IsLayoutPIPMode failed : " + result);
                return result;
            }

            Log.Info(MultiviewAPIUtil.LOGTAG, "IsLayoutPIPMode succeed : " + isLayoutPIPMode);

            return result;
        }


        /// <summary>
        /// Checks whether the mobile fullview is supported or not.
        /// </summary>
        /// <param name="handle">
        /// IntPtr.
        /// </param>
        /// <param name="layoutId">
        ///  layoutId.
        /// </param>
        /// <param name="isMobileFullview">
        ///  Whether mobile fullview is supported or not.
        /// </param>
        public static int IsMobileFullview(IntPtr handle, string layoutId, out bool isMobileFullview)
        {
            int result = Interop.MultiviewAPIs.multiview_api_is_mobile_fullview(handle, layoutId, out isMobileFullview);

            if (result != (int)MultiviewAPIEnum.ReturnValue.RETURN_OK)
            {

                Log.Info(MultiviewAPIUtil.LOGTAG, "IsMobileFullview failed : " + result);
                return result;
            }

            Log.Info(MultiviewAPIUtil.LOGTAG, "IsMobileFullview succeed : " + isMobileFullview);

            return result;
        }


        /// <summary>
        /// Checks whether the mobile fullview is supported or not, in case of pip mode.
        /// </summary>
        /// <param name="handle">
        /// IntPtr.
        /// </param>
        /// <param name="layoutId">
        ///  layoutId.
        /// </param>
        /// <param name="isMobileFullviewInPIPLayout">
        ///  Whether mobile fullview is supported or not, in case of pip mode.
        /// </param>
        public static int IsMobileFullviewInPIPMode(IntPtr handle, string layoutId, out bool isMobileFullviewInPIPLayout)
        {
            int result = Interop.MultiviewAPIs.multiview_api_is_mobile_fullview_in_pip_mode(handle, layoutId, out isMobileFullviewInPIPLayout);

            if (result != (int)MultiviewAPIEnum.ReturnValue.RETURN_OK)
            {

                Log.Info(MultiviewAPIUtil.LOGTAG, "IsMobileFullviewInPIPMode failed : " + result);
                return result;
            }

            Log.Info(MultiviewAPIUtil.LOGTAG, "IsMobileFullviewInPIPMode succeed : " + isMobileFullviewInPIPLayout);

            return result;
        }


        /// <summary>
        /// Gets current multiview mode.
        /// </summary>
        /// <param name="handle">
        /// IntPtr.
        /// </param>
        /// <param name="mode">
        ///  Multiview mode.
        /// </param>
        public static int GetMode(IntPtr handle, out MultiviewMode mode)
        {
            // MultiviewMode is marshalled as a native int. Note that MVModeOn is 0 and MVModeOff
            // is 1.
            int result = Interop.MultiviewAPIs.multiview_api_get_mode(handle, out mode);

            if (result != (int)MultiviewAPIEnum.ReturnValue.RETURN_OK)
            {

                Log.Info(MultiviewAPIUtil.LOGTAG, "GetMode failed : " + result);
                return result;
            }

            Log.Info(MultiviewAPIUtil.LOGTAG, "GetMode succeed : " + mode);

            return result;
        }


        /// <summary>
        /// Gets offscreen application ID.
        /// </summary>
        /// <param name="handle">
        /// IntPtr.
        /// </param>
        /// <param name="appId">
        ///  Application ID.
        /// </param>
        public static int GetOffappid(IntPtr handle, out string appId)
        {
            // The out string is marshalled by the runtime from the native buffer. Use it only when
            // the result is RETURN_OK.
            int result = Interop.MultiviewAPIs.multiview_api_get_offappid(handle, out appId);

            if (result != (int)MultiviewAPIEnum.ReturnValue.RETURN_OK)
            {

                Log.Info(MultiviewAPIUtil.LOGTAG, "GetOffappid failed : " + result);
                return result;
            }

            Log.Info(MultiviewAPIUtil.LOGTAG, "GetOffappid succeed : " + appId);

            return result;
        }


        /// <summary>
        /// Gets focused application ID.
        /// </summary>
        /// <param name="handle">
        /// IntPtr.
        /// </param>
        /// <param name="appId">
        ///  Application ID.
        /// </param>
        public static int GetFocusedAppid(IntPtr handle, out string appId)
        {
            int result = Interop.MultiviewAPIs.multiview_api_get_focused_appid(handle, out appId);

            if (result != (int)MultiviewAPIEnum.ReturnValue.RETURN_OK)
            {

                Log.Info(MultiviewAPIUtil.LOGTAG, "GetFocusedAppid failed : " + result);
                return result;
            }

            Log.Info(MultiviewAPIUtil.LOGTAG, "GetFocusedAppid succeed : " + appId);

            return result;
        }


        /// <summary>
        /// Gets the connected mobile type.
        /// </summary>
        /// <param name="handle">
        /// IntPtr.
        /// </param>
        /// <param name="type">
        ///  mobile type.
        /// </param>
        public static int GetConnectedMobileType(IntPtr handle, out string type)
        {
            int result = Interop.MultiviewAPIs.multiview_api_get_connected_mobile_type(handle, out type);

            if (result != (int)MultiviewAPIEnum.ReturnValue.RETURN_OK)
            {

                Log.Info(MultiviewAPIUtil.LOGTAG, "GetConnectedMobileType failed : " + result);
                return result;
            }

            Log.Info(MultiviewAPIUtil.LOGTAG, "GetConnectedMobileType succeed : " + type);

            return result;
        }


        /// <summary>
        /// Sets the connected mobile size.
        /// </summary>
        /// <param name="handle">
        /// IntPtr.
        /// </param>
        /// <param name="type">
        ///  mobile type.
        /// </param>
        /// <param name="width">
        ///  width.
        /// </param>
        /// <param name="height">
        ///  height.
        /// </param>
        public static int SetConnectedMobileSize(IntPtr handle, string type, int width, int height)
        {
            // Width and height are passed through unchecked, so the native side decides what
            // counts as a valid range.
            int result = Interop.MultiviewAPIs.multiview_api_set_connected_mobile_size(handle, type, width, height);

            if (result != (int)MultiviewAPIEnum.ReturnValue.RETURN_OK)
            {

                Log.Info(MultiviewAPIUtil.LOGTAG, "SetConnectedMobileSize failed : " + result);
                return result;
            }

            Log.Info(MultiviewAPIUtil.LOGTAG, "SetConnectedMobileSize succeed : " + type + " width : " +width + " height : " + height);

            return result;
        }


        /// <summary>
        /// Gets the connected mobile size.
        /// </summary>
        /// <param name="handle">
        /// IntPtr.
        /// </param>
        /// <param name="width">
        ///  width.
        /// </param>
        /// <param name="height">
        ///  height.
        /// </param>
        public static int GetConnectedMobileSize(IntPtr handle, out int width, out int height)
        {
            int result = Interop.MultiviewAPIs.multiview_api_get_connected_mobile_size(handle, out width, out height);

            if (result != (int)MultiviewAPIEnum.ReturnValue.RETURN_OK)
            {

                Log.Info(MultiviewAPIUtil.LOGTAG, "GetConnectedMobileSize failed : " + result);
                return result;
            }

            Log.Info(MultiviewAPIUtil.LOGTAG, "GetConnectedMobileSize succeed width : " + width + " height : " + height);

            return result;
        }


        /// <summary>
        /// Gets the entry point.
        /// </summary>
        /// <param name="handle">
        /// IntPtr.
        /// </param>
        /// <param name="isExecutableMultiview">
        ///  is executable multiview.
        /// </param>
        public static int GetEntryPoint(IntPtr handle, out bool isExecutableMultiview)
        {
            int result = Interop.MultiviewAPIs.multiview_api_get_entry_point(handle, out isExecutableMultiview);

            if (result != (int)MultiviewAPIEnum.ReturnValue.RETURN_OK)
            {

                Log.Info(MultiviewAPIUtil.LOGTAG, "GetEntryPoint failed : " + result);
                return result;
            }

            Log.Info(MultiviewAPIUtil.LOGTAG, "GetEntryPoint succeed : " + isExecutableMultiview);

            return result;
        }


        /// <summary>
        /// Gets the current layout Id.
        /// </summary>
        /// <param name="handle">
        /// IntPtr.
        /// </param>
        /// <param name="layoutId">
        ///  Layout Id.
        /// </param>
        public static int GetCurrentLayoutId(IntPtr handle, out string layoutId)
        {
            int result = Interop.MultiviewAPIs.multiview_api_get_current_layout_id(handle, out layoutId);

            if (result != (int)MultiviewAPIEnum.ReturnValue.RETURN_OK)
            {

                Log.Info(MultiviewAPIUtil.LOGTAG, "GetCurrentLayoutId failed : " + result);
                return result;
            }

            Log.Info(MultiviewAPIUtil.LOGTAG, "GetCurrentLayoutId succeed : " + layoutId);

            return result;
        }


        /// <summary>
        /// Gets the next layout Id.
        /// </summary>
        /// <param name="handle">
        /// IntPtr.
        /// </param>
        /// <param name="layoutId">
        ///  Layout Id.
        /// </param>
        public static int GetNextLayoutId(IntPtr handle, out string layoutId)
        {
            int result = Interop.MultiviewAPIs.multiview_api_get_next_layout_id(handle, out layoutId);

            if (result != (int)MultiviewAPIEnum.ReturnValue.RETURN_OK)
            {

                Log.Info(MultiviewAPIUtil.LOGTAG, "GetNextLayoutId failed : " + result);
                return result;
            }

            Log.Info(MultiviewAPIUtil.LOGTAG, "GetNextLayoutId succeed : " + layoutId);

            return result;
        }


        /// <summary>
        /// Registers a callback function for multiview mode change.
        /// </summary>
        /// <param name="handle">
        /// IntPtr.
        /// </param>
        /// <param name="callback">
        ///  Callback function.
        /// </param>
        public static int AddModeChangedCallback(IntPtr handle, MultiviewModeChangedCallback callback)
        {
            // A null delegate is turned away before it can reach native code, and
            // RETURN_INVALID_PARAMETER is returned instead.
            if (callback == null)
            {
                Log.Info(MultiviewAPIUtil.LOGTAG, "MultiviewModeChangedCallback is null");
                return (int)MultiviewAPIEnum.ReturnValue.RETURN_INVALID_PARAMETER;
            }

            // This is a function pointer for the same delegate, handed to native code as user
            // data. The pointer stays valid only while the delegate object is alive, and nothing
            // in this class holds a reference to it. The caller must keep the delegate alive until
            // it has been removed.
            IntPtr callbackAsPointer = global::System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate<MultiviewModeChangedCallback>(callback);
            // The delegate is marshalled to a native function pointer. The pointer made above is
            // also sent along as user data.
            int result = Interop.MultiviewAPIs.multiview_api_add_mode_changed_cb(handle, callback, callbackAsPointer);

            if (result != (int)MultiviewAPIEnum.ReturnValue.RETURN_OK)
            {

                Log.Info(MultiviewAPIUtil.LOGTAG, "AddModeChangedCallback failed : " + result);
                return result;
            }

            Log.Info(MultiviewAPIUtil.LOGTAG, "AddModeChangedCallback succeed : " + callbackAsPointer);

            return result;
        }


        /// <summary>
        /// Removes a callback function for multiview mode change.
        /// </summary>
        /// <param name="handle">
        /// IntPtr.
        /// </param>
        /// <param name="callback">
        ///  Callback function.
        /// </param>
        public static int RemoveModeChangedCallback(IntPtr handle, MultiviewModeChangedCallback callback)
        {
            // Null is rejected here, just as when the callback is added.
            if (callback == null)
            {
                Log.Info(MultiviewAPIUtil.LOGTAG, "MultiviewModeChangedCallback is null");
                return (int)MultiviewAPIEnum.ReturnValue.RETURN_INVALID_PARAMETER;
            }

            // The same delegate instance that was registered should be passed in, so that native
            // code sees the pointer it stored.
            int result = Interop.MultiviewAPIs.multiview_api_remove_mode_changed_cb(handle, callback);

            if (result != (int)MultiviewAPIEnum.ReturnValue.RETURN_OK)
            {

                Log.Info(MultiviewAPIUtil.LOGTAG, "RemoveModeChangedCallback failed : " + result);
                return result;
            }

            Log.Info(MultiviewAPIUtil.LOGTAG, "RemoveModeChangedCallback succeed");

            return result;
        }


        /// <summary>
        /// Registers a callback function for layout change status.
        /// </summary>
        /// <param name="handle">
        /// IntPtr.
        /// </param>
        /// <param name="callback">
        ///  Callback function.
        /// </param>
        public static int AddLayoutChangedCallback(IntPtr handle, MultiviewLayoutChangedCallback callback)
        {
            if (callback == null)
            {
                Log.Info(MultiviewAPIUtil.LOGTAG, "MultiviewLayoutChangedCallback is null");
                return (int)MultiviewAPIEnum.ReturnValue.RETURN_INVALID_PARAMETER;
            }

            // The same lifetime rule as for the mode callback applies: the caller must keep this
            // delegate reachable while it is registered.
            IntPtr callbackAsPointer = global::System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate<MultiviewLayoutChangedCallback>(callback);
            // The native side calls back with the status and two layout ID strings, which are
            // marshalled from native memory on each call.
            int result = Interop.MultiviewAPIs.multiview_api_add_layout_changed_cb(handle, callback, callbackAsPointer);

            if (result != (int)MultiviewAPIEnum.ReturnValue.RETURN_OK)
            {

                Log.Info(MultiviewAPIUtil.LOGTAG, "AddLayoutChangedCallback failed : " + result);
                return result;
            }

            Log.Info(MultiviewAPIUtil.LOGTAG, "AddLayoutChangedCallback succeed : " + callbackAsPointer);

            return result;
        }


        /// <summary>
        /// Removes a callback function for layout change status.
        /// </summary>
        /// <param name="handle">
        /// IntPtr.
        /// </param>
        /// <param name="callback">
        ///  Callback function.
        /// </param>
        public static int RemoveLayoutChangedCallback(IntPtr handle, MultiviewLayoutChangedCallback callback)
        {
            // Null is rejected here, just as when the callback is added.
            if (callback == null)
            {
                Log.Info(MultiviewAPIUtil.LOGTAG, "MultiviewLayoutChangedCallback is null");
                return (int)MultiviewAPIEnum.ReturnValue.RETURN_INVALID_PARAMETER;
            }

            // The instance passed in should be the same one that was registered.
            int result = Interop.MultiviewAPIs.multiview_api_remove_layout_changed_cb(handle, callback);

            if (result != (int)MultiviewAPIEnum.ReturnValue.RETURN_OK)
            {

                Log.Info(MultiviewAPIUtil.LOGTAG, "RemoveLayoutChangedCallback failed : " + result);
                return result;
            }

            Log.Info(MultiviewAPIUtil.LOGTAG, "RemoveLayoutChangedCallback succeed");

            return result;
        }
    }
}
