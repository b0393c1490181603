using Tizen;
using System;
using static Interop.SystemInfo;

namespace Tizen.TV.System.Config {

public class system_info
{
   /// <summary>
   /// Gets the value of the boolean type for the key.
   /// A value of the static global value should be indicated for
   /// the key. Refer to Tizen::System::SystemSettingsKey.
   /// </summary>
   /// <param name="key">The key of the system information. A value of the static global value should be indicated for the key</param>
   /// <returns>The value of the key</returns>
   /// <since_tizen> TV 3.0 </since_tizen>
   /// <exception cref="ArgumentNullException">Thrown when the key is null</exception>
   /// <exception cref="ArgumentException">Thrown when the key length exceeds max length 127 or invalid or no corresponding value</exception>
   /// <feature>http://tizen.org/feature/profile.tv</feature>
   public static bool GetPlatformBoolean(string key)
   {
      bool value = false;

      // Checked here so that a null key never reaches native code.
      if (key == null) {
        throw new ArgumentNullException();
      }

      int nResult = system_info_get_platform_bool ( key, out value );
      // Only these two return codes are turned into ArgumentException. Any other nonzero code
      // returns the out value as it stands.
      if (-1 == nResult ||
          -22 == nResult ) {
        throw new ArgumentException();
      }

      return value;
   }

   /// <summary>
   /// Gets the value of the integer type for the key.
   /// A value of the static global value should be indicated for
   /// the key. Refer to Tizen::System::SystemSettingsKey.
   /// </summary>
   /// <param name="key">The key of the system information. A value of the static global value should be indicated for the key</param>
   /// <returns>The value of the Key</returns>
   /// <since_tizen> TV 3.0 </since_tizen>
   /// <exception cref="ArgumentNullException">Thrown when the key is null</exception>
   /// <exception cref="ArgumentException">Thrown when the key length exceeds max length 127 or invalid or no corresponding value</exception>
   /// <feature>http://tizen.org/feature/profile.tv</feature>
   public static int GetPlatformInt(string key)
   {
      int value = 0;

      if (key == null) {
        throw new ArgumentNullException();
      }

      int nResult = system_info_get_platform_int ( key, out value );
      // Same rule: only these two codes throw, and other codes return the default or out value.
      if (-1 == nResult ||
          -22 == nResult ) {
        throw new ArgumentException();
      }

      return value;
   }

   /// <summary>
   /// Gets the value of the string type for the key.
   /// A value of the static global value should be indicated for
   /// the key. Refer to Tizen::System::SystemSettingsKey.
   /// </summary>
   /// <param name="key">The key of the system information. A value of the static global value should be indicated for the key</param>
   /// <returns>The value of the Key</returns>
   /// <since_tizen> TV 3.0 </since_tizen>
   /// <exception cref="ArgumentNullException">Thrown when the key is null</exception>
   /// <exception cref="ArgumentException">Thrown when the key length exceeds max length 127 or invalid or no corresponding value</exception>
   /// <feature>http://tizen.org/feature/profile.tv</feature>
   public static string GetPlatformString(string key)
   {
      string value = null;

      if (key == null) {
        throw new ArgumentNullException();
      }

      int nResult = system_info_get_platform_string ( key, out value );
      // On success the returned string comes from the out parameter, and it can be null if native
      // code sets none.
      if (-1 == nResult ||
          -22 == nResult ) {
        throw new ArgumentException();
      }

      return value;
   }

   /// <summary>
   /// Gets the value of the boolean type for the custom key.
   /// </summary>
   /// <param name="key">The key of the system information.</param>
   /// <returns>The value of the key</returns>
   /// <since_tizen> TV 3.0 </since_tizen>
   /// <exception cref="ArgumentNullException">Thrown when the key is null</exception>
   /// <exception cref="ArgumentException">Thrown when the key length exceeds max length 127 or invalid or no corresponding value</exception>
   /// <privlevel>platform</privlevel>
   /// <privilege>http://tizen.org/privilege/system</privilege>
   /// <feature>http://tizen.org/feature/profile.tv</feature>
   public static bool GetCustomBoolean(string key)
   {
      bool value = false;

      if (key == null) {
        throw new ArgumentNullException();
      }

      int nResult = system_info_get_custom_bool ( key, out value );
      // Custom keys use the same two-code error rule as the platform keys.
      if (-1 == nResult ||
          -22 == nResult ) {
        throw new ArgumentException();
      }

      return value;
   }

   /// <summary>
   /// Gets the value of the integer type for the key.
   /// It can get the custom information set by the device maker. and It requires permission(http://tizen.org/privilege/system).
   /// 
   /// The permission of this API is platform.
   /// </summary>
   /// <param name="key">The key of the system information. A value of the static global value should be indicated for the key</param>
   /// <returns>The value of the Key</returns>
   /// <since_tizen> TV 3.0 </since_tizen>
   /// <exception cref="ArgumentNullException">Thrown when the key is null</exception>
   /// <exception cref="ArgumentException">Thrown when the key length exceeds max length 127 or invalid or no corresponding value</exception>
   /// <privlevel>platform</privlevel>
   /// <privilege>http://tizen.org/privilege/system</privilege>
   /// <feature>http://tizen.org/feature/profile.tv</feature>
   public static int GetCustomInt(string key)
   {
      int value = 0;

      if (key == null) {
        throw new ArgumentNullException();
      }

      int nResult = system_info_get_custom_int ( key, out value );
      // Same two-code error rule as the other custom getters.
      if (-1 == nResult ||
          -22 == nResult ) {
        throw new ArgumentException();
      }

      return value;
   }

   /// <summary>
   /// Gets the value of the string type for the key.
   /// It can get the custom information set by the device maker. and It requires permission(http://tizen.org/privilege/system).
   /// </summary>
   /// <param name="key">The key of the system information.</param>
   /// <returns>The value of the Key</returns>
   /// <since_tizen> TV 3.0 </since_tizen>
   /// <exception cref="ArgumentNullException">Thrown when the key is null</exception>
   /// <exception cref="ArgumentException">Thrown when the key length exceeds max length 127 or invalid or no corresponding value</exception>
   /// <privlevel>platform</privlevel>
   /// <privilege>http://tizen.org/privilege/system</privilege>
   /// <feature>http://tizen.org/feature/profile.tv</feature>
   public static string GetCustomString(string key)
   {
      string value = null;

      if (key == null) {
        throw new ArgumentNullException();
      }

      int nResult = system_info_get_custom_string ( key, out value );
      // Same two-code error rule. The result may be null if native code does not fill it.
      if (-1 == nResult ||
          -22 == nResult ) {
        throw new ArgumentException();
      }

      return value;
   }

   /// <summary>
   /// Gets the value of the integer type for the key.
   /// A value of the Tizen::System::SystemSettingsKey should be indicated for the key.
   /// </summary>
   /// <param name="key">The key of the system information. If it's not SystemInfoKeye.*</param>
   /// <returns>The value of the key</returns>
   /// <since_tizen> TV 3.0 </since_tizen>
   /// <exception cref="ArgumentException">Thrown when the key length exceeds max length 127 or invalid or no corresponding value</exception>
   /// <feature>http://tizen.org/feature/profile.tv</feature>
   public static int GetInt(SystemInfoKeye key)
   {
      int value = 0;
      // There is no null check because the key is an enum value. Any other nonzero code returns 0
      // or the out value.
      int nResult = system_info_get_value_int ( key, out value );
      if (-1 == nResult ||
          -22 == nResult ) {
        throw new ArgumentException();
      }

      return value;
   }

   /// <summary>
   /// Gets the value of the boolean type for the key.
   /// A value of the Tizen::System::SystemSettingsKey
   /// should be indicated for the key.
   /// </summary>
   /// <param name="key">The key of the system information. If it's not SystemInfoKey.*</param>
   /// <returns>The value of the key</returns>
   /// <since_tizen> TV 3.0 </since_tizen>
   /// <exception cref="ArgumentException">Thrown when the key length exceeds max length 127 or invalid or no corresponding value</exception>
   /// <feature>http://tizen.org/feature/profile.tv</feature>
   public static bool GetBoolean(SystemInfoKeye key)
   {
      bool value = false;
      // Same two-code error rule as GetInt.
      int nResult = system_info_get_value_bool ( key, out value );
      if (-1 == nResult ||
          -22 == nResult ) {
        throw new ArgumentException();
      }

      return value;
   }

   /// <summary>
   /// Gets the value of the string type for the key.
   /// A value of the Tizen::System::SystemSettingsKey should be indicated for the key.
   /// </summary>
   /// <param name="key">The key of the system information. If it's not SystemInfoKey.*</param>
   /// <returns>The value of the Key</returns>
   /// <since_tizen> TV 3.0 </since_tizen>
   /// <exception cref="ArgumentException">Thrown when the key length exceeds max length 127 or invalid or no corresponding value</exception>
   /// <feature>http://tizen.org/feature/profile.tv</feature>
   public static string GetString(SystemInfoKeye key)
   {
      string value = null;
      // Same two-code error rule as GetInt.
      int nResult = system_info_get_value_string ( key, out value );
      if (-1 == nResult ||
          -22 == nResult ) {
        throw new ArgumentException();
      }

      return value;
   }

   public static system_info_value_array GetIntArray ( SystemInfoKeye key )
   {
      unsafe {
         Int32 onestep = 0;
         // The placeholder points at a stack local. The out parameter below replaces the whole
         // struct, so that pointer is never returned.
         var result = new system_info_value_array ( 0, &onestep );
         // After this call, values points at memory supplied by native code, and value_num gives
         // how many Int32 entries it holds.
         int nResult = system_info_get_value_int_array( key, out result );
         if (-1 == nResult ||
             -22 == nResult ) {
            throw new ArgumentNullException();
         }
      return result;
      }
   }
}
}
