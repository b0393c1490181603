/*
 * Wraps the Hybridcast TVPlus and Live APIs in static helpers: turning the TVPlus setting on,
 * passing a deep link, launching the TVPlus home screen and then a second app, reading the
 * live-content config, and looking up a live program. Every method that uses the factory fetches
 * its API on each call, skips the call when the API is null, and catches exceptions and logs them.
 * HasMSO and GetMSOSource both read the config through GetMSOConfig.
 */
using System;
using Tizen.TV.Broadcast.Hybridcast;
using Tizen.TV.Broadcast.Hybridcast.TVPlus;
using Tizen.TV.Broadcast.Hybridcast.Live;
using Tizen.TV.Broadcast.Hybridcast.Types;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.Applications;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public static class SLiveUtil
    {
        /// <summary>
        /// Turns the TVPlus setting on; the result is only logged, so callers cannot tell whether
        /// it took effect.
        /// </summary>
        public static void InvokeMyTVPlus()
        {
            try
            {
                FSLogger.ErrorC("");
                var tvplus = HybridcastAPIFactory.GetTVPlusAPI();
                if (tvplus == null)
                {
                    FSLogger.ErrorC("Can't get TVPlus API.");
                    return;
                }

                var ret = tvplus.SetMyTvplus(true);
                FSLogger.ErrorC("SetMyTvplus return: %s1", ret?"T":"F");
            }
            catch (Exception ex)
            {
                FSLogger.Exception(ex);
            }
        }

        /// <summary>
        /// Hands the deep link to TVPlus unchanged; a failure or a null API is logged, not reported
        /// back.
        /// </summary>
        public static void InvokeSetDeeplink(string deeplink)
        {
            try
            {
                FSLogger.ErrorC("InvokeSetDeeplink '%s1'", deeplink);
                var tvplus = HybridcastAPIFactory.GetTVPlusAPI();
                if (tvplus == null)
                {
                    FSLogger.ErrorC("Can't get TVPlus API.");
                    return;
                }

                bool ret = tvplus.SetDeepLink(deeplink);
                FSLogger.ErrorC("SetDeepLink return: %s1", ret?"T":"F");
            }
            catch (Exception ex)
            {
                FSLogger.Exception(ex);
            }
        }

        /// <summary>
        /// Launches the TVPlus home screen and then the app in LaunchHbbTV. The second launch still
        /// runs when the first returns false, but not when the API is missing or the first call
        /// throws.
        /// </summary>
        public static void TuneToLastTVPlus()
        {
            try
            {
                FSLogger.ErrorC("");
                var tvplus = HybridcastAPIFactory.GetTVPlusAPI();
                if (tvplus == null)
                {
                    FSLogger.ErrorC("Can't get TVPlus API.");
                    return;
                }

                var ret = tvplus.LaunchTVPlusHomeScreen();
                FSLogger.ErrorC("LaunchTVPlusHomeScreen return: %s1", ret?"T":"F");

                LaunchHbbTV();
            }
            catch (Exception ex)
            {
                FSLogger.Exception(ex);
            }
        }

        private static void LaunchHbbTV()
        {
            try
            {
                // Builds a launch request for the application with id org.tizen.hbbtv, carrying
                // one extra-data entry; exceptions are logged by message only.
                AppControl appControl = new AppControl();
                appControl.ApplicationId = "org.tizen.hbbtv";
                appControl.ExtraData.Add("TVPLUS_APP_DIRECT_LAUNCH", "enable");

                AppControl.SendLaunchRequestAsync(appControl);
            }
            catch(Exception ex)
            {
                FSLogger.ErrorC("Exception: %s1", ex.Message);
            }
        }

        /// <summary>
        /// Example: a config whose AdditionalInfoWithJsonFormat is null makes this return false,
        /// while GetMSOSource would still report that config's source type.
        /// </summary>
        public static bool HasMSO()
        {
            var attr = GetMSOConfig();
            if (attr != null)
            {
                if (attr.AdditionalInfoWithJsonFormat != null)
                {
                    FSLogger.DebugC("MSO is SET in this target.");
                    return true;
                }
            }

            FSLogger.DebugC("MSO is NOT SET in this target.");
            return false;
	}

	/// <summary>
	/// Unlike HasMSO, any config object counts here, whether or not it carries JSON extra info;
	/// returns SourceType.Undefined when none is found.
	/// </summary>
	public static SourceType GetMSOSource()
	{
		var attr = GetMSOConfig();
		if (attr != null)
		{
			FSLogger.DebugC("MSO IS SET to %s1.", FSLogger.GetEnumName(attr.SourceType));
			return (SourceType)attr.SourceType;
		}

		FSLogger.DebugC("MSO is NOT SET in this target.");
		return SourceType.Undefined;
	}

	/// <summary>
	/// Looks up the program for a source id at the current time stamp. program is set to null first
	/// so the out parameter is assigned on every path. The result is true only when the Live API
	/// reports success; a null API, a false result or an exception all end in false.
	/// </summary>
	public static bool GetLiveProgramByProgramSourceID(string programSourceID, out LiveProgramAttribute program)
	{
		program = null;
		try
		{
			var live = HybridcastAPIFactory.GetLiveAPI();
			if (live == null)
			{
				FSLogger.ErrorC("Can't get ILive API");
				return false;
			}

			var tsec = LiveTVUtil.GetCurrentTimeStamp(false);
			if ( live.GetLiveProgramByProgramSourceID(LiveContentActivity.TimeshiftedPlayback, programSourceID, (ulong)tsec, out program) )
			{
				FSLogger.ErrorC("GetLiveProgramByProgramSourceID %s1", programSourceID);
				return true;
			}
		}
		catch(Exception ex)
		{
			FSLogger.Error(ex);
		}

		FSLogger.ErrorC("Failed GetLiveProgramByProgramSourceID %s1", programSourceID);
		return false;
	}

	/// <summary>
	/// Asks the Live API for its content config. attr stays null when the API is missing; any
	/// exception is logged and attr is returned as it stands.
	/// </summary>
	private static LiveMSOConfigAttribute GetMSOConfig()
	{
		LiveMSOConfigAttribute attr = null;

                try
		{
			var live = HybridcastAPIFactory.GetLiveAPI();
			if (live != null)
			{
				live.GetLiveContentConfig(LiveContentActivity.TimeshiftedPlayback, out attr);
				DumpMSOInfo(attr);
			}
                }
                catch (Exception ex)
                {
                        FSLogger.Exception(ex);
		}

		return attr;
	}

	/// <summary>
	/// Writes each config field to the debug log between BEGIN and END markers. Literal backslash-n
	/// sequences in the JSON extra info are turned into real line breaks, so the JSON prints across
	/// several lines.
	/// </summary>
	static void DumpMSOInfo(LiveMSOConfigAttribute msoAttr)
	{
		FSLogger.DebugC("------------------ MSO Info --------------------- BEGIN");
		FSLogger.DebugC("[AntennaMode] %s1", FSLogger.GetEnumName(msoAttr.AntennaMode));
		FSLogger.DebugC("[DeviceType] %s1", msoAttr.DeviceType);
		FSLogger.DebugC("[SourceType] %s1", FSLogger.GetEnumName(msoAttr.SourceType));
		FSLogger.DebugC("[ServiceMode] %s1", FSLogger.GetEnumName(msoAttr.ServiceMode));
		FSLogger.DebugC("[Headend] %s1", msoAttr.Headend);
		FSLogger.DebugC("[ZipCode] %s1", msoAttr.ZipCode);
		FSLogger.DebugC("[AdditionalInfoWithJsonFormat] BEGIN");
		if (msoAttr.AdditionalInfoWithJsonFormat != null)
		{
			var str = msoAttr.AdditionalInfoWithJsonFormat.Replace("\\n", "\n");
			FSLogger.DebugC(str);
		}

		FSLogger.DebugC("[AdditionalInfoWithJsonFormat] END");
		FSLogger.DebugC("------------------ MSO Info --------------------- END");
        }
    }
}
