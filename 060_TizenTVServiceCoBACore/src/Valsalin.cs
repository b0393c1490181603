using System;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Security.CA;
using Tizen.TV.System.Config;


namespace Tizen.TV.Service.CoBA.Core
{
	namespace Util
	{
		/// <summary>
		/// Helper for the Valsalin conditional-access release request. Every public entry calls the
		/// privilege checker before doing anything.
		/// </summary>
		public sealed class Valsalin
		{
			/// <summary>
			/// Returns true when the release was sent or an exception escaped, and false when
			/// Valsalin is off or no CA general handle exists.
			/// </summary>
			public static bool ShowPopup()
			{
				FSPrivilegeUtil.PrivilegeChecker();

				try
				{
					if (!IsRunning())
						return false;

					FSConfigAdapter.IntKey key = FSConfigAdapter.IntKey.KEY_COUNTRY;
					int value;
					FSConfigAdapter.GetInstance().GetConfigInt(key, out value);
					SystemInfoCountryE systemInfoCountry = (SystemInfoCountryE)value;
					// The 9999999L arguments fill unused format slots; only the %d1 and %s1 values
					// matter.
					FSLogger.DebugC("KEY_COUNTRY: %d1 /systemInfoCountry: %s1", value, 9999999L, 9999999L, 9999999L, 9999999L, FSLogger.GetEnumName(systemInfoCountry));
					// A country other than NL is only logged here, and execution still goes on to
					// the release request.
					if (systemInfoCountry != SystemInfoCountryE.NL)
					{
						FSLogger.ErrorC("Country %s1 is NOT Support Valsalin", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, FSLogger.GetEnumName(systemInfoCountry));
					}

					FSLogger.InfoC("Valsalin AskRelease");
					return ValsalinAskRelease();
				}
				catch (Exception ex)
				{
					FSLogger.ErrorC("Failed to Valsalin AskRelease %s1", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, ex.Message);
					// On any exception the launcher window is still hidden, and true is returned
					// as if the popup had been handled.
					BPIFactory.GetInstance().SetWindowVisible(false);
					return true;
				}
			}

			public static bool IsRunning()
			{
				FSPrivilegeUtil.PrivilegeChecker();
				// The int key takes precedence, and the bool key is read only when the int key is
				// absent. Any non-zero int counts as enabled.
				if (FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.KEY_VALSALIN, out int value))
				{
					FSLogger.InfoC("Valsalin IntKey %s1", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, value == 0 ? "F" : "T");
					return (value == 0) ? false : true;
				}
				else if (FSConfigAdapter.GetInstance().GetConfigBool(FSConfigAdapter.BoolKey.KEY_VALSALIN, out bool enable))
				{
					FSLogger.InfoC("Valsalin BoolKey %s1", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, enable ? "T" : "F");
					return enable;
				}
				// If neither key can be read, Valsalin is treated as off.
				FSLogger.InfoC("No Valsalin Key");
				return false;
			}
			private static bool ValsalinAskRelease()
			{
				try
				{
					General caGeneral = API.GetGeneral();
					if (caGeneral == null)
					{
						FSLogger.ErrorC("caGeneral is NULL");
						return false;
					}
					// The window is hidden only after SendAskRelease returns without throwing.
					caGeneral.SendAskRelease();
					BPIFactory.GetInstance().SetWindowVisible(false);
					FSLogger.ErrorC("SendAskRelease OK");
					return true;
				}
				catch (Exception ex)
				{
					FSLogger.ErrorC("Failed to CA API AskRelease %s1", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, ex.Message);
				}
				// Reached only after an exception. The window stays visible here, unlike the outer
				// handler.
				return false;
			}

		}
	}

}
