/*
 * Answers platform capability questions for the home component: whether the TV Plus EPG genre
 * filter is enabled, whether an RF tuner is present, and whether TV Plus is launched for the
 * current country. The two boolean properties read a custom system-info flag on first use and
 * cache it in a nullable static field, so later reads skip the lookup. A failed lookup is not
 * cached, so the next read tries again. The country check is never cached and queries the
 * Hybridcast TV Plus API on every call, but only once a readiness marker file exists.
 */
using System;
using System.IO;
using Tizen.TV.Broadcast.Hybridcast;
using Tizen.TV.Broadcast.Hybridcast.TVPlus;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.System.Config;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public static class HomeCommon
    {
        public enum TVPlusSupport
        {
            Unknown = -1,
            NotSupported = 0,
            Supported = 1,
            Partial = 2
        }

        /// <summary>
        /// Null means the flag has not been read yet, and it stays null after a failed read so the
        /// next get retries the lookup.
        /// </summary>
        static bool? isEPGTVPlusGenreSupport = null;

        public static bool IsEPGTVPlusGenreSupport
        {
            get
            {
                if (isEPGTVPlusGenreSupport == null)
                {
                    try
                    {
                        bool enabled = system_info.GetCustomBoolean("com.quavilor/featureconf/broadcasting.epg.tvplus.genre_filter_support");
                        FSLogger.DebugC("[broadcasting.epg.tvplus.genre_filter_support|%s1]", s1: enabled ? "T" : "F");
                        isEPGTVPlusGenreSupport = enabled;
                    }
                    catch (Exception e)
                    {
                        FSLogger.ErrorC("Exception:[broadcasting.epg.tvplus.genre_filter_support] - %s1", s1: e.Message);
                        // On a lookup failure the property reports false but leaves the cache
                        // null.
                        return false;
                    }
                }

                return (bool)isEPGTVPlusGenreSupport;
            }
        }

        public static TVPlusSupport IsTVPlusSupportedCountry()
        {
            // Unknown is the result when the marker file is missing, when the API object is null,
            // or when an exception is thrown.
            TVPlusSupport ret = TVPlusSupport.Unknown;

            try
            {
                // Until the marker file exists the TV Plus API is not queried at all.
                if (File.Exists("/run/user/5001/slive_ready") == false)
                {
                    FSLogger.ErrorC("/run/user/5001/slive_ready is not ready");
                    return TVPlusSupport.Unknown;
                }

                ITVPlus api = HybridcastAPIFactory.GetTVPlusAPI();
                if (api != null)
                {
                    // Only Supported or NotSupported can come from here; Partial is never produced
                    // by this method.
                    ret = api.IsTVPlusLaunched() ? TVPlusSupport.Supported : TVPlusSupport.NotSupported;
                    FSLogger.InfoC("TV Plus Supported? [%s1]",
                        s1: ret == TVPlusSupport.Supported ? "T - Tier2" : "F - Tier3");
                }
                else
                {
                    FSLogger.ErrorC("Can't get TVPlus API.");
                }

            }
            catch (Exception e)
            {
                FSLogger.Error(e);
            }

            return ret;
        }

        static bool? isTunerSupport = null;
        public static bool IsTunerSupport
        {
            get
            {
                if (isTunerSupport == null)
                {
                    try
                    {
                        bool rfTuner = system_info.GetCustomBoolean("com.quavilor/featureconf/product.connectivity.rf_tuner_support");
                        FSLogger.DebugC("[rf_tuner_support|%s1]", s1: rfTuner ? "T" : "F");
                        isTunerSupport = rfTuner;
                    }
                    catch (Exception e)
                    {
                        FSLogger.ErrorC("Exception:[IsTunerSupport] - %s1", s1: e.Message);
                        // Unlike the genre flag, a failed tuner lookup reports true, which treats
                        // a tuner as present, again without caching the value.
                        return true;
                    }
                }
                return (bool)isTunerSupport;
            }
        }
    }
}
