using System;
using static Interop.RscCenter;
using System.Runtime.InteropServices;
using System.IO;
using System.Collections.Generic;
using System.Text;

namespace Tizen.TV.System.RscManCenter
{
   /// <summary>
   /// The Utility provides some logs for Tizen C# API
   /// </summary>
   /// <since_tizen> TV </since_tizen>
   internal class Logger
   {
      /// <summary>
      /// The tag for log
      /// </summary>
      private const string LogTag = "RSC_CENTER_API_CS";

      /// <summary>
      /// The method to log information
      /// </summary>
      /// <param name="log">The log message</param>
      /// <param name="file">The file name(file path)</param>
      ///<param name="member">The function name</param>
      ///<param name="line">The line number</param>
      /// <since_tizen> TV </since_tizen>
      public static void Info(string log,
                    [global::System.Runtime.CompilerServices.CallerFilePath] string file = null,
                    [global::System.Runtime.CompilerServices.CallerMemberName] string member = null,
                    [global::System.Runtime.CompilerServices.CallerLineNumber] int line = 0)
      {
    InternalLog.Info(LogTag, log, file, member, line);
      }
   }
   public class RscAudioFocusEventArgs : EventArgs
   {
      public int zone_id { get; internal set; }
      public IntPtr UserData { get; internal set; }
   }
   public class RscMaxResolutionChangedEventArgs : EventArgs
   {
      public string AppId { get; internal set; }
      public int Width { get; internal set; }
      public int Height { get; internal set; }
      public int Framerate { get; internal set; }
   }

   public class RscBestQualityZoneSwitchedEventArgs : EventArgs
   {
      public int prev_zone_id { get; internal set; }
      public int cur_zone_id { get; internal set; }
      public int result { get; internal set; }
      public IntPtr UserData { get; internal set; }
   }
/// <summary>
/// The <see cref="RscZone"/> class represents a rsc zone which is fragment of an application layout that apps get.
/// </summary>
public class RscZone
{
   /// <summary>
   /// The Utility for pointer of string
   /// </summary>
   static string PtrToStringUtf8(IntPtr ptr)
   {
      // A null pointer and an empty native string both yield "" rather than null.
      if (ptr == IntPtr.Zero)
         return "";
      int len = 0;
      while (Marshal.ReadByte(ptr, len) != 0) len++;
      if (len == 0)
         return "";
      byte[] array = new byte[len];
      Marshal.Copy(ptr, array, 0, len);
      // Decodes as UTF-8. For example, the bytes 61 62 00 give a length of 2 and the string "ab".
      return Encoding.UTF8.GetString(array);
   }

   /// <summary>
   /// zone id
   /// </summary>
   private int zoneId;

   /// <summary>
   /// app id
   /// </summary>
   private string appId;

   /// <summary>
   /// rc_zone constructor
   /// </summary>
   /// <since_tizen> TV </since_tizen>
   internal RscZone(IntPtr zPtr)
   {
      int zone_id;
      int ret = 0;
      // On failure the object keeps zoneId 0 and appId null, and it is still added to any list by
      // the caller.
      ret = rc_get_zone_id(zPtr, out zone_id);
      if (ret != 0)
      {
         Logger.Info("rc_get_zone_id Fails");
         return;
      }
      zoneId = zone_id;
      appId = PtrToStringUtf8(rc_zone_get_app_id(zPtr));
      Logger.Info("zone id: " + zoneId + ", app id : " + appId);
   }

   /// <summary>
   /// The method to get zone id
   /// </summary>
   /// <since_tizen> TV </since_tizen>
   public int GetZoneId() { return zoneId; }

   /// <summary>
   /// The method to get app id
   /// </summary>
   /// <since_tizen> TV </since_tizen>
   public string GetAppId() { return appId; }
}
/// <summary>
/// The <see cref="RscAppList"/> class represents a set of rsc zone.
/// </summary>
public class RscAppList
{
   /// <summary>
   /// The set of rsc zone
   /// </summary>
   private Dictionary<int, string> apps;

   /// <summary>
   /// The pointer of Zone list 
   /// </summary>
   private IntPtr appList;

   /// <summary>
   /// constructor
   /// </summary>
   /// <since_tizen> TV </since_tizen>
   internal RscAppList()
   {
      apps = new Dictionary<int, string>();
      appList = IntPtr.Zero;
   }

   /// <summary>
   /// The method to add zone id, app id
   /// </summary>
   /// <since_tizen> TV </since_tizen>
   public void AddApp(int zoneId, string appId)
   {
      Logger.Info("zone id: " + zoneId + ", app id : " + appId);
      // Dictionary.Add throws ArgumentException for a zone id already present, so each zone holds
      // at most one app.
      apps.Add(zoneId, appId);
      Logger.Info("zone id: " + zoneId + ", app id : " + appId + " done");
   }

   /// <summary>
   /// The method to convert Rsc cs AppList to Rsc internal AppList
   /// </summary>
   private IntPtr BuildAppList()
   {
      // Returns the cached native list if one exists. Apps added after a build are not included
      // until FreeAppList clears the cache.
      if (appList != IntPtr.Zero)
         return appList;

      appList = rc_app_list_create_new();
      foreach (KeyValuePair<int, string> entry in apps)
      {
         // Copies every entry into the native list. Enumeration order follows the dictionary, not
         // the insertion order.
         rc_app_list_add(appList, entry.Key, entry.Value);
      }
      return appList;
   }

   /// <summary>
   /// The method to get Zone list
   /// </summary>
   /// <since_tizen> TV </since_tizen>
   internal IntPtr GetAppList() { return BuildAppList(); }

   /// <summary>
   /// The method to free Rsc internal AppList
   /// </summary>
   internal void FreeAppList() {
      // Safe to call twice or before any build. Clearing the handle lets the next GetAppList
      // rebuild from the current entries.
      if (appList == IntPtr.Zero)
         return;
      rc_app_list_free(appList);
      appList = IntPtr.Zero;
   }
}
/// <summary>
/// The <see cref="RscCenter"/> class represents a rsc manager that manages several rsc.
/// </summary>
public class RscCenter
{
   /// <summary>
   /// The priviledge string of this class
   /// </summary>
   static string PlatformPrivilege = "http://tizen.org/privilege/internal/default/platform";

   /// <summary>
   /// PrivilegeUtil carries out a cynara check
   /// </summary>
   internal class PrivilegeUtil
   {
      /// <summary>
      /// constructor
      /// </summary>
      internal PrivilegeUtil()
      {
         if ( Tizen.TV.Security.Privilege.Cynara.CynaraInitialize ( false ) != 0) {
            throw new IOException("Cynara initialization failed");
         }

         // The process's own SMACK label is the subject of every check. It is read once here and
         // reused for the process lifetime.
         smackLabel = File.ReadAllText("/proc/self/attr/current");
         uid = Tizen.TV.Security.Privilege.Cynara.GetUid();
         clientSession = "";
      }

      /// <summary>
      /// destructor
      /// </summary>
      ~PrivilegeUtil()
      {
         // Ends the Cynara session only when this shared instance is finalized. There is no
         // explicit close.
         Tizen.TV.Security.Privilege.Cynara.CynaraFinish ();
      }

      /// <summary>
      /// Check whether the smack label have the specific privilege or not.
      /// </summary>
      /// <param name="privilegeName">The specific privilege name(privilege o compare)</param>
      /// <returns>true if have the permission. false if not.</returns>
      public bool IsAllowed(string privilegeName)
      {
         Logger.Info("IsAllowed " + privilegeName);
         int check = Tizen.TV.Security.Privilege.Cynara.CynaraCheck(
               smackLabel, clientSession, uid, privilegeName );
         // Only a check result of exactly 2 counts as allowed. Every other value, including other
         // non-negative ones, is treated as denied.
         return 2 == check;
      }

      /// <summary>
      /// Check whether the smack label have the specific privilege or not statically.
      /// </summary>
      /// <param name="privilegeName">The specific privilege name(privilege o compare)</param>
      /// <returns>true if have the permission. false if not.</returns>
      public static bool IsAllowedStatic(string privilegeName)
      {
         return privUtil.IsAllowed(privilegeName);
      }

      // member variables
      private string smackLabel;
      private string uid;
      private string clientSession;
      /// <summary>
      /// This is a static initializer, so Cynara is set up once per process, the first time
      /// PrivilegeUtil is used. If initialization throws, the IOException reaches callers wrapped
      /// in a TypeInitializationException, and later uses of the type fail the same way.
      /// </summary>
      static PrivilegeUtil privUtil = new PrivilegeUtil();
   }

   /// <summary>
   /// Convert delegate to IntPtr
   /// </summary>
   /// <param name = "callback">delegate callback</param>
   internal static IntPtr DelegateToPtr(Delegate callback)
   {
      // A null delegate maps to IntPtr.Zero instead of throwing.
      return callback == null ? IntPtr.Zero : Marshal.GetFunctionPointerForDelegate(callback);
   }

   /// <summary>
   /// The method to set resource policy.
   /// </summary>
   public static int SetResourcePolicy(rc_rsc_policy_e policy)
   {
      Logger.Info("set resource policy " + policy);
      // Every public zone call runs this check before touching native state. A denied caller gets
      // MethodAccessException carrying the privilege name, not a return code.
      if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
      {
         throw new MethodAccessException(PlatformPrivilege);
      }
      int ret = rc_set_resource_policy_internal(policy);
      Logger.Info("set resource policy " + policy + " done");
      return ret;
   }

   /// <summary>
   /// The method to set an empty app list
   /// </summary>
   public static RscAppList GetEmptyAppList()
   {
      // The check is enforced even for the empty list, so building an app list already requires
      // the platform privilege.
      if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
      {
         throw new MethodAccessException(PlatformPrivilege);
      }

      return new RscAppList();
   }

   /// <summary>
   /// The method to set resource policy with app zone info.
   /// </summary>
   public static int SetResourcePolicy(rc_rsc_policy_e policy, RscAppList appList)
   {
      Logger.Info("set resource policy " + policy);
      if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
      {
         throw new MethodAccessException(PlatformPrivilege);
      }

      // The native list is built here and freed right after the call, so the same RscAppList can
      // be passed again and is rebuilt each time.
      IntPtr list = appList.GetAppList();
      int ret = rc_set_resource_policy_app_zone_info(policy, list);
      appList.FreeAppList();
      Logger.Info("set resource policy " + policy + " done");
      return ret;
   }

   /// <summary>
   /// The method to set the audio focused zone.
   /// </summary>
   public static int SetAudioFocus(int zone_id)
   {
      if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
      {
         throw new MethodAccessException(PlatformPrivilege);
      }

      return rc_set_audio_focus(zone_id);
   }

   /// <param name = "zone"> Zone to set focus</param>
   public static int SetAudioFocus(RscZone zone)
   {
      if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
      {
         throw new MethodAccessException(PlatformPrivilege);
      }

      // Uses the id captured when the zone was read. A zone whose id lookup failed sends 0.
      return rc_set_audio_focus(zone.GetZoneId());
   }
   /// <summary>
   /// The method to get the audio focused zone.
   /// </summary>
   public static int GetAudioFocus(out int zone_id)
   {
      if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
      {
         throw new MethodAccessException(PlatformPrivilege);
      }

      return rc_get_audio_focus(out zone_id);
   }
   /// <summary>
   /// set audio focus changed callback
   /// </summary>
   private static event EventHandler<RscAudioFocusEventArgs> RscAudioFocusHandlers;

   /// <summary>
   /// The event of audio focus changed
   /// </summary>
   public static event EventHandler<RscAudioFocusEventArgs> RscAudioFocusCb
   {
       add
        {
            // Native registration happens only when the first handler is added. Later handlers
            // just join the multicast delegate.
            if (RscAudioFocusHandlers == null)
            {
                StartAudioFocusRegister();
            }
           RscAudioFocusHandlers += value;
        }

        remove
        {
            RscAudioFocusHandlers -= value;
            // Unregisters natively once the last handler is removed. Removing a handler that was
            // never added can reach this with an already-null list.
            if (RscAudioFocusHandlers == null)
            {
                StopAudioFocusRegister();
            }
        }
   }

   /// <summary>
   /// Kept in a static field so the delegate stays reachable while native code holds its function
   /// pointer. A collected delegate would leave native code calling freed memory.
   /// </summary>
   private static RscAudioFocusChangedCb RscAudioFocusEventListener;

   /// <summary>
   /// The method to register evnet handler
   /// </summary>
   private static void StartAudioFocusRegister()
   {
      RscAudioFocusEventListener = (zone_id, userData) => {
         RscAudioFocusEventArgs e = new RscAudioFocusEventArgs();
         e.zone_id = zone_id;
         e.UserData = userData;
               // Raised with a null sender because the event is static. The null-conditional
               // guards against the last handler being removed while the native callback is in
               // flight.
               RscAudioFocusHandlers?.Invoke(null, e);
      };
      try {
         // Registration passes no user data, so UserData in the event args is IntPtr.Zero unless
         // native code supplies its own.
         rc_register_audio_focus_changed_callback(DelegateToPtr(RscAudioFocusEventListener), IntPtr.Zero);
      } catch (Exception e) {
         // Rethrows only the message. The original exception type and stack trace are not kept.
         throw new Exception(e.Message);
      }
   }

   /// <summary>
   /// The method to unregister evnet handler
   /// </summary>
   private static void StopAudioFocusRegister()
   {
      try {
         // Unregisters by the same function pointer that was registered, which stays stable
         // because the listener field is not reassigned in between.
         rc_unregister_audio_focus_changed_callback(DelegateToPtr(RscAudioFocusEventListener));
      } catch (Exception e) {
         throw new Exception(e.Message);
      }
   }

   /// <summary>
   /// The method to get the list of all rc zones.
   /// </summary>
   public static unsafe List<RscZone> GetZoneList()
   {
       List <RscZone> zoneList = new List<RscZone> ();
       // Pointer-sized scratch buffer. It is freed and then reused to hold the native list handle
       // read from zonesPtr.
       IntPtr zoneCb = Marshal.AllocHGlobal (sizeof (IntPtr));
       // Native code writes the zone list handle into this buffer. PtrToStructure then reads it
       // out as an IntPtr.
       IntPtr zonesPtr = Marshal.AllocHGlobal (sizeof (IntPtr));
       unsafe {
           if ( !PrivilegeUtil.IsAllowedStatic(PlatformPrivilege) ) {
               throw new MethodAccessException(PlatformPrivilege);
           }
           // On a nonzero return, both buffers are freed and null is returned, which is distinct
           // from an empty list when no zones exist.
           int ret = rc_get_multiview_zone_list (zonesPtr);
           if (ret != 0)
           {
             Logger.Info("Native Fails");
             Marshal.FreeHGlobal (zonesPtr);
             Marshal.FreeHGlobal (zoneCb);
             return null;
           }
           Marshal.FreeHGlobal (zoneCb);
           zoneCb = (IntPtr) Marshal.PtrToStructure (zonesPtr, typeof (IntPtr));
           Marshal.FreeHGlobal (zonesPtr);
       }
       // Walks the native list until rc_get_next_zone returns nonzero. Each step allocates and
       // frees its own pointer-sized out buffer.
       while (true)
       {
           var curZone = Marshal.AllocHGlobal (sizeof (IntPtr));
           if ( rc_get_next_zone (zoneCb, curZone) != 0 )
           {
             Marshal.FreeHGlobal (curZone);
             break;
           }
           else
           {
             IntPtr curZonePtr = (IntPtr)Marshal.PtrToStructure (curZone, typeof (IntPtr));
             Marshal.FreeHGlobal (curZone);
             // RscZone copies the zone id and app id out at construction, so no native pointer is
             // kept once the list is freed below.
             var curRscZone = new RscZone (curZonePtr);
             zoneList.Add (curRscZone);
           }
       }
       // Frees the native list only after every zone has been copied into managed objects.
       rc_free_zone_list (zoneCb);
       return zoneList;
   }

   /// <summary>
   /// The method to set information(AppId and Zone id) about the application.
   /// </summary>
   public static int SetAppZoneInfo(string app_id, int zone_id)
   {
      Logger.Info("SetAppZoneInfo ::" + app_id);
      if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
      {
         throw new MethodAccessException(PlatformPrivilege);
      }
      // Logged before the native call, so "done" here does not mean the call succeeded.
      Logger.Info("SetAppZoneInfo done ::" + app_id);
      return rc_set_app_zone_info(app_id, zone_id);
   }

   /// <param name = "zone"> zone </param>
   public static int SetAppZoneInfo(string app_id, RscZone zone)
   {
      Logger.Info("SetAppZoneInfo ::" + app_id);
      if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
      {
         throw new MethodAccessException(PlatformPrivilege);
      }
      Logger.Info("SetAppZoneInfo done ::" + app_id);
      return rc_set_app_zone_info(app_id, zone.GetZoneId());
   }

   /// <summary>
   /// The method to set information(AppId and Zone id) about the removable application.
   /// </summary>
   public static int SetRemovableAppZoneInfo(string app_id, int zone_id)
   {
      Logger.Info("SetRemovableAppZoneInfo ::" + app_id);
      if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
      {
         throw new MethodAccessException(PlatformPrivilege);
      }
      Logger.Info("SetRemovableAppZoneInfo done ::" + app_id);
      return rc_set_removable_app_zone_info(app_id, zone_id);
   }

   /// <summary>
   /// The method to clear whole app zone info which is set when it launch an application.
   /// </summary>
   public static int ClearRemovableAppZoneInfo()
   {
      Logger.Info("ClearRemovableAppZoneInfo");
      if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
      {
         throw new MethodAccessException(PlatformPrivilege);
      }
      return rc_clear_removable_app_zone_info();
   }

   /// <summary>
   /// The method to remove information(AppId and Zone id) about the application.
   /// </summary>
   public static int RemoveAppZoneInfo(string app_id, RscZone zone)
   {
      if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
      {
         throw new MethodAccessException(PlatformPrivilege);
      }
      return rc_remove_app_zone_info(app_id, zone.GetZoneId());
   }

   /// <summary>
   /// The method to set pre-assigned info about the application.
   /// </summary>
   public static int SetPreAssignedAppZoneInfo(string app_id, RscZone zone)
   {
      if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
      {
         throw new MethodAccessException(PlatformPrivilege);
      }
      return rc_set_pre_assigned_app_zone_info(app_id, zone.GetZoneId());
   }

   /// <summary>
   /// The method to set pre-assigned app list.
   /// </summary>
   public static int SetPreAssignedAppList(RscAppList appList)
   {
      if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
      {
         throw new MethodAccessException(PlatformPrivilege);
      }

      // Same build, use and free pattern as SetResourcePolicy with an app list.
      IntPtr list = appList.GetAppList();
      int ret = rc_set_pre_assigned_app_list(list);
      appList.FreeAppList();
      return ret;
   }

   /// <summary>
   /// The method to switch best quality zone.
   /// </summary>
   public static int SwitchBestQualityZone(RscZone cur_zone, RscZone next_zone)
   {
      if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
      {
         throw new MethodAccessException(PlatformPrivilege);
      }

      int ret = rc_switch_best_quality_zone(cur_zone.GetZoneId(), next_zone.GetZoneId());
      // Same mapping as the switched event. Any non-negative native result becomes 0, and negative
      // codes pass through.
      return (ret >= 0 ? 0 : ret);
   }

   /// <summary>
   /// The method to restore best quality zone.
   /// </summary>
   public static int RestoreBestQualityZone()
   {
      if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
      {
         throw new MethodAccessException(PlatformPrivilege);
      }

      return rc_restore_best_quality_zone();
   }

   /// <summary>
   /// The method to notify current content layout state.
   /// </summary>
   public static int NotifyLayoutState(RCLayoutState state)
   {
      if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
      {
         throw new MethodAccessException(PlatformPrivilege);
      }

      return rc_notify_layout_state(state);
   }

   /// <summary>
   /// set best quality zone switch changed callback
   /// </summary>
   private static event EventHandler<RscBestQualityZoneSwitchedEventArgs> RscBestQualityZoneHandlers;

   /// <summary>
   /// The event of best quality zone switched
   /// </summary>
   public static event EventHandler<RscBestQualityZoneSwitchedEventArgs> RscBestQualityZoneCb
   {
       add
        {
            if (RscBestQualityZoneHandlers == null)
            {
                StartBestQualityZoneRegister();
            }
           RscBestQualityZoneHandlers += value;
        }

        remove
        {
            RscBestQualityZoneHandlers -= value;
            if (RscBestQualityZoneHandlers == null)
            {
                StopBestQualityZoneRegister();
            }
        }
   }

   /// <summary>
   /// Held statically for the same reason as the audio focus listener: native code keeps its
   /// function pointer.
   /// </summary>
   private static RscBestQualityZoneSwitchedCb RscBestQualityZoneEventListener;

   /// <summary>
   /// The method to set evnet handler
   /// </summary>
   private static void StartBestQualityZoneRegister()
   {
      RscBestQualityZoneEventListener = (prev_zone_id, cur_zone_id, result, userData) => {
         RscBestQualityZoneSwitchedEventArgs e = new RscBestQualityZoneSwitchedEventArgs();
         e.prev_zone_id = prev_zone_id;
         e.cur_zone_id = cur_zone_id;
         // Any non-negative native result is reported as 0, so handlers see 0 for success and the
         // negative code otherwise. For example, native 3 becomes 0 and native -5 stays -5.
         e.result = (result >= 0 ? 0 : result);
         e.UserData = userData;
         RscBestQualityZoneHandlers?.Invoke(null, e);
      };
      try {
         rc_register_best_quality_zone_switched_callback(DelegateToPtr(RscBestQualityZoneEventListener), IntPtr.Zero);
      } catch (Exception e) {
         throw new Exception(e.Message);
      }
   }

   /// <summary>
   /// The method to unset evnet handler
   /// </summary>
   private static void StopBestQualityZoneRegister()
   {
      try {
         rc_unregister_best_quality_zone_switched_callback(DelegateToPtr(RscBestQualityZoneEventListener));
      } catch (Exception e) {
         throw new Exception(e.Message);
      }
   }

   /// <summary>
   /// An empty string means not set. The max-resolution event refuses subscriptions while it stays
   /// empty.
   /// </summary>
   static string ApplicationId = string.Empty;

   /// <summary>
   /// The method used for setting an application id
   /// </summary>
   /// <param name = "AppId">to be sestting for application id</param>
   public static void SetApplicationId(string AppId)
   {
      if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
      {
         throw new MethodAccessException(PlatformPrivilege);
      }
      // Logs the old and new id so that replacements are visible.
      Logger.Info("Application Id (" + ApplicationId + " > " + AppId + " )");
      ApplicationId = AppId;
   }

   /// <summary>
   /// The event of max resolution changed
   /// </summary>
   private static event EventHandler<RscMaxResolutionChangedEventArgs> RscMaxResolutionChangedHandlers;
   public static event EventHandler<RscMaxResolutionChangedEventArgs> RscMaxResolutionChanged
   {
       add
        {
            // If SetApplicationId has not been called, the handler is only logged and dropped, and
            // it will never be invoked. Set the id before subscribing.
            if (String.IsNullOrEmpty(ApplicationId))
            {
                Logger.Info("Application id is not set yet");
            } else {
                if (RscMaxResolutionChangedHandlers == null)
                    {
                    StartMaxResolutionChangedRegister();
                    }

                RscMaxResolutionChangedHandlers += value;
            }
        }

        remove
        {
            RscMaxResolutionChangedHandlers -= value;
            if (RscMaxResolutionChangedHandlers == null)
            {
                StopMaxResolutionChangedRegister();
            }
        }
   }

   private static RscMaxResolutionChangedCb RscMaxResolutionChangedEventListener;

   /// <summary>
   /// The method to set evnet handler
   /// </summary>
   private static void StartMaxResolutionChangedRegister()
   {
      RscMaxResolutionChangedEventListener = (AppId, Width, Height, Framerate) => {
         RscMaxResolutionChangedEventArgs e = new RscMaxResolutionChangedEventArgs();
         e.AppId = AppId;
         e.Width = Width;
         e.Height = Height;
         e.Framerate = Framerate;
               RscMaxResolutionChangedHandlers?.Invoke(null, e);
      };
      try {
         // Registration is bound to the ApplicationId value at this moment. Changing the id later
         // does not re-register already-subscribed handlers.
         rc_register_max_video_resolution_changed_callback(ApplicationId, DelegateToPtr(RscMaxResolutionChangedEventListener), IntPtr.Zero);
      } catch (Exception e) {
         throw new Exception(e.Message);
      }
   }

   /// <summary>
   /// The method to unset evnet handler
   /// </summary>
   private static void StopMaxResolutionChangedRegister()
   {
      try {
         // Unregisters under the current ApplicationId. This matches the registration only if the
         // id has not changed since the first handler was added.
         rc_unregister_max_video_resolution_changed_callback(ApplicationId, DelegateToPtr(RscMaxResolutionChangedEventListener));
      } catch (Exception e) {
         throw new Exception(e.Message);
      }
   }

}
}
