/*
 * Public face of the MBR singleton: listener registration, availability and activity lookups, STB
 * queries and key sending. Cache-backed queries read the static cache built and rebuilt by the
 * other half of the class. Direct queries call MBR through FSTimeoutCall.Run and fall back to
 * Undefined, Invalid or null on timeout, null data or exceptions. Key sends first check the
 * current TV source; on a mismatch the request is parked in deferredJob for the SOURCE config
 * listener to send later. Registration and notification share listMbrStateChangedNotify under its
 * own lock.
 */
using System;
using System.Linq;

namespace Tizen.TV.Service.CoBA.Core.Manager
{
    public sealed partial class MbrManager : Common.Singleton<MbrManager>, Common.IConfigStrListener
    {
        /// <summary>
        /// Stores only a weak reference, so callers must keep the listener alive themselves.
        /// Registering the same handler twice adds two entries, and it is then notified twice.
        /// </summary>
        public void RegisterEventHandler(IMbrStateChangedListener handler)
        {
            lock (listMbrStateChangedNotify)
            {
                listMbrStateChangedNotify.Add(new WeakReference<IMbrStateChangedListener>(handler));
                Common.FSLogger.DebugC("RegisterEventHandler %s1 Total : %d1", handler, listMbrStateChangedNotify.Count);
            }
        }

        public void UnregisterEventHandler(IMbrStateChangedListener handler)
        {
            lock (listMbrStateChangedNotify)
            {
                // The first pass removes every entry for this handler, duplicates included. The
                // second pass drops entries for which Ext.Get yields null, which the notify path
                // otherwise only skips.
                listMbrStateChangedNotify.RemoveAll(item => Ext.Get<IMbrStateChangedListener>(item) == handler);
                listMbrStateChangedNotify.RemoveAll(item => Ext.Get<IMbrStateChangedListener>(item) == null);
                Common.FSLogger.DebugC("UnregisterEventHandler %s1 Total : %d1", handler, listMbrStateChangedNotify.Count);
            }
        }

        /// <summary>
        /// A source counts as available when cache.Get returns a list for it, even an empty one.
        /// </summary>
        public bool IsAvailable(SourceType source)
        {
            if (cache.Get(source) != null)
            {
                Common.FSLogger.DebugC("[IsAvailable] %s1 is available !!!!", source);
                return true;
            }

            Common.FSLogger.DebugC("[IsAvailable] %s1 is NOT available !!!!", source);
            return false;
        }

        /// <summary>
        /// Maps the HDMI port to its SourceType and applies the same cache check.
        /// </summary>
        public bool IsAvailable(int hdmiPort)
        {
            return IsAvailable(SourceTypeConverter.GetHdmiSourceType(hdmiPort));
        }

        /// <summary>
        /// Returns the name of the first cached activity for the source whose index matches, or
        /// null when the source or the index is not cached.
        /// </summary>
        public string GetActivityName(SourceType source, int mbrActivityIndex)
        {
            var sourceList = cache.Get(source);
            if (sourceList != null)
            {
                foreach (var item in sourceList)
                    if (item.ActivityIndex == mbrActivityIndex)
                        return item.ActivityName;
            }

            return null;
        }

        /// <summary>
        /// Same lookup as GetActivityName, returning that entry's supported key map instead.
        /// </summary>
        public bool[] GetSupportedKeyMap(SourceType source, int mbrActivityIndex)
        {
            var sourceList = cache.Get(source);
            if (sourceList != null)
            {
                foreach (var item in sourceList)
                    if (item.ActivityIndex == mbrActivityIndex)
                        return item.SupportedKeyMap;
            }

            return null;
        }

        /// <summary>
        /// Only the first cached optical entry is used; a missing or empty list gives null.
        /// </summary>
        public string GetOpticalSourceName()
        {
            var sourceList = cache.Get(SourceType.OPTICAL);
            if (sourceList != null && sourceList.Count > 0)
            {
                Common.FSLogger.DebugC("Brand Name: %s1", sourceList[0].ActivityName);
                return sourceList[0].ActivityName;
            }
            else
            {
                Common.FSLogger.DebugC("There is no optical source");
                return null;
            }
        }

        /// <summary>
        /// Queries MBR directly rather than the cache. Timeout, a null result and any exception all
        /// return SourceType.Undefined; otherwise the activity's videoSource is cast to SourceType.
        /// </summary>
        public SourceType GetLastConfiguredSTB()
        {
            Tizen.TV.System.Mbr.ActivityInfoUnit infoUnit = null;
            try
            {
                var result = Common.FSTimeoutCall.Run(o =>
                    {
                        Tizen.TV.System.Mbr.Mbr.GetActivityInfoForLastStb(out infoUnit);
                    }
                );
                if (!result)
                {
                    Common.FSLogger.ErrorC("Timeout MBR GetActivityInfoForLastStb");
                    return SourceType.Undefined;
                }

                if (infoUnit == null)
                {
                    Common.FSLogger.DebugC("infoUnit is null");
                    return SourceType.Undefined;
                }
            }
            catch (Exception e)
            {
                Common.FSLogger.DebugC("FAILED to get MBR Activity Info => source : Last STB");
                return SourceType.Undefined;
            }

            return (SourceType)infoUnit.videoSource;
        }


        /// <summary>
        /// Out parameters cannot be captured by a lambda, so the timed call writes locals that are
        /// copied to the outs afterwards. Every path assigns both outs, falling back to Undefined
        /// and Invalid on timeout or exception.
        /// </summary>
        public void GetLastConfiguredSTBInfo(out SourceType sourceType, out SourceMbrActivityIndex activityIndex)
        {
            try
            {
                SourceType type = SourceType.Undefined;
                SourceMbrActivityIndex index = SourceMbrActivityIndex.Invalid;
                var result = Common.FSTimeoutCall.Run(o =>
                    {
                        Tizen.TV.System.Mbr.ActivityInfoUnit infoUnit;
                        Tizen.TV.System.Mbr.Mbr.GetActivityInfoForLastStb(out infoUnit);
                        type = (SourceType)infoUnit.videoSource;
                        index = (SourceMbrActivityIndex)infoUnit.activityIndex;
                    }
                );
                if (!result)
                {
                    Common.FSLogger.ErrorC("Timeout MBR GetActivityInfoForLastStb");
                    sourceType = SourceType.Undefined;
                    activityIndex = SourceMbrActivityIndex.Invalid;
                    return;
                }

                sourceType = type;
                activityIndex = index;

            }
            catch (Exception e)
            {
                Common.FSLogger.DebugC("FAILED to get MBR Activity Info => source : Last STB");
                sourceType = SourceType.Undefined;
                activityIndex = SourceMbrActivityIndex.Invalid;
            }
        }


        /// <summary>
        /// Returns the HDMI port index of the last configured STB, or 0 when that source is not a
        /// valid HDMI source, including when the lookup gave Undefined.
        /// </summary>
        public int GetLastConfiguredSTBPort()
        {
            SourceType lastSTBSourceType = GetLastConfiguredSTB();
            if (SourceManager.GetInstance().IsValidHdmiSource(lastSTBSourceType))
            {
                return SourceTypeConverter.GetHdmiPortIndex(lastSTBSourceType);
            }
            else
                return 0;
        }

        /// <summary>
        /// If the source is not current yet, the key is stored in deferredJob, replacing any
        /// earlier pending send, and OnChange sends it after a SOURCE change. Otherwise any pending
        /// job is cleared, so an older request cannot fire later, and the key is sent now.
        /// </summary>
        public void SendSTBFunctionKey(SourceType source, Tizen.TV.System.Mbr.MbrKeyIndex keyIndex)
        {
            if (!CheckCurrentSource(source))
            {
                Common.FSLogger.ErrorC("Source is changing. Set deferred job to wait for source changed.");
                deferredJob = new DeferredSendKey() { Type = SendKeyType.StbFunction, SourceType = source };
                deferredJob.Param[0] = keyIndex;
            }
            else
            {
                deferredJob = null;
                SendFunctionKey(source, keyIndex);
            }
        }

        /// <summary>
        /// Uses the same deferral as SendSTBFunctionKey, storing major and minor in Param[0] and
        /// Param[1]; channelMinor defaults to 0.
        /// </summary>
        public void SendSTBChannelKey(SourceType source, int channelMajor, int channelMinor = 0)
        {
            if (!CheckCurrentSource(source))
            {
                Common.FSLogger.ErrorC("Source is changing. set deferred job.");
                deferredJob = new DeferredSendKey() { Type = SendKeyType.StbChannel, SourceType = source };
                deferredJob.Param[0] = channelMajor;
                deferredJob.Param[1] = channelMinor;
            }
            else
            {
                deferredJob = null;
                SendChannelKeyWithSourceType(source, channelMajor, channelMinor);
            }
        }

        /// <summary>
        /// Works out the current source from the SOURCE config string and compares it with source.
        /// A JSON value supplies uuid and source_type; any other non-empty value is taken as the
        /// type alone. Any exception is logged and leaves currentSource as Undefined, so the result
        /// is false unless source itself is Undefined.
        /// </summary>
        public bool CheckCurrentSource(SourceType source)
        {
            SourceType currentSource = SourceType.Undefined;
            try
            {
                string json;
                Common.FSConfigAdapter.GetInstance().GetConfigStr(Common.FSConfigAdapter.StrKey.SOURCE, out json);
                Common.FSLogger.DebugC("Check Source %s1, currentSource %s2", source, json);

                string uuid = null;
                string type = null;

                if (!string.IsNullOrEmpty(json))
                {
                    if (json.StartsWith("{"))
                    {
                        using (var parser = new Common.JsonMap())
                        {
                            parser.Parse(json);

                            uuid = parser.GetValueStr(parser.GetNode("uuid"));
                            // Upper-casing lets the "TV-SERVICE" comparison below match whatever
                            // case the config used.
                            type = parser.GetValueStr(parser.GetNode("source_type"))?.ToUpperInvariant();
                        }
                    }
                    else
                    {
                        // A plain string leaves uuid null, so this form always goes to the TV
                        // service query.
                        type = json.ToUpperInvariant();
                    }
                }

                // Without both type and uuid, the TV service is queried. On success the queried
                // source is mapped to SourceType by name and compared.
                if (string.IsNullOrEmpty(type) || string.IsNullOrEmpty(uuid))
                {
                    Tizen.TV.Broadcast.TVService.Types.Source tvsSource = Tizen.TV.Broadcast.TVService.Types.Source.NoSource;
                    int result = 0;

                    var bResult = Common.FSTimeoutCall.Run(
                        o =>
                        {
                            using (var sourceControl =  Tizen.TV.Broadcast.TVService.TVServiceAPI.Instance().CreateSourceControl(Tizen.TV.Broadcast.TVService.Types.Profile.Main, 0))
                            {
                                result = sourceControl.GetCurrentSourceInfo(ref tvsSource);
                            }
                        }
                    );

                    if (result != (int)Tizen.TV.Broadcast.TVService.Types.Tv_Result.TV_SUCCESS)
                    {
                        Common.FSLogger.ErrorC("[checking source: %s1] GetCurrentSourceInfo failed.  result : %d1", source, result);
                    }
                    else
                    {
                        // The TV service enum name loses its SOURCE_TYPE_ prefix and is parsed
                        // case-insensitively. For example, SOURCE_TYPE_X becomes X and must match
                        // a SourceType member; otherwise Enum.Parse throws and the catch leaves
                        // Undefined.
                        currentSource = (SourceType)Enum.Parse(typeof(SourceType), tvsSource.ToString().Replace("SOURCE_TYPE_", ""), true);
                    }
                }
                else if (type == "TV-SERVICE")
                {
                    // With type TV-SERVICE, the uuid carries the source name and goes through the
                    // same prefix strip and parse. Any other type with a uuid leaves currentSource
                    // as Undefined.
                    currentSource = (SourceType)Enum.Parse(typeof(SourceType), uuid.Replace("SOURCE_TYPE_", ""), true);
                }
            }
            catch (Exception e)
            {
                Common.FSLogger.Error(e);
            }

            if (currentSource == source)
                Common.FSLogger.InfoC("%s1 is current source", currentSource);
            else
                Common.FSLogger.InfoC("Need to change source. current source: %s1 vs check source: %s2", currentSource, source);

            return currentSource == source;
        }

        /// <summary>
        /// Static MBR lookup by source for STB use. It yields null on timeout, and exceptions are
        /// logged rather than thrown.
        /// </summary>
        public static Tizen.TV.System.Mbr.ActivityInfoUnit GetMbrActivityInfoBySourceForStb(SourceType source)
        {
            Tizen.TV.System.Mbr.ActivityInfoUnit infoUnit = null;
            try
            {
                var result = Common.FSTimeoutCall.Run(o =>
                    {
                        Tizen.TV.System.Mbr.Mbr.GetActivityInfoBySourceForStb((int)source, out infoUnit);
                    }
                );
                if (!result)
                {
                    Common.FSLogger.ErrorC("Timeout MBR GetActivityInfoBySourceForStb => source: %s1", source);
                    infoUnit = null;
                }
            }
            catch (Exception e)
            {
                Common.FSLogger.DebugC("FAILED to get MBR Activity Info => source :%s1", source);
            }

            return infoUnit;
        }

        /// <summary>
        /// Uses the cache only when it exists and holds exactly one entry for the source; with zero
        /// or several entries it asks MBR directly. Timeout, null info and exceptions all give
        /// SourceMbrActivityIndex.Invalid.
        /// </summary>
        public static SourceMbrActivityIndex GetActivityIndexBySource(SourceType source)
        {
            try
            {
                if (cache != null)
                {
                    var cacheEntry = cache.Get(source);
                    if (cacheEntry?.Count == 1)
                    {
                        Common.FSLogger.InfoC("From Cache => source: %s1, index: %d1", source, cacheEntry[0].ActivityIndex);
                        return (SourceMbrActivityIndex)cacheEntry[0].ActivityIndex;
                    }
                }

                Tizen.TV.System.Mbr.ActivityInfoUnit activityInfoUnit = null;
                var result = Common.FSTimeoutCall.Run(o =>
                    {
                        Tizen.TV.System.Mbr.Mbr.GetActivityInfoBySource((int)source, out activityInfoUnit);
                    }
                );
                if (!result)
                {
                    Common.FSLogger.ErrorC("Timeout MBR GetActivityInfoBySource => source: %s1", source);
                    return SourceMbrActivityIndex.Invalid;
                }

                if (activityInfoUnit == null)
                {
                    Common.FSLogger.ErrorC("activityInfoUnit is null");
                    return SourceMbrActivityIndex.Invalid;
                }
                
                return (SourceMbrActivityIndex)activityInfoUnit.activityIndex;
            }
            catch (Exception e)
            {
                Common.FSLogger.Error(e);
                return SourceMbrActivityIndex.Invalid;
            }
        }

        /// <summary>
        /// Asks MBR for the active activity without using the cache; failures map to Invalid as in
        /// GetActivityIndexBySource.
        /// </summary>
        public static SourceMbrActivityIndex GetCurrentActivityIndex()
        {
            try
            {
                Tizen.TV.System.Mbr.ActivityInfoUnit activityInfoUnit = null;

                var result = Common.FSTimeoutCall.Run(o =>
                    {
                        Tizen.TV.System.Mbr.Mbr.GetCurrentActivityInfo(out activityInfoUnit);
                    }
                );
                if (!result)
                {
                    Common.FSLogger.ErrorC("Timeout MBR GetCurrentActivityIndex");
                    return SourceMbrActivityIndex.Invalid;
                }

                if (activityInfoUnit == null)
                {
                    Common.FSLogger.ErrorC("activityInfoUnit is null");
                    return SourceMbrActivityIndex.Invalid;
                }

                return (SourceMbrActivityIndex)activityInfoUnit.activityIndex;
            }
            catch (Exception e)
            {
                Common.FSLogger.Error(e);
                return SourceMbrActivityIndex.Invalid;
            }
        }

        /// <summary>
        /// Passes the source number straight to MBR Powersync. Timeouts and exceptions are only
        /// logged, so callers get no sign of failure.
        /// </summary>
        public static void Powersync(int sourceType)
        {
            try
            {
                var result = Common.FSTimeoutCall.Run(o =>
                    {
                        Tizen.TV.System.Mbr.Mbr.Powersync(sourceType);
                    }
                );
                if (!result)
                {
                    Common.FSLogger.ErrorC("Timeout MBR Powersync => source: %d1", sourceType);
                    return;
                }
            }
            catch (Exception e)
            {
                Common.FSLogger.ErrorC("FAILED to Powersync => source :%d1", sourceType);
            }
        }
    }
}
